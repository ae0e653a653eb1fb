/*
 * Lets the user build, save and run a search query over the current project as C# or VB.NET code,
 * typed into an editable fragment that sits between generated read-only header and footer code.
 * Picking an element type or a language updates the shared query definition, regenerates the
 * header and footer through a search handler for that language, and reloads the saved-query list
 * filtered by both choices. The query definition mirrors the fragment editor's text on every
 * change. The _suppressEvents flag makes the handlers ignore changes made by code. Running joins
 * the three texts, compiles them when the query requires it, caches the assembly, runs it against
 * the project and passes a non-null result to ResultsRetrieved listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Search;
using BRINENOR.Tools.Algorithmia;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.Sorting;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using ActiproSoftware.SyntaxEditor.Addons.CSharp;
using ActiproSoftware.SyntaxEditor.Addons.VB;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// WindowsForms usercontrol to construct and execute search queries.
	/// </summary>
	public class ElementSearchQueryEditor : XtraUserControl
	{
		/// <summary>Occurs when a element search query has been run and its results are ready to be shown.</summary>
		public event EventHandler<ContainerEventArgs<object>> ResultsRetrieved;



		/// <summary>
		/// C'tor
		/// </summary>
		public ElementSearchQueryEditor()
		{
			InitializeComponent();
			// The first query takes its language from the preferences, while the New button later
			// creates one without a language argument.
			_currentSearchQuery = new SearchQueryDefinition("Ad-hoc query", GuiStateSingleton.GetInstance().Preferences.SearchQueryDefaultLanguage);
		}


		/// <summary>
		/// Processes a loaded event of the form.
		/// </summary>
		/// <param name="e">Event Arguments</param>
		protected override void OnLoad(EventArgs e)
		{
			// The controls are filled only after the base load, so the designer-created controls
			// exist; the button states are then computed from the freshly bound values.
			base.OnLoad(e);
			FillControls();
			EnableDisableControls();
		}


		/// <summary>
		/// Enables the disable controls.
		/// </summary>
		private void EnableDisableControls()
		{
			// Run depends only on the query itself, while the save buttons need both an element
			// type and a language chosen, and Delete also needs a saved query selected.
			_runQueryButton.Enabled = _currentSearchQuery != null && _currentSearchQuery.IsRunnable;
			_saveQueryButton.Enabled = (_elementTypeComboBox.EditValue != null) && (_languageComboBox.SelectedIndex >= 0);
			_saveQueryAsButton.Enabled = (_elementTypeComboBox.EditValue != null) && (_languageComboBox.SelectedIndex >= 0);
			_deleteQueryButton.Enabled = (_elementTypeComboBox.EditValue != null) && (_languageComboBox.SelectedIndex >= 0) && (_savedQueriesComboBox.EditValue != null);
		}


		/// <summary>
		/// Fills the controls.
		/// </summary>
		private void FillControls()
		{
			// Events stay suppressed while the combos are filled, so filling them programmatically
			// does not run the element-type or language handlers.
			_suppressEvents = true;
			List<Pair<string, SearchableElementType>> elements = new List<Pair<string, SearchableElementType>>();

			// add all searchable element types. Skip the 'unknown' / 0 element type.
			foreach(SearchableElementType elementType in Enum.GetValues(typeof(SearchableElementType)))
			{
				// Values with an underlying integer of zero or less are left out, so the None
				// value used elsewhere for 'no selection' never appears as a choice.
				if(((int)elementType) > 0)
				{
					elements.Add(new Pair<string, SearchableElementType>(elementType.ToString(), elementType));
				}
			}
			// Ordinal comparison sorts by character code, so every name starting with an uppercase
			// letter comes before any name starting with a lowercase one.
			elements.Sort(SortAlgorithm.ShellSort, SortDirection.Ascending, (a, b) => string.Compare(a.Value1, b.Value1, StringComparison.Ordinal));
			_elementTypeComboBox.Properties.DataSource = elements;
			_elementTypeComboBox.Properties.DisplayMember = "Value1";
			_elementTypeComboBox.Properties.ValueMember = "Value2";
			// With no element type chosen, the fragment editors stay unfilled until the user picks
			// one, because FillQueryFragmentEditors returns early on None.
			_elementTypeComboBox.EditValue = null;	// don't default to a certain element.

			// set the font of the input controls based on whatever font is in the preferences
			var preferences = GuiStateSingleton.GetInstance().Preferences;
			// When preferences are missing, the editors keep the designer's Courier New font.
			if(preferences != null)
			{
				_headerEditControl.Font = preferences.TextEditorFont;
				_queryFragmentEditControl.Font = preferences.TextEditorFont;
				_footerEditControl.Font = preferences.TextEditorFont;
			}
			// BindCurrentQueryToControls clears _suppressEvents itself at its end, so events are
			// already live again before the next line runs.
			BindCurrentQueryToControls();
			_suppressEvents = false;
		}


		/// <summary>
		/// Binds the current query to controls.
		/// </summary>
		private void BindCurrentQueryToControls()
		{
			// With no query there is nothing to show, and the controls keep their current values.
			if(_currentSearchQuery == null)
			{
				return;
			}

			// The language combo index is set from the query's language enum, so the combo's item
			// order must match that enum's order; the header and footer are blanked here and are
			// only regenerated once an element type and language are chosen.
			_suppressEvents = true;

			// init the language combobox
			_languageComboBox.SelectedIndex = (int)_currentSearchQuery.LanguageType;

			// initialize the texteditor controls
			_queryFragmentEditControl.Document.Text = _currentSearchQuery.QueryText;
			_headerEditControl.Document.Text = string.Empty;
			_footerEditControl.Document.Text = string.Empty;

			// init the element type
			_elementTypeComboBox.EditValue = _currentSearchQuery.ElementType;

			_suppressEvents = false;
		}


		/// <summary>
		/// Fills the saved query combo.
		/// </summary>
		private void FillSavedQueryCombo()
		{
			// make a copy of the current selected element, if any
			var currentElement = _savedQueriesComboBox.EditValue as SavedElementSearchQuery;
			// The caller's flag value is restored in the finally block rather than set to false,
			// so a call made from inside a suppressed section does not switch events back on
			// early, even if the lookup throws.
			bool prevValue = _suppressEvents;
			_suppressEvents = true;
			try
			{
				// None stands for 'no element type chosen' and is passed on to the lookup as is.
				SearchableElementType elementType = SearchableElementType.None;
				if(_elementTypeComboBox.EditValue != null)
				{
					elementType = (SearchableElementType)_elementTypeComboBox.EditValue;
				}
				// SelectedItem is null when no language is chosen, and that null goes straight to
				// FindMatches.
				string language = (string)_languageComboBox.SelectedItem;

				// A fresh list is built on every call, so the combo always shows the project's
				// current saved queries; it stays empty when no project is open.
				var results = new BindingList<SavedElementSearchQuery>();
				var project = GuiStateSingleton.GetInstance().CurrentProject;
				if(project != null)
				{
					results.AddRange(project.SavedElementSearchQueries.FindMatches(language, elementType));
				}

				_savedQueriesComboBox.Properties.DataSource = results;
				// re-apply the select, if the item is still in the collection.
				_savedQueriesComboBox.EditValue = results.Contains(currentElement) ? currentElement : null;
				// This only looks at the selection and overrides the fuller rule in
				// EnableDisableControls until that method runs again.
				_deleteQueryButton.Enabled = (_savedQueriesComboBox.EditValue != null);
			}
			finally
			{
				_suppressEvents = prevValue;
			}
		}


		/// <summary>
		/// Fills the query fragment editors.
		/// </summary>
		private void FillQueryFragmentEditors()
		{
			// The guards run in order: a query, a search handler for its language, an element type
			// and a selected editor language are each required, and if any is missing, the editors
			// keep their previous text.
			if(_currentSearchQuery == null)
			{
				return;
			}
			// A null handler means there is no handler for the query's language.
			var searchHandler = SearchHandlerBase.Create(_currentSearchQuery.LanguageType);
			if(searchHandler == null)
			{
				return;
			}
			if(_currentSearchQuery.ElementType == SearchableElementType.None)
			{
				// we can't initialize the query yet without the element type to query.
				return;
			}
			SyntaxLanguage queryFragmentLanguage = GetLanguageObjectBasedOnSelectedLanguage();
			if(queryFragmentLanguage == null)
			{
				return;
			}
			// A second, separate language instance is used for the header and footer, so turning
			// off its error display below leaves error display in the fragment editor unchanged.
			SyntaxLanguage headerFooterLanguage = GetLanguageObjectBasedOnSelectedLanguage();
			_headerEditControl.Document.Language = headerFooterLanguage;
			_queryFragmentEditControl.Document.Language = queryFragmentLanguage;
			// set the language data to the project resolver. Not necessary for the header/footer text editor controls
			_queryFragmentEditControl.Document.LanguageData = GuiStateSingleton.GetIntellisenseSupport().DotNetProjectResolver;
			_footerEditControl.Document.Language = headerFooterLanguage;
			headerFooterLanguage.ErrorDisplayEnabled = false;
			// The header is generated from the usable namespaces found for IntelliSense, the
			// chosen element type and the current project, so it changes whenever either combo
			// changes.
			string headerCode = searchHandler.ProduceHeaderCode(GuiStateSingleton.GetIntellisenseSupport().DiscoveredUsableNamespaces, 
				_currentSearchQuery.ElementType, GuiStateSingleton.GetInstance().CurrentProject);
			string footerCode = searchHandler.ProduceFooterCode();
			
			// if the controlcode is empty, initialize it is a start for the user
			string controlCode = _currentSearchQuery.QueryText;
			// An empty query gets the handler's starter snippet for the element type; once the
			// snippet is placed in the editor, the text-changed handler copies it into the query.
			if(string.IsNullOrEmpty(controlCode))
			{
				controlCode = searchHandler.GetInitialCodeSnippetForSearchableElement(_currentSearchQuery.ElementType);
			}
			_headerEditControl.Document.Text = headerCode;
			_footerEditControl.Document.Text = footerCode;
			_queryFragmentEditControl.Document.Text = controlCode;
			// The fragment document's HeaderText and FooterText wrap the fragment in the generated
			// code when it is parsed, and the added newline makes the fragment start on a line of
			// its own.
			_queryFragmentEditControl.Document.HeaderText = headerCode + "\n";
			_queryFragmentEditControl.Document.FooterText = footerCode;
			// A reparse is forced so the new header, footer and language are applied to the
			// fragment at once.
			_queryFragmentEditControl.Document.Reparse();
		}


		/// <summary>
		/// Gets the language object based on selected language. 
		/// </summary>
		/// <returns>ActiproSoftware.SyntaxEditor.SyntaxLanguage instance for the current SelectedLanguage or
		/// null if no language is selected.</returns>
		private SyntaxLanguage GetLanguageObjectBasedOnSelectedLanguage()
		{
			// The choice is made on the combo's display strings, so renaming a combo item without
			// changing these cases makes this method return null.
			string currentLanguage = (string)_languageComboBox.SelectedItem;
			if(currentLanguage == null)
			{
				return null;
			}
			// Each call creates a new language object, and an unlisted string leaves toReturn
			// null.
			SyntaxLanguage toReturn = null;
			switch(currentLanguage)
			{
				case "C#":
					toReturn = new CSharpSyntaxLanguage();
					break;
				case "VB.NET":
					toReturn = new ActiproSoftware.SyntaxEditor.Addons.VB.VBSyntaxLanguage();
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Performs the save
		/// </summary>
		/// <param name="toSave">To save.</param>
		private void PerformSave(SavedElementSearchQuery toSave)
		{
			// Without a query there is no text to store, so nothing is saved.
			if(toSave == null || _currentSearchQuery == null)
			{
				return;
			}
			// The saved entry keeps its own name, language and element type but takes the text
			// currently in the editor.
			GuiStateSingleton.GetInstance().CurrentProject.SavedElementSearchQueries.Save(toSave.Name, toSave.Language, 
				toSave.ElementType, _currentSearchQuery.QueryText);
			FillSavedQueryCombo();
			// Clearing Modified after the save marks the fragment as unchanged since the last
			// save.
			_queryFragmentEditControl.Document.Modified = false;
			_queryFragmentEditControl.Refresh();
		}
		
		
		/// <summary>
		/// Performs the save as.
		/// </summary>
		private void PerformSaveAs()
		{
			// Save As needs a query, a chosen element type, a chosen language and an open project,
			// and it returns silently when any of them is missing.
			if(_currentSearchQuery == null)
			{
				return;
			}
			SearchableElementType elementType = SearchableElementType.None;
			if(_elementTypeComboBox.EditValue != null)
			{
				elementType = (SearchableElementType)_elementTypeComboBox.EditValue;
			}
			string language = (string)_languageComboBox.SelectedItem;
			if(elementType == SearchableElementType.None)
			{
				return;
			}
			if(string.IsNullOrEmpty(language))
			{
				return;
			}
			// see if there's a saved element search query which cannot be overwritten. Not used, but
			// could be used in new save as.
			var currentSelectedItem = _savedQueriesComboBox.EditValue;

			bool saved = false;
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			// The name prompt repeats until the user enters a name that is unused for this
			// language and element type, or cancels.
			while(!saved)
			{
				string saveName = string.Empty;
				using(var inputter = new SD.GalbeRa.Gui.Forms.StringInput("Query Name", "Please specify a unique name for the query to save"))
				{
					if(inputter.ShowDialog(this)==DialogResult.Cancel)
					{
						return;
					}
					// A null input counts as empty, and surrounding spaces are trimmed, so '  Foo
					// ' is stored as 'Foo' and a blank entry makes the prompt appear again.
					saveName = (inputter.Input ?? string.Empty).Trim();
				}
				// Names only need to be unique within the same language and element type, so one
				// name can be used once for C# and again for VB.NET.
				if(!string.IsNullOrEmpty(saveName) && (currentProject.SavedElementSearchQueries.FindMatch(saveName, language, elementType) == null))
				{
					var toSave = currentProject.SavedElementSearchQueries.Save(saveName, language, elementType, _currentSearchQuery.QueryText);
					// The refill builds a new list, so the newly saved entry is looked up in it
					// before being selected.
					FillSavedQueryCombo();
					var dataSource = _savedQueriesComboBox.Properties.DataSource as System.Collections.IList;
					// re-apply the select
					if(dataSource != null)
					{
						_savedQueriesComboBox.EditValue = dataSource.Contains(toSave) ? toSave : null;
					}
					saved = true;
				}
			}
		}
		
		
		/// <summary>
		/// Handles the run query event, which executes the query on the current project and returns the results.
		/// </summary>
		private void HandleRunQuery()
		{
			// The query must exist, be runnable and have a search handler for its language before
			// anything is compiled.
			if(_currentSearchQuery == null)
			{
				return;
			}
			if(!_currentSearchQuery.IsRunnable)
			{
				return;
			}
			var searchHandler = SearchHandlerBase.Create(_currentSearchQuery.LanguageType);
			if(searchHandler == null)
			{
				return;
			}

			// compose query
			string queryToRun = _headerEditControl.Text + Environment.NewLine + _queryFragmentEditControl.Text + Environment.NewLine + _footerEditControl.Text;
			MessageManagerSingleton.GetInstance().ClearCorrectableMessages();
			// The cached assembly is used as is unless the query reports that it needs compiling
			// again.
			var assemblyToUse = _currentSearchQuery.CompiledAssembly;
			if(_currentSearchQuery.RequiresCompilation)
			{
				// compile it
				var results = searchHandler.CompileQuery(queryToRun, GuiStateSingleton.GetIntellisenseSupport().AssembliesToReference);
				// Any error stops the run; warnings alone do not, since the loop below skips them
				// and execution continues.
				if(results.Errors.HasErrors)
				{
					GeneralGuiUtils.ShowMessage(this, "The query you formulated has one or more errors. Please consult the error pane for details", 
						"Errors detected in query", MessageBoxButtons.OK, MessageBoxIcon.Error);
					foreach(System.CodeDom.Compiler.CompilerError error in results.Errors)
					{
						if(error.IsWarning)
						{
							continue;
						}
						// correctable
						// if an error occurs, it's either in the ctor or Initialize method, so we use those places to anchor the
						// source location for. Line and Column are the location in the source.
						string errorText = error.ErrorText;
						// Each error produces two messages: a plain one with its number and line
						// and column, and an error message carrying a correction action.
						MessageManagerSingleton.GetInstance().DispatchMessage(new ApplicationCore.MessageReporting.NormalMessage(MessageSourceConstants.ElementSearch, 
							"Compile Error {0} in element search '{1}', at ({2}, {3}): {4}", error.ErrorNumber, _currentSearchQuery.Name, error.Line, error.Column, errorText));
						// The correction action asks the message manager to go to the element
						// search location when the user picks it.
						Action action = () =>
							{
								MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(
									new SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationData(SourceLocationDataType.ElementSearch));
							};
						MessageManagerSingleton.GetInstance().DispatchMessage(new SD.GalbeRa.ApplicationCore.MessageReporting.ErrorMessage("Element search '{0}'".AsFormatted(_currentSearchQuery.Name), true, error.ErrorText)
							.AddCorrection("Manually correct the error in the query fragment editor area in the Element Search window.", 1, action, ApplicationCore.CorrectionActionType.OnCompilationEvent));
					}
					return;
				}
				// The new assembly is stored on the query, so the next run can reuse it while
				// RequiresCompilation is false.
				assemblyToUse = results.CompiledAssembly;
				_currentSearchQuery.CompiledAssembly = assemblyToUse;		// updated so when the query is saved we have the previous query assembly 
																			// as well.
			}

			// all looks ok, run the query
			object results2 = searchHandler.RunQuery(GuiStateSingleton.GetInstance().CurrentProject, assemblyToUse);
			// A null result is reported to the user and not passed to listeners, so listeners of
			// ResultsRetrieved always get a non-null result.
			if(results2 == null)
			{
				GeneralGuiUtils.ShowMessage(this, "The query returned 'null' / 'Nothing' and this can't be shown as a result.", "No result",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// inform listeners
			ResultsRetrieved.RaiseEvent(this, new ContainerEventArgs<object>(results2));
		}
		
		
		/// <summary>
		/// Handles the click event of the _newQueryButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _newQueryButton_Click(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// Clearing the saved-query selection raises its change handler, which returns early on
			// null and so leaves the new query untouched.
			_currentSearchQuery = new SearchQueryDefinition("Ad-hoc query");
			// select the 'new' item
			_savedQueriesComboBox.EditValue = null;
			// Binding suppresses events, so the element-type and language handlers do not run and
			// the editors are not regenerated; FillSavedQueryCombo then lists the saved queries
			// that match the rebound combo values.
			BindCurrentQueryToControls();
			FillSavedQueryCombo();
		}
		
		
		/// <summary>
		/// Handles the EditValueChanged event of the _elementTypeComboBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _elementTypeComboBox_EditValueChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			if(GuiStateSingleton.GetInstance() == null)
			{
				return;
			}
			// get the elementtype from the combo
			SearchableElementType elementType = SearchableElementType.None;
			if(_elementTypeComboBox.EditValue != null)
			{
				elementType = (SearchableElementType)_elementTypeComboBox.EditValue;
			}
			// The order matters: the query is updated first, so the editor refill and the
			// saved-query filter both see the new element type.
			_currentSearchQuery.ElementType = elementType;
			EnableDisableControls();
			FillQueryFragmentEditors();
			FillSavedQueryCombo();
		}
		
		
		/// <summary>
		/// Handles the SelectedIndexChanged event of the _languageComboBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _languageComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			if(GuiStateSingleton.GetInstance() == null)
			{
				return;
			}
			// A negative index means the language selection was cleared, and the query keeps its
			// current language.
			if(_languageComboBox.SelectedIndex < 0)
			{
				return;
			}
			// The combo index maps straight onto the language enum: index 0 ('C#') and index 1
			// ('VB.NET') must line up with the enum's values.
			_currentSearchQuery.LanguageType = (SearchQueryLanguageType)_languageComboBox.SelectedIndex;
			EnableDisableControls();
			FillQueryFragmentEditors();
			FillSavedQueryCombo();
		}


		/// <summary>
		/// Handles the Click event of the _saveQueryButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _saveQueryButton_Click(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			if(GuiStateSingleton.GetInstance() == null)
			{
				return;
			}
			// With no saved query selected, Save behaves as Save As; if that leaves the new entry
			// selected, the lines below then save that entry as well.
			if(_savedQueriesComboBox.EditValue == null)
			{
				PerformSaveAs();
			}
			var queryToSave = _savedQueriesComboBox.EditValue as SavedElementSearchQuery;
			if(queryToSave == null)
			{
				return;
			}
			// all info was entered
			PerformSave(queryToSave);
		}
		
		
		/// <summary>
		/// Handles the Click event of the _saveQueryAsButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _saveQueryAsButton_Click(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			if(GuiStateSingleton.GetInstance() == null)
			{
				return;
			}
			PerformSaveAs();
		}
		
		
		/// <summary>
		/// Handles the Click event of the _deleteQueryButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _deleteQueryButton_Click(object sender, EventArgs e)
		{
			// Unlike the other handlers, this one does not check _suppressEvents.
			var selectedQuery = _savedQueriesComboBox.EditValue as SavedElementSearchQuery;
			if(selectedQuery == null)
			{
				return;
			}
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			// After removal the entry is no longer in the refilled list, so the selection becomes
			// null and the delete button is disabled.
			project.SavedElementSearchQueries.Remove(selectedQuery);
			FillSavedQueryCombo();
		}
		
		
		/// <summary>
		/// Handles the EditValueChanged event of the _savedQueriesComboBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _savedQueriesComboBox_EditValueChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			if(GuiStateSingleton.GetInstance() == null)
			{
				return;
			}
			if(_savedQueriesComboBox.EditValue == null)
			{
				return;
			}
			var searchQuery = _savedQueriesComboBox.EditValue as SavedElementSearchQuery;
			if(searchQuery == null)
			{
				return;
			}
			if(_currentSearchQuery == null)
			{
				// Only the query text is copied into the query, because the list is already
				// filtered to the current language and element type.
				_currentSearchQuery = new SearchQueryDefinition(searchQuery.Name);
			}
			_currentSearchQuery.QueryText = searchQuery.QueryText;
			// The editors are regenerated, and the loaded text shows unless it is empty, in which
			// case the starter snippet is used.
			FillQueryFragmentEditors();
			_deleteQueryButton.Enabled = true;
		}
		
		
		/// <summary>
		/// Handles the Click event of the _runQueryButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void _runQueryButton_Click(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			HandleRunQuery();
		}


		/// <summary>
		/// Handles the DocumentTextChanged event of the _queryFragmentEditControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DocumentModificationEventArgs"/> instance containing the event data.</param>
		private void _queryFragmentEditControl_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
		{
			// This handler has no _suppressEvents check, so text set by code is copied into the
			// query as well, which keeps the query text equal to the editor's text at all times.
			_currentSearchQuery.QueryText = _queryFragmentEditControl.Document.Text;
			EnableDisableControls();
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets the element type of the query to edit
		/// </summary>
		/// <value>The query element type.</value>
		internal SearchableElementType QueryElementType
		{
			// This throws when no query exists, for example after Dispose has cleared it.
			get { return _currentSearchQuery.ElementType; }
		}
		#endregion


		#region Class Member Declarations
		/// <summary>
		/// The query being edited; handlers assume it is not null, which holds from construction
		/// until Dispose.
		/// </summary>
		private SearchQueryDefinition _currentSearchQuery;
		/// <summary>
		/// True while code is changing the controls; the handlers check it so that programmatic
		/// changes do not run them again.
		/// </summary>
		private bool _suppressEvents;
		#endregion Class Member Declarations


		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing )
		{
			if( disposing )
			{
				// Clearing the query drops the reference to it and to any compiled assembly it
				// holds.
				_currentSearchQuery = null;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl _queryFragmentsGroupBox;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _queryFragmentEditControl;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _footerEditControl;
		/// <summary>
		/// The header and footer documents are read-only in InitializeComponent, so the fragment
		/// editor is the only place the user can type.
		/// </summary>
		private ActiproSoftware.SyntaxEditor.SyntaxEditor _headerEditControl;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private DevExpress.XtraEditors.SimpleButton _newQueryButton;
		private DevExpress.XtraEditors.SimpleButton _runQueryButton;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private DevExpress.XtraEditors.SimpleButton _saveQueryAsButton;
		private DevExpress.XtraEditors.SimpleButton _saveQueryButton;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.SimpleButton _deleteQueryButton;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		private DevExpress.XtraEditors.SplitterControl splitterControl2;
		private DevExpress.XtraEditors.LookUpEdit _elementTypeComboBox;
		private DevExpress.XtraEditors.LookUpEdit _savedQueriesComboBox;
		/// <summary>
		/// Its items are 'C#' and 'VB.NET' in that order, which both the language enum cast and the
		/// language switch depend on.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit _languageComboBox;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ActiproSoftware.SyntaxEditor.Document queryFragmentDocument = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer queryFragmentRenderer = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
			ActiproSoftware.SyntaxEditor.Document footerDocument = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer footerRenderer = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
			ActiproSoftware.SyntaxEditor.Document headerDocument = new ActiproSoftware.SyntaxEditor.Document();
			ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer headerRenderer = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
			_queryFragmentsGroupBox = new DevExpress.XtraEditors.GroupControl();
			_queryFragmentEditControl = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
			splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
			_footerEditControl = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			_headerEditControl = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			label1 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			_newQueryButton = new DevExpress.XtraEditors.SimpleButton();
			_runQueryButton = new DevExpress.XtraEditors.SimpleButton();
			groupBox3 = new DevExpress.XtraEditors.GroupControl();
			_languageComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
			_savedQueriesComboBox = new DevExpress.XtraEditors.LookUpEdit();
			_elementTypeComboBox = new DevExpress.XtraEditors.LookUpEdit();
			_deleteQueryButton = new DevExpress.XtraEditors.SimpleButton();
			_saveQueryAsButton = new DevExpress.XtraEditors.SimpleButton();
			_saveQueryButton = new DevExpress.XtraEditors.SimpleButton();
			label2 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(_queryFragmentsGroupBox)).BeginInit();
			_queryFragmentsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(groupBox3)).BeginInit();
			groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_languageComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_savedQueriesComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_elementTypeComboBox.Properties)).BeginInit();
			SuspendLayout();
			// 
			// _queryFragmentsGroupBox
			// 
			_queryFragmentsGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_queryFragmentsGroupBox.Controls.Add(_queryFragmentEditControl);
			_queryFragmentsGroupBox.Controls.Add(splitterControl1);
			_queryFragmentsGroupBox.Controls.Add(splitterControl2);
			_queryFragmentsGroupBox.Controls.Add(_footerEditControl);
			_queryFragmentsGroupBox.Controls.Add(_headerEditControl);
			_queryFragmentsGroupBox.Location = new Point(0, 115);
			_queryFragmentsGroupBox.Name = "_queryFragmentsGroupBox";
			_queryFragmentsGroupBox.Size = new Size(684, 528);
			_queryFragmentsGroupBox.TabIndex = 1;
			_queryFragmentsGroupBox.Text = "Query fragments";
			// 
			// _queryFragmentEditControl
			// 
			_queryFragmentEditControl.BracketHighlightingInclusive = true;
			_queryFragmentEditControl.BracketHighlightingVisible = true;
			_queryFragmentEditControl.Caret.BlinkInterval = 300;
			_queryFragmentEditControl.CurrentLineHighlightingVisible = true;
			_queryFragmentEditControl.CutCopyBlankLineWhenNoSelection = false;
			_queryFragmentEditControl.Dock = DockStyle.Fill;
			queryFragmentDocument.AutoCaseCorrectEnabled = true;
			queryFragmentDocument.LineModificationMarkingEnabled = true;
			queryFragmentDocument.Outlining.Mode = OutliningMode.Automatic;
			_queryFragmentEditControl.Document = queryFragmentDocument;
			_queryFragmentEditControl.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_queryFragmentEditControl.LineNumberMarginFont = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_queryFragmentEditControl.Location = new Point(2, 186);
			_queryFragmentEditControl.Name = "_queryFragmentEditControl";
			queryFragmentRenderer.CurrentLineHighlightBackColor = Color.GhostWhite;
			queryFragmentRenderer.CurrentLineHighlightBorderColor = Color.Gainsboro;
			queryFragmentRenderer.CurrentLineHighlightExtendsToMargins = true;
			queryFragmentRenderer.LineNumberMarginBackgroundFill = new ActiproSoftware.Drawing.SolidColorBackgroundFill(Color.FromArgb(216, 226, 231));
			queryFragmentRenderer.LineNumberMarginBorderColor = Color.DarkTurquoise;
			queryFragmentRenderer.ResetAllPropertiesOnSystemColorChange = false;
			queryFragmentRenderer.SelectionFocusedBorderColor = SystemColors.ControlDark;
			queryFragmentRenderer.SelectionUnfocusedBackColor = SystemColors.InactiveCaption;
			queryFragmentRenderer.SelectionUnfocusedForeColor = SystemColors.InactiveCaptionText;
			_queryFragmentEditControl.Renderer = queryFragmentRenderer;
			_queryFragmentEditControl.Size = new Size(680, 275);
			_queryFragmentEditControl.SplitType = SyntaxEditorSplitType.None;
			_queryFragmentEditControl.TabIndex = 1;
			_queryFragmentEditControl.VerticalScrollBarHintEnabled = true;
			_queryFragmentEditControl.VirtualSpaceAtDocumentEndEnabled = true;
			_queryFragmentEditControl.DocumentTextChanged += new DocumentModificationEventHandler(_queryFragmentEditControl_DocumentTextChanged);
			// 
			// splitterControl1
			// 
			splitterControl1.Dock = DockStyle.Top;
			splitterControl1.Location = new Point(2, 181);
			splitterControl1.Name = "splitterControl1";
			splitterControl1.Size = new Size(680, 5);
			splitterControl1.TabIndex = 7;
			splitterControl1.TabStop = false;
			// 
			// splitterControl2
			// 
			splitterControl2.Dock = DockStyle.Bottom;
			splitterControl2.Location = new Point(2, 461);
			splitterControl2.Name = "splitterControl2";
			splitterControl2.Size = new Size(680, 5);
			splitterControl2.TabIndex = 8;
			splitterControl2.TabStop = false;
			// 
			// _footerEditControl
			// 
			_footerEditControl.Caret.BlinkInterval = 300;
			_footerEditControl.CutCopyBlankLineWhenNoSelection = false;
			_footerEditControl.Dock = DockStyle.Bottom;
			footerDocument.AutoCaseCorrectEnabled = true;
			footerDocument.LineModificationMarkingEnabled = true;
			footerDocument.Outlining.Mode = OutliningMode.Automatic;
			footerDocument.ReadOnly = true;
			footerDocument.SemanticParsingEnabled = false;
			_footerEditControl.Document = footerDocument;
			_footerEditControl.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_footerEditControl.LineNumberMarginFont = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_footerEditControl.Location = new Point(2, 466);
			_footerEditControl.Name = "_footerEditControl";
			footerRenderer.CurrentLineHighlightBackColor = Color.GhostWhite;
			footerRenderer.CurrentLineHighlightBorderColor = Color.Gainsboro;
			footerRenderer.CurrentLineHighlightExtendsToMargins = true;
			footerRenderer.LineNumberMarginBackgroundFill = new ActiproSoftware.Drawing.SolidColorBackgroundFill(Color.FromArgb(216, 226, 231));
			footerRenderer.LineNumberMarginBorderColor = Color.DarkTurquoise;
			footerRenderer.ResetAllPropertiesOnSystemColorChange = false;
			footerRenderer.SelectionFocusedBorderColor = SystemColors.ControlDark;
			footerRenderer.SelectionUnfocusedBackColor = SystemColors.InactiveCaption;
			footerRenderer.SelectionUnfocusedForeColor = SystemColors.InactiveCaptionText;
			_footerEditControl.Renderer = footerRenderer;
			_footerEditControl.Size = new Size(680, 60);
			_footerEditControl.SplitType = SyntaxEditorSplitType.None;
			_footerEditControl.TabIndex = 2;
			_footerEditControl.UseDisabledRenderingForReadOnlyMode = true;
			_footerEditControl.VerticalScrollBarHintEnabled = true;
			_footerEditControl.VirtualSpaceAtDocumentEndEnabled = true;
			// 
			// _headerEditControl
			// 
			_headerEditControl.Caret.BlinkInterval = 300;
			_headerEditControl.CutCopyBlankLineWhenNoSelection = false;
			_headerEditControl.Dock = DockStyle.Top;
			headerDocument.AutoCaseCorrectEnabled = true;
			headerDocument.LineModificationMarkingEnabled = true;
			headerDocument.Outlining.Mode = OutliningMode.Automatic;
			headerDocument.ReadOnly = true;
			_headerEditControl.Document = headerDocument;
			_headerEditControl.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_headerEditControl.LineNumberMarginFont = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			_headerEditControl.Location = new Point(2, 21);
			_headerEditControl.Name = "_headerEditControl";
			headerRenderer.CurrentLineHighlightBackColor = Color.GhostWhite;
			headerRenderer.CurrentLineHighlightBorderColor = Color.Gainsboro;
			headerRenderer.LineNumberMarginBackgroundFill = new ActiproSoftware.Drawing.SolidColorBackgroundFill(Color.FromArgb(216, 226, 231));
			headerRenderer.LineNumberMarginBorderColor = Color.DarkTurquoise;
			headerRenderer.ResetAllPropertiesOnSystemColorChange = false;
			headerRenderer.SelectionFocusedBorderColor = SystemColors.ControlDark;
			headerRenderer.SelectionUnfocusedBackColor = SystemColors.InactiveCaption;
			headerRenderer.SelectionUnfocusedForeColor = SystemColors.InactiveCaptionText;
			_headerEditControl.Renderer = headerRenderer;
			_headerEditControl.Size = new Size(680, 160);
			_headerEditControl.SplitType = SyntaxEditorSplitType.None;
			_headerEditControl.TabIndex = 0;
			_headerEditControl.UseDisabledRenderingForReadOnlyMode = true;
			_headerEditControl.VerticalScrollBarHintEnabled = true;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(7, 31);
			label1.Name = "label1";
			label1.Size = new Size(70, 13);
			label1.TabIndex = 2;
			label1.Text = "Element type";
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new Point(7, 55);
			label3.Name = "label3";
			label3.Size = new Size(54, 13);
			label3.TabIndex = 2;
			label3.Text = "Language";
			// 
			// _newQueryButton
			// 
			_newQueryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_newQueryButton.Location = new Point(443, 27);
			_newQueryButton.Name = "_newQueryButton";
			_newQueryButton.Size = new Size(75, 23);
			_newQueryButton.TabIndex = 1;
			_newQueryButton.Text = "&New";
			_newQueryButton.Click += new EventHandler(_newQueryButton_Click);
			// 
			// _runQueryButton
			// 
			_runQueryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_runQueryButton.Location = new Point(549, 27);
			_runQueryButton.Name = "_runQueryButton";
			_runQueryButton.Size = new Size(129, 41);
			_runQueryButton.TabIndex = 7;
			_runQueryButton.Text = "Run &query";
			_runQueryButton.Click += new EventHandler(_runQueryButton_Click);
			// 
			// groupBox3
			// 
			groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			groupBox3.Controls.Add(_languageComboBox);
			groupBox3.Controls.Add(_savedQueriesComboBox);
			groupBox3.Controls.Add(_elementTypeComboBox);
			groupBox3.Controls.Add(_runQueryButton);
			groupBox3.Controls.Add(_deleteQueryButton);
			groupBox3.Controls.Add(_saveQueryAsButton);
			groupBox3.Controls.Add(_saveQueryButton);
			groupBox3.Controls.Add(_newQueryButton);
			groupBox3.Controls.Add(label3);
			groupBox3.Controls.Add(label2);
			groupBox3.Controls.Add(label1);
			groupBox3.Location = new Point(0, 1);
			groupBox3.Name = "groupBox3";
			groupBox3.Size = new Size(684, 109);
			groupBox3.TabIndex = 0;
			groupBox3.Text = "Query details";
			// 
			// _languageComboBox
			// 
			_languageComboBox.Location = new Point(95, 52);
			_languageComboBox.Name = "_languageComboBox";
			_languageComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			_languageComboBox.Properties.Items.AddRange(new object[] {
				"C#",
				"VB.NET"});
			_languageComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			_languageComboBox.Size = new Size(100, 20);
			_languageComboBox.TabIndex = 9;
			_languageComboBox.SelectedIndexChanged += new EventHandler(_languageComboBox_SelectedIndexChanged);
			// 
			// _savedQueriesComboBox
			// 
			_savedQueriesComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_savedQueriesComboBox.Location = new Point(95, 76);
			_savedQueriesComboBox.Name = "_savedQueriesComboBox";
			_savedQueriesComboBox.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
			_savedQueriesComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			_savedQueriesComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
				new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
			_savedQueriesComboBox.Properties.DisplayMember = "Name";
			_savedQueriesComboBox.Properties.DropDownRows = 15;
			_savedQueriesComboBox.Properties.NullText = "";
			_savedQueriesComboBox.Size = new Size(342, 20);
			_savedQueriesComboBox.TabIndex = 8;
			_savedQueriesComboBox.EditValueChanged += new EventHandler(_savedQueriesComboBox_EditValueChanged);
			// 
			// _elementTypeComboBox
			// 
			_elementTypeComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_elementTypeComboBox.Location = new Point(95, 28);
			_elementTypeComboBox.Name = "_elementTypeComboBox";
			_elementTypeComboBox.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
			_elementTypeComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			_elementTypeComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
				new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Value1", "Element Type")});
			_elementTypeComboBox.Properties.DropDownRows = 15;
			_elementTypeComboBox.Properties.NullText = "";
			_elementTypeComboBox.Properties.ShowHeader = false;
			_elementTypeComboBox.Size = new Size(342, 20);
			_elementTypeComboBox.TabIndex = 8;
			_elementTypeComboBox.EditValueChanged += new EventHandler(_elementTypeComboBox_EditValueChanged);
			// 
			// _deleteQueryButton
			// 
			_deleteQueryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_deleteQueryButton.Location = new Point(603, 75);
			_deleteQueryButton.Name = "_deleteQueryButton";
			_deleteQueryButton.Size = new Size(75, 23);
			_deleteQueryButton.TabIndex = 6;
			_deleteQueryButton.Text = "Delete";
			_deleteQueryButton.Click += new EventHandler(_deleteQueryButton_Click);
			// 
			// _saveQueryAsButton
			// 
			_saveQueryAsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_saveQueryAsButton.Location = new Point(523, 75);
			_saveQueryAsButton.Name = "_saveQueryAsButton";
			_saveQueryAsButton.Size = new Size(75, 23);
			_saveQueryAsButton.TabIndex = 5;
			_saveQueryAsButton.Text = "Save As...";
			_saveQueryAsButton.Click += new EventHandler(_saveQueryAsButton_Click);
			// 
			// _saveQueryButton
			// 
			_saveQueryButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_saveQueryButton.Location = new Point(443, 75);
			_saveQueryButton.Name = "_saveQueryButton";
			_saveQueryButton.Size = new Size(75, 23);
			_saveQueryButton.TabIndex = 4;
			_saveQueryButton.Text = "Save";
			_saveQueryButton.Click += new EventHandler(_saveQueryButton_Click);
			// 
			// label2
			// 
			label2.Location = new Point(10, 79);
			label2.Name = "label2";
			label2.Size = new Size(68, 13);
			label2.TabIndex = 2;
			label2.Text = "Saved queries";
			// 
			// ElementSearchQueryEditor
			// 
			AutoScaleMode = AutoScaleMode.Inherit;
			Controls.Add(_queryFragmentsGroupBox);
			Controls.Add(groupBox3);
			Name = "ElementSearchQueryEditor";
			Size = new Size(684, 643);
			((System.ComponentModel.ISupportInitialize)(_queryFragmentsGroupBox)).EndInit();
			_queryFragmentsGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(groupBox3)).EndInit();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(_languageComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_savedQueriesComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_elementTypeComboBox.Properties)).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}

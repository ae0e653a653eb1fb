using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Classes.QuickModel;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Quick model editor. Single screen gui which is used to quickly create a model by putting in commands which are parsed and executed.
	/// </summary>
	public partial class QuickModelEditor : XtraUserControl, IIconProvider, IMdiChild
	{
		#region Class Member Declarations
		private SyntaxLanguage _qmlLanguage;
		private QuickModelParser _parser;
		private ModelView _tmpModelView;
		private readonly List<string> _commandHistory;
		private int _commandHistoryIndex;
		private bool _browsingThroughHistory;
		#endregion
		
		/// <summary>
		/// Constructor
		/// </summary>
		public QuickModelEditor()
		{
			InitializeComponent();
			this.Text = "Quick Model Editor";
			this.Icon = SD.GalbeRa.Gui.Properties.Resources.QuickModelIcon_v5;
			_commandHistory = new List<string>();
			_commandHistoryIndex = -1;
			_browsingThroughHistory = false;
		}


		#region Class Property Declarations

		#endregion
		
		#region Class Method Overrides
		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.Load"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_qmlLanguage = GuiStateSingleton.GetIntellisenseSupport().LoadOutputLanguageDefinition("QML");
			_inputEditor.Document.Language = _qmlLanguage;

			// apply text font settings from user preferences
			UserConfiguration configuration = GuiStateSingleton.GetInstance().Preferences;
			if(configuration != null)
			{
				_inputEditor.Font = configuration.TextEditorFont;
				_inputEditor.WordWrap = (configuration.WordWrap ? WordWrapType.Word : WordWrapType.None);
				_inputEditor.WordWrapGlyphVisible = configuration.WordWrap;
			}
			_inputEditor.Focus();

			var currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			// Without a project no parser or model view is created, so the methods that use
			// _parser check for it first.
			if(currentProject == null)
			{
				return;
			}
			_tmpModelView = new ModelView(currentProject, "QuickModel");
			_modelViewer.BindData(_tmpModelView, true, true, false);
			// Disable the incremental layout button, as we don't update a real working group, so trying to save a layout would fail. Also, to save
			// screen real-estate and avoid clutter.
			_modelViewer.IncrementalLayoutButtonEnabled = false;

			// The parser writes into the temporary model view that the diagram shows, which is why
			// the diagram updates as commands run. Token text is read from the editor document
			// through the last callback.
			_parser = new QuickModelParser(s => LogError(s), s => LogLine(s), _tmpModelView, tr => _inputEditor.Document.GetSubstring(tr));
			_parser.ActiveScopeUpdated += _parser_ActiveScopeUpdated;
			_parser.GraphLayoutResetRequested += _parser_GraphLayoutResetRequested;
			_parser.CenterViewOfGraphRequested += _parser_CenterViewOfGraphRequested;
			// Shows the parser's starting scope once; later changes arrive through
			// ActiveScopeUpdated.
			DisplayScope();
			
		}
		
		/// <summary>
		/// Executes the contents of the input editor
		/// </summary>
		private void ExecuteInput()
		{
			if(_parser == null)
			{
				return;
			}
			// The text is stored in the history before execution, and the index points at this
			// newest entry so the next Ctrl+Up shows it first.
			_commandHistory.Add(_inputEditor.Document.Text);
			_commandHistoryIndex = _commandHistory.Count - 1;
			// The tokens are taken before the editor is cleared, and the log is emptied so it
			// holds only this command's output.
			var tokens = _inputEditor.Document.Tokens;
			_logOutputTextBox.Text = string.Empty;

			var uc = new UndoablePeriodCommand($"Executing quick model line: '{_inputEditor.Document.Text}'");
			// The whole parse runs inside one undoable period, so every model change made by a
			// single command line is undone as one step.
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(uc, () =>
			{
				_parser.ParseAndExecuteInput(tokens);
			});

			// The caret is reset to 0 before the text is cleared so it never points past the end
			// of the empty document.
			_inputEditor.Caret.Offset = 0;
			_inputEditor.Document.Text = string.Empty;
		}


		#endregion	
	
		#region Class Event Handlers

		/// <summary>
		/// Displays the current scope.
		/// </summary>
		private void DisplayScope()
		{
			var sb = new StringBuilder();
			// A null or empty group name is shown as "<empty group>"; the element part is added
			// only when an element is in scope.
			if(string.IsNullOrEmpty(_parser.ActiveScope.GroupName))
			{
				sb.Append("<empty group>");
			}
			else
			{
				sb.Append(_parser.ActiveScope.GroupName);
			}
			if(_parser.ActiveScope.ElementName != null)
			{
				sb.AppendFormat(":{0}", _parser.ActiveScope.ElementName);
			}
			_activeScopeTextBox.Text = sb.ToString();
		}
		
		/// <summary>
		/// Displays the current history command instead in the editor instead of the current contents
		/// </summary>
		private void DisplayHistoryCommandInInput()
		{
			// Guards both the -1 index of an empty history and any index outside the list.
			if(_commandHistoryIndex < 0 || _commandHistoryIndex >= _commandHistory.Count)
			{
				// nothing to display, there's no history
				return;
			}
			
			_inputEditor.Document.Text = _commandHistory[_commandHistoryIndex];
			_inputEditor.Caret.Offset = 0;
		}
		
		/// <summary>
		/// Logs the line to log window.
		/// </summary>
		/// <param name="toLog">To log.</param>
		/// <param name="args">The args.</param>
		private void LogLine(string toLog, params string[] args)
		{
			// Log is always back to normal font color (black).
			_logOutputTextBox.ForeColor = SystemColors.WindowText;
			// The message is used as a format string, so a literal '{' or '}' in toLog without
			// arguments makes string.Format throw.
			_logOutputTextBox.Text += string.Format(toLog + Environment.NewLine, (object[])args);
		}



		/// <summary>
		/// Logs the error to log window. Font will be set to font red color.
		/// </summary>
		/// <param name="toLog">To log.</param>
		/// <param name="arguments">The args.</param>
		private void LogError(string toLog, params string[] arguments)
		{
			LogLine("Error detected: " + toLog, arguments);
			// The color is set after LogLine, which resets it to black; the whole log box then
			// turns red, including earlier lines.
			_logOutputTextBox.ForeColor = Color.Red;
		}

		

		private void _inputEditor_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Space:
					if(!e.Control)
					{
						break;
					}
					// ctrl + shift + space:
					// Type shortcuts and valuetypes.
					// ctrl + space:
					// names in scope.
					// ctrl + alt + space:
					// show relationships words.
					if(e.Shift)
					{
						// show user defined types.
						DisplayTypeShortcutIntelliprompt();
						return;
					}
					if(e.Alt)
					{
						DisplayRelationshipsIntelliprompt();
						return;
					}
					DisplayNamesInScopeIntelliprompt();
					break;
				case Keys.Return:
					// execute command, but save it in the history first.
					if(_inputEditor.IntelliPrompt.MemberList.Visible)
					{
						break;
					}

					ExecuteInput();
					e.Handled = true;
					_browsingThroughHistory = false;
					break;
				case Keys.Up:
					// only if control is pressed, otherwise we're not browsing
					if(!e.Control)
					{
						break;
					}
					// The first Ctrl+Up after executing shows the newest entry without moving the
					// index; only later presses step back. Below 0 the index wraps to the newest
					// entry, so browsing cycles.
					if(_browsingThroughHistory)
					{
						_commandHistoryIndex--;
					}
					if(_commandHistoryIndex < 0)
					{
						// last command
						_commandHistoryIndex = _commandHistory.Count - 1;
					}
					DisplayHistoryCommandInInput();
					_browsingThroughHistory = true;
					break;
				case Keys.Down:
					// only if control is pressed, otherwise we're not browsing
					if(!e.Control)
					{
						break;
					}
					if(_browsingThroughHistory)
					{
						_commandHistoryIndex++;
					}
					// Going past the newest entry wraps to the oldest one; with an empty history
					// the index becomes -1, which the display method treats as nothing to show.
					if(_commandHistoryIndex >= _commandHistory.Count)
					{
						_commandHistoryIndex = 0;
						if(_commandHistory.Count == 0)
						{
							_commandHistoryIndex = -1;
						}
					}
					DisplayHistoryCommandInInput();
					_browsingThroughHistory = true;
					break;
			}
		}
		
		# region Instrumentalistion for Intelliprompt
		/// <summary>
		/// Displays the type shortcuts intelliprompt.
		/// </summary>
		private void DisplayTypeShortcutIntelliprompt()
		{
			var currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			var itemsToAdd = new List<IntelliPromptMemberListItem>();
			foreach(var typeShortcut in currentProject.TypeShortcuts)
			{
				itemsToAdd.Add(new IntelliPromptMemberListItem(typeShortcut.Shortcut, (int)IconIndex.DotNetType, 
															   string.Format("Represented type: '{0}.{1}'. Default length/precision/scale: {2}/{3}/{4}",
																			 typeShortcut.RepresentedType.Namespace,
																			 typeShortcut.RepresentedType.Name,
																			 typeShortcut.DefaultLength, typeShortcut.DefaultPrecision,
																			 typeShortcut.DefaultScale)));
			}
			
			foreach(var valueType in currentProject.ValueTypes)
			{
				itemsToAdd.Add(new IntelliPromptMemberListItem(valueType.FullNameForXml, (int)IconIndex.ValueType));
			}

			DisplayIntelliprompt(itemsToAdd);
		}
		
		/// <summary>
		/// Displays the relationships intelliprompt.
		/// </summary>
		private void DisplayRelationshipsIntelliprompt()
		{
			// The relationship list is fixed and does not depend on the project or the scope.
			int iconIndex = (int)IconIndex.Enum;
			DisplayIntelliprompt(new List<IntelliPromptMemberListItem>
				{
									new IntelliPromptMemberListItem("1n", iconIndex, "Defines a one-to-many (1:n) relationship."),
									new IntelliPromptMemberListItem("11", iconIndex, "Defines a one-to-one (1:1) relationship."),
									new IntelliPromptMemberListItem("m1", iconIndex, "Defines a many-to-one (m:1) relationship.")
				});
		}
		
		
		/// <summary>
		/// Displays the intelliprompt for types in scope.
		/// </summary>
		private void DisplayNamesInScopeIntelliprompt()
		{
			List<IntelliPromptMemberListItem> itemsToAdd = null;
			if(_parser == null)
			{
				return;
			}
			switch(_parser.ActiveScope.GetTypeOfName())
			{
				case QuickModelElementNameType.GroupName:
					// show entities in group
					itemsToAdd = DetermineListOfEntitiesForIntelliprompt();
					break;
				case QuickModelElementNameType.ElementName:
					// show fields of the entity.
					itemsToAdd = DetermineListOfFieldItemsForIntelliprompt();
					break;
			}

			if((itemsToAdd == null) || (itemsToAdd.Count <= 0))
			{
				return;
			}
			DisplayIntelliprompt(itemsToAdd);
		}
		
		/// <summary>
		/// Determines the list of entities for intelliprompt given that the current scope points to a group.
		/// </summary>
		/// <returns>
		/// A list of IntelliPromptMemberListItem items which represent the entities
		/// </returns>
		private List<IntelliPromptMemberListItem> DetermineListOfEntitiesForIntelliprompt()
		{
			var itemsToAdd = new List<IntelliPromptMemberListItem>();
			var currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return itemsToAdd;
			}
			IEnumerable<EntityDefinition> toTest = currentProject.EntityModel.Vertices;
			if(!string.IsNullOrEmpty(_parser.ActiveScope.GroupName))
			{
				// Only entities of the active group are offered; with no group in scope all
				// entities in the model are listed.
				toTest = currentProject.EntityModel.Vertices.Where(e => e.GroupName == (_parser.ActiveScope.GroupName ?? string.Empty));
			}

			foreach(var e in toTest)
			{
				int iconIndex = (int)IconIndex.Entity;
				if(e.InheritanceType != InheritanceHierarchyType.None)
				{
					iconIndex = e.IsAbstract ?
									(e.IsSubType ? (int)IconIndex.AbstractSubtype : (int)IconIndex.AbstractSupertype)
									:
									(e.IsSubType ? (int)IconIndex.Subtype : (int)IconIndex.Supertype);
				}
				itemsToAdd.Add(
					new IntelliPromptMemberListItem(string.IsNullOrEmpty(e.GroupName) ? e.Name : e.FullNameForXml
													, iconIndex));
			}
			return itemsToAdd;
		}
		
		/// <summary>
		/// Determines the list of entities for intelliprompt given that the current scope points to an entity element.
		/// </summary>
		/// <returns>
		/// A list of IntelliPromptMemberListItem items which represent the fields
		/// </returns>
		private List<IntelliPromptMemberListItem> DetermineListOfFieldItemsForIntelliprompt()
		{
			var itemsToAdd = new List<IntelliPromptMemberListItem>();
			var currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return itemsToAdd;
			}
			// Null scope parts are replaced by empty strings for the lookup; if nothing is found
			// or the element is not an entity, the list stays empty and no prompt is shown.
			var e = currentProject.FindEntityBaseElement(_parser.ActiveScope.GroupName ?? string.Empty, _parser.ActiveScope.ElementName ?? string.Empty) as EntityDefinition;
			if(e != null)
			{
				foreach(var field in e.GetAllFieldsInElement(true))
				{
					// Identifying fields get the PK icon so they stand out in the list.
					int iconIndex = field.IsPartOfIdentifyingFields ? (int)IconIndex.PkField : (int)IconIndex.Field;
					itemsToAdd.Add(new IntelliPromptMemberListItem(field.Name, iconIndex));
				}
			}
			return itemsToAdd;
		}
		
		/// <summary>
		/// Displays the intelliprompt.
		/// </summary>
		/// <param name="toAdd">To add.</param>
		private void DisplayIntelliprompt(List<IntelliPromptMemberListItem> toAdd)
		{
			var memberList = _inputEditor.IntelliPrompt.MemberList;
			memberList.ResetAllowedCharacters();
			// ':' is allowed while the list is open because group-qualified names are built with
			// it, as in the scope display "group:element", so typing it must not close the list.
			memberList.AllowedCharacters.Add(':');
			memberList.ImageList = _projectItemsIcons;
			memberList.Clear();
			if(toAdd.Count > 0)
			{
				var textBeforeCaret = GetTextBeforeCaret() ?? string.Empty;
				var textBeforeCaretTrimmed = textBeforeCaret.TrimEnd();
				// Filtering happens only when the text before the caret has no trailing
				// whitespace; after a space the full list is shown unfiltered. Example: with
				// "Cust" before the caret, an item "Customer" is kept and gets "omer" as its pre
				// text.
				if(!string.IsNullOrWhiteSpace(textBeforeCaret) && textBeforeCaret.Length == textBeforeCaretTrimmed.Length)
				{
					// there's a string before the caret and this string has no whitespace at the end, meaning there's a possible match
					// with one of the identifiers, so we cut down the items in toAdd to the item with the prefix textBeforeCaret.
					toAdd = toAdd.Where(i => i.Text.StartsWith(textBeforeCaret)).ToList();
					if(toAdd.Count <= 0)
					{
						return;
					}
					// fill the AutoCompletePreText property of each item, in this case we'll match based on the pre text.
					foreach(var itemToAdd in toAdd)
					{
						// The pre text is the part of the item after the typed prefix, so the
						// member list completes only the missing characters instead of inserting
						// the whole name again.
						itemToAdd.AutoCompletePreText = itemToAdd.Text.Substring(textBeforeCaret.Length, itemToAdd.Text.Length - (textBeforeCaret.Length));
					}

					memberList.MatchBasedOnItemPreText = true;
				}
				// Items are sorted with the application's name comparer so the order matches the
				// rest of the designer.
				memberList.AddRange(toAdd.OrderBy(i => i.Text, ApplicationUtils.GetNameOrderingComparer()).ToArray());
				memberList.Show();
			}
		}
		
		/// <summary>
		/// Gets the string in the line before the caret.
		/// </summary>
		/// <returns></returns>
		private string GetTextBeforeCaret()
		{
			if(_inputEditor.Caret.DocumentPosition.Character <= 0)
			{
				return string.Empty;
			}

			// select the word before the caret. If the caret is placed right after a keyword, it's begin too far, so we decrease the caret position by one. 
			int caretPosition = _inputEditor.Caret.Offset;
			var token = _inputEditor.Document.Tokens.GetTokenAtOffset(caretPosition);
			// A caret at the very end of the text sits on the document-end token, so the lookup is
			// repeated one character back to reach the word just typed.
			if(token.IsDocumentEnd)
			{
				caretPosition--;
				if(caretPosition < 0)
				{
					return string.Empty;
				}
			}
			token = _inputEditor.Document.Tokens.GetTokenAtOffset(caretPosition);
			if(token == null || token.IsDocumentEnd)
			{
				return string.Empty;
			}
			// select token starting at this token, backwards until a whitespace token is found.
			int startToken = 0;
			int endToken = -1;
			for(int i = _inputEditor.Document.Tokens.Count - 1; i >= 0; i--)
			{
				if(_inputEditor.Document.Tokens[i] == token)
				{
					endToken = i;
				}
				else
				{
					if(_inputEditor.Document.Tokens[i].IsWhitespace && endToken >= 0)
					{
						startToken = i + 1;
						break;
					}
				}
			}
			var textToReturn = new StringBuilder();
			for(int i = startToken; i <= endToken; i++)
			{
				textToReturn.Append(_inputEditor.Document.GetTokenText(_inputEditor.Document.Tokens[i]));
			}
			return textToReturn.ToString();
		}
		#endregion
		
		
		private void _parser_ActiveScopeUpdated(object sender, EventArgs e)
		{
			DisplayScope();
		}


		private void _parser_GraphLayoutResetRequested(object sender, EventArgs e)
		{
			_modelViewer.ResetGraphLayout();
		}

		private void _parser_GraphLinkLayoutResetRequested(object sender, EventArgs e)
		{
			_modelViewer.ResetGraphLinkLayout();
		}

		private void _parser_CenterViewOfGraphRequested(object sender, EventArgs e)
		{
			_modelViewer.CenterGraphView();
		}


		#region Commands help flyout events

		private void _commandHelpToggleButton_Click(object sender, EventArgs e)
		{
			if(_commandHelpFlyOutPanel.FlyoutPanelState.IsActive)
			{
				_commandHelpFlyOutPanel.HideBeakForm();
				return;
			}
			_commandHelpFlyOutPanel.ShowBeakForm();
		}

		private void _commandHelpFlyOutPanel_ButtonClick(object sender, FlyoutPanelButtonClickEventArgs e)
		{
			var tag = e.Button.Tag.ToString() ?? string.Empty;
			if(tag == "Close")
			{
				_commandHelpFlyOutPanel.HideBeakForm();
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// The temporary model view is created in OnLoad only when a project exists, so it
				// may be null here.
				if(_tmpModelView != null)
				{
					_tmpModelView.Dispose();
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region IMdiChild Members

		/// <summary>
		/// Performs all actions necessary when the view is closing, like ask to save content.
		/// </summary>
		/// <param name="e">CancelEventArgs instance to handle cancellation of close.</param>
		public void PerformOnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// always close
		}


		/// <summary>
		/// Performs all actions necessary when the view is closed.
		/// </summary>
		public void PerformOnClosed()
		{
		}


		/// <summary>
		/// Performs all actions necessary when the view is receiving focus.
		/// </summary>
		public void PerformOnGotFocus()
		{
			_inputEditor.Focus();
		}


		/// <summary>
		/// Performs all actions necessary when the view is about to lose focus.
		/// </summary>
		public void PerformOnLostFocus()
		{
		}


		/// <summary>
		/// Gets the icon to show in the tab.
		/// </summary>
		/// <value></value>
		public System.Drawing.Image Icon { get; private set; }

		#endregion
		
		private void _commandHelpLabel_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
		{
			GuiStateSingleton.GetInstance().GuiController.NavigateToMoreInformationURL(e.Link);
		}
	}
}

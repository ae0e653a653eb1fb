using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.XPath;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.Drawing;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.CSharp;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using ActiproSoftware.SyntaxEditor.Addons.PlainText;
using ActiproSoftware.SyntaxEditor.Addons.VB;
using ActiproSoftware.SyntaxEditor.Addons.Xml;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using CSharpSyntaxLanguage = ActiproSoftware.SyntaxEditor.Addons.CSharp.CSharpSyntaxLanguage;
using Trigger = ActiproSoftware.SyntaxEditor.Trigger;
using VBSyntaxLanguage = ActiproSoftware.SyntaxEditor.Addons.VB.VBSyntaxLanguage;
using XmlSyntaxLanguage = ActiproSoftware.SyntaxEditor.Addons.Xml.XmlSyntaxLanguage;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>Control to host a text editor</summary>
	internal partial class TextEditor : XtraUserControl, IMdiChild, IIconProvider
	{
		#region	Class Member Declarations

		/// <summary>
		/// An empty string means no template language is set. The code compares against
		/// String.Empty, so null must not be stored here.
		/// </summary>
		private string _outputLanguageKey, _logicLanguageKey;
		private bool _isChanged, _suppressEvents, _inSqlMode;
		private readonly Encoding _encodingToUse;
		private readonly FindReplaceOptions _findReplacerOptions;
		private EditableFileInfo _fileInfoOfEditedFile;
		private CompilerResults _templateCompileResults;
		private readonly Action<string> _statusBarPanelUpdaterFunc;
		private int _lastCaretLineNumber, _lastCaretColumnNumber;
		private Action<string> _postSaveAction;
		private static readonly Dictionary<string, DynamicSyntaxLanguage> _cachedMergedLanguageCombis =
			new Dictionary<string, DynamicSyntaxLanguage>();
		#endregion

		/// <summary>CTor</summary>
		/// <param name="statusBarPanelUpdaterFunc"></param>
		internal TextEditor(Action<string> statusBarPanelUpdaterFunc)
		{
			InitializeComponent();

			Icon = Resources.TextFileIcon_v5;

			_statusBarPanelUpdaterFunc = statusBarPanelUpdaterFunc;

			// create content
			_templateCompileResults = null;
			_outputLanguageKey = String.Empty;
			_logicLanguageKey = String.Empty;
			_editControl.DocumentTextChanged += new DocumentModificationEventHandler(this._editControl_TextChanged);
			_isChanged = false;

			// Find/Replace options
			_findReplacerOptions = new FindReplaceOptions();

			_templateCompileResults = null;

			_encodingToUse = Encoding.UTF8;

			_lastCaretColumnNumber = 0;
			_lastCaretLineNumber = 0;

			_findReplacer.Initialize(_editControl, _findReplacerOptions);

			_inSqlMode = false;

			_refactorMenu.Enabled = false;

			// Setup GUI components
			ReflectLanguagesInGui();
			ReflectSqlModeInGui();

			// done with initialization, events can be handled now
			_suppressEvents = false;

			_sqlExecutionPanel.AssociatedEditor = this;
		}


		#region Event Handling

		/// <summary>Called when the <see cref="ISmartSchemaTrackerClientForm"/>'s Load event is raised</summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// handle Crtl+X, Ctrl+C, Ctrl+V etc. via the MDI for the child form
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// if this control is  started from VS.NET it doesn't have its own MDI, this window replaces
				// a window in the MDI of VS.NET. Commands using CTRL + a key, which are defined in our menu,
				// are then not handled first. That's why we redefined the Ctrl+Z and Ctrl+Y shortcuts to be
				// able to handle these in our own menu.
				_mainBarManager.MdiMenuMergeStyle = BarMdiMenuMergeStyle.Never;
				// Hosted in Visual Studio, the host handles plain Ctrl+Z/Ctrl+Y first, so undo and
				// redo move to Ctrl+Shift+Z and Ctrl+Shift+Y, where this menu receives them.
				_localRedoMenuItem.ItemShortcut = new BarShortcut((Keys.Y | Keys.Shift | Keys.Control));
				_localUndoMenuItem.ItemShortcut = new BarShortcut((Keys.Z | Keys.Shift | Keys.Control));
			}
			base.OnLoad(e);
		}


		/// <summary>Processes GUI key commands</summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// handle execute command
			if(_inSqlMode && _sqlExecutionPanel.HandleProcessCmdKey(ref msg, keyData))
			{
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion


		#region	Class Member Methods

		/// <summary>Loads a file in the editor, and sets up the languages and intellisense</summary>
		/// <param name="fileInfo">File to load in the editor</param>
		internal void OpenFileContentsInEditor(EditableFileInfo fileInfo)
		{
			if(fileInfo==null)
			{
				return;
			}

			// store the fileinfo for the file we're editing
			_fileInfoOfEditedFile = fileInfo;

			try
			{
				// Events stay suppressed while the text is loaded, so setting the text does not
				// mark the file as changed. The finally block turns them back on even when reading
				// the file throws.
				_suppressEvents = true;
				string outputLanguage = fileInfo.OutputLanguage;
				string logicLanguage = fileInfo.TemplateLanguage;

				// setup editor with right language settings
				SetupEditor(outputLanguage, logicLanguage);

				// SQL mode applies only to non-template files whose output language is exactly
				// "SQL". It must be set before ReflectSqlModeInGui, which reads it.
				_inSqlMode = !fileInfo.IsTemplate && (outputLanguage == "SQL");
				ReflectSqlModeInGui();

				// Load the file in the editor
				string pathFilename = fileInfo.GetCompletePathFilename();
				// The file is read with the encoding from the user preferences, while SaveFile
				// writes with the UTF-8 encoding set in the constructor.
				var textEncoding = CoreUtils.EncodingTypeToTextEncoding(GuiStateSingleton.GetInstance().Preferences.EncodingToUse);
				StreamReader reader = new StreamReader(pathFilename, textEncoding);
				string text = reader.ReadToEnd();
				reader.Close();
				_editControl.Text = text;
				_editControl.Document.Filename = pathFilename;
				// Intellisense is set up after the text is assigned, because it parses the
				// document text and skips an empty document.
				SetupIntellisense();

				// set dirty flag
				ReflectEditorStateInGui();
				// The flag is reset after loading so the tab starts clean. SetFormText then shows
				// no " *" mark.
				SetIsChangedFlag(false);
				SetFormText(pathFilename);
			}
			finally
			{
				_suppressEvents = false;
			}
		}


		/// <summary>
		/// Reflect the compile results if there are any, which shows the parse/compile errors in the template
		/// (_templateCompileResults) in the editor.
		/// </summary>
		internal void VisualizeCompileErrors()
		{
			if(this.TemplateCompileResults == null)
			{
				return;
			}

			// All template errors go into one layer with a fixed key, and it is cleared on every
			// call, so old markers never linger after a recompile.
			SpanIndicatorLayer layer = _editControl.Document.SpanIndicatorLayers["GalbeRaSyntaxErrors"];

			// If not, add a new layer
			if(layer == null)
			{
				// The layer is created on first use with display priority 900.
				layer = new SpanIndicatorLayer("GalbeRaSyntaxErrors", 900);
				_editControl.Document.SpanIndicatorLayers.Add(layer);
			}
			layer.Clear();

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			System.Xml.XmlElement elem = doc.CreateElement("Tmp");
			HashSet<int> linesProcessed = new HashSet<int>();
			foreach(CompilerError err in this.TemplateCompileResults.Errors)
			{
				CompilerErrorSpanIndicator indicator = new CompilerErrorSpanIndicator();
				// The error text is set as element text and read back as InnerXml, which escapes
				// it, so characters such as < in the message cannot break the bold markup of the
				// tooltip.
				elem.InnerText = err.ErrorText;
				indicator.Tag = $"<b>{err.ErrorNumber}</b>: {elem.InnerXml}";
				// Compiler lines and columns are 1-based and the editor's are 0-based. A reported
				// 0 stays 0, so line 5, column 3 becomes position (4, 2).
				int lineNo = err.Line==0 ? 0 : (err.Line - 1);
				int errorColumn = err.Column==0 ? 0 : (err.Column - 1);
				int offset = _editControl.Document.PositionToOffset(new DocumentPosition(lineNo, errorColumn));
				if(lineNo >= _editControl.Document.Lines.Count)
				{
					// The error is reported to be at the last line, but if the template ends with a newline,
					// no last line yet exists. So it's inaccurate, assume it's at the last line.
					lineNo = _editControl.Document.Lines.Count - 1;
				}
				// only one error per line is enough
				if(!linesProcessed.Contains(lineNo))
				{
					// The marker runs from the error column to the end of the line. The +1 keeps
					// the marker one character long even when the column is at the end of the
					// line.
					int lengthOfItem = _editControl.Document.Lines[lineNo].Length - errorColumn + 1;

					// Add indicator to layer
					layer.Add(indicator, offset, lengthOfItem);
					linesProcessed.Add(lineNo);
				}
			}
		}


		/// <summary>Saves the file to the file specified in its header via the underlying ISmartSchemaTrackerClientForm.
		/// If the file is readonly it will do nothing without notifying the caller</summary>
		internal void Save()
		{
			if(_editControl.Document.ReadOnly)
			{
				return;
			}
			SaveFile();
		}


		/// <summary>Toggles the line numbering manually.</summary>
		/// <param name="showLineNumbers">if set to <c>true</c> [show line numbers].</param>
		internal void ExplicitToggleLineNumbering(bool showLineNumbers)
		{
			_editControl.LineNumberMarginVisible = showLineNumbers;
		}


		/// <summary>Moves the caret to the set line number manually.</summary>
		/// <param name="lineNumber">The line number.</param>
		/// <param name="columnNumber">The column number.</param>
		internal void ExplicitGotoLine(int lineNumber, int columnNumber)
		{
			// Go to the selected cell
			_editControl.Caret.Offset =
				_editControl.Document.PositionToOffset(new DocumentPosition(lineNumber-1, columnNumber-1));
			// ensure it's in view
			_editControl.SelectedView.ScrollLineToVisibleMiddle();
			_editControl.Focus();
		}


		/// <summary>Gets the full path and filename of the file being edited</summary>
		/// <returns></returns>
		internal string GetFullPathFilenameOfEditedFile()
		{
			return _fileInfoOfEditedFile!=null ? _fileInfoOfEditedFile.GetCompletePathFilename() : String.Empty;
		}


		/// <summary>Reflects the caret pos in the status bar.</summary>
		/// <param name="lineNumber">The line number.</param>
		/// <param name="columnNumber">The column number.</param>
		private void ReflectCaretPosInStatusBar(int lineNumber, int columnNumber)
		{
			if(_statusBarPanelUpdaterFunc==null)
			{
				return;
			}
			// The last position is remembered so it can be shown again when the tab gets focus
			// back.
			_statusBarPanelUpdaterFunc(String.Format("Ln {0}        Col {1}  ", lineNumber, columnNumber));
			_lastCaretColumnNumber = columnNumber;
			_lastCaretLineNumber = lineNumber;
		}


		/// <summary>Merges the selected output and template languages into one language which can be used to syntax hilight the file</summary>
		/// <returns></returns>
		private DynamicSyntaxLanguage MergeLanguages()
		{
			// The cache key is the two language keys joined, so output "C#" with template "TDL" is
			// cached as "C#TDL". The cache is static, so every editor with the same combination
			// shares one merged language object, and later changes to it show in all of them.
			string key = _outputLanguageKey + _logicLanguageKey;
			// Merging adds states and triggers to the loaded definitions, so a cached result is
			// returned to avoid merging the same pair twice.
			if(_cachedMergedLanguageCombis.ContainsKey(key))
			{
				return _cachedMergedLanguageCombis[key];
			}

			DynamicSyntaxLanguage mergedLang = GuiStateSingleton.GetIntellisenseSupport().LoadOutputLanguageDefinition(_outputLanguageKey);
			var tempLang =	GuiStateSingleton.GetIntellisenseSupport().LoadedLogicLanguages.GetValue(_logicLanguageKey);
			// An unknown output language still gets an empty dynamic language, so the template
			// rules can be merged into something.
			if(mergedLang == null)
			{
				mergedLang = new DynamicSyntaxLanguage();
			}

			// When the output language definition marks itself "Insert", the template lexical
			// states are inserted at the front of the child state lists instead of appended, so
			// they are matched before the output language's own states.
			bool migrationAction = false;
			if(mergedLang.Properties.Contains("MigrationAction"))
			{
				migrationAction = (mergedLang.Properties["MigrationAction"].Value == "Insert");
			}

			// This stays null unless the template language names a core language and that
			// definition loads. The transition and trigger steps below are skipped while it is
			// null.
			DynamicSyntaxLanguage coreLang = null;
			// check if the logic language has a core lexer attached which has to be loaded too.
			if(tempLang.Properties.Contains("CoreLanguage"))
			{
				// load the core language. Note we require the language definition files!
				coreLang = GuiStateSingleton.GetIntellisenseSupport().LoadOutputLanguageDefinition(tempLang.Properties["CoreLanguage"].Value);
				if(coreLang != null)
				{
					// The core language takes its background colour from the template language's
					// "DefaultBackColor" property, so the embedded code stands out from the output
					// text.
					coreLang.BackColor = Color.FromName(tempLang.Properties["DefaultBackColor"].Value);
				}
			}
			// Updates are batched until IsUpdating is reset at the end, after all styles, states
			// and triggers are in place.
			mergedLang.IsUpdating = true;

			// Copy the Highlighting styles with a key which begins with GalbeRa to the outputlanguage.
			foreach(HighlightingStyle styleToCopy in tempLang.HighlightingStyles)
			{
				// Only template styles whose key starts with "GalbeRa" are copied. The lexical
				// states copied below look their styles up by key in the merged language, so each
				// style they use has to be copied here first.
				if(styleToCopy.Key.StartsWith("GalbeRa"))
				{
					mergedLang.HighlightingStyles.Add(new HighlightingStyle(styleToCopy.Key, styleToCopy.Name,
						styleToCopy.ForeColor, styleToCopy.BackColor, styleToCopy.Bold, styleToCopy.Italic,
						styleToCopy.UnderlineStyle));
				}
			}

			// GalbeRa always has to be first, because it has transitions to more than one style within itself
			// we can't use append because we don't want to lose the output language definitions

			// They get added to the outputlanguage. The embedded templatelanguage has to be marked as well
			// by GalbeRa, for quick selection.
			List<DynamicLexicalState> galbeRaLexers = new List<DynamicLexicalState>();
			foreach(DynamicLexicalState lexerToCopy in tempLang.LexicalStates)
			{
				// only process the GalbeRa lexer nodes.
				if(lexerToCopy.Key.StartsWith("GalbeRa"))
				{
					// A new state is built rather than reusing the template's state, so the loaded
					// template language stays unchanged for other merges.
					DynamicLexicalState lexer = new DynamicLexicalState(lexerToCopy.Key);

					// copy contents between the lexer nodes next to scopetags (i.e. text between two tags), front to the output lang
					lexer.DefaultTokenKey = lexerToCopy.DefaultTokenKey;
					// This indexer lookup relies on the style having been copied by the loop
					// above.
					lexer.DefaultHighlightingStyle = mergedLang.HighlightingStyles[lexerToCopy.DefaultHighlightingStyle.Key];
					// transition to the defaultstate. first check if we have a core lexer for the output language at hand.
					if((lexerToCopy.LexicalStateTransitionLexicalState != null) && (coreLang != null))
					{
						// Text inside a template block moves to the core language's
						// "DefaultState", which makes the code between template tags highlight as
						// that core language.
						lexer.LexicalStateTransitionLexicalState = coreLang.LexicalStates["DefaultState"];
					}
					mergedLang.LexicalStates.Add(lexer);
					galbeRaLexers.Add(lexer);
					foreach(DynamicLexicalScope scope in lexerToCopy.LexicalScopes)
					{
						// Copy every scope of the lexernode.
						DynamicLexicalScope dynamicLexerStyle = new DynamicLexicalScope();
						lexer.LexicalScopes.Add(dynamicLexerStyle);
						// Each scope is rebuilt against the merged language's styles. Only the
						// first pattern of each start and end group is copied.
						dynamicLexerStyle.StartLexicalPatternGroup = new LexicalPatternGroup(
							scope.StartLexicalPatternGroup.PatternType,
							scope.StartLexicalPatternGroup.TokenKey,
							mergedLang.HighlightingStyles[scope.StartLexicalPatternGroup.HighlightingStyle.Key],
							scope.StartLexicalPatternGroup[0].Pattern,
							scope.StartLexicalPatternGroup.LookAheadPattern);
						dynamicLexerStyle.EndLexicalPatternGroup = new LexicalPatternGroup(
							scope.EndLexicalPatternGroup.PatternType,
							scope.EndLexicalPatternGroup.TokenKey,
							mergedLang.HighlightingStyles[scope.EndLexicalPatternGroup.HighlightingStyle.Key],
							scope.EndLexicalPatternGroup[0].Pattern);
					}
				}
			}

			// Copy the GalbeRa statenodes as well to the child lexical states of the DefaultLang
			for(int counter = 0; counter < galbeRaLexers.Count; counter++)
			{
				// The counter is also the insert position, so in insert mode the template states
				// keep their original order at the front of each list.
				DynamicLexicalState lexerToCopy = galbeRaLexers[counter];
				if(migrationAction)
				{
					mergedLang.LexicalStates["DefaultState"].ChildLexicalStates.Insert(counter, lexerToCopy);
				}
				else
				{
					mergedLang.LexicalStates["DefaultState"].ChildLexicalStates.Add(lexerToCopy);
				}
				// Copy the GalbeRa statenodes to the Statenodes within the DefaultLexicalState as well

				// Note: we also have to copy/ make available this lexer node within the output language's nodes! This is
				// also an insert (which is why the order in this list is important, otherwise you get xml in the xml editor!)
				foreach(DynamicLexicalState childLexerState in mergedLang.LexicalStates["DefaultState"].ChildLexicalStates)
				{
					// Template states are also added inside every non-template child state that
					// has no transition of its own. Without this, template tags nested in an
					// output construct are not recognized. The order matters here because these
					// are inserts.
					if(!childLexerState.Key.StartsWith("GalbeRa") && (childLexerState.LexicalStateTransitionLexicalState==null))
					{
						// skip it if the state has a state transition to another state.
						if(migrationAction)
						{
							childLexerState.ChildLexicalStates.Insert(counter, lexerToCopy);
						}
						else
						{
							childLexerState.ChildLexicalStates.Add(lexerToCopy);
						}
					}
				}
			}

			if(coreLang != null)
			{
				// copy the triggers from the template language to the 'core' language (i.e. auto closing tags etc.)
				for(int i = 0; i < tempLang.Triggers.Count; i++)
				{
					// Only key-press triggers, such as auto-closing tags, are carried over to the
					// core language. Other trigger types are left out.
					if(tempLang.Triggers[i] is KeyPressTrigger)
					{
						KeyPressTrigger keyPressTrigger = (KeyPressTrigger) tempLang.Triggers[i];
						KeyPressTrigger triggerToAdd = new KeyPressTrigger(keyPressTrigger.Key, keyPressTrigger.AllowInReadOnlyMode,
							keyPressTrigger.Character);
						// A trigger keeps only the valid states that exist by key in the core
						// language. A state missing there is dropped.
						foreach(DynamicLexicalState validState in keyPressTrigger.ValidLexicalStates)
						{
							// make sure the state also exists in the core lexer.
							if(coreLang.LexicalStates.Contains(validState.Key))
							{
								triggerToAdd.ValidLexicalStates.Add(coreLang.LexicalStates[validState.Key]);
							}
						}
						// remove previous trigger
						KeyPressTrigger oldtrigger = null;
						// At most one trigger per character is kept. An existing key-press trigger
						// for the same character is replaced by the template's trigger.
						for(int j = 0; j < coreLang.Triggers.Count;j++)
						{
							if((coreLang.Triggers[j] is KeyPressTrigger) &&
								(((KeyPressTrigger)coreLang.Triggers[j]).Character==triggerToAdd.Character))
							{
								oldtrigger = (KeyPressTrigger)coreLang.Triggers[j];
								break;
							}
						}
						if(oldtrigger != null)
						{
							coreLang.Triggers.Remove(oldtrigger);
						}
						coreLang.Triggers.Add(triggerToAdd);
					}
				}
			}
			mergedLang.IsUpdating = false;

			// ready, now add it to the cache
			_cachedMergedLanguageCombis.Add(key, mergedLang);

			return mergedLang;
		}
		
		
		/// <summary>Applies the intermediatePreferences to the editor.</summary>
		private void ApplyPreferences()
		{
			UserConfiguration prefs = GuiStateSingleton.GetInstance().Preferences;
			_editControl.Font = prefs.TextEditorFont;
			_editControl.WordWrap = prefs.WordWrap ? (WordWrapType.Word) : (WordWrapType.None);
			_editControl.WordWrapGlyphVisible = prefs.WordWrap;
		}


		/// <summary>Sets the intellisence for the loaded file, whether it be c# vb.net or xml.</summary>
		private void SetupIntellisense()
		{
			_editControl.Document.LanguageData = null;
			_typeMemberBar.Visible = false;

			// language is inited, do not setup intellisense, which fails on an empty editor.
			if(String.IsNullOrEmpty(_editControl.Document.Text))
			{
				return;
			}

			switch(_outputLanguageKey)
			{
				case "C#":
				case "VB.NET":
					_editControl.Document.LanguageData = GuiStateSingleton.GetIntellisenseSupport().DotNetProjectResolver;

					// the dotnet projectresolver only works on entities, typed views and typed collections generated with the preset
					// C#2 and VB.NET 2.0. We also want to support these categories of object when only logic templates are used.
					// The filename resolving works already fine, so removing the language data of the output language resolver is enough.
					_typeMemberBar.Visible = String.IsNullOrEmpty(_logicLanguageKey);
					break;
				case "XML":
					// unload other language data
					XmlSchemaResolver xmlSchemaResolver= new XmlSchemaResolver();
					_editControl.Document.LanguageData = xmlSchemaResolver;
					try
					{
						// create xsd schema set from all namespaces used in this file.
						XPathDocument xPathDoc =
							new XPathDocument(new StringReader(_editControl.Document.Text));
						XPathNavigator nav = xPathDoc.CreateNavigator();
						// force loading of the document
						nav.MoveToFollowing(XPathNodeType.Element);
						IDictionary<string, string> namespaceList = nav.GetNamespacesInScope(System.Xml.XmlNamespaceScope.All);
						XmlSchemaSet schemaSet = new XmlSchemaSet();
						// load the schema files with each namespace as targetnamespace. If the namespace isn't known, no file is loaded
						// and no schema will be available for that namespace.
						foreach(KeyValuePair<string, string> nsPair in namespaceList)
						{
							string ns = nsPair.Value;
							string location =
								CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.GetXsdSchemaUri(ns);
							// A namespace with no known schema location is skipped, so it gets no
							// schema and no intellisense.
							if(!String.IsNullOrEmpty(location))
							{
								schemaSet.Add(ns, location);
							}
						}
						// for each namespace do we have to provide a prefix so we can resolve prefixNames to namespaces.
						// for our own file, that's done already, no code has to be written.
						xmlSchemaResolver.LoadSchemaSet(schemaSet);
					}
					catch(Exception)
					{
						// no matter what we do, we can't provide intellisense for it if it's not valid. So don't crash on it.
					}
					break;
			}
		}


		/// <summary>Gets the language for editor.</summary>
		/// <returns></returns>
		private SyntaxLanguage GetLanguageForEditor()
		{
			// Select the syntaxlanguage we need for the editor
			SyntaxLanguage language;

			// With no template language, the built-in languages are used for the known keys. Any
			// other key is loaded as a dynamic definition.
			if(_logicLanguageKey == String.Empty)
			{
				// No logic language is selected, so only use the outputlanguage
				switch(_outputLanguageKey)
				{
					case "C#":
						language = new CSharpSyntaxLanguage();
						break;
					case "VB.NET":
						language = new VBSyntaxLanguage();
						break;
					case "XML":
						language = new XmlSyntaxLanguage();
						break;
					case "Plain Text":
						language = new PlainTextSyntaxLanguage();
						break;
					default:
						// there was always a case for the non dynamic languages
						language = GuiStateSingleton.GetIntellisenseSupport().LoadOutputLanguageDefinition(_outputLanguageKey);
						break;
				}
			}
			else
			{
				language = MergeLanguages();
			}
			return language;
		}


		/// <summary>Sets up the editor control for the languages which are selected in the ddl's (XML is should be xml and C# should be c#)</summary>
		private void SetEditorToLanguagesSetting()
		{
			_editControl.Document.Language = GetLanguageForEditor();

			// Check for IntelliPrompt options
			_refactorMenu.Enabled = true;
			_tdlRefactorMenu.Enabled = false;
			_lptRefactorMenu.Enabled = false;

			// The refactoring submenus follow the template language. "C#" and "VB.NET" enable the
			// Lpt snippets, "TDL" enables the TDL snippets, and any other key leaves both
			// disabled.
			switch(_logicLanguageKey)
			{
				case "VB.NET":
				case "C#":
					_lptRefactorMenu.Enabled = true;
					break;
				case "TDL":
					_tdlRefactorMenu.Enabled = true;
					break;
			}
		}


		/// <summary>Reflects the sql mode in GUI.</summary>
		private void ReflectSqlModeInGui()
		{
			_languagePickerPanel.Visible = !_inSqlMode;
			_saveEditedFileAsMenuItem.Visibility = _inSqlMode ? BarItemVisibility.Always : BarItemVisibility.Never;
			if(_inSqlMode)
			{
				_outputLanguageDropDown.SelectedItem = "SQL";
				_mainSplitterControl.PanelVisibility = SplitPanelVisibility.Both;
				Icon = Resources.SQLEditor_v5;
			}
			else
			{
				_mainSplitterControl.PanelVisibility = SplitPanelVisibility.Panel1;
				Icon = Resources.TextFileIcon_v5;
			}
		}


		/// <summary>Reflects the languages in the drop downs in the GUI.</summary>
		private void ReflectLanguagesInGui()
		{
			_outputLanguageDropDown.Properties.Items.Clear();
			_logicLanguageDropDown.Properties.Items.Clear();

			foreach(KeyValuePair<string, string> outputLanguageToFile in GuiStateSingleton.GetIntellisenseSupport().OutputLanguagesFilenames)
			{
				// we don't offer the TDL output language, it doesn't make sense to have any.
				if(outputLanguageToFile.Key == "TDL")
				{
					continue;
				}
				_outputLanguageDropDown.Properties.Items.Add(outputLanguageToFile.Key);
			}
			_outputLanguageDropDown.Properties.Items.Add("Plain Text");
			foreach(KeyValuePair<string, DynamicSyntaxLanguage> kvPair in GuiStateSingleton.GetIntellisenseSupport().LoadedLogicLanguages)
			{
				// "QML" is left out of the template language list.
				if(kvPair.Key=="QML")
				{
					// not yet ready.
					continue;
				}
				_logicLanguageDropDown.Properties.Items.Add(kvPair.Key);
			}

			// Highlight settings
			_outputLanguageDropDown.SelectedItem = _outputLanguageKey;
			if(_logicLanguageKey != String.Empty)
			{
				_logicLanguageDropDown.SelectedItem = _logicLanguageKey;
			}

			// Enable respectively disable logic language drop down depending on existence of logic language
			_logicLanguageLabel.Enabled = _logicLanguageKey != String.Empty;
			_logicLanguageDropDown.Enabled = _logicLanguageKey != String.Empty;
		}


		/// <summary>Sets the text/title of the mdichild to the filename of the filename being edited with mark if IsChanged is True</summary>
		private void SetFormText()
		{
			if(_fileInfoOfEditedFile==null)
			{
				return;
			}
			SetFormText(_fileInfoOfEditedFile.GetCompletePathFilename());
		}


		/// <summary>Sets the text/title of the mdichild to the specified filename</summary>
		/// <param name="pathFilename">The filename.</param>
		private void SetFormText(string pathFilename)
		{
			GuiStateSingleton.GetInstance().GuiController.SetMainFormTabToolTip(this, pathFilename);
			string tabText = Path.GetFileName(pathFilename);
			// special case, if this file is a tmp file of the sql execution window, show the editor nicer
			if(tabText.StartsWith("$___ELDERIA___tmp") && _inSqlMode)
			{
				tabText = "New SQL file";
			}
			if(_isChanged)
			{
				tabText+=" *";
			}
			this.Text = tabText;
		}

		
		/// <summary>Saves the editor's contents to the current filename</summary>
		private void SaveFile()
		{
			if(_fileInfoOfEditedFile == null)
			{
				return;
			}

			// Write editor contents to selected file, store settings etc (we use the physical filename, otherwise we can't use non ANSI filenames (ACTIPRO))
			string filename = _fileInfoOfEditedFile.GetCompletePathFilename();
			// Saving to a read-only file returns without notice. The changed flag stays set.
			if((File.GetAttributes(filename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				return;
			}
			// The file is always written as UTF-8 with CRLF line endings, whatever terminators the
			// file had when it was loaded.
			_editControl.Document.SaveFile(filename, _encodingToUse, LineTerminator.CarriageReturnNewline);
			_editControl.Document.Modified = false;
			_editControl.Refresh();
			SetIsChangedFlag(false);
			SetFormText();
			ReflectEditorStateInGui();

			// The action gets the full path of the saved file. It runs only after a write that
			// succeeded.
			if (_postSaveAction != null)
			{
				_postSaveAction.Invoke(filename);
			}
		}


		/// <summary>
		/// Handles the saving of the editor's contents to a different file. Used for explicit Save As or saving a new file being edited.
		/// </summary>
		private void SaveAs()
		{
			// select the save location of the file to save
			string selectedFilename = String.Empty;
			// The dialog repeats until a writable file is picked. Cancelling it leaves the
			// filename and contents unchanged.
			while(String.IsNullOrEmpty(selectedFilename))
			{
				if(_saveSqlFileAsDialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				// create a file of the user selected filename
				string newFilename = _saveSqlFileAsDialog.FileName;
				if(File.Exists(newFilename))
				{
					// do a readonly check
					FileAttributes attributes = File.GetAttributes(newFilename);
					// if the attribute is set, we have to cancel
					if((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						// readonly, can't use it
						MessageBox.Show(this, @"The file '" + newFilename + @"' is read-only and can't be saved to. Please select another filename.",
							@"File is read-only", MessageBoxButtons.OK, MessageBoxIcon.Error);
						continue;
					}
				}
				else
				{
					// create a file
					var fileStream = File.Create(newFilename);
					fileStream.Close();
					fileStream.Dispose();
				}
				selectedFilename = newFilename;
				break;
			}

			// Store old key for later updating
			GuiStateSingleton.GetInstance().ChangeKeyForTabControl(_fileInfoOfEditedFile.Filename, selectedFilename);
			
			// set new filename
			_fileInfoOfEditedFile.Filename = selectedFilename;
			SaveFile();
		}


		/// <summary>Ask to save if the contents of the editor have changed.</summary>
		/// <returns>True if the form has to stay open (i.e. the user has pressed cancel)</returns>
		private bool AskForSave()
		{
			// An unsaved temporary SQL file has no name the user picked, so answering yes leads to
			// Save As instead of a plain save.
			if(_inSqlMode && Path.GetFileName(_fileInfoOfEditedFile.Filename).StartsWith("$___ELDERIA___tmp"))
			{
				// special case for tmp files opened in the sql execution window, user didn't explicitly select this filename, so offer
				// a save as of tmp file.
				var dlgResult = GeneralGuiUtils.ShowMessage(this, "The contents of the SQL editor hasn't been saved yet. Do you want " +
					"to save the editor contents to a file?", "Save changes?",
												MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
												MessageBoxDefaultButton.Button1);
				if(dlgResult == DialogResult.Yes)
				{
					SaveAs();
					// Answering yes lets the form close even when the user then cancels the Save
					// As dialog.
					return false;
				}
				// The result is true only for Cancel, which keeps the form open. No closes it
				// without saving.
				return (dlgResult== DialogResult.Cancel);
			}

			var result = GeneralGuiUtils.ShowMessage(this, "The file '" + _fileInfoOfEditedFile.GetCompletePathFilename() +
				"' is changed in the editor. Do you want to save " + "your changes?", "Save changes?", MessageBoxButtons.YesNoCancel,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if(result == DialogResult.Yes)
			{
				// call save on the surface, not on ourselves, this way the file is saved through
				// regular processing, referencing objects is done correctly etc.
				SaveFile();
				return false;
			}
			return (result == DialogResult.Cancel);
		}


		/// <summary>Reflects the state of the editor contents in the gui.</summary>
		private void ReflectEditorStateInGui()
		{
			_saveEditedFileMenuItem.Enabled = _isChanged;
		}


		/// <summary>Setups the editor for editing the file with outputan and templatelanguage</summary>
		/// <param name="outputLanguageKey">The new output language key.</param>
		/// <param name="logicLanguageKey">The new template language key.</param>
		private void SetupEditor(string outputLanguageKey, string logicLanguageKey)
		{
			_outputLanguageKey = outputLanguageKey;
			_logicLanguageKey = logicLanguageKey;

			SetEditorToLanguagesSetting();
			ApplyPreferences();
			ReflectLanguagesInGui();
		}


		/// <summary>Sets the is changed flag to the specified value and reflect the change in the GUI about saving all files</summary>
		/// <param name="newValue">The new value</param>
		private void SetIsChangedFlag(bool newValue)
		{
			bool oldValue = _isChanged;
			_isChanged = newValue;
			// The save-all command state is refreshed only when the flag really changes, not on
			// every keystroke.
			if(_isChanged == oldValue)
			{
				// no need to reflect change in the GUI, not changed
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.EnableDisableSaveAllEditedFilesCmd();
		}


		/// <summary>Surrounds the selection with tokens.</summary>
		/// <param name="startToken">The start token.</param>
		/// <param name="endToken">The end token.</param>
		private void SurroundSelectionWithTokens(string startToken, string endToken)
		{
			_editControl.SelectedView.InsertSurroundingText(startToken, endToken);
		}


		/// <summary>Handles the SelectedIndexChanged event of the _outputLanguageDropDown control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _outputLanguageDropDown_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_outputLanguageDropDown.SelectedItem == null)
			{
				return;
			}

			// selected a new output language, store new output language selection
			_outputLanguageKey = (string) _outputLanguageDropDown.SelectedItem;

			// Change the displaymode of the editor
			SetEditorToLanguagesSetting();
			SetupIntellisense();
		}


		/// <summary>Handles the SelectedIndexChanged event of the _logicLanguageDropDown control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _logicLanguageDropDown_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(_logicLanguageDropDown.SelectedItem == null)
			{
				return;
			}

			// a new logic language has been selected, store new setting
			_logicLanguageKey = (string) _logicLanguageDropDown.SelectedItem;

			// Change the displaymode of the editor
			SetEditorToLanguagesSetting();
		}


		/// <summary>Called when the text in the editors changes,</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _editControl_TextChanged(object sender, DocumentModificationEventArgs e)
		{
			// Edits made during loading, to read-only documents, or before any file is opened do
			// not mark the tab as changed.
			if(_suppressEvents || this.IsReadOnly || _fileInfoOfEditedFile == null)
			{
				return;
			}

			SetIsChangedFlag(true);
			ReflectEditorStateInGui();
			SetFormText();
		}


		/// <summary>Handles the ItemClick event of the _mainBarManager control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _mainBarManager_ItemClick(object sender, ItemClickEventArgs e)
		{
			// ignore disabled items.
			if(!e.Item.Enabled)
			{
				return;
			}
			try
			{
				switch(e.Item.Name)
				{
					case "_saveEditedFileMenuItem":
						Save();
						break;
					case "_saveEditedFileAsMenuItem":
						SaveAs();
						break;
					case "_localCutMenuItem":
						_editControl.SelectedView.CutToClipboard();
						break;
					case "_localCopyMenuItem":
						_editControl.SelectedView.CopyToClipboard();
						break;
					case "_localPasteMenuItem":
						_editControl.SelectedView.PasteFromClipboard();
						break;
					case "_localDeleteMenuItem":
						_editControl.SelectedView.Delete();
						break;
					case "_localUndoMenuItem":
						_editControl.Document.UndoRedo.Undo();
						break;
					case "_localRedoMenuItem":
						_editControl.Document.UndoRedo.Redo();
						break;
					case "_localIndentMenuItem":
						_editControl.SelectedView.Indent();
						break;
					case "_localUnindentMenuItem":
						_editControl.SelectedView.Outdent();
						break;
					case "_localFindReplaceMenuItem":
						_findReplacePanel.Visible = true;
						_findReplacer.SetFocus();
						break;
					case "_gotoLineMenuItem":
						GoToLine _lineForm = new GoToLine(_editControl);
						_lineForm.ShowDialog(this);
						break;
					case "_tdlSurroundWithForeachMenuItem":
						// The refactoring shortcuts work even when the menu is hidden, so each one
						// checks again whether its submenu is enabled.
						if(!_tdlRefactorMenu.Enabled)
						{
							return;
						}
						SurroundSelectionWithTokens("<[ Foreach   ]>", "<[ NextForeach ]>");
						break;
					case "_tdlSurroundWithIfStatementMenuItem":
						if(!_tdlRefactorMenu.Enabled)
						{
							return;
						}
						SurroundSelectionWithTokens("<[ If  ]>", "<[ EndIf ]>");
						break;
					case "_lptMakeSelectionCodeBlockMenuItem":
						if(!_lptRefactorMenu.Enabled)
						{
							return;
						}
						SurroundSelectionWithTokens("<~\n", "\n~>");
						break;
					case "_lptMakeSelectionCodeSnippet":
						if(!_lptRefactorMenu.Enabled)
						{
							return;
						}
						SurroundSelectionWithTokens("<%" + Environment.NewLine, Environment.NewLine + "%>");
						break;
				}
			}
			catch(Exception ex)
			{
				// Make VS.NET debug this as well.
				Application.OnThreadException(ex);
			}
		}


		/// <summary>
		/// Called when [view mouse hover].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ActiproSoftware.SyntaxEditor.EditorViewMouseEventArgs"/> instance containing the event data.</param>
		private void _editControl_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
		{
			if((e.HitTestResult.Target == SyntaxEditorHitTestTarget.TextArea) && (e.HitTestResult.Offset != -1))
			{
				// Retrieve all indicators at the mouse position
				SpanIndicator[] indicators = _editControl.Document.SpanIndicatorLayers.GetIndicatorsForTextRange(
					new TextRange(e.HitTestResult.Offset), true);

				if((indicators != null) && (indicators.Length > 0))
				{
					// When several markers overlap the hovered offset, the tooltip comes from the
					// last one returned.
					SpanIndicator indicator = indicators[indicators.Length - 1];
					e.ToolTipText = (indicator.Tag as string)??string.Empty;
				}
			}
		}


		/// <summary>Handles the SelectionChanged event of the _editControl control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SelectionEventArgs"/> instance containing the event data.</param>
		private void _editControl_SelectionChanged(object sender, SelectionEventArgs e)
		{
			if(_statusBarPanelUpdaterFunc==null)
			{
				return;
			}
			ReflectCaretPosInStatusBar(e.DisplayCaretDocumentPosition.Line, e.DisplayCaretCharacterColumn);
		}


		/// <summary>Handles the ShortcutItemClick event of the _mainBarManager control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ShortcutItemClickEventArgs"/> instance containing the event data.</param>
		private void _mainBarManager_ShortcutItemClick(object sender, ShortcutItemClickEventArgs e)
		{
			// only handle shortcuts when we have the focus
			e.Cancel = !this.ContainsFocus;
		}


		/// <summary>Handles the Click event of the _closeFindReplacerButton control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _closeFindReplacerButton_Click(object sender, EventArgs e)
		{
			_findReplacePanel.Visible = false;
		}


		/// <summary>Handles the CloseRequested event of the _findReplacer control.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _findReplacer_CloseRequested(object sender, EventArgs e)
		{
			_findReplacePanel.Visible = false;
		}

		#endregion

		#region	IMdiChild

		/// <summary>
		/// This member performs the operations that have to be performed on the mdichild when the MDIChild is Closed.
		/// </summary>
		void IMdiChild.PerformOnClosed()
		{
		}


		/// <summary>
		/// This member performs the operations that have to be performed on the mdichild just when the MDIChild is gotten focus.
		/// </summary>
		void IMdiChild.PerformOnGotFocus()
		{
			// reflect current state in statusbar
			ReflectCaretPosInStatusBar(_lastCaretLineNumber, _lastCaretColumnNumber);
			_editControl.Focus();
		}


		/// <summary>
		/// This member performs the operations that have to be performed on the mdichild when the MDIChild doesn't have focus anymore.
		/// </summary>
		void IMdiChild.PerformOnLostFocus()
		{
		}


		/// <summary>
		/// This member performs the operations that have to be performed on the mdichild when the MDIChild is Closing.
		/// </summary>
		/// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
		void IMdiChild.PerformOnClosing(CancelEventArgs e)
		{
			if(_isChanged)
			{
				// The changed flag is cleared once closing goes ahead, so the question is not
				// asked a second time.
				e.Cancel = AskForSave();
				if(!e.Cancel)
				{
					_isChanged = false;
				}
			}
		}
		#endregion

		#region	Class Property Declarations

		/// <summary>Gets the icon of this editor.</summary>
		public Image Icon { get; private set; }


		internal string TextInEditor
		{
			get { return _editControl.Text; }
		}

		
		internal string SelectedTextInEditor
		{
			get 
			{
				// This returns an empty string when the control, view or selection is missing.
				return _editControl?.SelectedView?.SelectedText ?? String.Empty;
			}
		}


		/// <summary>Gets the full path and name of the file being edited.</summary>
		internal string ActiveTextFilename
		{
			get { return _fileInfoOfEditedFile != null ? _fileInfoOfEditedFile.GetCompletePathFilename() : String.Empty; }
		}


		/// <summary>Gets or sets a value indicating whether this <see cref="TextEditor"/> is readonly.</summary>
		internal bool IsReadOnly
		{
			get { return _editControl.Document.ReadOnly; }
			set { _editControl.Document.ReadOnly = value; }
		}


		/// <summary>Gets or sets the results of a compiled template</summary>
		internal CompilerResults TemplateCompileResults
		{
			get { return _templateCompileResults; }
			set
			{
				CompilerResults oldValue = _templateCompileResults;
				_templateCompileResults = value;
				// The markers are redrawn only when a different results object is assigned.
				// Setting the same instance again does nothing, and setting null clears nothing
				// because VisualizeCompileErrors returns early.
				if(!ReferenceEquals(oldValue, _templateCompileResults))
				{
					// compile results are new, so reflect the compile results in the gui.
					VisualizeCompileErrors();
				}
			}
		}


		/// <summary>Gets if the text in the editor has changed which wasn't saved yet.</summary>
		internal bool IsChanged
		{
			get { return _isChanged; }
		}


		/// <summary>Gets or sets the post save action to invoke after save. Once set, it can't be reset to null.</summary>
		internal Action<string> PostSaveAction
		{
			get { return _postSaveAction; }
			set
			{
				// Once an action is set, assigning null is ignored. Another non-null action can
				// still replace it.
				if((_postSaveAction != null) && (value == null))
				{
					return;
				}
				_postSaveAction = value;
			}
		}
		#endregion
	}
}

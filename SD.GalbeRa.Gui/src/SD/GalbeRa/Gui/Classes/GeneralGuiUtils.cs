using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using ILOG.Diagrammer.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Parallelization;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// General utility methods for the gui.
	/// </summary>
	internal static class GeneralGuiUtils
	{
		/// <summary>
		/// If false (e.g. when started from tests), messages aren't shown in a message box but dispatched to the message manager, and
		/// ShowMessage returns DialogResult.None.
		/// </summary>
		internal static bool DisplayMessagesAsMessageBox = true;


		/// <summary>
		/// Shows the message specified in a message box.
		/// </summary>
		/// <param name="owner">The owner of the message box.</param>
		/// <param name="text">The text.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="buttons">The buttons.</param>
		/// <param name="icon">The icon.</param>
		/// <returns>the button clicked</returns>
		internal static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return ShowMessage(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
		}


		/// <summary>
		/// Shows the message specified in a message box.
		/// </summary>
		/// <param name="owner">The owner of the message box.</param>
		/// <param name="text">The text.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="buttons">The buttons.</param>
		/// <param name="icon">The icon.</param>
		/// <param name="defaultButton">The default button.</param>
		/// <returns>the button clicked</returns>
		internal static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, 
												 MessageBoxDefaultButton defaultButton)
		{
			if(!DisplayMessagesAsMessageBox)
			{
				MessageManagerSingleton.GetInstance().DispatchNormalMessage(caption, text, (icon == MessageBoxIcon.Error), false);
				return DialogResult.None;
			}
			return XtraMessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
		}


		/// <summary>
		/// Loads the preferences of the user from the preferences file into the gui state. If there's no preferences file, the preferences file
		/// of the previous version is used, if present. If there's no file at all, the default preferences are used.
		/// </summary>
		internal static void LoadPreferences()
		{
			var guiState = GuiStateSingleton.GetInstance();
			var preferences = new UserConfiguration();
			string preferencesFilename = guiState.PreferencesFilename;
			if(!File.Exists(preferencesFilename))
			{
				string preferencesPath = Path.GetDirectoryName(preferencesFilename);
				string[] previousVersionFiles = string.IsNullOrWhiteSpace(preferencesPath) || !Directory.Exists(preferencesPath) ? new string[0] :
												Directory.GetFiles(preferencesPath, ApplicationConstants.PreferencesPreviousVersionFilePattern);
				Array.Sort(previousVersionFiles);
				if(previousVersionFiles.Length > 0)
				{
					preferencesFilename = previousVersionFiles[previousVersionFiles.Length - 1];
				}
			}
			if(File.Exists(preferencesFilename))
			{
				try
				{
					using(var reader = new XmlTextReader(preferencesFilename) { XmlResolver = null, WhitespaceHandling = WhitespaceHandling.None })
					{
						preferences.DeserializeFromReader(reader);
					}
				}
				catch(XmlException ex)
				{
					MessageManagerSingleton.GetInstance().DispatchNormalMessage("Preferences", "The preferences file '{0}' couldn't be read, the default preferences are used. Reason: {1}",
																				true, false, preferencesFilename, ex.Message);
					preferences = new UserConfiguration();
				}
			}
			guiState.Preferences = preferences;
		}


		/// <summary>
		/// Initializes the real time controller of the core state: which work is started after a change of the model data, mapping data, meta-data
		/// and derived model data, on which queue it runs, and how many of each can run at the same time.
		/// </summary>
		internal static void InitializeRealTimeController()
		{
			var config = new RealTimeStateMachineConfig();
			config.SetWorkFuncForWorkId(ParallelWorkID.ModelDataValidation, (c, id) => c.PerformModelDataValidation(id), DispatchQueueType.ValidationQueue);
			config.SetWorkFuncForWorkId(ParallelWorkID.EntityModelFrameworkValidation, (c, id) => c.PerformEntityModelFrameworkValidation(id), DispatchQueueType.ValidationQueue);
			config.SetWorkFuncForWorkId(ParallelWorkID.EntityModelDataAnalysis, (c, id) => c.PerformEntityModelAnalysis(id), DispatchQueueType.AnalysisWorkQueue);
			config.SetWorkFuncForWorkId(ParallelWorkID.MappingDataValidation, (c, id) => c.PerformMappingDataValidation(id), DispatchQueueType.ValidationQueue);
			config.SetWorkFuncForWorkId(ParallelWorkID.DerivedModelDataValidation, (c, id) => c.PerformDerivedModelDataValidation(id), DispatchQueueType.ValidationQueue);
			config.SetWorkFuncForWorkId(ParallelWorkID.MetaDataAnalysis, (c, id) => c.PerformMetaDataAnalysis(id), DispatchQueueType.MetaDataWorkQueue);
			config.SetWorkFuncForWorkId(ParallelWorkID.MetaDataDDLExportCheck, (c, id) => c.PerformMetaDataDDLExportCheck(id), DispatchQueueType.MetaDataWorkQueue);
			foreach(var workId in new[] { ParallelWorkID.ModelDataValidation, ParallelWorkID.EntityModelFrameworkValidation, ParallelWorkID.EntityModelDataAnalysis,
										  ParallelWorkID.MappingDataValidation, ParallelWorkID.DerivedModelDataValidation, ParallelWorkID.MetaDataAnalysis,
										  ParallelWorkID.MetaDataDDLExportCheck })
			{
				config.SetMaxAllowedInFlightWorkPerWorkId(workId, 1);
			}
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.ModelDataWork, ParallelWorkEventType.Changed, ParallelWorkID.ModelDataValidation);
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.ModelDataWork, ParallelWorkEventType.Changed, ParallelWorkID.EntityModelFrameworkValidation);
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.ModelDataWork, ParallelWorkEventType.Changed, ParallelWorkID.EntityModelDataAnalysis);
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.MappingDataWork, ParallelWorkEventType.Changed, ParallelWorkID.MappingDataValidation);
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.DerivedModelDataWork, ParallelWorkEventType.Changed, ParallelWorkID.DerivedModelDataValidation);
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.MetaDataWork, ParallelWorkEventType.Changed, ParallelWorkID.MetaDataAnalysis);
			// the analysis reports the elements of the meta-data no element is mapped onto: a mapping added or removed changes that.
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.MappingDataWork, ParallelWorkEventType.Changed, ParallelWorkID.MetaDataAnalysis);
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.MetaDataWork, ParallelWorkEventType.Changed, ParallelWorkID.MetaDataDDLExportCheck);
			// after the meta-data analysis, the mappings onto the meta-data have to be validated again.
			config.SpecifyFollowUpWorkIdForSourceEventTypePair(ParallelWorkID.MetaDataAnalysis, ParallelWorkEventType.Succeeded, ParallelWorkID.MappingDataValidation);
			CoreStateSingleton.GetInstance().RealTimeController.SetConfig(config);
		}


		/// <summary>
		/// Sets the colors of the diagram view so they match the active skin: with a dark skin the diagram gets the skin's background color
		/// and a grid color between that and the skin's fore color, with a light skin the diagram keeps its original colors.
		/// </summary>
		/// <param name="diagramView">The diagram view.</param>
		/// <param name="originalBackgroundColor">The original background color of the diagram view.</param>
		/// <param name="originalGridColor">The original grid color of the diagram view.</param>
		/// <param name="skinBackColor">The back color of the skin.</param>
		/// <param name="skinForeColor">The fore color of the skin.</param>
		internal static void SetDiagramElementColors(DiagramView diagramView, Color originalBackgroundColor, Color originalGridColor, Color skinBackColor, Color skinForeColor)
		{
			Color backgroundColor = originalBackgroundColor;
			Color gridColor = originalGridColor;
			if(skinBackColor.GetBrightness() < 0.5f)
			{
				backgroundColor = skinBackColor;
				gridColor = Color.FromArgb((skinBackColor.R * 4 + skinForeColor.R) / 5, (skinBackColor.G * 4 + skinForeColor.G) / 5, (skinBackColor.B * 4 + skinForeColor.B) / 5);
			}
			diagramView.BackColor = backgroundColor;
			diagramView.Grid.HorizontalLineColor = gridColor;
			diagramView.Grid.VerticalLineColor = gridColor;
		}


		/// <summary>
		/// Validates the navigator name specified for the entity specified, as a field name in that entity which isn't in use yet. The navigator
		/// of the edge edited on the same side keeps its own name valid. An empty name is no navigator on that side and isn't validated. If the name isn't valid,
		/// the event is cancelled.
		/// </summary>
		/// <param name="e">The event args of the Validating event.</param>
		/// <param name="entity">The entity the navigator is in. If null, nothing is validated.</param>
		/// <param name="navigatorName">Name of the navigator.</param>
		/// <param name="edgeToEdit">The edge edited, or null if a new relationship is created.</param>
		/// <param name="startSide">if set to true, the navigator is on the start side of the relationship, otherwise on the end side.</param>
		/// <param name="errorText">The error text, empty if the name is valid.</param>
		internal static void HandleNavigatorValidation(CancelEventArgs e, EntityDefinition entity, string navigatorName, RelationshipEdge edgeToEdit, bool startSide, 
													   out string errorText)
		{
			errorText = string.Empty;
			if((entity == null) || string.IsNullOrEmpty(navigatorName))
			{
				return;
			}
			string currentNavigatorName = (edgeToEdit == null) ? null : (startSide ? edgeToEdit.StartEntityNavigator : edgeToEdit.EndEntityNavigator);
			bool checkForDuplicates = !string.Equals(currentNavigatorName, navigatorName, StringComparison.OrdinalIgnoreCase);
			var validator = new FieldNameValidator(entity, GuiStateSingleton.GetInstance().CurrentProject);
			string clsCompliantName;
			if(!validator.Validate(navigatorName, checkForDuplicates, out clsCompliantName))
			{
				errorText = validator.ValidationError;
				e.Cancel = true;
			}
		}
	}
}

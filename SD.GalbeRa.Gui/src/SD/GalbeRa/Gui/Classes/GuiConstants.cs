using System.Collections.Generic;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Container class for constants used in the entire GUI part of the application.
	/// </summary>
	internal static class GuiConstants
	{
		#region Class Member Declarations
		/// <summary>
		/// Windows Registry key tag to find the window size state (maximized / normal)
		/// </summary>
		public const string WindowSizeStateTag = "WindowSizeState";

		/// <summary>
		/// Windows Registry key to find whether the window is maximized or not
		/// </summary>
		public const string WindowMaximizedStateTag = "WindowMaximized";

		/// <summary>
		/// Windows Registry key to find the dialog sizes
		/// </summary>
		public const string DialogSizesTag = "DialogSizes";

		/// <summary>
		/// Windows Registry key to find the recently used files list
		/// </summary>
		public const string RecentFilesListTag = "RecentFiles";

		/// <summary>
		/// Windows Registry key to find the window location
		/// </summary>
		public const string WindowLocationTag = "WindowLocation";

		/// <summary>
		/// Windows Registry key to find the log viewer checkbox state
		/// </summary>
		public const string LogViewerCheckboxStateTag = "LogViewerCheckboxState";

		/// <summary>
		/// Windows Registry key to find the designer event bindings
		/// </summary>
		public const string DesignerEventBindingsTag="DesignerEventBindings";

		/// <summary>
		/// Windows Registry key to find the current application skin name.
		/// </summary>
		public const string SkinNameTag = "SkinName";

		/// <summary>
		/// Windows Registry key to find the current application skin palette name.
		/// </summary>
		public const string SkinPaletteNameTag = "SkinPaletteName";

		
		/// <summary>
		/// Default skin name
		/// </summary>
		public const string DefaultSkinName = "Visual Studio 2013 Light";


		/// <summary>
		/// ID of the group used for participating objects
		/// </summary>
		public const string ParticipatingObjectsGroupID="DefaultParticipatingObjectsGroup";
		
		/// <summary>
		/// Number of projects which will be stored in the MRU list
		/// </summary>
		public const int NumberOfProjectsInMRUList = 25;

		/// <summary>
		/// Catalog details viewer instance ID
		/// </summary>
		public const string CatalogDetailsViewerInstanceID="D6568843-A488-4050-AFDD-2A6C25F05C8F";

		/// <summary>
		/// Template bindings viewer instance id
		/// </summary>
		public const string TemplateBindingsViewerInstanceID="6D4110CC-09E5-41e7-8C00-86A2CE45C83B";

		/// <summary>
		/// Element search form instance id
		/// </summary>
		public const string ElementSearcherInstanceID="FE81ECA8-1268-4bf5-8587-930DF7847041";
		
		/// <summary>
		/// Sync page form instance ID
		/// </summary>
		public const string SyncTabInstanceID="300959D0-8FA9-4112-ABB8-4E24437FA90D";

		/// <summary>
		/// Home tab form instance ID
		/// </summary>
		public const string HomeTabInstanceID="1D50D977-57DD-45AE-BEFE-20B6CF9073C1";

		/// <summary>
		/// Quick Model page instance id
		/// </summary>
		public const string QuickModelInstanceID="50C2DCE3-092C-4A19-AA33-553C1EEC7223";

		/// <summary>
		/// General entity editor viewer instance ID
		/// </summary>
		public const string GeneralEntityEditorInstanceID="978A0677-77EE-41A9-8E40-CC213CE11BF4";

		/// <summary>
		/// General typedview editor instance id
		/// </summary>
		public const string GeneralTypedViewEditorInstanceID="E235B03F-1084-4492-B2A3-5A65E492DCF6";

		/// <summary>
		/// typedlist editor instance id
		/// </summary>
		public const string GeneralTypedListEditorInstanceID="43734928-c865-43d2-8e03-ae6ff39bfa31";

		/// <summary>
		/// Value type editor instance id
		/// </summary>
		public const string GeneralValueTypeEditorInstanceID="113cc24b-5580-48dc-a405-527c3548525a";

		/// <summary>
		/// SP Call editor instance id
		/// </summary>		
		public const string GeneralSPCallEditorInstanceID="3007e692-fcbc-4dc9-9944-b20705b04424";

		/// <summary>
		/// TVF Call editor instance id.
		/// </summary>
		public const string GeneralTvfCallEditorInstanceID="485914df-fe9b-4ded-b2d8-5f2da973ef4c";

		/// <summary>
		/// Generic Derived Element editor form instance ID
		/// </summary>
		public const string GeneralDerivedElementEditorInstanceID="DDF51986-1712-46FC-A8A9-E3B0F144B653";

		/// <summary>
		/// Derived Element presets viewer form instance ID.
		/// </summary>
		public const string PresetsViewerInstanceID="3ACC179E-CBA3-47FD-B1A2-269CD0246D52";

		/// <summary>
		/// Relative path in the product root directory to the quick start guides start page.
		/// </summary>
		public const string QuickStartGuidesStartURL=@"Documentation\QuickStartGuides\index.htm";
		
		/// <summary>
		/// Relative path in the product root directory to the quick start guides folder.
		/// </summary>
		public const string QuickStartGuidesStartPath=@"Documentation\QuickStartGuides\";

		/// <summary>
		/// Maximum number of elements which are selected for as related elements in the generated diagram.
		/// </summary>
		public const int MaxNumberOfElementsToHighlightRelatedElementsFor=25;
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// A Dictionary collection containing human readable descriptions of ContextSensitiveState 
		/// patterns are represented in the GUI. 
		/// </summary>
		private static Dictionary<ContextSensitiveState, string> _contextStateDescriptions;
		#endregion

		#region Class Constructor
		/// <summary>
		/// Static constructor
		/// </summary>
		static GuiConstants()
		{
			// The dictionary must exist before InitializeStateDescriptions fills it.
			_contextStateDescriptions = new Dictionary<ContextSensitiveState,string>();
			InitializeStateDescriptions();
		}
		#endregion
		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the ContextSensitiveState patter as it is represented in the GUI. Describes
		/// the target users state
		/// </summary>
		/// <param name="contextState">A ContextSensitiveState enumerator representing the state of the GUI
		/// get the description for.</param>
		public static string GetContextSensitiveStateDescription(ContextSensitiveState contextState)
		{
			// States not in the dictionary fall back to the enum member name, so a newly added
			// state never yields null.
			return _contextStateDescriptions.GetValue(contextState) ?? contextState.ToString();
		}
		#endregion
		/// <summary>
		/// Initializes state description dictionary. This also models the different
		/// user interface states of the explorer.
		/// </summary>
		private static void InitializeStateDescriptions()
		{
			// Add throws on a duplicate key, so each state may appear only once. A duplicate would
			// make the type initializer fail.
			_contextStateDescriptions.Add(ContextSensitiveState.EmptyDesigner, "Start");
			_contextStateDescriptions.Add(ContextSensitiveState.ProjectCreated, "New project created");
			_contextStateDescriptions.Add(ContextSensitiveState.ProjectLoaded, "Existing project loaded");
			_contextStateDescriptions.Add(ContextSensitiveState.RelationalModelDataRetrieved, "Relational model data retrieved.");
			_contextStateDescriptions.Add(ContextSensitiveState.RelationalModelDataSynced, "Relational model data refreshed");
			_contextStateDescriptions.Add(ContextSensitiveState.RelationalModelDataContainerCreated, "Relational model data container created");
			_contextStateDescriptions.Add(ContextSensitiveState.ProjectElementsReverseEngineered, "Project elements reverse engineered");
			_contextStateDescriptions.Add(ContextSensitiveState.ProjectSuccessfullyValidated, "Project validated");
			_contextStateDescriptions.Add(ContextSensitiveState.EntityCreated, "Entity created");
			_contextStateDescriptions.Add(ContextSensitiveState.MetaDataChanged, "MetaData has been changed");
			_contextStateDescriptions.Add(ContextSensitiveState.CodeGenerated, "Code has been generated");
		}
	}
}

using System;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Dispatches the requests to go to a location (raised through the MessageManager of the current context, e.g. by a correction of a
	/// message in the error list) to the gui controller, which opens the editor or performs the action the location stands for.
	/// </summary>
	internal class GoLocationDispatcher
	{
		/// <summary>
		/// CTor. Binds to the message manager of the current context, so the GuiController has to be created after the context switch.
		/// </summary>
		internal GoLocationDispatcher()
		{
			MessageManagerSingleton.GetInstance().GoLocationRequested += MessageManager_GoLocationRequested;
		}


		/// <summary>
		/// Dispatches the location specified to the gui controller.
		/// </summary>
		/// <param name="locationData">The location to go to.</param>
		internal void Dispatch(SourceLocationData locationData)
		{
			var guiController = GuiStateSingleton.GetInstance().GuiController;
			if((locationData == null) || (guiController == null))
			{
				return;
			}
			switch(locationData.LocationDataType)
			{
				case SourceLocationDataType.RequestMetaDataManual:
					guiController.PerformAddMetaAndMappingDataStorageForDatabaseAction();
					break;
				case SourceLocationDataType.RequestMetaDataRetrieve:
					guiController.PerformAddMetaDataFromDatabaseAction();
					break;
				case SourceLocationDataType.ProjectProperties:
					guiController.OpenProjectSettingsInEditor();
					break;
				case SourceLocationDataType.EntityDefinition:
					guiController.OpenEntityInEditor(((EntityDefinitionSourceLocationData)locationData).Source, locationData.EditorHint);
					break;
				case SourceLocationDataType.SPCallDefinition:
					guiController.OpenSPCallInEditor(((SPCallDefinitionSourceLocationData)locationData).Source, locationData.EditorHint);
					break;
				case SourceLocationDataType.TypedListDefinition:
					guiController.OpenTypedListInEditor(((TypedListDefinitionSourceLocationData)locationData).Source, locationData.EditorHint);
					break;
				case SourceLocationDataType.TypedViewDefinition:
					guiController.OpenTypedViewInEditor(((TypedViewDefinitionSourceLocationData)locationData).Source, locationData.EditorHint);
					break;
				case SourceLocationDataType.ValueTypeDefinition:
					guiController.OpenValueTypeInEditor(((ValueTypeDefinitionSourceLocationData)locationData).Source, locationData.EditorHint);
					break;
				case SourceLocationDataType.Relationship:
					guiController.OpenRelationshipInEditor(((RelationshipSourceLocationData)locationData).Source);
					break;
				case SourceLocationDataType.FileOpenInTextEditor:
					var textEditorLocation = locationData as TextEditorSourceLocationData;
					if(textEditorLocation != null)
					{
						guiController.GoToLocationInTextEditor(textEditorLocation);
					}
					break;
				case SourceLocationDataType.ElementSearch:
					guiController.OpenElementSearcher();
					break;
				case SourceLocationDataType.TvfCallDefinition:
					guiController.OpenTvfCallInEditor(((TvfCallDefinitionSourceLocationData)locationData).Source, locationData.EditorHint);
					break;
				case SourceLocationDataType.BuyLicense:
					guiController.PerformBuyLicense();
					break;
				case SourceLocationDataType.SyncRelationalModelData:
					guiController.OpenSyncRelationalModelDataTab();
					break;
				case SourceLocationDataType.RootDocumentDefinition:
					guiController.OpenRootDocumentInEditor(((RootDocumentDefinitionSourceLocationData)locationData).Source);
					break;
				case SourceLocationDataType.ReverseEngineeringRequest:
					var reverseEngineerLocation = (ReverseEngineerSourceLocationData)locationData;
					guiController.PerformReverseEngineeringRequest(reverseEngineerLocation.TargetElementType, reverseEngineerLocation.SourceElementType,
																   reverseEngineerLocation.DriverID);
					break;
				case SourceLocationDataType.CreateInheritanceHierarchesRequest:
					guiController.PerformConstructTargetPerEntityHierarchiesAction();
					break;
				case SourceLocationDataType.RefactorFieldsToValueTypeRequest:
					var refactoringLocation = (ValueTypeRefactoringSourceLocationData)locationData;
					GuiStateSingleton.GetInstance().CurrentProject?.ReplaceFieldsInEntityWithValueType(refactoringLocation.Destination, refactoringLocation.FieldsToRefactor,
																									  refactoringLocation.ValueTypeToRefactorTo);
					break;
			}
		}


		/// <summary>
		/// Handles the GoLocationRequested event of the message manager.
		/// </summary>
		private void MessageManager_GoLocationRequested(object sender, ContainerEventArgs<SourceLocationData> e)
		{
			Dispatch(e.Value);
		}
	}
}

using System;
using System.IO;
using System.Linq;
using SD.GalbeRa.Core;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Class which contains the user editable configuration of this UI's preferences.
	/// </summary>
	[Serializable, DefaultProperty("AddNewElementsAfterRelationalModelDataSync")]
	public class UserConfiguration : ISerializableToXml
	{
		#region Class Constructor
		/// <summary>
		/// CTor - Constructs a new instance of this class. It sets defaults for the settings
		/// </summary>
		public UserConfiguration()
		{
			// Defaults for every setting. A loaded file overrides only the settings it names, so
			// these values stay in place for anything the file leaves out.
			AddNewElementsAfterRelationalModelDataSync = false;
			AddNewFieldsAfterRelationalModelDataSync = true;
			AddNewViewsAsEntitiesAfterRelationalModelDataSync = false;
			AdditionalPluginsFolder = string.Empty;
			// This path is built from the current user's Personal folder when the instance is
			// created. InitDefaultsInCopiedVersion rebuilds the same path if the value later turns
			// out empty or whitespace.
			AdditionalTasksFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationConstants.GalbeRaUserTasksFolder);
			AdditionalTemplatesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationConstants.GalbeRaUserTemplatesFolder);
			AlwaysLoadLptSourceCode = false;
			AskForDdlSqlExportAfterModelSync = true;
			AutoAddManyToManyRelationships = false;
			AutoAssignSequencesToIntegerPks = true;
			AutoAssignTypeConverterToFieldMapping = true;
			AutomaticallyGenerateSourceCodeOnProjectSave = false;
			ConfirmDesignerClose = false;
			CreateBackupBeforeImport = true;
			CreateBackupBeforeRelationalModelDataSync = true;
			CreateBackupBeforeRunningPlugin = true;
			// This is a relative path. Per the property description, relative paths are resolved
			// against the project location, so ".\\" means the folder the project file is in.
			DefaultBackupFolder = ".\\";
			DefaultDDLSQLScriptDestinationFolder = ".\\DDLSQLScripts";
			// New relationships default to a cascading delete but no action on update. Both values
			// are written to XML as their integer enum values.
			DefaultRelationshipDeleteRuleAction = ForeignKeyRuleAction.Cascade;
			DefaultRelationshipUpdateRuleAction = ForeignKeyRuleAction.NoAction;
			DefaultSourceCodeDestinationFolder = ".\\Code";
			DeleteObsoleteFiles = true;
			DerivedElementClassNameSuffix = string.Empty;
			DriverCommandTimeout = 30;
			ElementNamePrefixPattern = "{$SchemaName}";
			// This controls when ElementNamePrefixPattern is applied. With OnlyForDuplicateNames,
			// the "{$SchemaName}" prefix is used only when names would otherwise clash.
			ElementNamePrefixPatternIsAppliedWhen = WhenToApplyElementNamePrefixPattern.OnlyForDuplicateNames;
			EnableRelatedElementHighlighting = true;
			EncodingToUse = EncodingType.Utf8;
			EntityActionCombinationDefaultForTable = ActionCombinationType.CreateRetrieveUpdateDelete;
			EntityActionCombinationDefaultForView = ActionCombinationType.Retrieve;
			// "{}{}" is the empty strip pattern: no prefixes and no suffixes, so field names are
			// left as-is.
			EntityFieldNameStripPattern = "{}{}";
			// The first brace section lists prefixes and the second lists suffixes. Here
			// "tbl_Customer" becomes "Customer", and nothing is stripped from the end.
			EntityNameStripPattern = "{tbl_}{}";
			ExcludableOrphanedElementDetectedAction = ExcludableOrphanedElementDetectedActionType.RaiseWarning;
			ExpandGroupNodesOnProjectLoad = true;
			FailCodeGenerationOnWriteError = false;
			FieldMappedOntoRelatedFieldPattern = "{$RelatedFieldName}";
			FkFieldsAreNamedAfterTargetField = true;
			ForeignKeyConstraintPattern = "FK_{$Guid}";
			ForeignKeyFieldPattern = "{$NavigatorName}{$RelatedFieldName}";
			GroupUsage = GroupUsageType.AsVisualGroupingMechanism;
			HideForeignKeyFieldsInEditor = false;
			IdentifyingFieldsFollowDBPrimaryKeyConstraints = true;
			InsertUnderscoreAtWordBreakCaseInsensitiveDBs = false;
			InsertUnderscoreAtWordBreakCaseSensitiveDBs = false;
			KeepHomeTabOpenAfterProjectLoad = true;
			LengthPrecisionScaleFollowDBLengthPrecisionScale = true;
			MakeElementNamePascalCasing = true;
			// The $S and $P suffixes singularize or pluralize a name macro. For a many-to-many
			// relationship from Customer to Product via OrderLines, this gives
			// "ProductCollectionViaOrderLine".
			NavigatorMappedOntoManyToManyPattern = "{$EndEntityName}CollectionVia{$IntermediateEntityName$S}";
			NavigatorMappedOntoOneManyToOnePattern = "{$EndEntityName$S}";
			// The $P suffix pluralizes the end entity name, so a 1:n navigator to Order becomes
			// "Orders".
			NavigatorMappedOntoOneToManyPattern = "{$EndEntityName$P}";
			NonExcludableOrphanedElementDetectedAction = NonExcludableOrphanedElementDetectedActionType.RaiseWarning;
			OpenNewlyCreatedProjectElementInEditor = true;
			PreferDecimalOverCurrencyTypes = true;
			PreferNaturalCharacterTypes = true;
			PreferSystemSequencesOverSchemaSequencesIfApplicable = true;
			PreferVariableLengthTypes = true;
			PreferredProjectFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationConstants.GalbeRaUserProjectFolder);
			PrefixDenormalizedFieldsWithNavigatorName = true;
			PrimaryKeyConstraintPattern = "PK_{$Guid}";
			ProjectExplorerOpenElementOnDoubleClick = false;
			ReflectNullabilityOfElementFieldInTargetField = false;
			ReflectTypeOfElementFieldInTargetField = true;
			RelationalModelDataElementNameCasingCaseInsensitiveDBs = RelationalModelDataElementNameCasingType.AsProjectElement;
			RelationalModelDataElementNameCasingCaseSensitiveDBs = RelationalModelDataElementNameCasingType.AsProjectElement;
			RelationshipsFollowDBForeignKeyConstraints = true;
			RemoveUnderscoresFromElementName= true;
			RemoveUnmappedElementsAfterRelationalModelDataSync = false;
			ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync = false;
			RetrieveDBCustomProperties = false;
			SearchQueryDefaultLanguage = SearchQueryLanguageType.CSharp;
			SequenceNameMatchingPattern = "SEQ_{$TableName}";
			SequencePattern = "SEQ_{$EntityName}";
			SetGroupNameAfterSchemaName = true;
			SetSchemaNameAfterGroupName = true;
			ShowHomeTabOnStartup = true;
			ShowPostDdlSqlExportSelectorAfterDdlSqlExport = true;
			ShowReportAfterCodeGeneration = true;
			ShowReportAfterRelationalModelDataSync = true;
			SingularizeElementNames = true;
			StoreTimeLastGeneratedIntoProject = false;
			StoreTimeLastSyncIntoProject = true;
			// Several prefixes are separated by commas and the first match is stripped. For
			// example, "sp_GetCustomer" becomes "GetCustomer".
			StoredProcNameStripPattern = "{pr_, sp_}{}";
			SyncDerivedElementNamesWithSourceElementNames = false;
			SyncMappedElementNamesAfterRelationalModelDataSync = false;
			SyncRelationalModelDataElementNameWithModelElementName= false;
			SyncRenamedMappedElementNamesAfterRelationalModelDataSync = false;
			SyncCustomFieldOrderingWithTableFieldIndex = false;
			TableValuedFunctionNameStripPattern = "{fn_, pr_, sp_}{}";
			TargetPerEntityEdgesRequireBackingFkConstraint = true;
			// Font is a reference type. Clone and MergeInstances copy this reference rather than
			// building a new Font, so instances produced that way share the same Font object.
			TextEditorFont = new Font("Consolas", 10);
			TypedViewFieldNameStripPattern = "{}{}";
			TypedViewMappedOnResultsetPattern= "{$ProcFunctionName}{$ResultsetName}Result";
			TypedViewNameStripPattern = "{vw_}{}";
			UniqueConstraintPattern = "UC_{$Guid}";
			UniqueConstraintsFollowDBUniqueConstraints = true;
			UpdateCustomPropertiesAfterRelationalModelDataSync = false;
			UseCustomFieldOrderingOnNewElements = false;
			UseCurrentCultureForNameSorting = true;
			VerboseApplicationOutput = true;
			// This is a fixed absolute default that assumes one particular Visual Studio install
			// path. Per the property description, users are expected to adjust it.
			VsNetXsdFolder = @"C:\Program Files (x86)\Microsoft Visual Studio\2019\Professional\Xml\Schemas\";
			WordWrap = false;
		}
		#endregion


		#region Class Methods
		/// <summary>
		/// Create a shallow copy of this object
		/// </summary>
		/// <returns>a shallow copy of this object</returns>
		public UserConfiguration ShallowClone()
		{
			// MemberwiseClone copies field values, so reference-typed members such as
			// TextEditorFont are shared between the original and the copy. Strings are immutable,
			// so sharing them has no visible effect.
			return this.MemberwiseClone() as UserConfiguration;
		}


		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>a full clone of this object</returns>
		public UserConfiguration Clone()
		{
			// Start from a fully defaulted instance, then overwrite it with every setting copied
			// by MergeInstances. A property that MergeInstances does not list keeps its
			// constructor default in the clone rather than this instance's value.
			UserConfiguration toReturn = new UserConfiguration();
			MergeInstances(this, toReturn);
			return toReturn;
		}
		
		
		/// <summary>
		/// Merges the instance provided into this instance.
		/// </summary>
		/// <param name="toMerge">instance to merge into this instance</param>
		public void MergeWithThisInstance(UserConfiguration toMerge)
		{
			// Every setting listed in MergeInstances is overwritten with the value from toMerge;
			// none are kept from this instance. If toMerge is null or is this same instance,
			// nothing changes.
			MergeInstances(toMerge, this);
		}


		/// <summary>
		/// Inits the default settings of the copy provided.
		/// </summary>
		internal void InitDefaultsInCopiedVersion()
		{
			// these settings, if not initialized afterwards, are empty strings. They don't depend on settings
			// somewhere else so we can safely always reset them to their defaults.
			if(string.IsNullOrWhiteSpace(this.AdditionalTasksFolder))
			{
				// Only an empty or whitespace value is replaced. A folder the user has set
				// explicitly is kept.
				this.AdditionalTasksFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationConstants.GalbeRaUserTasksFolder);
			}
			if(string.IsNullOrWhiteSpace(this.AdditionalTemplatesFolder))
			{
				this.AdditionalTemplatesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ApplicationConstants.GalbeRaUserTemplatesFolder);
			}
			// This is set unconditionally, unlike the folder settings above. Any value false that
			// came in with the copy is overwritten with true.
			this.AutoAssignTypeConverterToFieldMapping = true;
		}


		/// <summary>
		/// Merges the two instances, source into destination. If source is null, or destination is null or both are the same instance, nothing is done.
		/// 
		/// Otherwise, source is written into destination without overwriting destination's instance. 
		/// </summary>
		/// <param name="source">Source instance to write from</param>
		/// <param name="destination">destination instance to write to</param>
		private static void MergeInstances(UserConfiguration source, UserConfiguration destination)
		{
			// A null on either side returns without doing anything, so Clone never throws on a
			// null source. Merging an instance into itself is skipped because it would have no
			// effect.
			if((source == null) || (destination == null) || (source == destination))
			{
				// nothing to do
				return;
			}
			// Every property must appear in this list. A property added to the class but left out
			// here would not be carried by Clone or MergeWithThisInstance.
			destination.AdditionalPluginsFolder = source.AdditionalPluginsFolder;
			destination.AdditionalTasksFolder = source.AdditionalTasksFolder;
			destination.AdditionalTemplatesFolder = source.AdditionalTemplatesFolder;
			destination.AddNewElementsAfterRelationalModelDataSync = source.AddNewElementsAfterRelationalModelDataSync;
			destination.AddNewFieldsAfterRelationalModelDataSync = source.AddNewFieldsAfterRelationalModelDataSync;
			destination.AddNewViewsAsEntitiesAfterRelationalModelDataSync = source.AddNewViewsAsEntitiesAfterRelationalModelDataSync;
			destination.AlwaysLoadLptSourceCode = source.AlwaysLoadLptSourceCode;
			destination.AskForDdlSqlExportAfterModelSync = source.AskForDdlSqlExportAfterModelSync;
			destination.AutoAddManyToManyRelationships = source.AutoAddManyToManyRelationships;
			destination.AutoAssignSequencesToIntegerPks = source.AutoAssignSequencesToIntegerPks;
			destination.AutoAssignTypeConverterToFieldMapping = source.AutoAssignTypeConverterToFieldMapping;
			destination.AutomaticallyGenerateSourceCodeOnProjectSave = source.AutomaticallyGenerateSourceCodeOnProjectSave;
			destination.ConfirmDesignerClose = source.ConfirmDesignerClose;
			destination.CreateBackupBeforeImport = source.CreateBackupBeforeImport;
			destination.CreateBackupBeforeRelationalModelDataSync = source.CreateBackupBeforeRelationalModelDataSync;
			destination.CreateBackupBeforeRunningPlugin = source.CreateBackupBeforeRunningPlugin;
			destination.DefaultBackupFolder = source.DefaultBackupFolder;
			destination.DefaultDDLSQLScriptDestinationFolder = source.DefaultDDLSQLScriptDestinationFolder;
			destination.DefaultRelationshipDeleteRuleAction = source.DefaultRelationshipDeleteRuleAction;
			destination.DefaultRelationshipUpdateRuleAction = source.DefaultRelationshipUpdateRuleAction;
			destination.DefaultSourceCodeDestinationFolder = source.DefaultSourceCodeDestinationFolder;
			destination.DeleteObsoleteFiles = source.DeleteObsoleteFiles;
			destination.DerivedElementClassNameSuffix = source.DerivedElementClassNameSuffix;
			destination.DriverCommandTimeout = source.DriverCommandTimeout;
			destination.ElementNamePrefixPattern = source.ElementNamePrefixPattern;
			destination.ElementNamePrefixPatternIsAppliedWhen = source.ElementNamePrefixPatternIsAppliedWhen;
			destination.EncodingToUse = source.EncodingToUse;
			destination.EnableRelatedElementHighlighting = source.EnableRelatedElementHighlighting;
			destination.EntityActionCombinationDefaultForTable = source.EntityActionCombinationDefaultForTable;
			destination.EntityActionCombinationDefaultForView = source.EntityActionCombinationDefaultForView;
			destination.EntityFieldNameStripPattern = source.EntityFieldNameStripPattern;
			destination.EntityNameStripPattern = source.EntityNameStripPattern;
			destination.ExcludableOrphanedElementDetectedAction = source.ExcludableOrphanedElementDetectedAction;
			destination.ExpandGroupNodesOnProjectLoad = source.ExpandGroupNodesOnProjectLoad;
			destination.FailCodeGenerationOnWriteError = source.FailCodeGenerationOnWriteError;
			destination.FieldMappedOntoRelatedFieldPattern = source.FieldMappedOntoRelatedFieldPattern;
			destination.FkFieldsAreNamedAfterTargetField = source.FkFieldsAreNamedAfterTargetField;
			destination.ForeignKeyConstraintPattern = source.ForeignKeyConstraintPattern;
			destination.ForeignKeyFieldPattern = source.ForeignKeyFieldPattern;
			destination.GroupUsage = source.GroupUsage;
			destination.HideForeignKeyFieldsInEditor = source.HideForeignKeyFieldsInEditor;
			destination.IdentifyingFieldsFollowDBPrimaryKeyConstraints = source.IdentifyingFieldsFollowDBPrimaryKeyConstraints;
			destination.InsertUnderscoreAtWordBreakCaseInsensitiveDBs = source.InsertUnderscoreAtWordBreakCaseInsensitiveDBs;
			destination.InsertUnderscoreAtWordBreakCaseSensitiveDBs = source.InsertUnderscoreAtWordBreakCaseSensitiveDBs;
			destination.KeepHomeTabOpenAfterProjectLoad = source.KeepHomeTabOpenAfterProjectLoad;
			destination.LengthPrecisionScaleFollowDBLengthPrecisionScale = source.LengthPrecisionScaleFollowDBLengthPrecisionScale;
			destination.MakeElementNamePascalCasing = source.MakeElementNamePascalCasing;
			destination.NavigatorMappedOntoManyToManyPattern = source.NavigatorMappedOntoManyToManyPattern;
			destination.NavigatorMappedOntoOneManyToOnePattern = source.NavigatorMappedOntoOneManyToOnePattern;
			destination.NavigatorMappedOntoOneToManyPattern = source.NavigatorMappedOntoOneToManyPattern;
			destination.NonExcludableOrphanedElementDetectedAction = source.NonExcludableOrphanedElementDetectedAction;
			destination.OpenNewlyCreatedProjectElementInEditor = source.OpenNewlyCreatedProjectElementInEditor;
			destination.PreferDecimalOverCurrencyTypes = source.PreferDecimalOverCurrencyTypes;
			destination.PreferNaturalCharacterTypes = source.PreferNaturalCharacterTypes;
			destination.PreferredProjectFolder = source.PreferredProjectFolder;
			destination.PreferSystemSequencesOverSchemaSequencesIfApplicable = source.PreferSystemSequencesOverSchemaSequencesIfApplicable;
			destination.PreferVariableLengthTypes = source.PreferVariableLengthTypes;
			destination.PrefixDenormalizedFieldsWithNavigatorName = source.PrefixDenormalizedFieldsWithNavigatorName;
			destination.PrimaryKeyConstraintPattern = source.PrimaryKeyConstraintPattern;
			destination.ProjectExplorerOpenElementOnDoubleClick = source.ProjectExplorerOpenElementOnDoubleClick;
			destination.ReflectNullabilityOfElementFieldInTargetField = source.ReflectNullabilityOfElementFieldInTargetField;
			destination.ReflectTypeOfElementFieldInTargetField = source.ReflectTypeOfElementFieldInTargetField;
			destination.RelationalModelDataElementNameCasingCaseInsensitiveDBs = source.RelationalModelDataElementNameCasingCaseInsensitiveDBs;
			destination.RelationalModelDataElementNameCasingCaseSensitiveDBs = source.RelationalModelDataElementNameCasingCaseSensitiveDBs;
			destination.RelationshipsFollowDBForeignKeyConstraints = source.RelationshipsFollowDBForeignKeyConstraints;
			destination.RemoveUnderscoresFromElementName = source.RemoveUnderscoresFromElementName;
			destination.RemoveUnmappedElementsAfterRelationalModelDataSync = source.RemoveUnmappedElementsAfterRelationalModelDataSync;
			destination.ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync = source.ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync;
			destination.RetrieveDBCustomProperties = source.RetrieveDBCustomProperties;
			destination.SearchQueryDefaultLanguage = source.SearchQueryDefaultLanguage;
			destination.SequenceNameMatchingPattern = source.SequenceNameMatchingPattern;
			destination.SequencePattern = source.SequencePattern;
			destination.SetGroupNameAfterSchemaName = source.SetGroupNameAfterSchemaName;
			destination.SetSchemaNameAfterGroupName = source.SetSchemaNameAfterGroupName;
			destination.ShowHomeTabOnStartup = source.ShowHomeTabOnStartup;
			destination.ShowPostDdlSqlExportSelectorAfterDdlSqlExport = source.ShowPostDdlSqlExportSelectorAfterDdlSqlExport;
			destination.ShowReportAfterCodeGeneration = source.ShowReportAfterCodeGeneration;
			destination.ShowReportAfterRelationalModelDataSync = source.ShowReportAfterRelationalModelDataSync;
			destination.SingularizeElementNames = source.SingularizeElementNames;
			destination.StoredProcNameStripPattern = source.StoredProcNameStripPattern;
			destination.StoreTimeLastGeneratedIntoProject = source.StoreTimeLastGeneratedIntoProject;
			destination.StoreTimeLastSyncIntoProject = source.StoreTimeLastSyncIntoProject;
			destination.SyncDerivedElementNamesWithSourceElementNames = source.SyncDerivedElementNamesWithSourceElementNames;
			destination.SyncMappedElementNamesAfterRelationalModelDataSync = source.SyncMappedElementNamesAfterRelationalModelDataSync;
			destination.SyncRelationalModelDataElementNameWithModelElementName = source.SyncRelationalModelDataElementNameWithModelElementName;
			destination.SyncRenamedMappedElementNamesAfterRelationalModelDataSync = source.SyncRenamedMappedElementNamesAfterRelationalModelDataSync;
			destination.SyncCustomFieldOrderingWithTableFieldIndex = source.SyncCustomFieldOrderingWithTableFieldIndex;
			destination.TableValuedFunctionNameStripPattern = source.TableValuedFunctionNameStripPattern;
			destination.TargetPerEntityEdgesRequireBackingFkConstraint = source.TargetPerEntityEdgesRequireBackingFkConstraint;
			// Only the Font reference is copied, so source and destination end up sharing one Font
			// object.
			destination.TextEditorFont = source.TextEditorFont;
			destination.TypedViewFieldNameStripPattern = source.TypedViewFieldNameStripPattern;
			destination.TypedViewMappedOnResultsetPattern = source.TypedViewMappedOnResultsetPattern;
			destination.TypedViewNameStripPattern = source.TypedViewNameStripPattern;
			destination.UniqueConstraintPattern = source.UniqueConstraintPattern;
			destination.UniqueConstraintsFollowDBUniqueConstraints = source.UniqueConstraintsFollowDBUniqueConstraints;
			destination.UpdateCustomPropertiesAfterRelationalModelDataSync = source.UpdateCustomPropertiesAfterRelationalModelDataSync;
			destination.UseCurrentCultureForNameSorting = source.UseCurrentCultureForNameSorting;
			destination.UseCustomFieldOrderingOnNewElements = source.UseCustomFieldOrderingOnNewElements;
			destination.VerboseApplicationOutput = source.VerboseApplicationOutput;
			destination.VsNetXsdFolder = source.VsNetXsdFolder;
			destination.WordWrap = source.WordWrap;
		}


		/// <summary>
		/// Reads the settings from the reader specified. Each setting is an element with a 'value' attribute. Older setting names are
		/// mapped onto their current counterparts.
		/// </summary>
		/// <param name="reader">the reader to read the settings from</param>
		public void DeserializeFromReader(XmlReader reader)
		{
			// This walks every node in the reader, not just the direct children of a single
			// element. Element names not matched below are ignored, so unknown or future settings
			// are skipped without error. If the same setting appears more than once, the last
			// occurrence wins.
			while(reader.Read())
			{
				// The value comes from the 'value' attribute that WriteSettingAsElement writes on
				// each setting element. GetAttribute returns null when the current node has no
				// such attribute.
				string value = reader.GetAttribute("value");
				// Matching on the element name is case-sensitive. The names here must match
				// exactly the element names written by SerializeToWriter.
				switch(reader.Name)
				{
					case "preferredProjectFolder":
						this.PreferredProjectFolder = value;
						break;
					case "verboseApplicationOutput":
						// Lowercasing makes values such as "True" acceptable to
						// XmlConvert.ToBoolean, which accepts only "true", "false", "1" and "0".
						this.VerboseApplicationOutput = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					// This legacy setting held only a prefix. The value is wrapped into the
					// two-section strip pattern with an empty suffix section, so "tbl_" becomes
					// "{tbl_}{}".
					case "entityNamePrefixStripPattern":
						this.EntityNameStripPattern = "{" + value + "}{}";
						break;
					case "typedViewNamePrefixStripPattern":
						this.TypedViewNameStripPattern = "{" + value + "}{}";
						break;
					case "storedProcNamePrefixStripPattern":
						this.StoredProcNameStripPattern = "{" + value + "}{}";
						break;
					// The current setting already holds the full two-section pattern, so it is
					// stored as-is. If a file holds both the legacy and the current element,
					// whichever comes later wins.
					case "entityNameStripPattern":
						this.EntityNameStripPattern = value;
						break;
					case "typedViewNameStripPattern":
						this.TypedViewNameStripPattern = value;
						break;
					case "entityFieldNameStripPattern":
						this.EntityFieldNameStripPattern = value;
						break;
					case "typedViewFieldNameStripPattern":
						this.TypedViewFieldNameStripPattern = value;
						break;
					case "storedProcNameStripPattern":
						this.StoredProcNameStripPattern = value;
						break;
					case "tableValuedFunctionNameStripPattern":
						this.TableValuedFunctionNameStripPattern = value;
						break;
					case "navigatorMappedOntoManyToManyPattern":
						this.NavigatorMappedOntoManyToManyPattern = value;
						break;
					case "navigatorMappedOntoOneManyToOnePattern":
						this.NavigatorMappedOntoOneManyToOnePattern = value;
						break;
					case "navigatorMappedOntoOneToManyPattern":
						this.NavigatorMappedOntoOneToManyPattern = value;
						break;
					// The legacy setting is split into its two current counterparts. A later
					// removeUnderscoresFromElementName or makeElementNamePascalCasing element in
					// the same file overrides the matching half.
					case "correctNameCasing":
						// old setting, which controlled both underscore removal and pascal casing
						this.RemoveUnderscoresFromElementName = XmlConvert.ToBoolean(value.ToLowerInvariant());
						this.MakeElementNamePascalCasing = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "removeUnderscoresFromElementName":
						this.RemoveUnderscoresFromElementName = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "makeElementNamePascalCasing":
						this.MakeElementNamePascalCasing = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "retrieveDBCustomProperties":
						this.RetrieveDBCustomProperties = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					// The legacy "...AfterRefresh" / "...BeforeRefresh" names map onto the same
					// property as their current "RelationalModelDataSync" names.
					case "createBackupBeforeRefresh":
					case "createBackupBeforeRelationalModelDataSync":
						this.CreateBackupBeforeRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "syncMappedElementNamesAfterRefresh":
					case "syncMappedElementNamesAfterRelationalModelDataSync":
						this.SyncMappedElementNamesAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "syncRenamedMappedElementNamesAfterRefresh":
					case "syncRenamedMappedElementNamesAfterRelationalModelDataSync":
						this.SyncRenamedMappedElementNamesAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "syncCustomFieldOrderingWithTableFieldIndex":
						this.SyncCustomFieldOrderingWithTableFieldIndex = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "updateCustomPropertiesAfterRefresh":
					case "updateCustomPropertiesAfterRelationalModelDataSync":
						this.UpdateCustomPropertiesAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "showReportAfterRefresh":
					case "showReportAfterRelationalModelDataSync":
						this.ShowReportAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "addNewElementsAfterRefresh":
					case "addNewElementsAfterRelationalModelDataSync":
						this.AddNewElementsAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "projectExplorerOpenElementOnDoubleClick":
						this.ProjectExplorerOpenElementOnDoubleClick = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "confirmDesignerClose":
						this.ConfirmDesignerClose = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "addNewViewsAsEntitiesAfterRefresh":
					case "addNewViewsAsEntitiesAfterRelationalModelDataSync":
						this.AddNewViewsAsEntitiesAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "createBackupBeforeRunningPlugin":
						this.CreateBackupBeforeRunningPlugin = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "showReportAfterCodeGeneration":
						this.ShowReportAfterCodeGeneration = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "addNewFieldsAfterRefresh":
					case "addNewFieldsAfterRelationalModelDataSync":
						this.AddNewFieldsAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "autoAssignTypeConverterToFieldMapping":
						this.AutoAssignTypeConverterToFieldMapping = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "failCodeGenerationOnWriteError":
						this.FailCodeGenerationOnWriteError = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "storeTimeLastGeneratedIntoProject":
						this.StoreTimeLastGeneratedIntoProject = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "storeTimeLastSyncIntoProject":
						this.StoreTimeLastSyncIntoProject = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "driverCommandTimeout":
						// This is parsed as a 32-bit integer number of seconds. Lowercasing has no
						// effect on digits.
						this.DriverCommandTimeout = XmlConvert.ToInt32(value.ToLowerInvariant());
						break;
					case "defaultBackupFolder":
						this.DefaultBackupFolder = value;
						break;
					case "defaultDDLSQLScriptDestinationFolder":
						this.DefaultDDLSQLScriptDestinationFolder = value;
						break;
					case "defaultSourceCodeDestinationFolder":
						this.DefaultSourceCodeDestinationFolder = value;
						break;
					case "additionalPluginsFolder":
						this.AdditionalPluginsFolder = value;
						break;
					case "additionalTemplatesFolder":
						this.AdditionalTemplatesFolder = value;
						break;
					case "additionalTasksFolder":
						this.AdditionalTasksFolder = value;
						break;
					case "hideForeignKeyFieldsInEditor":
						this.HideForeignKeyFieldsInEditor = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "askForDdlSqlExportAfterModelSync":
						this.AskForDdlSqlExportAfterModelSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "autoAddManyToManyRelationships":
						this.AutoAddManyToManyRelationships = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "foreignKeyFieldPattern":
						this.ForeignKeyFieldPattern = value;
						break;
					case "relationshipsFollowDBForeignKeyConstraints":
						this.RelationshipsFollowDBForeignKeyConstraints = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "lengthPrecisionScaleFollowDBLengthPrecisionScale":
						this.LengthPrecisionScaleFollowDBLengthPrecisionScale = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "uniqueConstraintsFollowDBUniqueConstraints":
						this.UniqueConstraintsFollowDBUniqueConstraints = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "identifyingFieldsFollowDBPrimaryKeyConstraints":
						this.IdentifyingFieldsFollowDBPrimaryKeyConstraints = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "removeUnmappedElementsAfterRefresh":
					case "removeUnmappedElementsAfterRelationalModelDataSync":
						this.RemoveUnmappedElementsAfterRelationalModelDataSync = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					// Three names, two of them legacy, all map onto this one property.
					case "syncRelationalModelDataElementNameAfterRename":
					case "syncRelationalModelDataElementNameWithTargetElementName":
					case "syncRelationalModelDataElementNameWithModelElementName":
						this.SyncRelationalModelDataElementNameWithModelElementName = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "relationalModelDataElementNameCasingCaseSensitiveDBs":
						// An empty or missing value leaves the constructor default in place.
						if(!string.IsNullOrEmpty(value))
						{
							try
							{
								// The value is stored as the integer form of the enum and cast
								// back. The cast does not check the number against the enum's
								// defined members.
								this.RelationalModelDataElementNameCasingCaseSensitiveDBs = (RelationalModelDataElementNameCasingType)XmlConvert.ToInt32(value);
							}
							catch
							{
								// An unparsable number falls back to AsProjectElement, which is
								// the same value the constructor sets.
								this.RelationalModelDataElementNameCasingCaseSensitiveDBs = RelationalModelDataElementNameCasingType.AsProjectElement;
							}
						}
						break;
					case "insertUnderscoreAtWordBreakCaseSensitiveDBs":
						this.InsertUnderscoreAtWordBreakCaseSensitiveDBs = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "relationalModelDataElementNameCasingCaseInsensitiveDBs":
						if(!string.IsNullOrEmpty(value))
						{
							try
							{
								// The value is stored as the integer form of the enum and cast
								// back. The cast does not check the number against the enum's
								// defined members.
								this.RelationalModelDataElementNameCasingCaseInsensitiveDBs = (RelationalModelDataElementNameCasingType)XmlConvert.ToInt32(value);
							}
							catch
							{
								// An unparsable number falls back to AsProjectElement, which is
								// the same value the constructor sets.
								this.RelationalModelDataElementNameCasingCaseInsensitiveDBs = RelationalModelDataElementNameCasingType.AsProjectElement;
							}
						}
						break;
					case "insertUnderscoreAtWordBreakCaseInsensitiveDBs":
						this.InsertUnderscoreAtWordBreakCaseInsensitiveDBs = XmlConvert.ToBoolean(value.ToLowerInvariant());
						break;
					case "encodingToUse":
						// Encoding names that are not recognized fall through to UTF8. These
						// lowercase names match what SerializeToWriter writes with
						// ToString().ToLowerInvariant().
						EncodingType encoding = EncodingType.Utf8;
						switch(value.ToLowerInvariant())
						{
							case "utf7":
								encoding = EncodingType.UTF7;
								break;
							case "utf8":
								encoding = EncodingType.Utf8;
								break;
							case "utf16":
							case "unicode":
								encoding = EncodingType.Utf16;
								break;
							case "ascii":
								encoding = EncodingType.Ascii;
								break;
							case "usascii":
								encoding = EncodingType.UsAscii;
								break;
							case "bigendianunicode":
								encoding = EncodingType.BigEndianUnicode;
								break;
						}
						this.EncodingToUse = encoding;
						break;
					case "fieldMappedOntoRelatedFieldPattern":
						this.FieldMappedOntoRelatedFieldPattern = value;
						break;
					case "vsNetXsdFolder":
						this.VsNetXsdFolder = value;
						break;
					case "wordWrap":
						// From here on, booleans are parsed without lowercasing, so only the exact
						// forms "true", "false", "1" and "0" are accepted. That is what
						// XmlConvert.ToString writes.
						this.WordWrap = XmlConvert.ToBoolean(value);
						break;
					case "textEditorFont":
						// This reverses the ConvertToString call in SerializeToWriter, using the
						// same TypeDescriptor converter for Font.
						this.TextEditorFont = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(value);
						break;
					case "alwaysLoadLptSourceCode":
						this.AlwaysLoadLptSourceCode = XmlConvert.ToBoolean(value);
						break;
					case "excludableOrphanedElementDetectedAction":
						// The enum is stored as an integer. Reordering or renumbering enum members
						// changes the meaning of files that have already been saved.
						this.ExcludableOrphanedElementDetectedAction = (ExcludableOrphanedElementDetectedActionType)XmlConvert.ToInt32(value);
						break;
					case "nonExcludableOrphanedElementDetectedAction":
						this.NonExcludableOrphanedElementDetectedAction = (NonExcludableOrphanedElementDetectedActionType)XmlConvert.ToInt32(value);
						break;
					case "preferVariableLengthTypes":
						this.PreferVariableLengthTypes = XmlConvert.ToBoolean(value);
						break;
					case "preferNaturalCharacterTypes":
						this.PreferNaturalCharacterTypes = XmlConvert.ToBoolean(value);
						break;
					case "preferDecimalOverCurrencyTypes":
						this.PreferDecimalOverCurrencyTypes = XmlConvert.ToBoolean(value);
						break;
					case "searchQueryDefaultLanguage":
						this.SearchQueryDefaultLanguage = (SearchQueryLanguageType)XmlConvert.ToInt32(value);
						break;
					case "setGroupNameAfterSchemaName":
						this.SetGroupNameAfterSchemaName = XmlConvert.ToBoolean(value);
						break;
					case "autoAssignSequencesToIntegerPks":
						this.AutoAssignSequencesToIntegerPks = XmlConvert.ToBoolean(value);
						break;
					case "sequencePattern":
						this.SequencePattern = value;
						break;
					case "groupUsage":
						this.GroupUsage = (GroupUsageType)XmlConvert.ToInt32(value);
						break;
					case "defaultRelationshipDeleteRuleAction":
						this.DefaultRelationshipDeleteRuleAction = (ForeignKeyRuleAction)XmlConvert.ToInt32(value);
						break;
					case "defaultRelationshipUpdateRuleAction":
						this.DefaultRelationshipUpdateRuleAction = (ForeignKeyRuleAction)XmlConvert.ToInt32(value);
						break;
					case "fkFieldsAreNamedAfterTargetField":
						this.FkFieldsAreNamedAfterTargetField = XmlConvert.ToBoolean(value);
						break;
					case "createBackupBeforeImport":
						this.CreateBackupBeforeImport = XmlConvert.ToBoolean(value);
						break;
					case "useCustomFieldOrderingOnNewElements":
						this.UseCustomFieldOrderingOnNewElements = XmlConvert.ToBoolean(value);
						break;
					case "resetFieldOrderBasedOnTargetOrderAtRefresh":
					case "resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync":
						this.ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync = XmlConvert.ToBoolean(value);
						break;
					case "targetPerEntityEdgesRequireBackingFkConstraint":
						this.TargetPerEntityEdgesRequireBackingFkConstraint = XmlConvert.ToBoolean(value);
						break;
					case "expandGroupNodesOnProjectLoad":
						this.ExpandGroupNodesOnProjectLoad = XmlConvert.ToBoolean(value);
						break;
					case "setSchemaNameAfterGroupName":
						this.SetSchemaNameAfterGroupName = XmlConvert.ToBoolean(value);
						break;
					case "showHomeTabOnStartup":
						this.ShowHomeTabOnStartup = XmlConvert.ToBoolean(value);
						break;
					case "showPostDdlSqlExportSelectorAfterDdlSqlExport":
						this.ShowPostDdlSqlExportSelectorAfterDdlSqlExport = XmlConvert.ToBoolean(value);
						break;
					case "keepHomeTabOpenAfterProjectLoad":
						this.KeepHomeTabOpenAfterProjectLoad = XmlConvert.ToBoolean(value);
						break;
					case "reflectNullabilityOfElementFieldInTargetField":
						this.ReflectNullabilityOfElementFieldInTargetField = XmlConvert.ToBoolean(value);
						break;
					case "typedViewMappedOnResultsetPattern":
						this.TypedViewMappedOnResultsetPattern = value;
						break;
					case "preferSystemSequencesOverSchemaSequencesIfApplicable":
						this.PreferSystemSequencesOverSchemaSequencesIfApplicable = XmlConvert.ToBoolean(value);
						break;
					case "uniqueConstraintPattern":
						this.UniqueConstraintPattern = value;
						break;
					case "foreignKeyConstraintPattern":
						this.ForeignKeyConstraintPattern = value;
						break;
					case "primaryKeyConstraintPattern":
						this.PrimaryKeyConstraintPattern = value;
						break;
					case "singularizeElementNames":
						this.SingularizeElementNames = XmlConvert.ToBoolean(value);
						break;
					case "entityActionCombinationDefaultForTable":
						// An empty value keeps the default action combination instead of failing
						// to parse.
						if(!string.IsNullOrEmpty(value))
						{
							this.EntityActionCombinationDefaultForTable = (ActionCombinationType)XmlConvert.ToInt32(value);
						}
						break;
					case "entityActionCombinationDefaultForView":
						if(!string.IsNullOrEmpty(value))
						{
							this.EntityActionCombinationDefaultForView = (ActionCombinationType)XmlConvert.ToInt32(value);
						}
						break;
					case "sequenceNameMatchingPattern":
						this.SequenceNameMatchingPattern = value;
						break;
					case "useCurrentCultureForNameSorting":
						this.UseCurrentCultureForNameSorting = XmlConvert.ToBoolean(value);
						break;
					case "reflectTypeOfElementFieldInTargetField":
						this.ReflectTypeOfElementFieldInTargetField = XmlConvert.ToBoolean(value);
						break;
					case "prefixDenormalizedFieldsWithNavigatorName":
						this.PrefixDenormalizedFieldsWithNavigatorName = XmlConvert.ToBoolean(value);
						break;
					case "derivedElementClassNameSuffix":
						this.DerivedElementClassNameSuffix = value;
						break;
					case "openNewlyCreatedProjectElementInEditor":
						this.OpenNewlyCreatedProjectElementInEditor = XmlConvert.ToBoolean(value);
						break;
					case "automaticallyGenerateSourceCodeOnProjectSave":
						this.AutomaticallyGenerateSourceCodeOnProjectSave = XmlConvert.ToBoolean(value);
						break;
					case "deleteObsoleteFiles":
						this.DeleteObsoleteFiles = XmlConvert.ToBoolean(value);
						break;
					case "elementNamePrefixPattern":
						this.ElementNamePrefixPattern = value;
						break;
					case "elementNamePrefixPatternIsAppliedWhen":
						this.ElementNamePrefixPatternIsAppliedWhen = (WhenToApplyElementNamePrefixPattern)XmlConvert.ToInt32(value);
						break;
					case "enableRelatedElementHighlighting":
						this.EnableRelatedElementHighlighting = XmlConvert.ToBoolean(value);
						break;
					case "syncDerivedElementNamesWithSourceElementNames":
						this.SyncDerivedElementNamesWithSourceElementNames = XmlConvert.ToBoolean(value);
						break;
				}
			}
		}


		/// <summary>
		/// Writes the settings as a 'Preferences' element to the writer of the serializer specified.
		/// </summary>
		/// <param name="serializer">the serializer to write to</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// Every setting is written as a child element of Preferences. Element names must stay
			// in sync with the case labels in DeserializeFromReader, or the setting is silently
			// ignored on load.
			serializer.Writer.WriteStartElement("Preferences");
			WriteSettingAsElement(serializer, "addNewElementsAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.AddNewElementsAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "addNewFieldsAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.AddNewFieldsAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "addNewViewsAsEntitiesAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.AddNewViewsAsEntitiesAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "additionalPluginsFolder", "value", this.AdditionalPluginsFolder);
			WriteSettingAsElement(serializer, "additionalTasksFolder", "value", this.AdditionalTasksFolder);
			WriteSettingAsElement(serializer, "additionalTemplatesFolder", "value", this.AdditionalTemplatesFolder);
			WriteSettingAsElement(serializer, "alwaysLoadLptSourceCode", "value", XmlConvert.ToString(this.AlwaysLoadLptSourceCode));
			WriteSettingAsElement(serializer, "autoAddManyToManyRelationships", "value", XmlConvert.ToString(this.AutoAddManyToManyRelationships));
			WriteSettingAsElement(serializer, "askForDdlSqlExportAfterModelSync", "value", XmlConvert.ToString(this.AskForDdlSqlExportAfterModelSync));
			WriteSettingAsElement(serializer, "autoAssignSequencesToIntegerPks", "value", XmlConvert.ToString(this.AutoAssignSequencesToIntegerPks));
			WriteSettingAsElement(serializer, "autoAssignTypeConverterToFieldMapping", "value", XmlConvert.ToString(this.AutoAssignTypeConverterToFieldMapping));
			WriteSettingAsElement(serializer, "automaticallyGenerateSourceCodeOnProjectSave", "value", XmlConvert.ToString(this.AutomaticallyGenerateSourceCodeOnProjectSave));
			WriteSettingAsElement(serializer, "deleteObsoleteFiles", "value", XmlConvert.ToString(this.DeleteObsoleteFiles));
			WriteSettingAsElement(serializer, "confirmDesignerClose", "value", XmlConvert.ToString(this.ConfirmDesignerClose));
			WriteSettingAsElement(serializer, "createBackupBeforeImport", "value", XmlConvert.ToString(this.CreateBackupBeforeImport));
			WriteSettingAsElement(serializer, "createBackupBeforeRelationalModelDataSync", "value", XmlConvert.ToString(this.CreateBackupBeforeRelationalModelDataSync));
			WriteSettingAsElement(serializer, "createBackupBeforeRunningPlugin", "value", XmlConvert.ToString(this.CreateBackupBeforeRunningPlugin));
			WriteSettingAsElement(serializer, "defaultBackupFolder", "value", this.DefaultBackupFolder);
			WriteSettingAsElement(serializer, "defaultDDLSQLScriptDestinationFolder", "value", this.DefaultDDLSQLScriptDestinationFolder);
			// Enums are written as their integer values, so DeserializeFromReader can cast them
			// back. Changing enum member numbers changes what stored files mean.
			WriteSettingAsElement(serializer, "defaultRelationshipDeleteRuleAction", "value", XmlConvert.ToString((int)this.DefaultRelationshipDeleteRuleAction));
			WriteSettingAsElement(serializer, "defaultRelationshipUpdateRuleAction", "value", XmlConvert.ToString((int)this.DefaultRelationshipUpdateRuleAction));
			WriteSettingAsElement(serializer, "defaultSourceCodeDestinationFolder", "value", this.DefaultSourceCodeDestinationFolder);
			WriteSettingAsElement(serializer, "derivedElementClassNameSuffix", "value", this.DerivedElementClassNameSuffix);
			WriteSettingAsElement(serializer, "driverCommandTimeout", "value", XmlConvert.ToString(this.DriverCommandTimeout));
			WriteSettingAsElement(serializer, "elementNamePrefixPattern", "value", this.ElementNamePrefixPattern);
			WriteSettingAsElement(serializer, "elementNamePrefixPatternIsAppliedWhen", "value", XmlConvert.ToString((int)this.ElementNamePrefixPatternIsAppliedWhen));
			WriteSettingAsElement(serializer, "enableRelatedElementHighlighting", "value", XmlConvert.ToString(this.EnableRelatedElementHighlighting));
			// The encoding is written as the lowercased enum name rather than a number, so "UTF8"
			// is stored as "utf8", which is the form the reader's switch expects.
			WriteSettingAsElement(serializer, "encodingToUse", "value", this.EncodingToUse.ToString().ToLowerInvariant());
			WriteSettingAsElement(serializer, "entityActionCombinationDefaultForTable", "value", XmlConvert.ToString((int)this.EntityActionCombinationDefaultForTable));
			WriteSettingAsElement(serializer, "entityActionCombinationDefaultForView", "value", XmlConvert.ToString((int)this.EntityActionCombinationDefaultForView));
			WriteSettingAsElement(serializer, "entityFieldNameStripPattern", "value", this.EntityFieldNameStripPattern);
			WriteSettingAsElement(serializer, "entityNameStripPattern", "value", this.EntityNameStripPattern);
			WriteSettingAsElement(serializer, "excludableOrphanedElementDetectedAction", "value", XmlConvert.ToString((int)this.ExcludableOrphanedElementDetectedAction));
			WriteSettingAsElement(serializer, "expandGroupNodesOnProjectLoad", "value", XmlConvert.ToString(this.ExpandGroupNodesOnProjectLoad));
			WriteSettingAsElement(serializer, "failCodeGenerationOnWriteError", "value", XmlConvert.ToString(this.FailCodeGenerationOnWriteError));
			WriteSettingAsElement(serializer, "fieldMappedOntoRelatedFieldPattern", "value", this.FieldMappedOntoRelatedFieldPattern);
			WriteSettingAsElement(serializer, "fkFieldsAreNamedAfterTargetField", "value", XmlConvert.ToString(this.FkFieldsAreNamedAfterTargetField));
			WriteSettingAsElement(serializer, "foreignKeyConstraintPattern", "value", this.ForeignKeyConstraintPattern);
			WriteSettingAsElement(serializer, "foreignKeyFieldPattern", "value", this.ForeignKeyFieldPattern);
			WriteSettingAsElement(serializer, "groupUsage", "value", XmlConvert.ToString((int)this.GroupUsage));
			WriteSettingAsElement(serializer, "hideForeignKeyFieldsInEditor", "value", XmlConvert.ToString(this.HideForeignKeyFieldsInEditor));
			WriteSettingAsElement(serializer, "identifyingFieldsFollowDBPrimaryKeyConstraints", "value", XmlConvert.ToString(this.IdentifyingFieldsFollowDBPrimaryKeyConstraints));
			WriteSettingAsElement(serializer, "insertUnderscoreAtWordBreakCaseInsensitiveDBs", "value", XmlConvert.ToString(this.InsertUnderscoreAtWordBreakCaseInsensitiveDBs));
			WriteSettingAsElement(serializer, "insertUnderscoreAtWordBreakCaseSensitiveDBs", "value", XmlConvert.ToString(this.InsertUnderscoreAtWordBreakCaseSensitiveDBs));
			WriteSettingAsElement(serializer, "keepHomeTabOpenAfterProjectLoad", "value", XmlConvert.ToString(this.KeepHomeTabOpenAfterProjectLoad));
			WriteSettingAsElement(serializer, "lengthPrecisionScaleFollowDBLengthPrecisionScale", "value", XmlConvert.ToString(this.LengthPrecisionScaleFollowDBLengthPrecisionScale));
			WriteSettingAsElement(serializer, "makeElementNamePascalCasing", "value", XmlConvert.ToString(this.MakeElementNamePascalCasing));
			WriteSettingAsElement(serializer, "navigatorMappedOntoManyToManyPattern", "value", this.NavigatorMappedOntoManyToManyPattern);
			WriteSettingAsElement(serializer, "navigatorMappedOntoOneManyToOnePattern", "value", this.NavigatorMappedOntoOneManyToOnePattern);
			WriteSettingAsElement(serializer, "navigatorMappedOntoOneToManyPattern", "value", this.NavigatorMappedOntoOneToManyPattern);
			WriteSettingAsElement(serializer, "nonExcludableOrphanedElementDetectedAction", "value", XmlConvert.ToString((int)this.NonExcludableOrphanedElementDetectedAction));
			WriteSettingAsElement(serializer, "openNewlyCreatedProjectElementInEditor", "value", XmlConvert.ToString(this.OpenNewlyCreatedProjectElementInEditor));
			WriteSettingAsElement(serializer, "preferDecimalOverCurrencyTypes", "value", XmlConvert.ToString(this.PreferDecimalOverCurrencyTypes));
			WriteSettingAsElement(serializer, "preferNaturalCharacterTypes", "value", XmlConvert.ToString(this.PreferNaturalCharacterTypes));
			WriteSettingAsElement(serializer, "preferSystemSequencesOverSchemaSequencesIfApplicable", "value", XmlConvert.ToString(this.PreferSystemSequencesOverSchemaSequencesIfApplicable));
			WriteSettingAsElement(serializer, "preferVariableLengthTypes", "value", XmlConvert.ToString(this.PreferVariableLengthTypes));
			WriteSettingAsElement(serializer, "preferredProjectFolder", "value", this.PreferredProjectFolder);
			WriteSettingAsElement(serializer, "prefixDenormalizedFieldsWithNavigatorName", "value", XmlConvert.ToString(this.PrefixDenormalizedFieldsWithNavigatorName));
			WriteSettingAsElement(serializer, "primaryKeyConstraintPattern", "value", this.PrimaryKeyConstraintPattern);
			WriteSettingAsElement(serializer, "projectExplorerOpenElementOnDoubleClick", "value", XmlConvert.ToString(this.ProjectExplorerOpenElementOnDoubleClick));
			WriteSettingAsElement(serializer, "reflectNullabilityOfElementFieldInTargetField", "value", XmlConvert.ToString(this.ReflectNullabilityOfElementFieldInTargetField));
			WriteSettingAsElement(serializer, "reflectTypeOfElementFieldInTargetField", "value", XmlConvert.ToString(this.ReflectTypeOfElementFieldInTargetField));
			WriteSettingAsElement(serializer, "relationalModelDataElementNameCasingCaseInsensitiveDBs", "value", XmlConvert.ToString((int)this.RelationalModelDataElementNameCasingCaseInsensitiveDBs));
			WriteSettingAsElement(serializer, "relationalModelDataElementNameCasingCaseSensitiveDBs", "value", XmlConvert.ToString((int)this.RelationalModelDataElementNameCasingCaseSensitiveDBs));
			WriteSettingAsElement(serializer, "relationshipsFollowDBForeignKeyConstraints", "value", XmlConvert.ToString(this.RelationshipsFollowDBForeignKeyConstraints));
			WriteSettingAsElement(serializer, "removeUnderscoresFromElementName", "value", XmlConvert.ToString(this.RemoveUnderscoresFromElementName));
			WriteSettingAsElement(serializer, "removeUnmappedElementsAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.RemoveUnmappedElementsAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "resetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync", "value", XmlConvert.ToString(this.ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync));
			WriteSettingAsElement(serializer, "retrieveDBCustomProperties", "value", XmlConvert.ToString(this.RetrieveDBCustomProperties));
			WriteSettingAsElement(serializer, "searchQueryDefaultLanguage", "value", XmlConvert.ToString((int)this.SearchQueryDefaultLanguage));
			WriteSettingAsElement(serializer, "sequenceNameMatchingPattern", "value", this.SequenceNameMatchingPattern);
			WriteSettingAsElement(serializer, "sequencePattern", "value", this.SequencePattern);
			WriteSettingAsElement(serializer, "setGroupNameAfterSchemaName", "value", XmlConvert.ToString(this.SetGroupNameAfterSchemaName));
			WriteSettingAsElement(serializer, "setSchemaNameAfterGroupName", "value", XmlConvert.ToString(this.SetSchemaNameAfterGroupName));
			WriteSettingAsElement(serializer, "showHomeTabOnStartup", "value", XmlConvert.ToString(this.ShowHomeTabOnStartup));
			WriteSettingAsElement(serializer, "showPostDdlSqlExportSelectorAfterDdlSqlExport", "value", XmlConvert.ToString(this.ShowPostDdlSqlExportSelectorAfterDdlSqlExport));
			WriteSettingAsElement(serializer, "showReportAfterCodeGeneration", "value", XmlConvert.ToString(this.ShowReportAfterCodeGeneration));
			WriteSettingAsElement(serializer, "showReportAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.ShowReportAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "singularizeElementNames", "value", XmlConvert.ToString(this.SingularizeElementNames));
			WriteSettingAsElement(serializer, "storeTimeLastGeneratedIntoProject", "value", XmlConvert.ToString(this.StoreTimeLastGeneratedIntoProject));
			WriteSettingAsElement(serializer, "storeTimeLastSyncIntoProject", "value", XmlConvert.ToString(this.StoreTimeLastSyncIntoProject));
			WriteSettingAsElement(serializer, "storedProcNameStripPattern", "value", this.StoredProcNameStripPattern);
			WriteSettingAsElement(serializer, "syncCustomFieldOrderingWithTableFieldIndex", "value", XmlConvert.ToString(this.SyncCustomFieldOrderingWithTableFieldIndex));
			WriteSettingAsElement(serializer, "syncDerivedElementNamesWithSourceElementNames", "value", XmlConvert.ToString(this.SyncDerivedElementNamesWithSourceElementNames));
			WriteSettingAsElement(serializer, "syncMappedElementNamesAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.SyncMappedElementNamesAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "syncRelationalModelDataElementNameWithModelElementName", "value", XmlConvert.ToString(this.SyncRelationalModelDataElementNameWithModelElementName));
			WriteSettingAsElement(serializer, "syncRenamedMappedElementNamesAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.SyncRenamedMappedElementNamesAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "tableValuedFunctionNameStripPattern", "value", this.TableValuedFunctionNameStripPattern);
			WriteSettingAsElement(serializer, "targetPerEntityEdgesRequireBackingFkConstraint", "value", XmlConvert.ToString(this.TargetPerEntityEdgesRequireBackingFkConstraint));
			// Font is written using the Font TypeConverter's string form, which
			// DeserializeFromReader parses back with the same converter.
			WriteSettingAsElement(serializer, "textEditorFont", "value", TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(this.TextEditorFont));
			WriteSettingAsElement(serializer, "typedViewFieldNameStripPattern", "value", this.TypedViewFieldNameStripPattern);
			WriteSettingAsElement(serializer, "typedViewMappedOnResultsetPattern", "value", this.TypedViewMappedOnResultsetPattern);
			WriteSettingAsElement(serializer, "typedViewNameStripPattern", "value", this.TypedViewNameStripPattern);
			WriteSettingAsElement(serializer, "uniqueConstraintPattern", "value", this.UniqueConstraintPattern);
			WriteSettingAsElement(serializer, "uniqueConstraintsFollowDBUniqueConstraints", "value", XmlConvert.ToString(this.UniqueConstraintsFollowDBUniqueConstraints));
			WriteSettingAsElement(serializer, "updateCustomPropertiesAfterRelationalModelDataSync", "value", XmlConvert.ToString(this.UpdateCustomPropertiesAfterRelationalModelDataSync));
			WriteSettingAsElement(serializer, "useCurrentCultureForNameSorting", "value", XmlConvert.ToString(this.UseCurrentCultureForNameSorting));
			WriteSettingAsElement(serializer, "useCustomFieldOrderingOnNewElements", "value", XmlConvert.ToString(this.UseCustomFieldOrderingOnNewElements));
			WriteSettingAsElement(serializer, "verboseApplicationOutput", "value", XmlConvert.ToString(this.VerboseApplicationOutput));
			WriteSettingAsElement(serializer, "vsNetXsdFolder", "value", this.VsNetXsdFolder);
			WriteSettingAsElement(serializer, "wordWrap", "value", XmlConvert.ToString(this.WordWrap));
			// This closes the Preferences element; every setting written above sits inside it.
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Writes a single setting as an element with one attribute holding the setting's value.
		/// </summary>
		/// <param name="serializer">the serializer to write to</param>
		/// <param name="elementName">name of the element to write</param>
		/// <param name="attributeName">name of the attribute to write</param>
		/// <param name="attributeValue">value of the attribute to write</param>
		private void WriteSettingAsElement(ISerializer serializer, string elementName, string attributeName, string attributeValue)
		{
			// The element gets only an attribute and no content, so it is written as a
			// self-closing element and produces no separate end-element node for the reader to
			// meet.
			serializer.Writer.WriteStartElement(elementName);
			serializer.Writer.WriteAttributeString(attributeName, attributeValue);
			serializer.Writer.WriteEndElement();
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// The preferred folder to put new projects in and to open when you select 'open project' and the % is opened for the first time. Default is the 'My documents' folder.
		/// </summary>
		[Description("This is the preferred folder to store new projects in and it will be the initial folder to open when you select to load an existing project."), Category("Designer behavior")]
		[Editor(typeof(FolderNameEditor2),typeof(System.Drawing.Design.UITypeEditor))]
		public string PreferredProjectFolder { get; set; }

		/// <summary>
		/// Gets / Sets the kind of usage of groups: visual grouping or as separate projects. Default is VisualGrouping
		/// </summary>
		[Description("This setting controls how the grouping functionality of the designer is " +
			"used with respect to the generated output: solely as visual grouping construct (default) " +
			"(so all elements in the entire project are seen as one project) or as separate projects (one per group). " +
			"If you choose to see groups as separate projects, validation will verify that there are no ties between " +
			"groups whatsoever and will report errors if there are. If you choose to see groups as a visual grouping " +
			"construct only, validation will verify if there are duplicately named elements among groups and will report " +
			"errors if there are. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public GroupUsageType GroupUsage { get; set; }

		/// <summary>
		/// Gets / Sets the default destination folder for new source code tasks. Default is '.\Code'.
		/// </summary>
		[Description("This is the default destination folder for new code generation tasks which generate source code. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public string DefaultSourceCodeDestinationFolder { get; set; }

		/// <summary>
		/// Gets / Sets the default destination folder for new ddl sql tasks. Default is '.\DDLSQLScripts'.
		/// </summary>
		[Description("This is the default destination folder for new code generation tasks which " +
			"generate DDL SQL scripts. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public string DefaultDDLSQLScriptDestinationFolder { get; set; }

		/// <summary>
		/// Gets / Sets if the code generation cycle is automatically started when a project is saved. If true, a generation
		/// cycle starts after a project save action. Default is false.
		/// </summary>
		[Description("This setting controls whether source code is generated automatically " +
			"after the project was saved successfully (true) or not (false, default). " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool AutomaticallyGenerateSourceCodeOnProjectSave { get; set; }

		/// <summary>
		/// Gets / Sets if the code generator engine should delete old non overwritten files (true) or move it to an obsolete folder (false). Default is true.
		/// </summary>
		[Description("This setting controls whether obsolete files are deleted (true, default) or moved to a folder, _OBSOLETE, (false). " +
			"Obsolete files are files which are found in folders to which the code generator will generate files and which aren't " +
			"overwritten during a code generation cycle. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool DeleteObsoleteFiles { get; set; }

		/// <summary>
		/// Gets / Sets cascade option for cascading actions on deletion of referenced entities as default for updates. Default is NoAction.
		/// </summary>
		[Description("This setting controls the default value for the Update Rule Action for new relationships. " +
			"Update Rule and Delete Rule are used for cascade settings on the backing foreign key constraint (if applicable). Default: NoAction. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public SD.GalbeRa.Core.ForeignKeyRuleAction DefaultRelationshipUpdateRuleAction { get; set; }

		/// <summary>
		/// Gets / Sets cascade option for cascading actions on deletion of referenced entities as default for deletes. Default is Cascade.
		/// </summary>
		[Description("This setting controls the default value for the Delete Rule Action for new relationships. " +
			"Update Rule and Delete Rule are used for cascade settings on the backing foreign key constraint (if applicable). Default: Cascade. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public SD.GalbeRa.Core.ForeignKeyRuleAction DefaultRelationshipDeleteRuleAction { get; set; }

		/// <summary>
		/// Gets / Sets the strip pattern for entity names. Default is '{tbl_}{}]'
		/// </summary>
		[Description("The pattern which contains two sections, enclosed in {}, one for the prefixes " +
			"and one for the suffixes. " +
			"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. " +
			"If the entity's name is equal to a prefix/suffix strip pattern, nothing is stripped off. " +
			"Stripping is case insensitive. " +
			"A new project will inherit this value. Example: prefix strip pattern tbl_ and suffix strip pattern _dev will form the strip " +
			"pattern {tbl_}{_dev}.")]
		[Category("Name construction, Strip patterns")]
		public string EntityNameStripPattern { get; set; }

		/// <summary>
		/// Gets / Sets the strip pattern for entity field names. Default is '{}{}'
		/// </summary>
		[Description("The pattern which contains two sections, enclosed in {}, one for the prefixes " +
			"and one for the suffixes. " +
			"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. " +
			"If the entity field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. " +
			"Stripping is case insensitive. " +
			"A new project will inherit this value.")]
		[Category("Name construction, Strip patterns")]
		public string EntityFieldNameStripPattern { get; set; }

		/// <summary>
		/// Gets / Sets the strip pattern for typed view names. Default is '{vw_}{}]'
		/// </summary>
		[Description("The pattern which contains two sections, enclosed in {}, one for the prefixes " +
			"and one for the suffixes. " +
			"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. " +
			"If the typed view's name is equal to a prefix/suffix strip pattern, nothing is stripped off. " +
			"Stripping is case insensitive. " +
			"A new project will inherit this value. Example: prefix strip pattern vw_ and suffix strip pattern _dev will form the strip " +
			"pattern {vw_}{_dev}.")]
		[Category("Name construction, Strip patterns")]
		public string TypedViewNameStripPattern { get; set; }

		/// <summary>
		/// Gets / Sets the strip pattern for typed view field names. Default is '{}{}'
		/// </summary>
		[Description("The pattern which contains two sections, enclosed in {}, one for the prefixes " +
			"and one for the suffixes. " +
			"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. " +
			"If the typed view field's name is equal to a prefix/suffix strip pattern, nothing is stripped off. " +
			"Stripping is case insensitive. " +
			"A new project will inherit this value.")]
		[Category("Name construction, Strip patterns")]
		public string TypedViewFieldNameStripPattern { get; set; }

		/// <summary>
		/// Gets / Sets the strip pattern for stored proc names. Default is '{pr_, sp_}{}]'
		/// </summary>
		[Description("The pattern which contains two sections, enclosed in {}, one for the prefixes " +
			"and one for the suffixes. " +
			"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. " +
			"If the stored procedure's name is equal to a prefix/suffix strip pattern, nothing is stripped off. " +
			"Stripping is case insensitive. " +
			"A new project will inherit this value. Example: prefix strip patterns pr_ and sp_ and suffix strip pattern _dev will form the strip " +
			"pattern {pr_, sp_}{_dev}.")]
		[Category("Name construction, Strip patterns")]
		public string StoredProcNameStripPattern { get; set; }

		/// <summary>
		/// Gets / Sets the strip pattern for table valued function names. Default is '{fn_, pr_, sp_}{}]'
		/// </summary>
		[Description("The pattern which contains two sections, enclosed in {}, one for the prefixes " +
			"and one for the suffixes. " +
			"Add prefixes and suffixes to strip off by separating them by a comma. The first match is stripped. " +
			"If the table valued function's name is equal to a prefix/suffix strip pattern, nothing is stripped off. " +
			"Stripping is case insensitive. " +
			"A new project will inherit this value. Example: prefix strip patterns pr_ and sp_ and suffix strip pattern _dev will form the strip " +
			"pattern {pr_, sp_}{_dev}.")]
		[Category("Name construction, Strip patterns")]
		public string TableValuedFunctionNameStripPattern { get; set; }

		/// <summary>
		/// Gets / Sets whether the application should be in verbose mode or not at startup. Default is True.
		/// </summary>
		[Description("When set to true, the application output window's verbose setting will be set to true at application startup.")]
		[Category("Designer behavior")]
		public bool VerboseApplicationOutput { get; set; }

		/// <summary>
		/// Gets / Sets retrieveDBCustomProperties. Default is False.
		/// </summary>
		[Description("When set to true, all custom property data of the database objects a new project object is " +
			"based on will be copied to the object's Custom Properties. A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public bool RetrieveDBCustomProperties { get; set; }

		/// <summary>
		/// Gets / sets fkFieldsAreNamedAfterTargetField. If true (default), the fields created for reverse engineering will be named after the target fields they
		/// point to in the reverse engineering source, otherwise after a pattern (see ForeignKeyFieldPattern)
		/// </summary>
		[Description("When set to true (default), the name of a foreign key field in an entity created through reverse engineering, " +
			"is created from the target field of the foreign key field. When set to false, the ForeignKeyFieldPattern is used " +
			"to construct the name for the foreign key field. " +
			"A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public bool FkFieldsAreNamedAfterTargetField { get; set; }

		/// <summary>
		/// Gets / Sets whether the element name should be made PasCal Casing or not. If true, the element name, after it
		/// has been calculated, will be changed in a pascal cased word, e.g. '_Customer_' will become 'Customer'. If false
		/// the element name is left as-is. Default is true.
		/// </summary>
		[Description("When set to true, all names of new entities, entity fields, typed views etc. will be properly PasCal cased. " +
			"This means that each character in the name is lowercased, except the first character after each word boundary ('_' or ' ') and " +
			"the first character. All spaces are always removed. When set to false, the name is left untouched, except for the first character, " +
			"which will always be UpperCase. " +
			"A new project will inherit this value.")]
		[Category("Name construction")]
		public bool MakeElementNamePascalCasing { get; set; }

		/// <summary>
		/// Gets / Sets if the code generator engine should remove underscores from an element name
		/// </summary>
		[Description("When set to true, all single underscores in names of new entities, entity fields, typed views etc. will be removed. " +
			"When set to false, the name is left untouched. " +
			"A new project will inherit this value.")]
		[Category("Name construction")]
		public bool RemoveUnderscoresFromElementName { get; set; }

		/// <summary>
		/// Gets / Sets the encoding to use for code generation output.
		/// </summary>
		[Description("The encoding to use for text files being written by the generator task performers. A new project inherits this value.")]
		[Category("Task performers, General")]
		public EncodingType EncodingToUse { get; set; }

		/// <summary>
		/// Gets/sets the navigator mapped on many to many pattern.
		/// </summary>
		[Description("The pattern which is used to construct the names for Navigators mapped on m:n relationships. " +
			"Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the " +
			"name of the end entity, {$IntermediateEntityName} for the name of the intermediate entity, $P or " +
			"$S suffix to entity name macros to pluralize or singularize them (example: {$EndEntityName$P}), {$StartEntityFieldNames} " +
			"for all the names of the fields of the relationship in start entity, {$EndEntityFieldNames} for all the names " +
			"of the fields of the relationship in the end entity and any literal text. An element can be mentioned more than once. " +
			"A new project will inherit this value.")]
		[Category("Name construction, Name patterns")]
		public string NavigatorMappedOntoManyToManyPattern { get; set; }

		/// <summary>
		/// Gets/sets the navigator mapped on one to one / many to one pattern.
		/// </summary>
		[Description("The pattern which is used to construct the names for Navigators mapped on m:1 or 1:1 relationships. " +
			"Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the " +
			"name of the end entity, $P or $S suffix to entity name macros to pluralize or singularize them (example: {$EndEntityName$P}), {$StartEntityFieldNames} " +
			"for all the names of the fields of the relationship in start entity, {$EndEntityFieldNames} for all the names " +
			"of the fields of the relationship in the end entity and any literal text. An element can be mentioned more than once. " +
			"A new project will inherit this value.")]
		[Category("Name construction, Name patterns")]
		public string NavigatorMappedOntoOneManyToOnePattern { get; set; }

		/// <summary>
		/// Gets/sets the navigator mapped on one to many pattern.
		/// </summary>
		[Description("The pattern which is used to construct the names for Navigators mapped on 1:n relationships. " +
			"Pattern elements can be: {$StartEntityName} for the name of the start entity, {$EndEntityName} for the " +
			"name of the end entity, $P or $S suffix to entity name macros to pluralize or singularize them (example: {$EndEntityName$P}), {$StartEntityFieldNames} " +
			"for all the names of the fields of the relationship in start entity, {$EndEntityFieldNames} for all the names " +
			"of the fields of the relationship in the end entity and any literal text. An element can be mentioned more than once. " +
			"A new project will inherit this value.")]
		[Category("Name construction, Name patterns")]
		public string NavigatorMappedOntoOneToManyPattern { get; set; }

		/// <summary>
		/// Gets/sets the fieldmapped onto related field name pattern.
		/// </summary>
		[Description("The pattern which is used to construct the names for Fields mapped onto a related field. " +
			"Pattern elements can be: {$RelatedEntityName} for the name of the related entity which contains " +
			"the mapped related field and {$RelatedFieldName} for the name of the field in the related entity which " +
			"is mapped by the field mapped onto a related field. You can also specify any literal text. " +
			"An element can be mentioned more than once. " +
			"A new project will inherit this value.")]
		[Category("Name construction, Name patterns")]
		public string FieldMappedOntoRelatedFieldPattern { get; set; }

		/// <summary>
		/// Gets / Sets the TypedView resultset method query name pattern
		/// </summary>
		[Description("The pattern which is used to construct the names for typed views which are mapped " +
			"onto resultsets of stored procedures or table valued functions. " +
			"Pattern elements can be: {$ResultsetName} for the name of the name of the resultset " +
			"{$ProcFunctionName} for the name of the stored procedure or function name returning the resultset the typed view is mapped on. " +
			"{$ResultsetName} is ignored if the procedure or function has just one resultset. You can also specify any literal text. " +
			"An element can be mentioned more than once. " +
			"A new project will inherit this value.")]
		[Category("Name construction, Name patterns")]
		public string TypedViewMappedOnResultsetPattern { get; set; }

		/// <summary>
		/// Gets / Sets the Foreign key field name pattern
		/// </summary>
		[Description("The pattern which is used to construct the names for Foreign Key fields in entities. " +
			"Pattern elements can be: {$NavigatorName} for the navigator name mapped onto the relationship used, " +
			"{$RelatedFieldName} for the field referred to by the foreign key field (the PK field) and " +
			"{$RelatedEntityName} for the name of the related entity (the PK side). You can also specify any literal text. " +
			"An element can be mentioned more than once. A new project will inherit this value.")]
		[Category("Name construction, Name patterns")]
		public string ForeignKeyFieldPattern { get; set; }

		/// <summary>
		/// Gets / Sets the  pattern to use to construct a sequence name.
		/// </summary>
		[Description("The pattern which is used to construct the names for sequence objects in the relational model data " +
					 "using auto-mapping functionality. " +
					 "Pattern elements can be: {$EntityName} for the name of the entity containing the identifying field which " +
					 "is sequenced and {$FieldName} for the name of the field which is sequenced. " +
					 "You can also specify any literal text. " +
					 "An element can be mentioned more than once. " +
					 "A new project will inherit this value.")]
		[Category("Relational model data element construction, Name patterns")]
		public string SequencePattern { get; set; }

		/// <summary>
		/// Gets / Sets if a release backup has to be created. If true, a backup is created. Default is true.
		/// </summary>
		[Description("When set to true, GalbeRa will backup your current project before the first sync task " +
			"for Relational Model Data Synchronization is started. This is the default and recommended setting.")]
		[Category("Designer behavior, Sync relational model data")]
		public bool CreateBackupBeforeRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets if catalog element mapped renames have to be synced after the new catalog is loaded. If true, the elements mapped will be renamed if
		/// they need renaming. Setting this to true could break your existing code, use with care! Default is false. If
		/// SyncRenamedMappedElementNamesAfterRelationalModelDataSync is false, only names which weren't changed manually are synced.
		/// </summary>
		[Description("When set to true, GalbeRa will rename any entity, navigator, typed view, entity field and " +
			"typed view field if the name of the element they're mapped on has changed, for example a table field was renamed. Setting " +
			"this option to true could break your own code, so use this option with care. " +
			"When SyncRenamedMappedElementNamesAfterRelationalModelDataSync is set to false, only non-manually changed element " +
			"names are synced, otherwise all element names are synced. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool SyncMappedElementNamesAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets if manually changed mapped catalog element mapped renames have to be synced after the new catalog is loaded. Only applies if SyncMappedElementNamesAfterRelationalModelDataSync
		/// is true, otherwise this value will be ignored. If true, any manually changed element name will be synced as well if the element they're mapped on has changed name. Setting this
		/// to true could break synchroniziation between multiple entities mapped on the same 'deleted' catalog element and their targets. Use with care!
		/// Default is false.
		/// </summary>
		[Description("When set to true (default: false), GalbeRa will sync manually renamed elements after a " +
			"relational model data synchronization task with an external database has been completed if " +
			"SyncMappedElementNamesAfterRelationalModelDataSync is set to true and " +
			"the name of the element they're mapped on has changed. " +
			"If SyncMappedElementNamesAfterRelationalModelDataSync is set to false, this setting is ignored. " +
			"Multiple entities mapped onto the same target will all be resynced in case of a target name change, so use this " +
			"setting with care. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool SyncRenamedMappedElementNamesAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets whether the designer has to automatically sync the ordinal of a table field with
		/// its mapped entity field's custom ordering (fieldindex) after a relational model data synchronization. Ignored
		/// if the schema the table is in is in linq metadata sync mode (ms2005sp2 and higher). Default is false. A new
		/// project will inherit this value.
		/// </summary>
		[Description("When set to true, the designer will automatically synchronize the ordinal of a table field with " +
			"its mapped entity field's fieldindex during synchronization if the schema the table is in has its " +
			"sync mode set to 'mixed' or 'model' and the entity has a custom field ordering set. Entities which are part of an " +
			"inheritance hierarchy are ignored. Changes made to the table field ordinals aren't exported in " +
			"an Update DDL SQL script, only in a Create DDL SQL script. Default is false. A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool SyncCustomFieldOrderingWithTableFieldIndex { get; set; }

		/// <summary>
		/// Gets / Sets if catalog element custom properties have to be synced after the new catalog is loaded. If true, custom properties where there's a new value present in
		/// the catalog are overwritten in the project custom properties. Setting this to true could break your existing code, use with care! 
		/// Default is false.
		/// </summary>
		[Description("When set to true, any custom property in an entity, entity field, typed view, typed view field or " +
			"stored procedure will be updated with a similar named custom property in the newly catalog information, after a " +
			"relational model data synchronization task with an external database has been completed. Setting this option to true can " +
			"break your own code, so use this option with care. " +
			"If you have set RetrieveDBCustomProperties to false, this option has no effect. " +
			"A new project inherits this value.")]
		[Category("Relational model data synchronization")]
		public bool UpdateCustomPropertiesAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets if a mapping report has to be shown after a relational model data synchronization task. Default is true.
		/// </summary>
		[Description("When set to true, the designer will show a report after the Relational Model Data Synchronization " +
			"tasks has been completed with the changes it could detect. It's recommended to have this option set to true.")]
		[Category("Designer behavior, Sync relational model data")]
		public bool ShowReportAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / sets the driver's command timeout in seconds. Not used with Firebird (as Firebird doesn't support command timeout).
		/// Default is 30 seconds.
		/// </summary>
		[Description("The value of this setting controls the timeout value of the ADO.NET commands used to retrieve relational model " +
			"data from the database when a project is created or when a relational model data synchronization task with an external " +
			"database has been completed. " +
			"Specified in seconds. Not used with Firebird as Firebird doesn't support command timeouts.")]
		[Category("Designer behavior, Sync relational model data, Database First")]
		public int DriverCommandTimeout { get; set; }

		/// <summary>
		/// Gets / Sets if the user should be asked to export the new database changes to a DDL SQL script after a model sync. Default is true.
		/// </summary>
		[Description("If set to true (default), the designer will ask whether the changes made to the relational model " +
			"data have to be exported as a DDL SQL script after a successful model sync.")]
		[Category("Designer behavior, Sync relational model data, Model First")]
		public bool AskForDdlSqlExportAfterModelSync { get; set; }

		/// <summary>
		/// Gets / Sets if new entities/typedviews/storedprocs should be added automatically to the project.
		/// If true, a found entity/typed view/storedproc will automatically be added to the project if it's not yet
		/// part of the project.
		/// Default is false. 
		/// </summary>
		[Description("When set to true, any new entities, typed views and stored procedures are added to the project " +
			"automatically after a relational model data synchronization task with an external database has been completed. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool AddNewElementsAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets if new fields should be added automatically to the project. If true, a found field in the matching 
		/// target object of a mapped catalog element (e.g. entity) will be added automatically to the catalog element
		/// if it's not yet part of the project. Default is true.
		/// </summary>
		[Description("When set to true (default), any newly found, unmapped field in an entity's target, which hasn't been removed " +
			"previously from the entity, is added as a new entity field to the Entity automatically after a relational model data synchronization task with an external database has been completed, " +
			"except if the entity is in a TargetPerEntityHierarchy hierarchy and not the root of the hierarchy. If the entity " +
			"is in a TargetPerEntityHierarchy hierarchy and the new target field is not nullable, it's added to the root entity only, if this setting " +
			"is set to true. A new project will inherit this value")]
		[Category("Relational model data synchronization")]
		public bool AddNewFieldsAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets if new views in the catalog should be added as an entity after a catalog refresh. Default is false.
		/// This option is ignored if AddNewElementsAfterRelationalModelDataSync is set to false
		/// </summary>
		[Description("When set to true, for each new view found in the catalog(s) a new entity will be added to the " +
			"project automatically, after a relational model data synchronization task with an external database has " +
			"been completed. Default is false. This option is ignored if " +
			"AddNewElementsAfterRelationalModelDataSync has been set to false as well. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool AddNewViewsAsEntitiesAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets if new relationships should be created from new foreign key constraints existing in the new catalog(s).
		/// If true, new relationships are created from newly found foreign key constraints, and any relationship from
		/// an existing project Entity to an entity is removed if there no longer is a valid foreign key constraint in any
		/// of the catalog(s) mapped onto entities by these entities, between the primary key and the foreign key entities
		/// mapped. If false, relationships are left as-is, and nothing is removed or created. 
		/// 
		/// Default is true
		/// </summary>
		[Description("When set to true (Default), all normal relationships which are not marked as 'model-only' have " +
			"to have a foreign key constraint in the new relational model data after a relational model " +
			"data synchronization task with an external database has been completed, or they'll be removed. When set to true, " +
			"new relationships are created from newly found foreign key constraints. When set to false, " +
			"relationships without a foreign key constraint in the new relational model data are left as-is and there aren't any " +
			"new relationships created from foreign key constraints found in the new relational model data. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool RelationshipsFollowDBForeignKeyConstraints { get; set; }

		/// <summary>
		/// Gets / Sets if the type parameters (length, precision, scale) for model fields and parameters should follow the Length/Precision/Scale from the mapped
		/// catalog elements. Default is true. If this is true, and the target database changes, the lengths are updated to match too.
		/// </summary>
		[Description("When set to true (Default), a model field / parameter will have its type parameters max length, precision and scale " +
			"synced with the target it is mapped on (ValueType contained fields are not updated, as they can have more than one " +
			"target). When set to false, it will leave the model field / parameter type information as-is, which could cause " +
			"validation errors. A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool LengthPrecisionScaleFollowDBLengthPrecisionScale { get; set; }

		/// <summary>
		/// Gets / Sets if new unique constraints should be created from new unique constraints existing in the new catalog(s).
		/// If true, new unique constraints are created from newly found unique constraints, and any unique constraint from
		/// an existing project Entity is removed if there no longer is a valid unique constraint in any
		/// of the catalog(s) mapped onto entities by the entity.
		/// If false, unique constraints are left as-is, and nothing is removed or created.
		/// 
		/// Default is true
		/// </summary>
		[Description("When set to true (Default), all unique constraints in entities have " +
			"to have a unique constraint in the new relational model data after a relational model " +
			"data synchronization task with an external database has been completed, or they'll be removed. When set to true, " +
			"new unique constraints are created from newly found unique constraints. When set to false, " +
			"unique constraints without a unique constraint in the new relational model data are left as-is and there aren't any " +
			"new unique constraints created from unique constraints in the new relational model data. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool UniqueConstraintsFollowDBUniqueConstraints { get; set; }

		/// <summary>
		/// Gets / Sets if new identifying fields should be created from primary key fields existing in the new catalog(s).
		/// If true, fields marked as IsPk and which are not in the catalog are no longer marked as such. New identifying fields are 
		/// marked as such, if the mapping target field is a pk field and the field isn't a foreign key field currently.
		/// If false, identifying fields are left as-is, and nothing is removed or created.
		/// 
		/// Default is true
		/// </summary>
		[Description("When set to true (Default), all identifying fields in entities have " +
			"to have a target field which is also a primary key in the new relational model data after a relational model " +
			"data synchronization task with an external database has been completed, or they'll be cleared from being identifying fields. " +
			"When set to false, identifying fields without a primary key field as target in the new relational model data are left as-is " +
			"and there aren't any " +
			"fields marked as identifying fields based on primary key fields found in the new relational model data. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool IdentifyingFieldsFollowDBPrimaryKeyConstraints { get; set; }

		/// <summary>
		/// Gets / Sets if elements with unmapped (orphaned) elements of catalogs have to be removed after a catalog refresh. If true, the entity/typed view/storedproc/relationships 
		/// which don't have a mapping to/from a catalog element are removed from the project. Default is false.
		/// </summary>
		[Description("When set to true, any element which doesn't have a mapping after a relational model data " +
			"synchronization task with an external database has been completed will be removed from the project. Default is false. " +
			"A new project will inherit this value.")]
		[Category("Relational model data synchronization")]
		public bool RemoveUnmappedElementsAfterRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets / Sets if the user has to confirm a closure of the designer. If true, the user has to confirm that it wants to close the designer. Default is false.
		/// </summary>
		[Description("When set to true, the user has to confirm a closure of the GalbeRa designer.")]
		[Category("Designer behavior")]
		public bool ConfirmDesignerClose { get; set; }

		/// <summary>
		/// Gets / Sets if a backup has to be created before an import action of the project. If true, a backup is created. When you're
		/// importing data from another project or from an ORM Profiler logfile, it's recommended to always have this option
		/// turned to true, because undo-ing an import action is not possible. Default is true.
		/// </summary>
		[Description("When set to true (default), GalbeRa will backup your current project before importing data " +
			"using the import system. This is the default and recommended setting, because undo-ing an import action isn't possible. " +
			"The backup will allow you to revert the import action.")]
		[Category("Designer behavior")]
		public bool CreateBackupBeforeImport { get; set; }
		
		/// <summary>
		/// Gets / Sets if the node of an element should be collapsed/expanded and the element being opened in the project explorer or that 
		/// doing a double-click just should expand/collapse. 
		/// </summary>
		[Description("When set to true, double-clicking an element node (entity / typed list / typed view / stored procedure call) will also " +
			"open the element in its editor. The element's node is also expanded/collapsed. " +
			"When set to false, double-clicking a node in the tree will just expand/collapse the node.")]
		[Category("Designer behavior")]
		public bool ProjectExplorerOpenElementOnDoubleClick { get; set; }

		/// <summary>
		/// Gets / Sets the default backup folder used when creating backups. The default is the folder the project file / the default project folder.
		/// </summary>
		[Description("The default backup folder in which GalbeRa will create backups of the project loaded, for example before " +
			"when a relational model data sync task is performed. Specify the folder with full path or if you want to make the path relative " +
			"to the project location, specify the path as a relative path. A relative path starts with '.\\' or with '..\\' (without the quotes). " +
			"If you leave this preference empty, the default, the folder the project file is located in, is used.")]
		[Category("Designer behavior")]
		[Editor(typeof(FolderNameEditor2),typeof(System.Drawing.Design.UITypeEditor))]
		public string DefaultBackupFolder { get; set; }

		/// <summary>
		/// Gets / Sets the additional plug-ins folder to load plug-ins from.
		/// </summary>
		[Description("The additional plug-ins folder to load plug-ins from. This can be an absolute path, or a relative path to " +
			"the .exe startup folder.")]
		[Category("Designer behavior")]
		[Editor(typeof(FolderNameEditor2),typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalPluginsFolder { get; set; }

		/// <summary>
		/// Gets / Sets the additional templates folder to load templates from.
		/// </summary>
		[Description("The additional templates folder to load templates from. This is an absolute path. The designer " +
			"will search this folder for templateGroups.config/*.language/*.templatebindings/*.frameworksettings files")]
		[Category("Designer behavior")]
		[Editor(typeof(FolderNameEditor2),typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTemplatesFolder { get; set; }

		/// <summary>
		/// Gets / Sets the additional tasks folder to load tasks and related files from.
		/// </summary>
		[Description("The additional tasks folder to load tasks and related files from. This is an absolute path. The designer " +
			"will search this folder for *.tasks/*.platform/*.presets files")]
		[Category("Designer behavior")]
		[Editor(typeof(FolderNameEditor2),typeof(System.Drawing.Design.UITypeEditor))]
		public string AdditionalTasksFolder { get; set; }

		/// <summary>
		/// Gets / Sets if a backup has to be created when you run a plugin. If true, a backup is created. Otherwise no backup is created. Default is true.
		/// Recommended setting is true (create a backup), to be able to revert the actions done by the plugin
		/// </summary>
		[Description("When set to true (default), a backup of the current project is created before you run a plugin. " +
			"It is recommended you leave this setting set to true.")]
		[Category("Designer behavior")]
		public bool CreateBackupBeforeRunningPlugin { get; set; }

		/// <summary>
		/// Gets / Sets if a write error should be considered fatal for the entire generation cycle. Default is false.
		/// </summary>
		[Description("When set to true (default is false), the code generator engines of GalbeRa will throw a GeneratorAbortException to terminate " +
			"the code generation cycle if a write error occurs. A write error is generated when the target file exists and is readonly and " +
			"failwhenexistent is false for the executing task. " +
			"A new project will inherit this value.")]
		[Category("Task performers, General")]
		public bool FailCodeGenerationOnWriteError { get; set; }
		
		/// <summary>
		/// Gets / Sets whether a report should be shown directly after a generation cycle. If false, no report is shown but written to disk.
		/// Default is true;
		/// </summary>
		[Description("When set to true (default), GalbeRa will show the report in a modal dialog as logged by the task performers " +
			"executed during code generation. The report can be copied to the clipboard, with formatting, if desired.")]
		[Category("Task performers, General")]
		public bool ShowReportAfterCodeGeneration { get; set; }

		/// <summary>
		/// Gets / Sets if the time the last generation cycle took place should be stored inside the project or not. If true, and a generation step has been taken, the project will
		/// become dirty, even if there were no changes to the project itself. Default is false.
		/// </summary>
		[Description("When set to true (default: false), the time the last generation cycle for a project took place is stored inside the project. " +
			"This will make the project 'changed' after every generation cycle, which could influence sourcecontrol behavior if you store " +
			"the .galberaj file in a sourcecontrol system. " +
			"A new project will inherit this value.")]
		[Category("Task performers, General")]
		public bool StoreTimeLastGeneratedIntoProject { get; set; }

		/// <summary>
		/// Gets / Sets if the lpt sourcecode has to be opened after a generation cycle. If true, after the generation cycle, the generated .lpt code runner is opened in the .net
		/// text editor. If false, it isn't. Default is false.
		/// </summary>
		[Description("When set to true, after each code generation cycle, the .lpt template runner sourcecode (if any) is opened " +
			"in the text editor. The sourcecode is always opened if there are errors detected during template compilation. " +
			"Default is false.")]
		[Category("Task performers, General")]
		public bool AlwaysLoadLptSourceCode { get; set; }

		/// <summary>
		/// Gets / Sets if the designer should handle automatic assignment of a type converter to the mapping of a model field (element type target) automatically.
		/// If true, the designer will look into the type conversions defined in the project to a matching type, and if found assign it to the mapping. If false
		/// it wont. Used in reverse engineering, catalog refresh, and update of relational model data to remodel.
		/// </summary>
		[Description("When set to true (default), the Type Conversion Definitions in the project are searched for a matching Type Converter for the mapping " +
			"of a field and if found the Type Converter is assigned automatically to the field's mapping. Used " +
			"during reverse engineering, relational model data synchronization, forward mapping to new fields and forward mapping to existing fields. " +
			"Default is true. A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool AutoAssignTypeConverterToFieldMapping { get; set; }

		/// <summary>
		/// Gets / Sets if the designer should automatically assign a sequence to a integer typed identifying field.
		/// If true, the designer will look into the sequences defined in the project or create a new sequence if the target database supports
		/// user sequences object and assign it to the integer type identifying field. The integer type identifying field must be the only field
		/// for the entity in which it is defined, it can't be inherited or it can't be a foreign key field of the entity. If 
		/// false, no sequence assignment takes place. Used for in reverse engineering, relational model data synchronization, forward mapping to new fields and forward mapping to existing fields.
		/// </summary>
		[Description("When set to true (default), the designer will for every auto-mapping action try to assign a sequence to " +
			"every integer typed identifying field, if the identifying field is the only field for the entity, it's not a " +
			"foreign key field and not inherited. If no sequence could be found and " +
			"the target database supports user sequences, a new sequence will be created, using SequencePattern. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool AutoAssignSequencesToIntegerPks { get; set; }		
	
		/// <summary>
		/// Gets / Sets if the designer should store the time at which the last catalog refresh was performed. Default is true.
		/// </summary>
		[Description("When set to true (Default), GalbeRa will store the date / time of the last synchronization with model or database with the " +
			"catalog / schema in the projectfile. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool StoreTimeLastSyncIntoProject { get; set; }

		/// <summary>
		/// Gets / Sets if the designer should hide foreign key fields in the field editors in which the user can select fields. Default is false.
		/// </summary>
		[Description("When set to true, the designer will hide foreign key fields in field editors using a filter (which is editable). " +
			"When set to false (default) all fields are shown by default in the field editors.")]
		[Category("Designer behavior")]
		public bool HideForeignKeyFieldsInEditor { get; set; }
 
		/// <summary>
		/// Gets / Sets if auto-adding m:n relationships is enabled. Default is false
		/// </summary>
		[Description("When set to true, the designer will automatically add new m:n relationships it detects during the reverse engineering " +
			"process of entities from relational model data. Default is false. " +
			"A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public bool AutoAddManyToManyRelationships { get; set; }

		/// <summary>
		/// Gets / Sets whether a table/view/table field should be synced when their catalog/schema/table element is renamed.
		/// </summary>
		[Description("When set to true, the designer will automatically synchronize a table name or table field name with its " +
			"mapped project element during synchronization if the schema the table is in has its " +
			"sync mode set to 'mixed' or 'model'. Default is false. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool SyncRelationalModelDataElementNameWithModelElementName { get; set; }

		/// <summary>
		/// Gets / Sets the table element name casing to use for new tables if the target rdbms is case-sensitive and the GalbeRa element has to be converted to a new table/tablefield in
		/// the relational model data.
		/// </summary>
		[Description("When a new table or table field has to be constructed based on a project element (entity, field, typed view), " +
			"or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based " +
			"on the project element name using this setting. Ignored on case-insensitive databases. AllUpperCase means all characters are upper-cased. " +
			"AllLowerCase means all characters are lower-cased, AsProjectElement will use the name of the project element as-is. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public RelationalModelDataElementNameCasingType RelationalModelDataElementNameCasingCaseSensitiveDBs { get; set; }

		/// <summary>
		/// Gets / Sets the table element name casing to use for new tables if the target rdbms is case-insensitive and the GalbeRa element has to be converted to a new table/tablefield in
		/// the relational model data.
		/// </summary>
		[Description("When a new table or table field has to be constructed based on a project element (entity, field, typed view), " +
			"or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based " +
			"on the project element name using this setting. Ignored on case-sensitive databases. AllUpperCase means all characters are upper-cased. " +
			"AllLowerCase means all characters are lower-cased, AsProjectElement will use the name of the project element as-is. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public RelationalModelDataElementNameCasingType RelationalModelDataElementNameCasingCaseInsensitiveDBs { get; set; }
		
		/// <summary>
		/// Gets / Sets if the table element names should have an underscore inserted at each word break, if the target rdbms is case-sensitive and the GalbeRa element has to be converted to a new table/tablefield in
		/// the relational model data. Default is false.
		/// </summary>
		[Description("When a new table or table field has to be constructed based on a project element (entity, field, typed view), " +
			"or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based " +
			"on the project element name using this setting. Ignored on case-insensitive databases. When set to true, an underscore is inserted at word breaks. " +
			"Default is false. A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public bool InsertUnderscoreAtWordBreakCaseSensitiveDBs { get; set; }

		/// <summary>
		/// Gets / Sets if the table element names should have an underscore inserted at each word break, if the target rdbms is case-insensitive and the GalbeRa element has to be converted to a new table/tablefield in
		/// the relational model data. Default is false.
		/// </summary>
		[Description("When a new table or table field has to be constructed based on a project element (entity, field, typed view), " +
			"or when the project element is manually renamed and SyncRelationalModelDataElementNameAfterRename is set to true, the name for the element is based " +
			"on the project element name using this setting. Ignored on case-sensitive databases. When set to true, an underscore is inserted at word breaks. " +
			"Default is false. A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public bool InsertUnderscoreAtWordBreakCaseInsensitiveDBs { get; set; }
		
		/// <summary>
		/// Gets / Sets the folder where VS.NET stores the .xsd files for intellisense on xml based files. Default is the schemas folder of Visual Studio 2019 Professional.
		/// </summary>
		[Description("The folder where VS.NET stores the .xsd files for intellisense on xml based files. Please adjust the default to the folder of the VS.NET instance " +
			"you want to use, where the xsds are located.")]
		[Category("Text editor")]
		[Editor(typeof(FolderNameEditor2),typeof(System.Drawing.Design.UITypeEditor))]
		public string VsNetXsdFolder { get; set; }

		/// <summary>
		/// Gets / Sets the font to use in text editors
		/// </summary>
		[Description("The font to use in the text editor, which is used for editing template files and other text-based files opened in the designer.")]
		[Category("Text editor")]
		public Font TextEditorFont { get; set; }

		/// <summary>
		/// Gets / Sets whether word-wrap has to be used in the text editor. Default is false.
		/// </summary>
		[Description("When set to true, word-wrap is enabled in text editors opened in the designer. Default is false.")]
		[Category("Text editor")]
		public bool WordWrap { get; set; }

		/// <summary>
		/// Gets / Sets the action to perform when an orphaned excludable element is detected.
		/// </summary>
		[Description("The action to perform when the system detects an 'orphaned' excludable relational model data element (element which is not a mapping target). " +
			"If the specified value isn't applicable for the specific element, ExcludeFromProject is used instead. " +
			"A new project will inherit this value.")]
		[Category("Validation / Relational model data adjustment")]
		public ExcludableOrphanedElementDetectedActionType ExcludableOrphanedElementDetectedAction { get; set; }

		/// <summary>
		/// Gets / Sets the action to perform when an orphaned non-excludable element is detected.
		/// </summary>
		[Description("The action to perform when the system detects an 'orphaned' non-excludable relational model data element (element which is not a mapping target). " +
			"If the specified value isn't applicable for the specific element, RaiseError is used instead. " +
			"A new project will inherit this value.")]
		[Category("Validation / Relational model data adjustment")]
		public NonExcludableOrphanedElementDetectedActionType NonExcludableOrphanedElementDetectedAction { get; set; }

		/// <summary>
		/// Gets / Sets whether when a new field has to be created for a catalog field whether the designer should pick a database type which
		/// is variable length over a database type which is fixed length if more than one database type matches the entity field's .NET type.
		/// Default is true.
		/// </summary>
		[Description("When set to true (default), the designer will, when creating a relational model data field " +
			"element, prefer variable length database types (e.g. varchar, varbinary) over fixed length database types (e.g. char, binary), " +
			"when more than one database type matches the model element's .NET type. " +
			"When set to false, fixed length database types are prefered. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public bool PreferVariableLengthTypes { get; set; }

		/// <summary>
		/// Gets / Sets whether when a new field has to be created for a catalog field whether the designer should pick a database type which
		/// is 'national character' over a database type which is 'normal character' if more than one database type matches the entity field's .NET type.
		/// Default is true.
		/// </summary>
		[Description("When set to true (default), the designer will, when creating a relational model data field " +
			"element, prefer natural character database types (e.g. nvarchar, nchar) over normal character database types (e.g. char, varchar), " +
			"when more than one database type matches the model element's .NET type.. " +
			"When set to false, normal character database types are prefered. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public bool PreferNaturalCharacterTypes { get; set; }

		/// <summary>
		/// Gets / Sets whether when a new field has to be created for a catalog field whether the designer should pick a database type which
		/// is 'decimal' over a database type which is 'money / currency' if more than one database type matches the entity field's .NET type.
		/// Default is true.
		/// </summary>
		[Description("When set to true (default), the designer will, when creating a relational model data field " +
			"element, prefer the decimal type (if present / supported) over currency / money types (if present / supported), " +
			"when more than one database type matches the model element's .NET type.. " +
			"When set to false, currency / money types are prefered. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public bool PreferDecimalOverCurrencyTypes { get; set; }

		/// <summary>
		/// Gets / Sets whether system sequences are preferred over schema sequences for identity fields, if the database type supports both.
		/// Default is true.
		/// </summary>
		[Description("When set to true (default), the designer will choose system sequences for identity fields instead of creating new / " +
			"picking existing schema sequences, if schema sequences are supported by the database type. If the database type only supports " +
			"one type of sequence, that type is chosen regardless of the value of this setting. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction")]
		public bool PreferSystemSequencesOverSchemaSequencesIfApplicable { get; set; }

		/// <summary>
		/// Gets/sets the default language for the element search query (default is C#)
		/// </summary>
		[Description("The .NET language to pre-select in the Element Search dialog.")]
		[Category("Designer behavior")]
		public SearchQueryLanguageType SearchQueryDefaultLanguage { get; set; }

		/// <summary>
		/// Gets/Sets whether or not to use group names after schema names in new inverse created mappings.
		/// </summary>
		[Description("When set to true (default), the designer will automatically set the group name of new elements to the name of the schema the target " +
			"element is located in. If the target database has a default schema name (e.g. 'dbo'), the default schema name is converted to the empty string for the group name. " +
			"If the target database doesn't use schemas, this setting is ignored. "+
			"A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public bool SetGroupNameAfterSchemaName { get; set; }

		/// <summary>
		/// Gets / Sets whether when a new field has to be created for a catalog field whether the designer should take the FieldIndex for the
		/// field intoaccount and set the FieldIndex of the new field accordingly.
		/// Default is false.
		/// </summary>
		[Description("If true (default is false), it will initialize the FieldIndexes of fields created through reverse engineering (database-first scenarios) and when fields are added " +
			 "to a new entity / valuetype (model-first scenarios). In database-first scenarios, field indexes will be set to the ordinal of the target field. In model-first scenarios, the field added will get as field index " +
					"the highest existing index in the element + 1. In model-first scenarios, if there are already fields in the element and the element doesn't have any field ordering, field indexes of new fields are not set. " +
					"A new project inherits this value.")]
		[Category("Designer behavior")]
		public bool UseCustomFieldOrderingOnNewElements { get; set; }

		/// <summary>
		/// Gets / Sets whether the field indexes of mapped fields are reset to the ordinal of their target field during a relational model data synchronization.
		/// Default is false.
		/// </summary>
		[Description("If true (default is false), it will reset field indexes of all fields mapped to a target field in the catalog(s) read from an external database to the ordinal of the target field, whether the field has a field index set to a value of 0 or higher or not. Use this setting to keep your field indexes in sync with the target database field indexes. " +
					 "If you have mapped your entities to multiple database types (e.g. Oracle and SQL Server), it's recommended to keep this setting set to false, as the order of the table/view fields can be different " +
					 "in each database system. A new project inherits this value.")]
		[Category("Relational model data synchronization")]
		public bool ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync { get; set; }

		/// <summary>
		/// Gets/sets whether every edge in a TargetPerEntity hierarchy requires a backing FK constraint in the relational model data.
		/// </summary>
		[Description("If true (default), the designer will require that every inheritance ‘edge’ between a subtype and a supertype in a hierachy of type TargetPerEntity has a backing foreign key constraint " +
					 "in the relational model data (if supertype and subtype are mapped both mapped onto tables in the same catalog). " +
					 "Only set this to false in the situation when you need to define a TPE hierarchy and can’t add new foreign key constraints. A new project inherits this value.")]
		[Category("Designer behavior")]
		public bool TargetPerEntityEdgesRequireBackingFkConstraint { get; set; }

		/// <summary>
		/// Gets/sets if the preloaded root group nodes should be expanded by default during project load
		/// </summary>
		[Description("If true (default), the designer will expand all group nodes in the project explorer after a project has been loaded.")]
		[Category("Designer behavior")]
		public bool ExpandGroupNodesOnProjectLoad { get; set; }

		/// <summary>
		/// Gets/sets if the home tab should be shown at startup if there's no project loaded
		/// </summary>
		[Description("If true (default), the designer will show the home tab with the quick start guides at startup.")]
		[Category("Designer behavior")]
		public bool ShowHomeTabOnStartup { get; set; }
		
		/// <summary>
		/// Gets/sets if the post export selector dialog containing follow-up actions like sync target with model or open sql file,
		/// should be shown or not.
		/// </summary>
		[Description("If true (default), the designer will show a window with follow up actions what to do with the exported DDL SQL script.")]
		[Category("Designer behavior")]
		public bool ShowPostDdlSqlExportSelectorAfterDdlSqlExport { get; set; }

		/// <summary>
		/// Gets/sets if the home tab which could be opened with the quick start guides should be closed after opening a project.
		/// </summary>
		[Description("If true (default), the designer will keep the home tab open after a project has been loaded, otherwise it's closed.")]
		[Category("Designer behavior")]
		public bool KeepHomeTabOpenAfterProjectLoad { get; set; }

		/// <summary>
		/// Gets/sets if related elements should be highlighted on element highlighting
		/// </summary>
		[Description("If true (default), the designer will highlight related elements of the currently selected elements in Project explorer and Catalog explorer.")]
		[Category("Designer behavior")]
		public bool EnableRelatedElementHighlighting  { get; set; }

		/// <summary>
		/// If true, the schema name will be set after the group name of the entity which uses the table. If false, the schema will be left for the default schema name.
		/// This setting is only used if an entity or typed view is added to a project and the target table doesn't already exist in the relational model data.
		/// </summary>
		[Description("If true (default), an automatically created table will have its schema name set after the group name the entity is in. Otherwise the schema name " +
					 "will be set to the default schema name. A new project inherits this value")]
		[Category("Relational model data element construction")]
		public bool SetSchemaNameAfterGroupName { get; set; }

		/// <summary>
		/// Gets / Sets whether to reflect the nullable state of the fields of mapped Element catalog fields onto the catalog fields after a catalog refresh.
		/// This setting controls the nullable state of the field in the target's field, not the model field used. Default is false. 
		/// </summary>
		[Description("When set to true, the designer will change the nullable flag on a target field based on the IsOptional " +
			"value of the model field. Default is false. A new project inherits this value")]
		[Category("Designer behavior")]
		public bool ReflectNullabilityOfElementFieldInTargetField { get; set; }

		/// <summary>
		/// Gets / Sets whether to reflect the type of the fields of mapped Element catalog fields onto the catalog fields after a catalog refresh.
		/// </summary>
		[Description("When set to true, the designer will change the target field's type to the mapped model field's " +
			"type if the types differ and no fitting TypeConverter can be assigned. If true, it will also sync " +
			"length/precision/scale values, if there's a mismatch and no TypeConverter has been assigned. Default is true. " +
			"A new project will inherit this value.")]
		[Category("Designer behavior")]
		public bool ReflectTypeOfElementFieldInTargetField { get; set; }

		/// <summary>
		/// Gets / Sets the Unique constraint name pattern
		/// </summary>
		[Description("The pattern which is used to construct the names for unique constraint objects in the relational model data. " +
				"Pattern elements can be: {$TableName} for the name of the table the unique constraint is part of, " +
				"{$Guid} for a guid value to ensure a unique name, {$FieldNames} for the names of the table fields, in ordinal order, " +
				"which are part of the unique constraint. You can also specify any literal text. " +
				"An element can be mentioned more than once. " +
				"A new project will inherit this value.")]
		[Category("Relational model data element construction, Name patterns")]
		public string UniqueConstraintPattern { get; set; }

		/// <summary>
		/// Gets / Sets the Foreign Key constraint name pattern
		/// </summary>
		[Description("The pattern which is used to construct the names for foreign key constraint objects in the relational model data. " +
			"Pattern elements can be: {$TableName} for the name of the table the foreign key constraint is part of, " +
			"{$Guid} for a guid value to ensure a unique name, {$FieldNames} for the names of the table fields, in ordinal order, " +
			"which form the foreign key, {$PkTableName} for the name of the primary key side table in the foreign key constraint. " +
			"You can also specify any literal text. " +
			"An element can be mentioned more than once. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction, Name patterns")]
		public string ForeignKeyConstraintPattern { get; set; }

		/// <summary>
		/// Gets / Sets the primary key constraint name pattern
		/// </summary>
		[Description("The pattern which is used to construct the names for primary key constraint objects in the relational model data. " +
			"Pattern elements can be: {$TableName} for the name of the table the primary key constraint is part of, " +
			"{$Guid} for a guid value to ensure a unique name, {$FieldNames} for the names of the table fields, in ordinal order, " +
			"which are part of the primary key constraint. You can also specify any literal text. " +
			"An element can be mentioned more than once. " +
			"A new project will inherit this value.")]
		[Category("Relational model data element construction, Name patterns")]
		public string PrimaryKeyConstraintPattern { get; set; }

		/// <summary>
		/// Gets / Sets whether to singularize names of elements generated from catalog elements, e.g. Customers to Customer for an entity. Default is true.
		/// </summary>
		[Description("When set to true, the name for a new model element which is derived from the relational model element (e.g. table) " +
			"it is reverse engineered from, is singularized. Example: a new entity reverse engineered from the table 'Customers' will be called " +
			"'Customer'. Default is true. " + 
			"A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public bool SingularizeElementNames { get; set; }

		/// <summary>
		/// Gets/sets the default action combination for a new entity which is mapped to a table
		/// </summary>
		[Description("The default action combination for an entity mapping if the mapping target is a table. Default is CreateRetrieveUpdateDelete. Not all supported target frameworks support all available values. Please consult the GalbeRa documentation on the used target framework for the supported values of that framework regarding table targets. If a framework doesn't support a value, it's ignored. A new project will inherit this value.")]
		[Category("Designer behavior")]
		public ActionCombinationType EntityActionCombinationDefaultForTable { get; set; }

		/// <summary>
		/// Gets/sets the default action combination for a new entity which is mapped to a view
		/// </summary>
		[Description("The default action combination for an entity mapping if the mapping target is a view. Default is Retrieve. Not all supported target frameworks support all available values. Please consult the GalbeRa documentation on the used target framework for the supported values of that framework regarding table targets. If a framework doesn't support a value, it's ignored. A new project will inherit this value.")]
		[Category("Designer behavior")]
		public ActionCombinationType EntityActionCombinationDefaultForView { get; set; }

		/// <summary>
		/// Gets / Sets if a new element which has been created in the Project should be opened up in its editor automatically.
		/// If true (default) newly created elements are opened automatically, otherwise not.
		/// Only available when a single element is created.
		/// </summary>
		[Description("When set to true (default) a newly created element, like an entity or a typed list, is opened in its editor " +
			"right after it's been created. Only in effect when a single element is created.")]
		[Category("Designer behavior")]
		public bool OpenNewlyCreatedProjectElementInEditor { get; set; }

		/// <summary>
		/// Gets / Sets the Sequence name pattern
		/// </summary>
		[Description("The pattern which is used to find a sequence for a numeric primary key field which is being reverse engineered " +
					 "to an entity field. The pattern is used to construct the name of the sequence to find. " +
					 "Pattern elements can be: {$TableName} for the name of the table the field is in and " +
					 "{$FieldName} for the name of the field which is sequenced. You can also specify any literal text. " +
					 "An element can be mentioned more than once. " +
					 "A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public string SequenceNameMatchingPattern { get; set; }

		/// <summary>
		/// Gets / Sets the element name prefix pattern which is used for elements without a schema name (entity/typed view etc) if there's a clash in elements names within
		/// the same project level (root/group). This is calculated during reverse engineering. If the schema pattern is empty, nothing is done.
		/// If not empty, a clash detection algorithm will detect clashing element names and prefix these element names with this prefix pattern. The default pattern is {$SchemaName}.
		/// If the name doesn't contain '{' or '}' it's assumed to be a literal string to prefix.
		/// </summary>
		[Description("The pattern which is used to define an optional prefix for element names (entity/typed view/table-valued-function calls/stored procedure calls). " +
					 "Macros supported are: {$SchemaName} for the name of the schema the target element (e.g. table) is in; " +
					 "{$CatalogName} for the name of the catalog the target element is in. When this prefix is used in an element " +
					 "name depends on the setting ElementNamePrefixPatternIsAppliedWhen. " +
					 "A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public string ElementNamePrefixPattern { get; set; }

		/// <summary>
		/// Gets/sets the setting which controls when the prefix pattern has to be used when creating element names.
		/// </summary>
		[Description("The setting which controls when the ElemetnNamePrefixPattern is applied. Default is 'OnlyForDuplicateNames'. " +
					 "A new project will inherit this value.")]
		[Category("Reverse engineering")]
		public WhenToApplyElementNamePrefixPattern ElementNamePrefixPatternIsAppliedWhen { get; set; }

		/// <summary>
		/// Gets/sets if the designer should use the current culture when sorting names
		/// </summary>
		[Description("When set to true (default), all name sorting will be done using the current culture setting of the operating system, which " +
			"is the default of Linq OrderBy. If set to false, name sorting will use the invariant culture. Name sorting is used both during code generation " +
			"(ordering of e.g. field names) as well as ordering of elements in the project file on disk. The value 'True' will give you the behavior of previous " +
			"versions of GalbeRa.")]
		[Category("Designer behavior")]
		public bool UseCurrentCultureForNameSorting { get; set; }

		/// <summary>
		/// Gets/sets if denormalized fields should be prefixed with the navigator they're denormalized over.
		/// </summary>
		[Description("When set to true (default), a field which is denormalized gets the navigator it is denormalized over as prefix to its name. " +
			"This is done once. When set to false the field name is left as-is. " +
			"A new project will inherit this value.")]
		[Category("Name construction")]
		public bool PrefixDenormalizedFieldsWithNavigatorName { get; set; }

		/// <summary>
		/// Gets/sets if the name of a derived element should be synced with the name of its source, for example 'derived field' field names, if the source's name is changed.
		/// </summary>
		[Description("When set to true (default is false), a field name is synced with the name of its source (e.g. entity field, navigator) if the source's name is changed. " +
			"If you manually rename the derived element field, it's left alone. " +
			"When set to false (default) the field name is left as-is.")]
		[Category("Name construction")]
		public bool SyncDerivedElementNamesWithSourceElementNames { get; set; }

		/// <summary>
		/// Gets/sets the suffix to append to the name of an embedded or root derived element target code element name to form the target code element name.
		/// </summary>
		[Description("The class name suffix to append to the name of a Root Derived Element or an Embedded Derived Element to form the class name " +
			"for that element. Default is the empty string. A new project will inherit this value.")]
		[Category("Task performers, General")]
		public string DerivedElementClassNameSuffix{ get; set; }
		#endregion
	}
}

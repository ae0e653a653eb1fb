namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Enumeration of possible size persistable ui dialog type values
	/// </summary>
	internal enum SizePersistableUIDialogType
	{
		/// <summary>
		/// Values are implicit and sequential from zero, so append new dialog kinds at the end
		/// rather than reordering existing ones.
		/// </summary>
		CodeGenerationConfigurator = 0,
		ElementRetrievalEditor,
		LogNodeViewer,
		MetaDataRetrievalWizard,
		PluginStartInfoGatherer,
		ProjectSettingsEditor,
		TaskPicker,
		TemplateBindingsEditor,
		TypeConversionEditor,
		TypeShortcutEditor,
		UserPreferencesEditor,
		ImportDataRetrievalWizard,
		BulkElementSettingManipulator,
		CodeGenerationTaskViewer,
        ProjectCloneManager,
		ProjectCloneEditor
	}
}

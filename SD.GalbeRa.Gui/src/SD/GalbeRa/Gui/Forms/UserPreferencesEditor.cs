using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Classes.Conventions;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Editor of the user's preferences. The preferences are edited on a copy, which is merged into the preferences when OK is clicked.
	/// </summary>
	internal class UserPreferencesEditor : SettingGroupsEditorBase
	{
		#region Class Member Declarations
		private readonly UserConfiguration _preferencesCopy;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal UserPreferencesEditor() : base(SizePersistableUIDialogType.UserPreferencesEditor)
		{
			this.Text = "Preferences";
			_preferencesCopy = GuiStateSingleton.GetInstance().Preferences.Clone();
			var propertyBagProvider = new PropertyBagProvider(_preferencesCopy);
			AddSettingGroup(new GeneralPreferencesConvention("General", propertyBagProvider));
			AddSettingGroup(new EntityModelGeneralProjectSettingsConvention("Entity model: general settings", propertyBagProvider));
			AddSettingGroup(new EntityModelElementNameConstructionConvention("Entity model: element name construction", propertyBagProvider));
			AddSettingGroup(new EntityModelCodeGenerationConvention("Entity model: code generation", propertyBagProvider));
			AddSettingGroup(new GeneralDerivedModelSettingsConvention("Derived models: general settings", propertyBagProvider));
			AddSettingGroup(new DerivedModelCodeGenerationConvention("Derived models: code generation", propertyBagProvider));
		}


		/// <summary>
		/// Merges the edited copy into the preferences.
		/// </summary>
		protected override void ApplyChanges()
		{
			GuiStateSingleton.GetInstance().Preferences.MergeWithThisInstance(_preferencesCopy);
		}
	}
}

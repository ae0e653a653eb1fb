using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Classes.Conventions;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Editor of the settings of the current project and its derived models. The settings (and the custom type shortcuts) are edited on copies;
	/// when OK is clicked the changed values are set on the project, which records the work their change requires in the work collector to use.
	/// </summary>
	internal class ProjectSettingsEditor : SettingGroupsEditorBase
	{
		#region Class Member Declarations
		private readonly Project _project;
		private readonly ProjectProperties _propertiesCopy;
		private readonly Dictionary<DerivedModelDefinition, DerivedModelSettings> _derivedModelSettingsCopies;
		private readonly TypeShortcutsConvention _typeShortcutsConvention;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal ProjectSettingsEditor() : base(SizePersistableUIDialogType.ProjectSettingsEditor)
		{
			this.Text = "Project settings";
			_project = GuiStateSingleton.GetInstance().CurrentProject;
			_propertiesCopy = new ProjectProperties(_project);
			CopyChangedPropertyValues(_project.Properties, _propertiesCopy);
			AddSettingGroup(new GeneralProjectSettingsConvention("General", _project, _propertiesCopy));
			AddSettingGroup(new EntityModelGeneralProjectSettingsConvention("Entity model: general settings", _project, _propertiesCopy));
			AddSettingGroup(new EntityModelElementNameConstructionConvention("Entity model: element name construction", _project, _propertiesCopy));
			AddSettingGroup(new EntityModelCodeGenerationConvention("Entity model: code generation", _project, _propertiesCopy));
			AddSettingGroup(new TypeConversionsConvention("Entity model: type conversions", _project, _propertiesCopy));
			_typeShortcutsConvention = new TypeShortcutsConvention("Entity model: type shortcuts", _project, _propertiesCopy);
			AddSettingGroup(_typeShortcutsConvention);
			AddSettingGroup(new AbbreviationsConvention("Entity model: abbreviations", _project, _propertiesCopy));
			_derivedModelSettingsCopies = new Dictionary<DerivedModelDefinition, DerivedModelSettings>();
			foreach(var derivedModel in _project.DerivedModels)
			{
				var settingsCopy = derivedModel.Settings.Clone();
				_derivedModelSettingsCopies.Add(derivedModel, settingsCopy);
				AddSettingGroup(new GeneralDerivedModelSettingsConvention(string.Format("Derived model '{0}': general settings", derivedModel.Name), _project, settingsCopy));
				AddSettingGroup(new DerivedModelCodeGenerationConvention(string.Format("Derived model '{0}': code generation", derivedModel.Name), _project, settingsCopy));
			}
		}


		/// <summary>
		/// Sets the changed values on the project and its derived models. The work the changes require is recorded in WorkCollectorToUse.
		/// </summary>
		protected override void ApplyChanges()
		{
			_project.WorkCollectorToUse = this.WorkCollectorToUse;
			try
			{
				// a changed setting changes the project, so it's saved and a close asks to save it.
				if(CopyChangedPropertyValues(_propertiesCopy, _project.Properties))
				{
					_project.IsChanged = true;
				}
				_typeShortcutsConvention.ApplyEditedTypeShortcuts();
			}
			finally
			{
				_project.WorkCollectorToUse = null;
			}
			foreach(var pair in _derivedModelSettingsCopies)
			{
				pair.Key.Settings.UpdateWithNewValues(pair.Value);
			}
		}


		/// <summary>
		/// Sets the value of every public read/write property of source on destination, where the values differ. The change flag (IsChanged) isn't
		/// a setting and isn't copied.
		/// </summary>
		/// <returns>true if a value was set</returns>
		private static bool CopyChangedPropertyValues(ProjectProperties source, ProjectProperties destination)
		{
			bool valueSet = false;
			foreach(PropertyInfo property in typeof(ProjectProperties).GetProperties(BindingFlags.Public | BindingFlags.Instance)
																	  .Where(p => p.CanRead && p.CanWrite && (p.GetSetMethod() != null) && (p.GetIndexParameters().Length == 0) && (p.Name != nameof(ProjectProperties.IsChanged))))
			{
				object sourceValue = property.GetValue(source, null);
				if(!Equals(sourceValue, property.GetValue(destination, null)))
				{
					property.SetValue(destination, sourceValue, null);
					valueSet = true;
				}
			}
			return valueSet;
		}


		/// <summary>
		/// Gets or sets the work collector in which the work is recorded that the changed settings require.
		/// </summary>
		internal WorkCollector WorkCollectorToUse { get; set; }
	}
}

using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace Tests.Shared
{
	/// <summary>
	/// Test scaffolding of the tests which build an entity model: a field added to an entity as the entity editor's fields grid adds it.
	/// </summary>
	internal static class TestFields
	{
		/// <summary>
		/// Adds a normal field with the name, type shortcut and length specified to the entity specified; an identifying field if isPk is true.
		/// </summary>
		internal static FieldElement AddField(Project project, EntityDefinition entity, string name, string typeShortcut, bool isPk, int maxLength)
		{
			var field = new FieldElement(entity, FrameworkSettingTargetElementType.NormalField)
			{
				Name = name,
				FieldType = project.GetFieldTypeInstance(typeShortcut),
				MaxLength = maxLength,
			};
			entity.Fields.Add(field);
			if(isPk)
			{
				field.IsPartOfIdentifyingFields = true;
			}
			return field;
		}
	}
}

using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Class which represents a selection rule XML node from a task.
	/// </summary>
	public class ElementSelectionRule : TaskRule
	{
		/// <summary>
		/// Ctor, the element selection rule is for element selection, i.e. for the entity target element type
		/// </summary>
		public ElementSelectionRule()
			: base(FrameworkSettingTargetElementType.Entity)
		{
		}


		/// <summary>
		/// Gets the name of the xml node this object represents
		/// </summary>
		public override string XmlRootName
		{
			// Entity is the target element type passed to the base constructor, so this rule is
			// evaluated per entity.
			get { return "elementSelectionRule"; }
		}
	}
}

using System;

namespace SD.GalbeRa.ApplicationCore.Attributes
{
	/// <summary>
	/// Attribute used to control which property can be used in which of the 3 setting classes: global, project and code. By default, a prop isn't allowed in project and code
	/// unless it has this given attribute. 
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class AllowInSettingRuleAttribute : Attribute
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="friendlyName">Friendly name, as shown in the gui's and CLI commands.</param>
		public AllowInSettingRuleAttribute(string friendlyName) : this(friendlyName, FrameworkSettingTargetElementType.None)
		{
		}
	

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="friendlyName">Friendly name, as shown in the gui's and CLI commands.</param>
		/// <param name="forSpecificElementType">Specific element type in the project or derived model. Meaningless when used in project/entity model settings.</param>
		public AllowInSettingRuleAttribute(string friendlyName, FrameworkSettingTargetElementType forSpecificElementType)
		{
			this.FriendlyName = friendlyName;
			// ForSpecificElementType is a flags value, so several element types can be combined.
			this.ForSpecificElementType = forSpecificElementType;
		}


		/// <summary>
		/// Friendly name, as shown in the gui's and CLI commands.
		/// </summary>
		public string FriendlyName { get; set; }


		/// <summary>
		/// Specific element type in the project or derived model. Meaningless when used in project/entity model settings.
		/// </summary>
		public FrameworkSettingTargetElementType ForSpecificElementType { get; set; }
	}
}

using System;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// The description of a layout parameter, looked up by key in the member descriptions; a
	/// missing key is shown as it is.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class GraphLayoutDescriptionAttribute : DescriptionAttribute
	{
		private bool _localized;

		public GraphLayoutDescriptionAttribute(string description)
			: base(description)
		{
		}

		public override string Description
		{
			get
			{
				if (!_localized)
				{
					string s = MemberDescriptionsResources.ResourceManager.GetString(base.Description);
					if (s != null)
						DescriptionValue = s;
					_localized = true;
				}
				return base.Description;
			}
		}
	}

	/// <summary>
	/// The category of a layout parameter, looked up by key in the member descriptions; a
	/// missing key is shown as it is.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class GraphLayoutCategoryAttribute : CategoryAttribute
	{
		public GraphLayoutCategoryAttribute(string category)
			: base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			string s = MemberDescriptionsResources.ResourceManager.GetString(value);
			return s != null ? s : value;
		}
	}

	/// <summary>
	/// Marks the Get method of a parameter that a layout keeps for each node.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class GraphLayoutNodePropertyAttribute : Attribute
	{
	}
}

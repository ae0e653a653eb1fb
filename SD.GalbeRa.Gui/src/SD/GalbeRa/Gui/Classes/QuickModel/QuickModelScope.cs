namespace SD.GalbeRa.Gui.Classes.QuickModel
{
	/// <summary>
	/// The scope the quick model commands work in: a group and optionally an element (entity or value type) in that group.
	/// </summary>
	internal class QuickModelScope
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">Name of the group. Empty is the empty group.</param>
		/// <param name="elementName">Name of the element, or null if the scope is the group itself.</param>
		internal QuickModelScope(string groupName, string elementName)
		{
			this.GroupName = groupName ?? string.Empty;
			this.ElementName = elementName;
		}


		/// <summary>
		/// Gets the type of the name the scope points to: a group or an element.
		/// </summary>
		internal QuickModelElementNameType GetTypeOfName()
		{
			return (this.ElementName == null) ? QuickModelElementNameType.GroupName : QuickModelElementNameType.ElementName;
		}


		/// <summary>
		/// Gets the name of the group of the scope.
		/// </summary>
		internal string GroupName { get; private set; }

		/// <summary>
		/// Gets the name of the element of the scope, or null if the scope is the group itself.
		/// </summary>
		internal string ElementName { get; private set; }
	}
}

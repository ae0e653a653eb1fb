namespace SD.GalbeRa.Gui.Classes.QuickModel
{
	// Specifies the type of the name which is present at the caret position. Used by the intellisense feature. 
	internal enum QuickModelElementNameType
	{
		/// <summary>
		/// Unknown is zero and is the default when no name kind is found at the caret.
		/// </summary>
		Unknown = 0,
		GroupName,
		ElementName,
		SubElementName
	}
}

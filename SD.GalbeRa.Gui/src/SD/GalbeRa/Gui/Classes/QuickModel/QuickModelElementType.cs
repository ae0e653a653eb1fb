namespace SD.GalbeRa.Gui.Classes.QuickModel
{
	/// <summary>
	/// Specifies the type of an element in the QuickModel buffer. 
	/// </summary>
	internal enum QuickModelElementType
	{
		/// <summary>
		/// Entity is zero, so an unset element type reads as Entity.
		/// </summary>
		Entity = 0, ValueType
	}
}

namespace SD.GalbeRa.Gui.Classes.QuickModel
{
	/// <summary>
	/// Enum for the different token names
	/// </summary>
	internal enum QuickModelTokenName
	{
		/// <summary>
		/// Unknown is zero, the default for a token not yet classified; later members rely on
		/// implicit ordering.
		/// </summary>
		Unknown = 0, WhitespaceToken, LineTerminatorToken, CommandToken, DashToken, NameSeparatorToken, 
		RelationshipTypeToken, IdentifierToken, IntegerNumberToken, OpenParenthesisToken, 
		CloseParenthesisToken, NullToken, PkToken, InheritanceTypeToken
	}
}

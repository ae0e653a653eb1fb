namespace ILOG.Diagrammer.Windows.Forms
{
	/// <summary>
	/// How many objects a selection may hold at once. It names, under the library's own
	/// namespace, the choice <see cref="SelectionStyle.MultipleSelection"/> makes (and keeps
	/// code that imports this namespace alongside System.Windows.Forms from picking up
	/// System.Windows.Forms.SelectionMode).
	/// </summary>
	public enum SelectionMode
	{
		/// <summary>One object at a time.</summary>
		Single,
		/// <summary>Any number of objects.</summary>
		Multiple,
	}
}

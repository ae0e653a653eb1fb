using System;

namespace ILOG.Diagrammer.Filters
{
	/// <summary>
	/// How an <see cref="FeBlend"/> combines its two inputs.
	/// </summary>
	public enum BlendMode
	{
		Normal,
		Multiply,
		Screen,
		Darken,
		Lighten
	}
}

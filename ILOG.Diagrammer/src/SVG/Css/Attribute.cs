using System;

namespace ILOG.Diagrammer.SVG.Css
{
	/// <summary>
	/// This class represents an attribute of a CSS rule
	/// </summary>	
	sealed class Attribute
	{
		/// <summary>
		/// argh  = "val"
		/// </summary>
		public const short EXACT     = 0;
		/// <summary>
		/// argh ~= "val"
		/// </summary>
		public const short SUBSTRING = 1;
		/// <summary>
		/// argh
		/// </summary>
		public const short EXIST     = 2;
		/// <summary>
		/// argh |= "val"
		/// </summary>
		public const short BEGIN     = 3;

		public string _root;
		/// <summary>
		/// Holds one of EXACT, SUBSTRING, EXIST or BEGIN.
		/// </summary>
		public short _match;
		public string _target;

		/// <summary>
		/// Empty constructor
		/// </summary>
		public Attribute()
		{
		}
	}
}

using System;

namespace SD.GalbeRa.Core.Xml
{
	/// <summary>
	/// Location information of an element in an xml source: the line number and the position on that line. Used to report where in an xml
	/// file an error occured.
	/// </summary>
	public class XmlSourceInfo
	{
		/// <summary>
		/// CTor, for an unknown location (line and position are 0)
		/// </summary>
		public XmlSourceInfo() : this(0, 0)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="lineNumber">The line number, 1 based.</param>
		/// <param name="linePosition">The line position, 1 based.</param>
		public XmlSourceInfo(int lineNumber, int linePosition)
		{
			this.LineNumber = lineNumber;
			this.LinePosition = linePosition;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the line number of the element in the source, 1 based. 0 if unknown.
		/// </summary>
		public int LineNumber { get; private set; }

		/// <summary>
		/// Gets the position on the line of the element in the source, 1 based. 0 if unknown.
		/// </summary>
		public int LinePosition { get; private set; }
		#endregion
	}
}

using System;
using System.Xml;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.Core.Exceptions
{
	/// <summary>
	/// Exception which is thrown when reading an xml source failed. It carries the location (line, position) of the element which was read
	/// when the error occured, and, once fixed up from the source, the text of that line.
	/// </summary>
	public class XmlReadException : XmlException
	{
		#region Class Member Declarations
		private readonly string _baseMessage;
		private string _sourceLine;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="innerException">The exception which caused the read action to fail.</param>
		/// <param name="sourceInfo">The location of the element which was read when the error occured. Can be null.</param>
		public XmlReadException(Exception innerException, XmlSourceInfo sourceInfo)
			: base(innerException == null ? "Error reading xml." : innerException.Message, innerException, 
				   sourceInfo == null ? 0 : sourceInfo.LineNumber, sourceInfo == null ? 0 : sourceInfo.LinePosition)
		{
			_baseMessage = innerException == null ? "Error reading xml." : innerException.Message;
			this.SourceInfo = sourceInfo ?? new XmlSourceInfo();
		}


		/// <summary>
		/// Sets the text of the source line the error occured on. Called by XmlUtils.FixUpXmlExceptionFromSource
		/// </summary>
		/// <param name="sourceLine">The source line.</param>
		internal void SetSourceLine(string sourceLine)
		{
			_sourceLine = sourceLine;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the location of the element which was read when the error occured.
		/// </summary>
		public XmlSourceInfo SourceInfo { get; private set; }

		/// <summary>
		/// Gets the message of this exception, which includes the location in the source and, when known, the text of the source line.
		/// </summary>
		public override string Message
		{
			get
			{
				var toReturn = string.Format("Error reading xml at line {0}, position {1}: {2}", this.SourceInfo.LineNumber, this.SourceInfo.LinePosition, _baseMessage);
				if(!string.IsNullOrEmpty(_sourceLine))
				{
					toReturn += string.Format("{0}Source line: {1}", Environment.NewLine, _sourceLine);
				}
				return toReturn;
			}
		}
		#endregion
	}
}

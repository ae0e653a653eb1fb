namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Normal message which can be dispatched.
	/// </summary>
	public class NormalMessage : Message
	{
		#region Class Member Declarations
		#endregion
		
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets a value indicating whether this instance contains error information.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance contains error information; otherwise, <c>false</c>.
		/// </value>
		public bool ContainsErrorInformation { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is verbose information.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is verbose information; otherwise, <c>false</c>.
		/// </value>
		public bool IsVerboseInformation { get; set; }
		#endregion
	
		
		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="NormalMessage"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="messageText">Text of the message.</param>
		/// <param name="messageTextArgs">Any message parameters, if they form format tokens.</param>
		public NormalMessage(string source, string messageText, params object[] messageTextArgs) : base(MessageType.NormalMessage, source, messageText, messageTextArgs)
		{
		}
		#endregion
	}
}

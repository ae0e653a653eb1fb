namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Warning with an ID; a user can ignore it by ID and that choice is stored with the project.
	/// </summary>
	public class WarningMessage : CorrectableMessage
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public string ID { get; set; }

		/// <summary>
		/// Gets the message text.
		/// </summary>
		/// <value>The message text.</value>
		/// <remarks>Override this property to provide a custom message, instead of provided by the user.</remarks>
		public override string MessageText
		{
			// The ID comes first, e.g. ID "X1" with text "msg" gives "X1: msg".
			get { return string.Format("{0}: {1}", ID, base.MessageText);}
		}
		#endregion


		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="WarningMessage"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="id">The id of the warning</param>
		/// <param name="correctionsAreChoices">The corrections are choices.</param>
		/// <param name="messageText">Text of the message.</param>
		/// <param name="messageTextArgs">The message text args.</param>
		public WarningMessage(string source, string id, bool correctionsAreChoices, string messageText, params object[] messageTextArgs)
			: base(MessageType.WarningMessage, source, correctionsAreChoices, messageText, messageTextArgs)
		{
			// A null or empty id falls back to the default ID, so ignoring by ID always has a key.
			ID = string.IsNullOrEmpty(id) ? "DZ0001" : id;
		}
		#endregion
		

		#region Overriden Public Methods
		#endregion

		#region Overriden Protected methods
		/// <summary>
		/// Gets the type of the message as string, this message type. Overridden by sub classes
		/// </summary>
		/// <returns></returns>
		protected override string GetMessageType()
		{
			return "Warning";
		}
		#endregion
	}
}

using System;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Object which holds information about a message about a GalbeRa error. Use this type of message when an error in a GalbeRa function occurs 
	/// </summary>
	public class ErrorMessage : CorrectableMessage
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="source">String describing the entity producing the message and/or where the to-report-error occured</param>
		/// <param name="correctionsAreChoices">Bool which determines if the individual corrections of the message are choices (multiple items), or steps (one item, perform step here then next step, etc.)</param>
		/// <param name="messageText">The message text.</param>
		/// <param name="messageTextArgs">An array which contains values to replace in format items in MessageText.</param>
		public ErrorMessage(string source, bool correctionsAreChoices, string messageText, params object[] messageTextArgs) : base(MessageType.ErrorMessage, source, correctionsAreChoices, messageText, messageTextArgs)
		{
		}


		/// <summary>
		/// Returns a string representation of the message type type, used in ToString() and for logging.
		/// </summary>
		/// <returns></returns>
		protected override string GetMessageType()
		{
			// Used as the type label in GetFullMessageText.
			return "Error";
		}


		/// <summary>
		/// Errmessages can't be ignored.
		/// </summary>
		public override bool IsIgnored { get { return false; } set { } }
	}

}

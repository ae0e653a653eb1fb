using System;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Object which holds information about an (potential) information message. These are like in fact 'possible errors in the program' but which aren't errors as such.
	/// e.g. a field in a table might be mapped three times onto an entity, but it's ok if the table is old, so this is an information message, aimed at notifying the developer
	/// that something might be wrong without raising a red flag.
	/// </summary>
	public class InformationMessage : CorrectableMessage
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="source">String describing the entity producing the message and/or where the to-report-error occured</param>
		/// <param name="correctionsAreChoices">Bool which determines if the individual corrections of the message are choices (multiple items), or steps (one item, perform step here then next step, etc.)</param>
		/// <param name="messageText">The message text.</param>
		/// <param name="messageTextArgs">An array which contains values to replace in format items in MessageText.</param>
		public InformationMessage(string source, bool correctionsAreChoices, string messageText, params object[] messageTextArgs) : base(MessageType.InformationMessage, source, correctionsAreChoices, messageText, messageTextArgs)
		{
		}

		
		/// <summary>
		/// Returns a string representation of the message type type, used in ToString() and for logging.
		/// </summary>
		/// <returns></returns>
		protected override string GetMessageType()
		{
			// Used as the type label in GetFullMessageText.
			return "Information";
		}

		/// <summary>
		/// Informationmessages can't be ignored.
		/// </summary>
		public override bool IsIgnored { get { return false; } set { } }
	}
}

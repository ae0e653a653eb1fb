namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Defines the delegate for the log line method called for outputting messages to the output log pane.
	/// </summary>
	/// <param name="lineToLog">Actual formatted line to log, the output to use</param>
	/// <param name="source">Source of the message, (class name or subsystem name) to show in the output log pane.</param>
	/// <param name="isVerboseMessage">True if the message is a verbose one and should only be logged when the verbose logging is enabled</param>
	/// <param name="appendNewLine">If true, after the line a newline is added</param>
	/// <param name="args">arguments for formatting the line to log</param>
	public delegate void ApplicationOutputLogLineCallBack(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine, params object[] args);
}

using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Type definition for the event handler for the ChangeSignalEvent
	/// </summary>
	public delegate void ChangeSignalEventHandler(object sender, ChangeSignalEventArgs e);
}

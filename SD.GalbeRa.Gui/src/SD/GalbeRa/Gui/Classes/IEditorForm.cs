using SD.GalbeRa.ApplicationCore;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Interface for the form specific base class implementing perform functions for AAD editor forms
	/// which are editing source locations.
	/// </summary>
	public interface IEditorForm
	{
		/// <summary>
		/// Event handler for onload. Method will perform on onload all specific operations the form should do after FormLoaded becomes true, which is fired
		/// after OnLoad.
		/// </summary>
		void PerformOnLoad();

		/// <summary>
		/// Activates the editor part with the ID passed. 
		/// </summary>
		/// <param name="editorHint">The editor hint specifying what is to be opened in the editor form.</param>
		/// <param name="representedObject">Optional object which the editor has to edit.</param>
		void ActivateEditorPart(SourceLocationEditorHintType editorHint, object representedObject = null);
	}
}

namespace BRINENOR.GalbeRa.ApplicationCore.Templates
{
	/// <summary>
	/// Simple container class which holds a relative filename and a template language
	/// </summary>
	public class FilenameTemplateLanguage
	{
		/// <summary>
		/// The filename relative to the root, as present in the bindings file
		/// </summary>
		public string Filename;
		/// <summary>
		/// the template language to use in the template engine when reading this file
		/// </summary>
		public string TemplateLanguage;
	}
}

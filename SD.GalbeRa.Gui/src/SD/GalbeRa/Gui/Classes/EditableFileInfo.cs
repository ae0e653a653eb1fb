using System.IO;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Container class for information about an editable file. This is a file in the code tree or template tree for which we want to show 
	/// an editor.
	/// </summary>
	class EditableFileInfo
	{
		#region Class Constructors
		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="containingTemplateBindings">The template bindings containing this file. If file isn't relative to a template bindings,
		/// pass null for this parameter</param>
		/// <param name="outputLanguage">The output language. If file isn't read under the output tree, pass an empty string</param>
		/// <param name="filename">The filename.</param>
		/// <param name="templateLanguage">The language used by the file. This often is {outputLanguage}, which means the token {outputLanguage}
		/// should be replaced with the project's current output language.</param>
		internal EditableFileInfo(TemplateBindings containingTemplateBindings, string outputLanguage, string filename, string templateLanguage)
		{
			this.ContainingTemplateBindings = containingTemplateBindings;
			this.OutputLanguage = outputLanguage;
			this.Filename = filename;
			this.TemplateLanguage = templateLanguage;
		}
		#endregion
		
		
		#region Class Property Declarations
		/// <summary>
		/// Gets whether this is a file for which we assume it deals with a template
		/// </summary>
		internal bool IsTemplate
		{
			get
			{
				// GetExtension returns null for a null filename, and the coalesce keeps the Equals
				// calls below from throwing.
				string extension = Path.GetExtension(this.Filename) ?? string.Empty;
				// Any file under template bindings counts as a template whatever its extension.
				// Otherwise only .lpt or .template, in any case, qualify; "Entity.LPT" is true and
				// "Entity.cs" false.
				return (this.ContainingTemplateBindings != null) ||
						extension.Equals(".lpt", System.StringComparison.OrdinalIgnoreCase) ||
						extension.Equals(".template", System.StringComparison.OrdinalIgnoreCase);
			}
		}


		/// <summary>
		/// Gets the template language for the file.
		/// </summary>
		internal string TemplateLanguage { get; private set; }
		

		/// <summary>
		/// Gets the containing template bindings.
		/// </summary>
		internal TemplateBindings ContainingTemplateBindings { get; private set; }
		

		/// <summary>
		/// Gets the output language
		/// </summary>
		internal string OutputLanguage { get; private set; }

		
		/// <summary>
		/// Gets the filename. This will be the complete path and filename if ContainingTemplateBindings is null, otherwise the filename
		/// is relative to the filename of the ContainingTemplateBindings instance
		/// </summary>
		internal string Filename { get; set;}
		#endregion

		#region Class Methods
		/// <summary>
		/// Obtains the complete path filename of the file this instance stores
		/// </summary>
		/// <returns></returns>
		internal string GetCompletePathFilename()
		{
			// check if this info stores a file relative to a template bindings instance, in this case the root folder of the template bindings
			// is the path of this filename.
			if(this.ContainingTemplateBindings != null)
			{
				// Combines RootFolder and the relative name: "C:\T" and "a\b.lpt" give
				// "C:\T\a\b.lpt". If Filename is rooted, Path.Combine returns it as is.
				return Path.Combine(this.ContainingTemplateBindings.RootFolder, this.Filename);
			}
			// Without template bindings, Filename already holds the full path.
			return this.Filename;
		}
		#endregion
	}
}

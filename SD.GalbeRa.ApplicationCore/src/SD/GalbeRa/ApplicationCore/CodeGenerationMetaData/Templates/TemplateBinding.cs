namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates
{
    /// <summary>
    /// Template binding, which binds a template to a language. 
    /// </summary>
    public class TemplateBinding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateBinding"/> class.
        /// </summary>
        /// <param name="templateLanguageName">Name of the template language.</param>
        /// <param name="templateID">The template ID.</param>
        /// <param name="templatePathFileName">The template path filename.</param>
        public TemplateBinding(string templateLanguageName, string templateID, string templatePathFileName)
            : this(templateLanguageName, templateID, templatePathFileName, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateBinding"/> class.
        /// </summary>
        /// <param name="templateLanguageName">Name of the template language.</param>
        /// <param name="templateID">The template ID.</param>
        /// <param name="templatePathFileName">The template path filename.</param>
        /// <param name="includeOnly">if set to <c>true</c> the template is an include only template.</param>
        public TemplateBinding(string templateLanguageName, string templateID, string templatePathFileName, bool includeOnly)
        {
            // Values are stored exactly as passed, with no null or empty checks. The shorter
            // constructor passes false for includeOnly.
            this.TemplateLanguageName = templateLanguageName;
            this.TemplateID = templateID;
            // This should be an absolute path and filename, since the template file is loaded from
            // this location.
            this.TemplatePathFilename = templatePathFileName;
            // An include-only template can't be used on its own, only when it is included in other
            // templates.
            this.IncludeOnly = includeOnly;
        }

        /// <summary>
        /// Gets or sets the name of the template language to use.
        /// </summary>
        /// <value>The name of the template language.</value>
        public string TemplateLanguageName { get; set; }

        /// <summary>
        /// Gets or sets the unique ID of the template to use from the selected template language.
        /// </summary>
        public string TemplateID { get; set; }

        /// <summary>
        /// Gets or sets the absolute path and filename to locate the file from which the template should be loaded.
        /// </summary>
        /// <value>The template path filename.</value>
        public string TemplatePathFilename { get; set; }

        /// <summary>
        /// Gets or sets a flag to indicate whether the template identified with this binding is an include only template.
        /// </summary>
        /// <value><c>true</c> if the associated template is an include only template, this means it can't be used on stand alone basis but only when it
        /// is included in other templates.</value>
        public bool IncludeOnly { get; set; }
    }
}

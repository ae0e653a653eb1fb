using System;
using System.IO;

namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
    /// Simple wrapper class for converting a string to a bindable filename, by splitting the path from the filename. 
    /// </summary>
    public class BindableFilename
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BindableFilename"/> class.
        /// </summary>
        /// <param name="fullFilename">The full filename.</param>
        /// <exception cref="System.ArgumentNullException">When <em>fullFilename</em> is null or empty.</exception>
        public BindableFilename(string fullFilename)
        {
            // An empty string is rejected with ArgumentNullException as well, not
            // ArgumentException.
            if(string.IsNullOrEmpty(fullFilename))
            {
                throw new ArgumentNullException("fullFilename");
            }

            this.Filename = Path.GetFileName(fullFilename);
            // GetDirectoryName returns null for a root path, so FullPath is never null for
            // binding. For "C:\data\model.galberaj", Filename becomes "model.galberaj" and
            // FullPath becomes "C:\data".
            this.FullPath = Path.GetDirectoryName(fullFilename) ?? string.Empty;
            this.FullFilename = fullFilename;
        }


        /// <summary>
        /// Gets the filename.
        /// </summary>
        /// <value>The filename.</value>
        public string Filename
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the full path of the file
        /// </summary>
        /// <value>The full path.</value>
        public string FullPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the full filename.
        /// </summary>
        /// <value>The full filename.</value>
        public string FullFilename
        {
            get;
            private set;
        }
    }
}

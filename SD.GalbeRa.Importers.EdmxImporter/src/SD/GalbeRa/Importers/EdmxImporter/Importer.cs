using SD.GalbeRa.ApplicationCore.Extensibility;
using System.Windows.Forms;

namespace SD.GalbeRa.Importers.EdmxImporter
{
	/// <summary>
	/// Importer for EDMX files
	/// </summary>
	public class Importer : ImporterBase<ImportInformationRetriever>
	{
		/// <summary>
		/// CTor
		/// </summary>
		public Importer()
		{
		}


		/// <summary>
		/// Creates the source locator control.
		/// </summary>
		/// <returns>Control instance assigned to the public property Locator and returned as well</returns>
		public override Control CreateSourceLocatorControl()
		{
			// The locator is created once and reused, so repeated calls hand back the same control
			// and keep the file name the user entered.
			if(this.Locator == null)
			{
				this.Locator = new SourceLocator();
			}
			return this.Locator;
		}


		/// <summary>
		/// Creates the information retriever and sets parameters.
		/// </summary>
		protected override void CreateRetriever()
		{
			base.CreateRetriever();
			if(this.InformationRetriever != null)
			{
				// The cast assumes the locator came from CreateSourceLocatorControl; the file name
				// is copied only once the base has created a retriever.
				this.InformationRetriever.EdmxFileName = ((SourceLocator)this.Locator).EDMXFilename;
			}
		}

		/// <summary>
		/// Gets the description of the importer.
		/// </summary>
		/// <value>The description.</value>
		public override string Description
		{
			get
			{
				return "EntityFramework EDMX importer";
			}
		}
	}
}

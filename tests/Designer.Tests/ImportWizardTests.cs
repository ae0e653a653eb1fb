using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraWizard;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Gui.Forms;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of the import wizard File > Import opens, with the project importer among the loaded importers.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class ImportWizardTests
	{
		[Fact]
		public void SecondImportWithTheSameImporterGoesOnWithNextForTheFileNameItsSourceLocatorKept()
		{
			var allowNext = new List<bool>();
			var importer = new SD.GalbeRa.Importers.ProjectImporter.Importer();
			// The importer store is shared state, so the importer added below is removed again in
			// the finally.
			var importers = CoreStateSingleton.GetInstance().LoadedImporterStore;
			DesignerThread.Run(() =>
			{
				LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), AppDomain.CurrentDomain.BaseDirectory, "Designer.Tests", LicenseType.Trial);
				importers.Add(importer);
				try
				{
					// Two wizards in a row: the second must start with the file name kept from the
					// first.
					for(int i = 0; i < 2; i++)
					{
						using(var wizard = new ImportDataRetrievalWizard())
						{
							wizard.Show();
							// This lets the wizard finish loading before its location page is
							// read.
							Application.DoEvents();
							var locationPage = (WizardPage)wizard.Controls.Find("_step_LocationData", true).Single();
							allowNext.Add(locationPage.AllowNext);
							if(i == 0)
							{
								// the file name typed into the source locator's grid in the first import.
								var sourceGrid = wizard.Controls.Find("_mainPropertyGrid", true).Single();
								var locatorData = sourceGrid.GetType().GetProperty("SelectedObject").GetValue(sourceGrid);
								TypeDescriptor.GetProperties(locatorData)["ProjectFilename"].SetValue(locatorData, "Other.galberaj");
								allowNext.Add(locationPage.AllowNext);
							}
						}
					}
				}
				finally
				{
					importers.Remove(importer);
				}
			});

			// The first wizard starts with Next off because it has no file name. Typing one turns
			// Next on, and the second wizard starts with Next on because of the kept name.
			Assert.Equal(new[] { false, true, true }, allowNext);
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Search;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of the element search: a query over the project, composed and compiled as the designer's element search does it, against the
	/// assemblies the designer references for queries.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class ElementSearchTests
	{
		private const BindingFlags NonPublic = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

		[Fact]
		public void QueryFindsAnEntityByName()
		{
			LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), AppDomain.CurrentDomain.BaseDirectory, "Designer.Tests", LicenseType.Trial);
			CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = () => new UserConfiguration();
			// loaded in the designer by the packages it uses; it repeats the Span of the core library on Mono.
			Assembly.Load("System.Memory");
			var intellisense = typeof(EntityEditor).Assembly.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetIntellisenseSupport", NonPublic).Invoke(null, null);
			intellisense.GetType().GetMethod("InitializeProjectResolver", NonPublic).Invoke(intellisense, null);
			var project = new Project();
			TestProjects.AddEntity(project, "Customer", "CustomerId", "int");
			TestProjects.AddEntity(project, "Order", "OrderId", "int");

			var handler = SearchHandlerBase.Create(SearchQueryLanguageType.CSharp);
			string query = handler.ProduceHeaderCode((HashSet<string>)intellisense.GetType().GetProperty("DiscoveredUsableNamespaces", NonPublic).GetValue(intellisense), SearchableElementType.Entity, project) +
						   Environment.NewLine + "return p.EntityModel.Vertices.Where(e => e.Name == \"Order\");" + Environment.NewLine + handler.ProduceFooterCode();
			var results = handler.CompileQuery(query, (IEnumerable<string>)intellisense.GetType().GetProperty("AssembliesToReference", NonPublic).GetValue(intellisense));

			Assert.Empty(results.Errors);
			Assert.Equal(new[] { "Order" }, ((IEnumerable)handler.RunQuery(project, results.CompiledAssembly)).Cast<EntityDefinition>().Select(e => e.Name));
		}
	}
}

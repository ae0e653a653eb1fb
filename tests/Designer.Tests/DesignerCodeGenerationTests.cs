using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using Tests.Shared;
using Xunit;

namespace Designer.Tests
{
	/// <summary>
	/// Tests of a new project, of code generation and of closing a project in the designer, started behind the licence check with the shipped
	/// code generation data, the .lpt task performer and the test driver in its application folder. The dialogs are handled as a user would,
	/// while they're shown.
	/// </summary>
	[Collection(DesignerCollection.Name)]
	public class DesignerCodeGenerationTests : IDisposable
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Assembly _galbeRa = typeof(SD.GalbeRa.Gui.Program).Assembly;
		private readonly string _workFolder;

		public DesignerCodeGenerationTests()
		{
			_workFolder = Path.Combine(Path.GetTempPath(), "DesignerCodeGenerationTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(_workFolder);
		}


		public void Dispose()
		{
			Directory.Delete(_workFolder, true);
		}


		[Fact]
		public void NewProjectGetsTheCodeGenerationSettingsOfItsFrameworkWithTheRootNamespaceSpecified()
		{
			Project created = null;
			RunInDesigner(controller =>
			{
				var newProjectData = WhileDialogIsShown("NewProjectInfoRetriever", dialog =>
												{
													Get<Control>(dialog, "_projectNameTextBox").Text = "NewProject";
													Get<Control>(dialog, "_projectLocationTextBox").Text = _workFolder;
													var frameworkSelector = Get<object>(dialog, "_frameworkSelector");
													frameworkSelector.GetType().GetProperty("TargetFrameworkSelected").SetValue(frameworkSelector, PlainClasses());
													Get<Control>(dialog, "_rootNamespaceTextBox").Text = "Demo.Model";
													Get<Button>(dialog, "_okButton").PerformClick();
												}, () => Invoke(controller, "PerformCreateNewProjectObject", string.Empty, null));
				created = Get<Project>(newProjectData, "CreatedProject");
			});

			var preferences = created.GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType.SourceCode).Single().CyclePreferences;
			Assert.True(preferences.IsValid);
			Assert.Equal(new[] { "Demo.Model", "C#", ".NET 4.8", "Plain", "Plain Classes", @".\Code" }, 
						 new[] { preferences.RootNamespace, preferences.LanguageName, preferences.PlatformName, preferences.TemplateGroup, preferences.PresetName, preferences.DestinationRootFolder });
			Assert.Equal("Demo.Model", created.Properties.RootNameSpace);
		}


		[Fact]
		public void GenerateCodeRunsTheEnabledTasksOfAValidProjectWithTheDestinationStoredInConfigureCodeGenerationTasks()
		{
			string projectFile = Path.Combine(_workFolder, "Generation.galberaj");
			string configuredFolder = Path.Combine(_workFolder, "Configured");
			RunInDesigner(controller =>
			{
				var project = new Project();
				project.Properties.ProjectName = "Generation";
				project.Properties.ProjectLocationPathFilename = projectFile;
				project.SetTargetFramework(PlainClasses());
				TestProjects.AddEntity(project, "Customer", "CustomerId", "int", "CompanyName", "string");
				TestProjects.AddEntity(project, "Order", "OrderId", "int", "OrderDate", "datetime");
				TestProjects.AddRelationalModelDataMadeFromTheEntityModel(project);
				GuiState().GetType().GetProperty("CurrentProject", Flags).SetValue(GuiState(), project);

				// Configure Code Generation Tasks: the entity model task gets another destination folder, a custom task is added.
				WhileDialogIsShown("CodeGenerationTaskEditor", editor =>
										{
											Get<List<CodeGenerationTaskBase>>(editor, "BoundTasks").Single().CyclePreferences.DestinationRootFolder = @".\Configured";
											Invoke(Get<object>(editor, "_changeTracker"), "AddNewCodeGenerationCycleTask", project.EntityModel);
											Invoke(editor, "BindData");
											Get<Button>(editor, "_okButton").PerformClick();
										}, () => Invoke(controller, "PerformEditCodeGenerationTasksAction"));
				Assert.Equal(new[] { @".\Configured", @".\Code" }, project.GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType.SourceCode)
																		  .Select(t => t.CyclePreferences.DestinationRootFolder));

				// generate code with the custom task switched off.
				GenerateCode(controller, viewerTasks => viewerTasks.Single(t => t.IsAdditionalCycleTask).IsEnabled = false);
				Assert.Equal(new[] { "Customer.cs", "Order.cs" }, Directory.GetFiles(Path.Combine(configuredFolder, "EntityClasses")).Select(Path.GetFileName).OrderBy(f => f));
				Assert.False(Directory.Exists(Path.Combine(_workFolder, "Code")));

				// an entity without fields makes the project invalid: nothing is generated.
				Directory.Delete(configuredFolder, true);
				TestProjects.AddEntity(project, "Unmapped");
				GenerateCode(controller, viewerTasks => { });
				Assert.False(Directory.Exists(configuredFolder));
			});
		}


		[Fact]
		public void ClosingAChangedProjectWhoseSaveFailsKeepsItOpenWhenSaveAsIsCancelled()
		{
			string projectFile = Path.Combine(_workFolder, "ReadOnly.galberaj");
			File.WriteAllText(projectFile, string.Empty);
			File.SetAttributes(projectFile, FileAttributes.ReadOnly);
			RunInDesigner(controller =>
			{
				var project = new Project();
				project.Properties.ProjectName = "ReadOnly";
				project.Properties.ProjectLocationPathFilename = projectFile;
				var currentProject = GuiState().GetType().GetProperty("CurrentProject", Flags);
				currentProject.SetValue(GuiState(), project);
				// an unsaved change.
				project.IsChanged = true;
				var displayMessagesAsMessageBox = _galbeRa.GetType("SD.GalbeRa.Gui.Classes.GeneralGuiUtils").GetField("DisplayMessagesAsMessageBox", BindingFlags.Static | BindingFlags.NonPublic);
				displayMessagesAsMessageBox.SetValue(null, true);
				try
				{
					// Close project: save the changes? Yes. The file is read-only: OK. Save with Save As? Yes. The Save As dialog: Cancel.
					Assert.False((bool)AnswerDialogs(() => Invoke(controller, "PerformCloseProjectAction"), "Yes", "OK", "Yes", "Cancel"));
					Assert.Same(project, currentProject.GetValue(GuiState()));
					Assert.True(project.IsChanged);
				}
				finally
				{
					displayMessagesAsMessageBox.SetValue(null, false);
					currentProject.SetValue(GuiState(), null);
				}
			});
		}


		/// <summary>
		/// Runs the action which shows message boxes and file dialogs one after the other, and clicks in each, while it's shown, the button with
		/// the next text specified. A dialog without that button is closed.
		/// </summary>
		/// <returns>the result of the action</returns>
		private static object AnswerDialogs(Func<object> showAction, params string[] buttonTexts)
		{
			var toClick = new Queue<string>(buttonTexts);
			Form answered = null;
			Exception failure = null;
			Func<Control, IEnumerable<Button>> buttons = null;
			buttons = c => c.Controls.OfType<Button>().Concat(c.Controls.Cast<Control>().SelectMany(child => buttons(child)));
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
				if((dialog == null) || (dialog == answered) || (toClick.Count == 0))
				{
					return;
				}
				answered = dialog;
				try
				{
					buttons(dialog).First(b => b.Visible && (b.Text.Replace("&", string.Empty) == toClick.Peek())).PerformClick();
					toClick.Dequeue();
				}
				catch(Exception ex)
				{
					failure = failure ?? new Exception("No button '" + toClick.Peek() + "' in the dialog '" + dialog.Text + "'", ex);
					dialog.Close();
				}
			};
			timer.Start();
			object toReturn;
			try
			{
				toReturn = showAction();
			}
			finally
			{
				timer.Dispose();
			}
			if(failure != null)
			{
				throw failure;
			}
			Assert.Empty(toClick);
			return toReturn;
		}


		/// <summary>
		/// Generates code as F7 does: in the dialog which lists the code generation tasks, the action specified is performed on the tasks, after
		/// which the tasks are performed. Returns when the code generation has ended.
		/// </summary>
		private static void GenerateCode(object controller, Action<List<CodeGenerationTaskBase>> actionOnTasks)
		{
			WhileDialogIsShown("CodeGenerationTaskViewer", viewer =>
								{
									actionOnTasks(Get<List<CodeGenerationTaskBase>>(viewer, "BoundTasks"));
									Get<Button>(viewer, "_performTasksButton").PerformClick();
								}, () => Invoke(controller, "PerformGenerateSourceCodeAction"));
			ParallelWorkBrokerSingleton.GetInstance().QueueWork(() => { }, DispatchQueueType.CodeGenerationQueue).Wait();
		}


		/// <summary>
		/// Prepares the test's output folder as the designer's application folder: the folders its configuration names which the build doesn't
		/// make, the task performer and the test driver.
		/// </summary>
		/// <returns>the application folder</returns>
		internal static string PrepareApplicationFolder()
		{
			string appFolder = AppDomain.CurrentDomain.BaseDirectory;
			foreach(var folder in new[] { "Plugins", "TypeConverters", "Xsd" })
			{
				Directory.CreateDirectory(Path.Combine(appFolder, folder));
			}
			TestProjects.InstallTaskPerformerAndTestDriver(appFolder);
			return appFolder;
		}


		/// <summary>
		/// Starts the designer behind the licence check on an STA thread, with the test's output folder as application folder, and runs the 
		/// action specified with the gui controller on that thread.
		/// </summary>
		internal static void RunInDesigner(Action<object> action)
		{
			string appFolder = PrepareApplicationFolder();
			Exception failure = null;
			DesignerThread.Run(() =>
			{
				try
				{
					LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), appFolder, "Designer.Tests", LicenseType.Professional);
					_galbeRa.GetType("SD.GalbeRa.Gui.Classes.GeneralGuiUtils").GetField("DisplayMessagesAsMessageBox", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
					var mainWindow = (Control)typeof(SD.GalbeRa.Gui.Program).GetMethod("DoApplicationStart", BindingFlags.Static | BindingFlags.NonPublic)
																			.Invoke(null, new object[] { appFolder, string.Empty, true });
					// the main window is put in a form, as a host does. When it's shown it checks the licence again, which the state set above 
					// doesn't pass: the check's reports are silenced and the state a passed check leaves is set again.
					var reporterFields = new[] { "_messageReporterFunc", "_errorReporterFunc", "_noLicenseFoundReporterFunc" }
												.Select(n => typeof(SD.GalbeRa.Gui.Program).GetField(n, BindingFlags.Static | BindingFlags.NonPublic)).ToList();
					var reporters = reporterFields.Select(f => f.GetValue(null)).ToList();
					reporterFields.ForEach(f => f.SetValue(null, (Action<string, string>)((message, caption) => { })));
					using(var hostForm = new Form())
					{
						try
						{
							mainWindow.Dock = DockStyle.Fill;
							hostForm.Controls.Add(mainWindow);
							hostForm.Show();
							Application.DoEvents();
						}
						finally
						{
							reporterFields.ForEach(f => f.SetValue(null, reporters[reporterFields.IndexOf(f)]));
						}
						LicenceState.SetAsAfterPassedCheck(CoreStateSingleton.GetInstance(), appFolder, "Designer.Tests", LicenseType.Professional);
						action(Get<object>(GuiState(), "GuiController"));
					}
				}
				catch(Exception ex)
				{
					failure = ex;
				}
			});
			if(failure != null)
			{
				throw new Exception("Failed in the designer", failure);
			}
		}


		/// <summary>
		/// Runs the action which shows the dialog of the type specified, and while the dialog is shown, performs the action on the dialog which
		/// closes it.
		/// </summary>
		/// <returns>the result of the action which shows the dialog</returns>
		internal static object WhileDialogIsShown(string dialogTypeName, Action<Form> actionOnDialog, Func<object> showAction)
		{
			Exception failure = null;
			var timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f.GetType().Name == dialogTypeName) && f.Visible);
				if(dialog == null)
				{
					return;
				}
				timer.Stop();
				try
				{
					actionOnDialog(dialog);
				}
				catch(Exception ex)
				{
					failure = ex;
					dialog.Close();
				}
			};
			timer.Start();
			object toReturn;
			try
			{
				toReturn = showAction();
			}
			finally
			{
				timer.Dispose();
			}
			if(failure != null)
			{
				throw new Exception("Failed in the dialog " + dialogTypeName, failure);
			}
			return toReturn;
		}


		private static SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks.Framework PlainClasses()
		{
			return CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey("Plain Classes");
		}


		private static object GuiState()
		{
			return _galbeRa.GetType("SD.GalbeRa.Gui.Classes.GuiStateSingleton").GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
		}


		private static T Get<T>(object source, string memberName)
		{
			var field = source.GetType().GetField(memberName, Flags);
			return (T)(field != null ? field.GetValue(source) : source.GetType().GetProperty(memberName, Flags).GetValue(source));
		}


		private static object Invoke(object target, string methodName, params object[] arguments)
		{
			return target.GetType().GetMethods(Flags).First(m => (m.Name == methodName) && (m.GetParameters().Length == arguments.Length)).Invoke(target, arguments);
		}
	}


	/// <summary>
	/// The tests which start the designer: they run one after the other, as the designer's state is one per process.
	/// </summary>
	[CollectionDefinition(DesignerCollection.Name)]
	public class DesignerCollection
	{
		public const string Name = "Designer";
	}


	/// <summary>
	/// The one ui thread (STA) of the tests which make windows, as the designer has one. The designer dispatches its messages through the 
	/// synchronization context of the thread it's started on, which its Main installs first. A test thread of its own had none when the 
	/// designer started on it, so the worker threads which load the drivers and plug-ins wrote their messages into the output panes themselves,
	/// at the same time (also into the pane of the main window an earlier test class left), and the text box failed now and then. On Mono a
	/// WindowsFormsSynchronizationContext posts to the thread which made the first one in the process, so the tests share this thread.
	/// </summary>
	internal static class DesignerThread
	{
		private static readonly BlockingCollection<Action> _toRun = StartThread();

		/// <summary>
		/// Runs the action specified on the ui thread, after the ui thread's synchronization context has been installed, and returns when it 
		/// and the messages it posted have been handled; an exception they throw is thrown again.
		/// </summary>
		internal static void Run(Action action)
		{
			Exception failure = null;
			using(var ended = new ManualResetEventSlim())
			{
				_toRun.Add(() =>
				{
					try
					{
						if(!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
						{
							SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
						}
						action();
						Application.DoEvents();
					}
					catch(Exception ex)
					{
						failure = ex;
					}
					finally
					{
						ended.Set();
					}
				});
				ended.Wait();
			}
			if(failure != null)
			{
				throw new Exception("Failed on the designer's thread", failure);
			}
		}


		private static BlockingCollection<Action> StartThread()
		{
			var toRun = new BlockingCollection<Action>();
			var thread = new Thread(() =>
			{
				foreach(var action in toRun.GetConsumingEnumerable())
				{
					action();
				}
			}) { IsBackground = true };
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			return toRun;
		}
	}
}

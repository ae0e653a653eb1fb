using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Base class for importers (plug-in assemblies in the Importers folder). An importer has a source locator control (e.g. a file selector)
	/// and an information retriever (derived from ImportInformationRetrieverBase) which does the actual work: it produces the first level
	/// info (the elements the user can select) and the second level info (the ImportableData of the selected elements). The retriever is
	/// created per call, after the source locator has been filled in.
	/// </summary>
	/// <typeparam name="T">The type of the information retriever</typeparam>
	public abstract class ImporterBase<T> : IImporter
		where T : ImportInformationRetrieverBase, new()
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImporterBase{T}"/> class.
		/// </summary>
		protected ImporterBase()
		{
			ResetHandlers();
		}


		/// <summary>
		/// Creates the source locator control. The control is stored in Locator and returned. Its public read/write properties declared 
		/// on the control's own type are the values the user has to provide (see CreateSourceDataCollector).
		/// </summary>
		/// <returns>the control to show to the user to locate the source</returns>
		public abstract Control CreateSourceLocatorControl();


		/// <summary>
		/// Creates the information retriever and sets its parameters. Derived classes override this to pass the values of the Locator
		/// to the retriever (call the base first).
		/// </summary>
		protected virtual void CreateRetriever()
		{
			this.InformationRetriever = new T
			{
				ImportSuperTypesAutomatically = this.ImportSuperTypesAutomatically,
				ImportMappingsAndRelationalModelData = this.ImportMappingsAndRelationalModelData,
				SubTaskProgressInitHandler = n => this.SubTaskProgressInitHandler(n),
				SubTaskProgressTaskStartHandler = s => this.SubTaskProgressTaskStartHandler(s),
				SubTaskProgressTaskCompletedHandler = () => this.SubTaskProgressTaskCompletedHandler(),
				// the executable whose configuration file this program runs with: <exe>.config
				EntryExeLocation = Path.ChangeExtension(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null)
			};
		}


		/// <summary>
		/// Creates the data collector for the source data: it exposes the public read/write properties of the source locator control's 
		/// own type (created if not there yet) as editable properties. The collector is ready when every string property has a value.
		/// </summary>
		/// <returns>the data collector for the source data</returns>
		public virtual DataCollectorBase CreateSourceDataCollector()
		{
			if(this.Locator == null)
			{
				this.Locator = CreateSourceLocatorControl();
			}
			return new LocatorDataCollector(this.Locator);
		}


		/// <summary>
		/// Gets the first level info: the elements which can be imported, for the user to select from.
		/// </summary>
		/// <returns>the raw definitions of the elements which can be imported</returns>
		public virtual List<RawImportableElementDefinition> GetFirstLevelInfo()
		{
			CreateRetriever();
			this.TaskProgressInitHandler(1);
			this.TaskProgressTaskStartHandler(this.FirstLevelDataRetrievalMessage);
			var toReturn = this.InformationRetriever.GetFirstLevelInfo() ?? new List<RawImportableElementDefinition>();
			this.TaskProgressTaskCompletedHandler();
			return toReturn;
		}


		/// <summary>
		/// Gets the second level info: the data to import for the elements selected.
		/// </summary>
		/// <param name="elementsToImport">The elements to import.</param>
		/// <returns>the data to import</returns>
		public virtual ImportableData GetSecondLevelInfo(List<RawImportableElementDefinition> elementsToImport)
		{
			if(this.InformationRetriever == null)
			{
				CreateRetriever();
			}
			this.InformationRetriever.ImportSuperTypesAutomatically = this.ImportSuperTypesAutomatically;
			this.InformationRetriever.ImportMappingsAndRelationalModelData = this.ImportMappingsAndRelationalModelData;
			return this.InformationRetriever.GetSecondLevelInfo(elementsToImport ?? new List<RawImportableElementDefinition>());
		}


		/// <summary>
		/// Resets this importer: the retriever and the progress handlers are cleared. The locator control is kept.
		/// </summary>
		public virtual void Reset()
		{
			this.InformationRetriever = null;
			ResetHandlers();
		}


		/// <summary>
		/// Sets the progress callbacks: the handlers are read from the dictionary under the ProgressCallBack values (TaskProgressInit, 
		/// TaskProgressTaskStart, TaskProgressTaskCompleted, SubTaskProgressInit, SubTaskProgressTaskStart, SubTaskProgressTaskCompleted). 
		/// Missing or wrongly typed entries leave the handler a no-op.
		/// </summary>
		/// <param name="callBacks">The callbacks.</param>
		public void SetCallBacks(Dictionary<ProgressCallBack, object> callBacks)
		{
			ResetHandlers();
			if(callBacks == null)
			{
				return;
			}
			this.TaskProgressInitHandler = GetCallBack(callBacks, ProgressCallBack.InitTasks, this.TaskProgressInitHandler);
			this.TaskProgressTaskStartHandler = GetCallBack(callBacks, ProgressCallBack.TaskStart, this.TaskProgressTaskStartHandler);
			this.TaskProgressTaskCompletedHandler = GetCallBack(callBacks, ProgressCallBack.TaskComplete, this.TaskProgressTaskCompletedHandler);
			this.SubTaskProgressInitHandler = GetCallBack(callBacks, ProgressCallBack.InitSubtasks, this.SubTaskProgressInitHandler);
			this.SubTaskProgressTaskStartHandler = GetCallBack(callBacks, ProgressCallBack.SubtaskStart, this.SubTaskProgressTaskStartHandler);
			this.SubTaskProgressTaskCompletedHandler = GetCallBack(callBacks, ProgressCallBack.SubtaskComplete, this.SubTaskProgressTaskCompletedHandler);
		}


		/// <summary>
		/// Returns the description of this importer.
		/// </summary>
		public override string ToString()
		{
			return this.Description;
		}


		private static TDelegate GetCallBack<TDelegate>(Dictionary<ProgressCallBack, object> callBacks, ProgressCallBack key, TDelegate defaultValue)
			where TDelegate : class
		{
			object value;
			if(callBacks.TryGetValue(key, out value))
			{
				var toReturn = value as TDelegate;
				if(toReturn != null)
				{
					return toReturn;
				}
			}
			return defaultValue;
		}


		private void ResetHandlers()
		{
			this.TaskProgressInitHandler = n => { };
			this.TaskProgressTaskStartHandler = s => { };
			this.TaskProgressTaskCompletedHandler = () => { };
			this.SubTaskProgressInitHandler = n => { };
			this.SubTaskProgressTaskStartHandler = s => { };
			this.SubTaskProgressTaskCompletedHandler = () => { };
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the description of the importer, shown to the user to select the importer.
		/// </summary>
		public abstract string Description { get; }

		/// <summary>
		/// Gets the message shown while the first level data is retrieved.
		/// </summary>
		public virtual string FirstLevelDataRetrievalMessage
		{
			get { return "Retrieving the elements which can be imported"; }
		}

		/// <summary>
		/// Gets or sets the source locator control. Set by CreateSourceLocatorControl.
		/// </summary>
		public Control Locator { get; protected set; }

		/// <summary>
		/// Gets or sets the information retriever. Created by CreateRetriever.
		/// </summary>
		public T InformationRetriever { get; protected set; }

		/// <summary>Gets or sets the sub task progress init handler.</summary>
		public Action<int> SubTaskProgressInitHandler { get; set; }
		/// <summary>Gets or sets the sub task progress task completed handler.</summary>
		public Action SubTaskProgressTaskCompletedHandler { get; set; }
		/// <summary>Gets or sets the sub task progress task start handler.</summary>
		public Action<string> SubTaskProgressTaskStartHandler { get; set; }
		/// <summary>Gets or sets the task progress init handler.</summary>
		public Action<int> TaskProgressInitHandler { get; set; }
		/// <summary>Gets or sets the task progress task completed handler.</summary>
		public Action TaskProgressTaskCompletedHandler { get; set; }
		/// <summary>Gets or sets the task progress task start handler.</summary>
		public Action<string> TaskProgressTaskStartHandler { get; set; }
		/// <summary>Gets or sets a value indicating whether supertypes of selected entities are imported automatically.</summary>
		public bool ImportSuperTypesAutomatically { get; set; }
		/// <summary>Gets or sets a value indicating whether mappings and relational model data are imported as well.</summary>
		public bool ImportMappingsAndRelationalModelData { get; set; }
		#endregion


		/// <summary>
		/// Data collector which exposes the public read/write properties declared on the locator control's own type.
		/// </summary>
		private class LocatorDataCollector : DataCollectorBase
		{
			private readonly Control _locator;
			private readonly List<PropertyInfo> _properties;

			internal LocatorDataCollector(Control locator)
			{
				_locator = locator;
				_properties = locator.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
										.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
										.ToList();
			}


			public override PropertyBag CreatePropertyBagForProperties()
			{
				var toReturn = new PropertyBag();
				foreach(var property in _properties)
				{
					var description = property.GetCustomAttributes(typeof(DescriptionAttribute), true).OfType<DescriptionAttribute>().FirstOrDefault();
					toReturn.PropertySpecifications.Add(new PropertySpecification(property.Name, property.PropertyType, "Source",
																				  description == null ? property.Name : description.Description));
				}
				toReturn.ValueGetterFunc = name => GetProperty(name)?.GetValue(_locator, null);
				toReturn.ValueSetterFunc = (name, value) =>
				{
					var property = GetProperty(name);
					if(property != null)
					{
						property.SetValue(_locator, value, null);
						OnDataCollectionChanged();
					}
				};
				return toReturn;
			}


			private PropertyInfo GetProperty(string name)
			{
				return _properties.FirstOrDefault(p => p.Name == name);
			}


			public override bool IsReady
			{
				get
				{
					return _properties.Where(p => p.PropertyType == typeof(string))
									  .All(p => !string.IsNullOrEmpty((string)p.GetValue(_locator, null)));
				}
			}
		}
	}
}

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Code generation task for DDL code generation cycle
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The developers like it this way")]
	public class DDLSQLCodeGenerationTask : CodeGenerationTaskBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DDLSQLCodeGenerationTask" /> class.
		/// </summary>
		/// <param name="cyclePreferences">The cycle preferences object to which this task is associated. Can't be null.</param>
		/// <param name="currentProject">The current project for which this task is created.</param>
		/// <exception cref="ArgumentException">Thrown the passed in preferences are null</exception>
		public DDLSQLCodeGenerationTask(CodeGenerationCyclePreferences cyclePreferences, Project currentProject)
			: base(cyclePreferences, currentProject)
		{
		}


		/// <summary>
		/// Initializes a new code generator instance with the content of this instance
		/// </summary>
		/// <param name="toInitialize">The generator to initialize.</param>
		public override void InitializeGenerator(IGenerator toInitialize)
		{
			// The base call replaces Catalogs with an empty set, so it must come first. Catalogs
			// added before it would be lost.
			base.InitializeGenerator(toInitialize);
			// A null or empty list leaves the generator with no catalogs.
			if(this.CatalogsToProcess != null && this.CatalogsToProcess.Count > 0)
			{
				toInitialize.Catalogs.AddRange(this.CatalogsToProcess);
			}
		}


		/// <summary>
		/// Creates a run queue from the preset specified. For DDL this method is overridden to add a flag for a specific database to the run queue
		/// </summary>
		/// <returns>Runqueue to go to the SDT for creation of the needed files. Null if the task is not valid and the run queue shouldn't be created</returns>
		public override Tasks.RunQueue CreateRunQueue()
		{
			var toReturn = base.CreateRunQueue();
			// The base returns null for an invalid task, so the flag is only set on a real queue.
			if(toReturn != null)
			{
				// A null or empty value is passed through as is, meaning the scripts aren't
				// limited to one database.
				toReturn.ForSpecificDatabase = this.ForSpecificDatabase;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the name of the source. This is used to discern different enabled tasks. It should return a nondescript name so it can be used in XML.
		/// </summary>
		/// <value>The name of the source.</value>
		public override string SourceName
		{
			get { return ApplicationConstants.DDLSQLCodeGenerationTaskSourceName; }
		}


		/// <summary>
		/// Gets the description of the output type. This is only used for information and can be used for UI etc. so use a human-readable format here (for UI). 
		/// </summary>
		/// <value>The output type description.</value>
		public override string OutputTypeDescription
		{
			get
			{ 
				switch(CyclePreferences.OutputType)
				{
					case CodeGenerationCycleOutputType.CreateDDLSQL:
						return "DDL SQL Create Script";
					case CodeGenerationCycleOutputType.UpdateDDLSQL:
						return "DDL SQL Update Script";
					default:
						// Any other output type falls back to the enum member name.
						return CyclePreferences.OutputType.ToString();
				}
			}
		}


		/// <summary>
		/// Gets or sets the specific database to which this task applies. This can be null or empty when its not applicable. Used to generate scripts for just 1 database (if unique FK constraint names
		/// are used). The DDL SQL code gen task uses this
		/// </summary>
		/// <value>For specific database.</value>
		public string ForSpecificDatabase { get; set; }


		/// <summary>
		/// Gets or sets the catalogs to process. Specific to DDL SQL generation
		/// </summary>
		/// <value>The catalogs to process.</value>
		public List<DBCatalog> CatalogsToProcess { get; set; }
	}
}

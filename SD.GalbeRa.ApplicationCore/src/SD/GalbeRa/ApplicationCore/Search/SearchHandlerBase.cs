using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Schema;
using Microsoft.CSharp;
using System.IO;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using System.Reflection.Emit;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Search
{
	/// <summary>
	/// Abstract base class for the logic dealing with the code for the query text when compiling / running and the headers/footers.
	/// </summary>
	public abstract class SearchHandlerBase
	{
		#region Abstract methods
		/// <summary>
		/// Produces the header code of the query, which is the first piece of code preceding the user query text which is needed to produce a valid search handler class
		/// </summary>
		/// <param name="namespaces">The namespaces which are in use by the generated code</param>
		/// <param name="elementType">The type of element being searched.</param>
		/// <param name="containingProject">The project to grab the driver ids from.</param>
		/// <returns></returns>
		public abstract string ProduceHeaderCode(HashSet<string> namespaces, SearchableElementType elementType, Project containingProject);
		
		
		/// <summary>
		/// Produces the footer code of the query, which is the piece of code following the user query text which is needed to produce a valid search handler class
		/// </summary>
		/// <returns></returns>
		public abstract string ProduceFooterCode();

		/// <summary>
		/// Creates a new compiler for the current language, using the options passed in
		/// </summary>
		/// <param name="providerOptions">The options.</param>
		/// <returns></returns>
		protected abstract CodeDomProvider CreateCompiler(Dictionary<string, string> providerOptions);
		

		/// <summary>
		/// Gets the name of the return type for the search method given the element type name passed in.
		/// </summary>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <param name="elementType">Type of the element.</param>
		/// <returns></returns>
		protected abstract string GetSearchMethodReturnTypeName(string elementTypeName, SearchableElementType elementType);
		#endregion

		#region GetInitialCodeSnippet methods
		/// <summary>
		/// gets the initial code snippet for the Catalog element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Catalog();

		/// <summary>
		/// gets the initial code snippet for the Enumerable element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Enumerable();

		/// <summary>
		/// gets the initial code snippet for the Entity element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Entity();
				
		/// <summary>
		/// gets the initial code snippet for the ValueType element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_ValueType();

		/// <summary>
		/// gets the initial code snippet for the TypedList element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TypedList();

		/// <summary>
		/// gets the initial code snippet for the TypedView element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TypedView();

		/// <summary>
		/// gets the initial code snippet for the StoredProcedureCall element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_StoredProcedureCall();

		/// <summary>
		/// gets the initial code snippet for the NormalField element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_NormalField();

		/// <summary>
		/// gets the initial code snippet for the StoredProcedureCallParameter element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_StoredProcedureCallParameter();

		/// <summary>
		/// gets the initial code snippet for the ForeignKeyField element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_ForeignKeyField();

		/// <summary>
		/// gets the initial code snippet for the FieldMappedOntoRelatedField element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_FieldMappedOntoRelatedField();

		/// <summary>
		/// gets the initial code snippet for the Navigator element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Navigator();
	
		/// <summary>
		/// gets the initial code snippet for the Relationship element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Relationship();

		/// <summary>
		/// gets the initial code snippet for the TypedListField element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TypedListField();

		/// <summary>
		/// gets the initial code snippet for the Schema element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Schema();

		/// <summary>
		/// gets the initial code snippet for the Table element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Table();

		/// <summary>
		/// gets the initial code snippet for the View element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_View();

		/// <summary>
		/// gets the initial code snippet for the StoredProcedure element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_StoredProcedure();

		/// <summary>
		/// gets the initial code snippet for the TableField element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TableField();

		/// <summary>
		/// gets the initial code snippet for the ViewField element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_ViewField();

		/// <summary>
		/// gets the initial code snippet for the StoredProcedureParameter element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_StoredProcedureParameter();

		/// <summary>
		/// gets the initial code snippet for the ForeignKeyConstraint element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_ForeignKeyConstraint();

		/// <summary>
		/// gets the initial code snippet for the UniqueConstraint element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_UniqueConstraint();

		/// <summary>
		/// gets the initial code snippet for the Sequence element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Sequence();

		/// <summary>
		/// gets the initial code snippet for the Resultset element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Resultset();

		/// <summary>
		/// gets the initial code snippet for the Scalar element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_Scalar();

		/// <summary>
		/// gets the initial code snippet for the TableValuedFunction element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TableValuedFunction();

		/// <summary>
		/// gets the initial code snippet for the TableValuedFunctionParameter element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TableValuedFunctionParameter();
		
		/// <summary>
		/// gets the initial code snippet for the TableValuedFunctionCall element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TableValuedFunctionCall();

		/// <summary>
		/// gets the initial code snippet for the TableValuedFunctionCallParameter element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_TableValuedFunctionCallParameter();

		#region DO mode specific elements
		/// <summary>
		/// gets the initial code snippet for the DerivedModel element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_DerivedModel();

		/// <summary>
		/// gets the initial code snippet for the RootDerivedElement element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_RootDocument();

		/// <summary>
		/// gets the initial code snippet for the EmbeddedDerivedElement element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_EmbeddedDocument();

		/// <summary>
		/// gets the initial code snippet for the DocumentField element type
		/// </summary>
		/// <returns></returns>
		protected abstract string GetInitialCodeSnippet_DocumentField();
		#endregion
		#endregion

		#region Class methods
		/// <summary>
		/// Creates the right QueryHandler instance for the query language passed in
		/// </summary>
		/// <param name="languageType">The language type to create the right QueryHandler for.</param>
		/// <returns></returns>
		public static SearchHandlerBase Create(SearchQueryLanguageType languageType)
		{
			// Any language other than C# and VB.NET yields null, so callers have to check the
			// result before using it.
			switch(languageType)
			{
				case SearchQueryLanguageType.CSharp:
					return new SearchHandlerCSharp();
				case SearchQueryLanguageType.VBNet:
					return new SearchHandlerVBNet();
			}
			return null;
		}
		
		
		/// <summary>
		/// Gets the initial code snippet for search query of the element type passed in.
		/// </summary>
		/// <param name="elementType">Type of the element.</param>
		/// <returns></returns>
		public string GetInitialCodeSnippetForSearchableElement(SearchableElementType elementType)
		{
			string toReturn;
			// None and any value without a case yield an empty string.
			switch(elementType)
			{
				case SearchableElementType.None:
					toReturn = string.Empty;
					break;
				case SearchableElementType.Catalog:
					toReturn = this.GetInitialCodeSnippet_Catalog();
					break;
				case SearchableElementType.Enumerable:
					toReturn = this.GetInitialCodeSnippet_Enumerable();
					break;
				case SearchableElementType.Entity:
					toReturn = this.GetInitialCodeSnippet_Entity();
					break;
				case SearchableElementType.FieldMappedOntoRelatedField:
					toReturn = this.GetInitialCodeSnippet_FieldMappedOntoRelatedField();
					break;
				case SearchableElementType.ForeignKeyConstraint:
					toReturn = this.GetInitialCodeSnippet_ForeignKeyConstraint();
					break;
				case SearchableElementType.Navigator:
					toReturn = this.GetInitialCodeSnippet_Navigator();
					break;
				case SearchableElementType.NormalField:
					toReturn = this.GetInitialCodeSnippet_NormalField();
					break;
				case SearchableElementType.Scalar:
					toReturn = this.GetInitialCodeSnippet_Scalar();
					break;
				case SearchableElementType.Relationship:
					toReturn = this.GetInitialCodeSnippet_Relationship();
					break;
				case SearchableElementType.Resultset:
					toReturn = this.GetInitialCodeSnippet_Resultset();
					break;
				case SearchableElementType.Schema:
					toReturn = this.GetInitialCodeSnippet_Schema();
					break;
				case SearchableElementType.Sequence:
					toReturn = this.GetInitialCodeSnippet_Sequence();
					break;
				case SearchableElementType.StoredProcedure:
					toReturn = this.GetInitialCodeSnippet_StoredProcedure();
					break;
				case SearchableElementType.StoredProcedureCall:
					toReturn = this.GetInitialCodeSnippet_StoredProcedureCall();
					break;
				case SearchableElementType.StoredProcedureCallParameter:
					toReturn = this.GetInitialCodeSnippet_StoredProcedureCallParameter();
					break;
				case SearchableElementType.StoredProcedureParameter:
					toReturn = this.GetInitialCodeSnippet_StoredProcedureParameter();
					break;
				case SearchableElementType.TableValuedFunction:
					toReturn = this.GetInitialCodeSnippet_TableValuedFunction();
					break;
				case SearchableElementType.TableValuedFunctionParameter:
					toReturn = this.GetInitialCodeSnippet_TableValuedFunctionParameter();
					break;
				case SearchableElementType.TableValuedFunctionCall:
					toReturn = this.GetInitialCodeSnippet_TableValuedFunctionCall();
					break;
				case SearchableElementType.TableValuedFunctionCallParameter:
					toReturn = this.GetInitialCodeSnippet_TableValuedFunctionCallParameter();
					break;
				case SearchableElementType.Table:
					toReturn = this.GetInitialCodeSnippet_Table();
					break;
				case SearchableElementType.TableField:
					toReturn = this.GetInitialCodeSnippet_TableField();
					break;
				case SearchableElementType.TypedList:
					toReturn = this.GetInitialCodeSnippet_TypedList();
					break;
				case SearchableElementType.TypedListField:
					toReturn = this.GetInitialCodeSnippet_TypedListField();
					break;
				case SearchableElementType.TypedView:
					toReturn = this.GetInitialCodeSnippet_TypedView();
					break;
				case SearchableElementType.UniqueConstraint:
					toReturn = this.GetInitialCodeSnippet_UniqueConstraint();
					break;
				case SearchableElementType.ValueType:
					toReturn = this.GetInitialCodeSnippet_ValueType();
					break;
				case SearchableElementType.View:
					toReturn = this.GetInitialCodeSnippet_View();
					break;
				case SearchableElementType.ViewField:
					toReturn = this.GetInitialCodeSnippet_ViewField();
					break;
				case SearchableElementType.DerivedModel:
					toReturn = this.GetInitialCodeSnippet_DerivedModel();
					break;
				case SearchableElementType.RootDerivedElement:
					toReturn = this.GetInitialCodeSnippet_RootDocument();
					break;
				case SearchableElementType.EmbeddedDerivedElement:
					toReturn = this.GetInitialCodeSnippet_EmbeddedDocument();
					break;
				case SearchableElementType.DerivedElementField:
					toReturn = this.GetInitialCodeSnippet_DocumentField();
					break;
				default:
					toReturn = string.Empty;
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the name of the type for the searchable element type passed in.
		/// </summary>
		/// <param name="elementType">Type of the element.</param>
		/// <returns></returns>
		public static string GetTypeNameForSearchableElement(SearchableElementType elementType)
		{
			string toReturn;
			// Names are unqualified, so the namespaces given to ProduceHeaderCode must include the
			// ones that declare these types. None, Enumerable and Scalar map to Object.
			// TableValuedFunctionParameter shares DBStoredProcedureParameter with stored procedure
			// parameters. Unlisted values give an empty string.
			switch(elementType)
			{
				case SearchableElementType.None:
					toReturn = "Object";
					break;
				case SearchableElementType.Catalog:
					toReturn = "DBCatalog";
					break;
				case SearchableElementType.Enumerable:
					toReturn = "Object";
					break;
				case SearchableElementType.Entity:
					toReturn = "EntityDefinition";
					break;
				case SearchableElementType.FieldMappedOntoRelatedField:
					toReturn = "FieldMappedOntoRelatedField";
					break;
				case SearchableElementType.ForeignKeyConstraint:
					toReturn = "DBForeignKeyConstraint";
					break;
				case SearchableElementType.Navigator:
					toReturn = "Navigator";
					break;
				case SearchableElementType.NormalField:
					toReturn = "FieldElement";
					break;
				case SearchableElementType.Scalar:
					toReturn = "Object";
					break;
				case SearchableElementType.Relationship:
					toReturn = "RelationshipEdge";
					break;
				case SearchableElementType.Resultset:
					toReturn = "DBStoredProcedureResultset";
					break;
				case SearchableElementType.Schema:
					toReturn = "DBSchema";
					break;
				case SearchableElementType.Sequence:
					toReturn = "DBSequence";
					break;
				case SearchableElementType.StoredProcedure:
					toReturn = "DBStoredProcedure";
					break;
				case SearchableElementType.StoredProcedureCall:
					toReturn = "SPCallDefinition";
					break;
				case SearchableElementType.StoredProcedureCallParameter:
					toReturn = "SPCallParameterDefinition";
					break;
				case SearchableElementType.StoredProcedureParameter:
					toReturn = "DBStoredProcedureParameter";
					break;
				case SearchableElementType.TableValuedFunction:
					toReturn = "DBTableValuedFunction";
					break;
				case SearchableElementType.TableValuedFunctionParameter:
					toReturn = "DBStoredProcedureParameter";
					break;
				case SearchableElementType.TableValuedFunctionCall:
					toReturn = "TvfCallDefinition";
					break;
				case SearchableElementType.TableValuedFunctionCallParameter:
					toReturn = "TvfCallParameterDefinition";
					break;
				case SearchableElementType.Table:
					toReturn = "DBTable";
					break;
				case SearchableElementType.TableField:
					toReturn = "DBTableField";
					break;
				case SearchableElementType.TypedList:
					toReturn = "TypedListDefinition";
					break;
				case SearchableElementType.TypedListField:
					toReturn = "TypedListFieldDefinition";
					break;
				case SearchableElementType.TypedView:
					toReturn = "TypedViewDefinition";
					break;
				case SearchableElementType.UniqueConstraint:
					toReturn = "DBUniqueConstraint";
					break;
				case SearchableElementType.ValueType:
					toReturn = "ValueTypeDefinition";
					break;
				case SearchableElementType.View:
					toReturn = "DBView";
					break;
				case SearchableElementType.ViewField:
					toReturn = "DBViewField";
					break;
				case SearchableElementType.DerivedModel:
					toReturn = "DerivedModelDefinition";
					break;
				case SearchableElementType.DerivedElementField:
					toReturn = "DocumentFieldDefinition";
					break;
				case SearchableElementType.EmbeddedDerivedElement:
					toReturn = "EmbeddedDocumentDefinition";
					break;
				case SearchableElementType.RootDerivedElement:
					toReturn = "RootDocumentDefinition";
					break;
				default:
					toReturn = string.Empty;
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Compiles the query text passed in and returns the compiler results
		/// </summary>
		/// <param name="queryText">The query text.</param>
		/// <param name="assembliesToReference">The assemblies to reference.</param>
		/// <returns></returns>
		public CompilerResults CompileQuery(string queryText, IEnumerable<string> assembliesToReference)
		{
			// The major version of the assembly defining string identifies the hosting runtime. On
			// .NET Framework 4.x it is 4, so the v4.0 compiler is requested; a CLR 2 host reports
			// 2 and gets v3.5. Every value above 2 is treated as v4.0.
			var versionNumber = typeof(string).Assembly.GetName().Version.Major;
			var providerOptions = new Dictionary<string, string> {{ "CompilerVersion", (versionNumber > 2) ? "v4.0" : "v3.5" }};
			var compiler = CreateCompiler(providerOptions);

			// verify the path to the output file exists. If not, create it.
			string tempPath = Path.GetTempPath();			
			// Path.GetTempPath only returns a path and does not make sure the folder exists, so
			// the folder is created before the compiler writes into it.
			if(!Directory.Exists(tempPath))
			{
				Directory.CreateDirectory(tempPath);
			}

			CompilerParameters compilerParams = new CompilerParameters();
			// The assembly is written to disk rather than kept only in memory. Because debug
			// information is included, a pdb file is written beside it in the temp folder.
			compilerParams.GenerateInMemory = false;
			compilerParams.IncludeDebugInformation = true;
			// A new GUID in "N" format (32 hex digits, no hyphens) gives every compile its own
			// file name. A loaded assembly keeps its file locked for the life of the process, so
			// reusing one name would make the next compile fail to write its output.
			compilerParams.OutputAssembly = Path.Combine(tempPath, "LptTA{0}.dll".AsFormatted(Guid.NewGuid().ToString("N")));

			// Each location is added as given and in enumeration order; duplicates are not
			// filtered here.
			foreach(string assemblyLocation in assembliesToReference)
			{
				compilerParams.ReferencedAssemblies.Add(assemblyLocation);
			}
			// /t:library produces a DLL, so the generated code needs no entry point. The subclass
			// options are appended with no separator, so any non-empty override has to start with
			// a space.
			compilerParams.CompilerOptions = "/t:library" + GetAdditionalCompilerOptions();
			
			// Invoke compilation. 
			return compiler.CompileAssemblyFromSource(compilerParams, queryText);
		}
		

		/// <summary>
		/// Runs the query from the result of a compileQuery operation. 
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="compiledAssembly">The compiled assembly.</param>
		/// <returns></returns>
		public object RunQuery(Project containingProject, Assembly compiledAssembly)
		{
			// A missing project or assembly means there is nothing to run. Null is returned here,
			// as in every other lookup failure below, and it looks the same to the caller as a
			// Search that returned null.
			if(compiledAssembly == null || containingProject == null)
			{
				return null;
			}
			
			// The name must match the class emitted by ProduceHeaderCode, which is declared
			// outside any namespace. Passing false makes a missing type return null rather than
			// throw.
			var runnerType = compiledAssembly.GetType("QueryRunner", false);
			if(runnerType == null)
			{
				return null;
			}
			// Activator.CreateInstance needs a public parameterless constructor. The generated
			// class declares no constructor, so the compiler-supplied default is used.
			var runnerInstance = Activator.CreateInstance(runnerType);
			if(runnerInstance == null)
			{
				return null;
			}
			// Lookup is by name only, so Search must be the single public method of that name; a
			// second public overload would make GetMethod throw AmbiguousMatchException.
			var runMethod = runnerType.GetMethod("Search");
			if(runMethod == null)
			{
				return null;
			}
			// The project is passed as the only argument, matching the header's Search(Project p).
			// Exceptions thrown by the user's query arrive wrapped in a TargetInvocationException.
			return runMethod.Invoke(runnerInstance, new object[] { containingProject });
		}


		/// <summary>
		/// Gets the driver id names and values for the query header.
		/// </summary>
		/// <param name="containingProject">The project to retrieve the driver ids from.</param>
		/// <returns>dictionary with as key the name of the driverID which should be used in the query and as value a driver id as a string</returns>
		protected static Dictionary<string, string> GetDriverIdNamesWithDriverIds(Project containingProject)
		{
			Dictionary<string, string> toReturn = new Dictionary<string, string>();
			// Only drivers whose databases have metadata in the project are listed, so the
			// generated constants cover exactly those drivers.
			foreach(string guidString in containingProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject())
			{
				// Driver IDs with no cached configuration are skipped and get no constant.
				DatabaseDriverConfiguration driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(guidString);
				if(driverConfig != null)
				{
					// The key becomes a constant name in the generated class: the driver's short
					// name, run through MakeCLSCompliantName, plus "DriverID". The example
					// snippets refer to one such constant as SqlServerSqlClientDriverID.
					string idAsString = string.Format("{0}DriverID", CoreUtils.MakeCLSCompliantName(driverConfig.ShortName, true, true, true));
					// The indexer is used rather than Add, so two drivers that yield the same name
					// do not throw; the one enumerated last keeps the constant.
					toReturn[idAsString] = guidString;
				}
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Gets the additional compiler options setting, if any are needed.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetAdditionalCompilerOptions()
		{
			// Empty by default, which leaves the compiler options as just "/t:library".
			return string.Empty;
		}
		#endregion
	}
}

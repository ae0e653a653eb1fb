using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic;
using SD.GalbeRa.ApplicationCore.ProjectClasses;


namespace SD.GalbeRa.ApplicationCore.Search
{
	/// <summary>
	/// Search handler implementation for VB.NET to allow searches in the project using a piece of code added by the user via the UI
	/// </summary>
	public class SearchHandlerVBNet : SearchHandlerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SearchHandlerVBNet"/> class.
		/// </summary>
		public SearchHandlerVBNet()
		{
		}


		/// <summary>
		/// Produces the header code, which is part of the generated class surrounding the search user code to provide Linq result
		/// integration etc. VB.NET specific
		/// </summary>
		/// <param name="namespaces">The namespaces to insert in the header code</param>
		/// <param name="elementType">The type of elements the search will return</param>
		/// <param name="containingProject">The containing project, which is the project to search in. Used to retrieve the
		/// driver id constants to incoirporate in code</param>
		/// <returns>
		/// the header code for the generated class
		/// </returns>
		public override string ProduceHeaderCode(HashSet<string> namespaces, SearchableElementType elementType, Project containingProject)
		{
			// The output ends right after the Search signature, open; user code is placed after it
			// and ProduceFooterCode closes the function and class.
			var toReturn = new StringBuilder();
			// VB has no semicolons, so each Imports statement and member must sit on its own line;
			// every line here ends in a newline.
			toReturn.Append("#Region \"Imports statements\"\n");
			foreach(var namespaceToAdd in namespaces)
			{
				toReturn.AppendFormat("Imports {0}\n", namespaceToAdd);
			}
			toReturn.Append("#End Region\n");
			toReturn.Append("\n");
			// class and constants
			toReturn.Append("Public Class QueryRunner \n"); //space is correct
			// Each driver id becomes a private string constant, so user code and the example
			// snippets can name a driver, for example SqlServerSqlClientDriverID, without quoting
			// its id.
			foreach(var valuePair in GetDriverIdNamesWithDriverIds(containingProject))
			{
				// Example: a pair (SqlServerSqlClientDriverID, X) gives the line Private Const
				// SqlServerSqlClientDriverID As String ="X". The value is placed between quotes
				// as-is, so a value holding a double quote would break the generated code.
				toReturn.AppendFormat("\tPrivate Const {0} As String =\"{1}\"\n", valuePair.Key, valuePair.Value);
			}
			toReturn.Append("\n");
			// method signature
			toReturn.Append("\t''' <summary>The method which will perform the search</summary>\n");
			toReturn.Append("\t''' <param name=\"p\">The project object to search</param>\n");
			var elementTypeName = GetTypeNameForSearchableElement(elementType);
			var returnTypeName = GetSearchMethodReturnTypeName(elementTypeName, elementType);
			// No newline is added here, so the user code block starts on the line after the
			// signature only if the caller supplies the line break.
			toReturn.AppendFormat("\tPublic Function Search(p As Project) As {0}", returnTypeName); //rest added later
			return toReturn.ToString();
		}


		/// <summary>
		/// Gets the name of the search method return type. Specialized by framework subclasses to provide .Net language specific names
		/// </summary>
		/// <param name="elementTypeName">The name of the element type which is the result (inner) type of the collection.</param>
		/// <param name="elementType">The type of the element.</param>
		/// <returns></returns>
		protected override string GetSearchMethodReturnTypeName(string elementTypeName, SearchableElementType elementType)
		{
			// Enumerable gets the non-generic IEnumerable so any sequence can be returned. Scalar
			// and None get Object. All other kinds get a typed sequence, for example
			// IEnumerable(Of EntityDefinition) if the element type name is EntityDefinition.
			switch(elementType)
			{
				case SearchableElementType.Enumerable:
					return "IEnumerable";
				case SearchableElementType.None:
				case SearchableElementType.Scalar:
					return "Object";
				default:
					return string.Format("IEnumerable(Of {0})", elementTypeName);
			}
		}


		/// <summary>
		/// Produces the footer code, which is part of the generated class surrounding the search user code to provide Linq result
		/// integration etc. VB.NET specific
		/// </summary>
		/// <returns>
		/// the footer code for the generated class
		/// </returns>
		public override string ProduceFooterCode()
		{
			// Closes the Search function and the QueryRunner class opened in ProduceHeaderCode;
			// the two must stay in step.
			return "\tEnd Function\nEnd Class";
		}

		
		/// <summary>
		/// Gets the initial code snippet for enumerable.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Enumerable()
		{
			// Enumerable and Scalar have no example, so the editor starts empty for them.
			return string.Empty;
		}


		/// <summary>
		/// Gets the initial code snippet for catalog.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Catalog()
		{
			// Snippets that start with "' Example:" are fully commented out, so the initial code
			// compiles without a Return. Snippets that begin with Return are live code that runs
			// as given.
			return "' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Return metaData.PopulatedCatalogs.Where(Function(c) c.Schemas.Count>0)";
		}


		/// <summary>
		/// Gets the initial code snippet for entity.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Entity()
		{
			// Live code, not a comment: the entity search returns all entities as its initial
			// result.
			return "Return p.EntityModel.Vertices";
		}


		/// <summary>
		/// Gets the initial code snippet for valuetype.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ValueType()
		{
			return "Return p.ValueTypes";
		}


		/// <summary>
		/// Gets the initial code snippet for typedlist.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TypedList()
		{
			return "Return p.TypedLists";
		}


		/// <summary>
		/// Gets the initial code snippet for typedview.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TypedView()
		{
			return "Return p.TypedViews";
		}


		/// <summary>
		/// Gets the initial code snippet for storedprocedurecall.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedureCall()
		{
			return "Return p.SPCalls";
		}


		/// <summary>
		/// Gets the initial code snippet for NormalField.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_NormalField()
		{
			return "' Example:\r\n' Dim entity = p.EntityModel.Vertices.FirstOrDefault(Function(e) e.Name=\"Customer\")\r\n' Return p.GetAllFieldsForGroupableModelElement(entity)";
		}


		/// <summary>
		/// Gets the initial code snippet for StoredProcedureCallParameter.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedureCallParameter()
		{
			return "' Example (an spcall parameter is just a field, like a typed view field):\r\n' Dim spCall = p.SPCalls.FirstOrDefault(Function(spc) spc.Name=\"MyProc\")\r\n' Return p.GetAllFieldsForGroupableModelElement(spCall).Cast(Of SPCallParameterDefinition)";
		}


		/// <summary>
		/// Gets the initial code snippet for ForeignKeyField.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ForeignKeyField()
		{
			return "' Example:\r\n' Dim entity = p.EntityModel.Vertices.FirstOrDefault(Function(e) e.Name=\"Order\")\r\n' Return If(entity Is Nothing, Nothing, entity.ForeignKeyFields)";
		}
		

		/// <summary>
		/// Gets the initial code snippet for FieldMappedOntoRelatedField.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_FieldMappedOntoRelatedField()
		{
			return "' Example:\r\n' Dim entity = p.EntityModel.Vertices.FirstOrDefault(Function(e) e.Name=\"Customer\")\r\n' Return If(entity Is Nothing, Nothing, entity.FieldsMappedOntoRelatedFields)";
		}


		/// <summary>
		/// Gets the initial code snippet for Navigator.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Navigator()
		{
			return "' Example:\r\n' Dim entity = p.EntityModel.Vertices.FirstOrDefault(Function(e) e.Name=\"Customer\")\r\n' Dim relationships = p.GetAllRelationshipsForEntity(entity, True)\r\n' ' Return all start navigators for these relationships.\r\n' Return relationships.Select(Function(r) r.GetStartNavigatorAsObject())";
		}


		/// <summary>
		/// Gets the initial code snippet for Relationship.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Relationship()
		{
			// Unlike the other examples, this one ends without a Return line, so after
			// uncommenting it the user still has to add one.
			return "' Example:\r\n' Dim entity = p.EntityModel.Vertices.FirstOrDefault(Function(e) e.Name=\"Order\")\r\n' Dim relationships = p.GetAllRelationshipsForEntity(entity, False)";
		}

		
		/// <summary>
		/// Gets the initial code snippet for TypedListField.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TypedListField()
		{
			return "' Example:\r\n' Dim typedList = p.TypedLists.FirstOrDefault(Function(e) e.Name=\"Customer\")\r\n' Return If(typedList Is Nothing, Nothing, typedList.Fields)";
		}


		/// <summary>
		/// Gets the initial code snippet for Schema.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Schema()
		{
			return "' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' Return If(catalog Is Nothing, Nothing, catalog.Schemas.Where(Function(s) s.Tables.Count>0))";
		}


		/// <summary>
		/// Gets the initial code snippet for Table.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Table()
		{
			// The early Return Nothing for a missing catalog is needed because FindSchemaByName is
			// called on the catalog right after.
			return "' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Return If(schema Is Nothing, Nothing, schema.Tables.Where(Function(t) t.Fields.Count>0))";
		}


		/// <summary>
		/// Gets the initial code snippet for View.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_View()
		{
			return "' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Return If(schema Is Nothing, Nothing, schema.Views.Where(Function(v) v.Fields.Count>0))";
		}


		/// <summary>
		/// Gets the initial code snippet for StoredProcedure.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedure()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Return If(schema Is Nothing, Nothing, schema.StoredProcedures.Where(Function(sp) sp.Parameters.Count>0))";
		}


		/// <summary>
		/// Gets the initial code snippet for TableField.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableField()
		{
			// Only the catalog is null-checked; the schema is used right away, so a missing schema
			// fails at run time instead of returning Nothing.
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Dim table As DBTable = schema.FindTableByName(\"Customers\")\r\n' Return If(table Is Nothing, Nothing, table.Fields)";
		}

		
		/// <summary>
		/// Gets the initial code snippet for ViewField.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ViewField()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Dim view As DBView = schema.FindViewByName(\"Invoices\")\r\n' Return If(view Is Nothing, Nothing, view.Fields)";
		}


		/// <summary>
		/// Gets the initial code snippet for StoredProcedureParameter.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedureParameter()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Dim proc As DBStoredProcedure = schema.FindStoredProcedureByName(\"CustOrderHist\")\r\n' Return If(proc Is Nothing, Nothing, proc.Parameters)";
		}


		/// <summary>
		/// Gets the initial code snippet for ForeignKeyConstraint.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ForeignKeyConstraint()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Return From s In catalog.Schemas _\r\n'\t\tFrom t In s.Tables _\r\n'\t\tFrom fk In t.ForeignKeyConstraints _\r\n'\t\tSelect fk";
		}
		

		/// <summary>
		/// Gets the initial code snippet for UniqueConstraint.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_UniqueConstraint()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Return From s In catalog.Schemas _\r\n'\t\tFrom t In s.Tables _\r\n'\t\tFrom uc In t.UniqueConstraints _\r\n'\t\tSelect uc";
		}


		/// <summary>
		/// Gets the initial code snippet for Sequence.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Sequence()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Return From s In catalog.Schemas _\r\n'\t\tFrom seq In s.Sequences _\r\n'      Select seq";
		}


		/// <summary>
		/// Gets the initial code snippet for Resultset.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Resultset()
		{
			// This example uses lowercase return and ends with a semicolon, unlike the other VB
			// examples; it sits in comment lines and does not affect compilation.
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' return From s In catalog.Schemas _\r\n'\t\tFrom proc In s.StoredProcedures _\r\n'\t\tFrom rs In proc.Resultsets _\r\n'       Select rs;";
		}
	
	
		/// <summary>
		/// Gets the initial code snippet for TableValuedFunctionCall.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunctionCall()
		{
			return "Return p.TvfCalls";
		}


		/// <summary>
		/// Gets the initial code snippet for TableValuedFunction.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunction()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Return If(schema Is Nothing, Nothing, schema.TableValuedFunctions.Where(Function(tvf) tvf.Parameters.Count>0))";
		}


		/// <summary>
		/// Gets the initial code snippet for TableValuedFunctionCallParameter.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunctionCallParameter()
		{
			return
				"' Example (a tvfcall parameter is just a field, like a typed view field):\r\n' Dim tvfCall = p.TvfCalls.FirstOrDefault(Function(tvfc) tvfc.Name=\"MyFunc\")\r\n' Return p.GetAllFieldsForGroupableModelElement(tvfCall).Cast(Of TvfCallParameterDefinition)";
		}


		/// <summary>
		/// Gets the initial code snippet for TableValuedFunctionParameter.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunctionParameter()
		{
			return
				"' Example:\r\n' Dim metaData As DatabaseMetaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID)\r\n' Dim catalog As DBCatalog = metaData.FindCatalogByName(\"Northwind\")\r\n' If catalog Is Nothing Then\r\n'\tReturn Nothing\r\n' End If\r\n' Dim schema As DBSchema = catalog.FindSchemaByName(\"dbo\")\r\n' Dim tvf As DBTableValuedFunction = schema.FindTableValuedFunctionByName(\"MyFunc\")\r\n' Return If(tvf Is Nothing, Nothing, tvf.Parameters)";
		}


		/// <summary>
		/// Gets the initial code snippet for Scalar.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Scalar()
		{
			return string.Empty;
		}


		/// <summary>
		/// Gets the initial code snippet for DerivedModel.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_DerivedModel()
		{
			return "' Example:\r\n' Return p.DerivedModels";
		}


		/// <summary>
		/// Gets the initial code snippet for RootDocument.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_RootDocument()
		{
			return "' Example:\r\n' Return p.DerivedModels.SelectMany(Function(dm) dm)";
		}


		/// <summary>
		/// Gets the initial code snippet for EmbeddedDocument.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_EmbeddedDocument()
		{
			return "' Example:\r\n' Dim rootDerivedElements = p.DerivedModels.SelectMany(Function(dm) dm)\r\n' Return\tFrom r in rootDerivedElements _\r\n'\t\tFrom e in r.GetAllEmbeddedDocuments() _\r\n'\t\tSelect e";
		}


		/// <summary>
		/// Gets the initial code snippet for DocumentField.
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_DocumentField()
		{
			return "' Example:\r\n' Dim rootDerivedElements = p.DerivedModels.SelectMany(Function(dm) dm)\r\n' Return rootDerivedElements.SelectMany(Function(r) r.GetAllEmbeddedDocuments()).SelectMany(Function(e) e.Fields) _\r\n'\t   .Union(rootDerivedElements.SelectMany(Function(r) r.Fields))";
		}


		/// <summary>
		/// Creates the compiler used to compile the code handled by this search handler instance. VB.NET specific 
		/// </summary>
		/// <param name="providerOptions">The provider options as specified by UI context.</param>
		/// <returns>CodeDomProvider instance to use to do the compilation.</returns>
		protected override CodeDomProvider CreateCompiler(Dictionary<string, string> providerOptions)
		{
			// The provider options from the UI are passed straight to the VB provider.
			return new VBCodeProvider(providerOptions);
		}


		/// <summary>
		/// Gets the additional compiler options used during compilation. VB.NET specific
		/// </summary>
		/// <returns></returns>
		protected override string GetAdditionalCompilerOptions()
		{
			// The leading space lets this be appended directly to other compiler options. Option
			// Strict and Option Explicit make user code fail to compile on late binding, implicit
			// narrowing or undeclared variables, and Option Infer keeps Dim without As typed.
			return " /optionstrict /optioninfer /optionexplicit";
		}
	}
}

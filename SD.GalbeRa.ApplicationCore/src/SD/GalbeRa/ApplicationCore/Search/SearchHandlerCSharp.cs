using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using System.Resources;
using System.Text;
using System.Xml.Schema;
using Microsoft.CSharp;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using System.Reflection.Emit;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Search
{
	/// <summary>
	/// Handler class for C#
	/// </summary>
	public class SearchHandlerCSharp : SearchHandlerBase
	{
		#region Class Member Methods
		/// <summary>
		/// Produces the header code of the query, which is the first piece of code preceding the user query text which is needed to produce a valid search handler class
		/// </summary>
		/// <param name="namespaces">The namespaces which are in use by the generated code</param>
		/// <param name="elementType">The type of element being searched.</param>
		/// <param name="containingProject">The project to grab the driver ids from.</param>
		/// <returns></returns>
		public override string ProduceHeaderCode(HashSet<string> namespaces, SearchableElementType elementType, Project containingProject)
		{
			// The header runs from the using directives up to the opening brace of Search. The
			// user's text follows it, and ProduceFooterCode closes both the method and the class.
			// All line breaks are a plain \n.
			StringBuilder toReturn = new StringBuilder();

			// Using directives have to precede the class. Their order follows the HashSet's
			// enumeration, and the set cannot hold a namespace twice. The region lines are for
			// readability only.
			toReturn.Append("#region Using statements\n");
			foreach(string ns in namespaces)
			{
				toReturn.AppendFormat("using {0};\n", ns);
			}
			toReturn.Append("#endregion\n");
			toReturn.Append("\n");
			// Declared outside any namespace so that RunQuery can find it by the bare name
			// QueryRunner.
			toReturn.Append("public class QueryRunner {\n");
			Dictionary<string, string> driverIdConstNames = GetDriverIdNamesWithDriverIds(containingProject);
			// add the name constants for the driver ids
			foreach(var driverIdConstName in driverIdConstNames)
			{
				// One private constant is emitted per driver with metadata. For example, a driver
				// whose short name becomes SqlServerSqlClient yields SqlServerSqlClientDriverID,
				// with that driver's id string as the value. Queries can then use the constant
				// instead of the raw id.
				toReturn.AppendFormat("\tprivate const string {0}=\"{1}\";\n", driverIdConstName.Key, driverIdConstName.Value);
			}
			toReturn.Append("\n");
			toReturn.Append("\t/// <summary>The method which will perform the search</summary>\n");
			toReturn.Append("\t/// <param name=\"p\">The project object to search</param>\n");
			string typeName = GetTypeNameForSearchableElement(elementType);
			// The return type decides which return statements in the user's text will compile, so
			// it is derived from the element type chosen for the search.
			string returnTypeName = GetSearchMethodReturnTypeName(typeName, elementType);
			// The doubled brace is the AppendFormat escape and emits one '{'. The method body is
			// left open, and the string ends right after that brace with no newline.
			toReturn.AppendFormat("\tpublic {0} Search(Project p) {{", returnTypeName);
			return toReturn.ToString();
		}


		/// <summary>
		/// Gets the name of the return type for the search method given the element type name passed in.
		/// </summary>
		/// <param name="elementTypeName">Name of the element type.</param>
		/// <param name="elementType">Type of the element.</param>
		/// <returns></returns>
		protected override string GetSearchMethodReturnTypeName(string elementTypeName, SearchableElementType elementType)
		{
			string toReturn;
			switch(elementType)
			{
				// Enumerable uses the non-generic interface, so System.Collections must be among
				// the namespaces; the generic default needs System.Collections.Generic. None and
				// Scalar return Object, so the user can return any single value.
				case SearchableElementType.Enumerable:
					toReturn = "IEnumerable";
					break;
				case SearchableElementType.None:
				case SearchableElementType.Scalar:
					toReturn = "Object";
					break;
				default:
					// Example: elementTypeName "EntityDefinition" gives
					// "IEnumerable<EntityDefinition>".
					toReturn = string.Format("IEnumerable<{0}>", elementTypeName);
					break;
			}
			return toReturn;
		}
	
	
		/// <summary>
		/// Produces the footer code of the query, which is the piece of code following the user query text which is needed to produce a valid search handler class
		/// </summary>
		/// <returns></returns>
		public override string ProduceFooterCode()
		{
			// Closes the Search method and then QueryRunner, the two braces the header leaves
			// open.
			return "\t}\n}";
		}
	
	
		/// <summary>
		/// Creates a compiler for the language
		/// </summary>
		/// <param name="options"></param>
		/// <returns></returns>
		protected override CodeDomProvider CreateCompiler(Dictionary<string, string> options)
		{
			// The cast selects the CSharpCodeProvider constructor that takes provider options, so
			// the CompilerVersion entry reaches the provider.
			return new CSharpCodeProvider((IDictionary<string, string>)options);
		}
		#endregion

		#region GetInitialCodeSnippet methods
		/// <summary>
		/// gets the initial code snippet for the Enumerable element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Enumerable()
		{
			// Empty, so the user writes the whole body, and it must return a non-generic
			// IEnumerable.
			return string.Empty;
		}
		
		
		/// <summary>
		/// gets the initial code snippet for the Catalog element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Catalog()
		{
			// The snippet is only comments, so the method body has no return statement and will
			// not compile until the user writes one. The example relies on a
			// SqlServerSqlClientDriverID constant, which the header emits only when the project
			// holds metadata for that driver.
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// return metaData.PopulatedCatalogs.Where(c=>c.Schemas.Count>0);";
		}

		/// <summary>
		/// gets the initial code snippet for the Entity element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Entity()
		{
			// This is an actual return statement rather than a commented example. The returned
			// sequence must fit IEnumerable<EntityDefinition>.
			return "return p.EntityModel.Vertices;";
		}

		/// <summary>
		/// gets the initial code snippet for the ValueType element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ValueType()
		{
			return "return p.ValueTypes;";
		}
	
		/// <summary>
		/// gets the initial code snippet for the TypedList element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TypedList()
		{
			return "return p.TypedLists;";
		}
	
		/// <summary>
		/// gets the initial code snippet for the TypedView element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TypedView()
		{
			return "return p.TypedViews;";
		}
	
		/// <summary>
		/// gets the initial code snippet for the StoredProcedureCall element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedureCall()
		{
			// Like the other one-line snippets, this is a ready return statement, so the query can
			// run without edits.
			return "return p.SPCalls;";
		}
	
		/// <summary>
		/// gets the initial code snippet for the NormalField element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_NormalField()
		{
			// Doubled quotes are the verbatim-string escape and become single quote characters in
			// the inserted text.
			return @"// Example:
// var entity = p.EntityModel.Vertices.FirstOrDefault(e=>e.Name==""Customer"");
// return p.GetAllFieldsForGroupableModelElement(entity);";
		}
	
		/// <summary>
		/// gets the initial code snippet for the StoredProcedureCallParameter element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedureCallParameter()
		{
			// Cast turns the field sequence into IEnumerable<SPCallParameterDefinition>, the
			// return type for this element kind. An element of any other type throws
			// InvalidCastException when the result is enumerated.
			return @"// Example (an spcall parameter is just a field, like a typed view field):
// var spCall = p.SPCalls.FirstOrDefault(spc=>spc.Name==""MyProc"");
// return p.GetAllFieldsForGroupableModelElement(spCall).Cast<SPCallParameterDefinition>();";
		}
	
		/// <summary>
		/// gets the initial code snippet for the ForeignKeyField element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ForeignKeyField()
		{
			// Returns null when no Order entity exists, and RunQuery hands that null back
			// unchanged.
			return @"// Example:
// var entity = p.EntityModel.Vertices.FirstOrDefault(e=>e.Name==""Order"");
// return entity==null ? null : entity.ForeignKeyFields;";
		}
	
		/// <summary>
		/// gets the initial code snippet for the FieldMappedOntoRelatedField element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_FieldMappedOntoRelatedField()
		{
			return @"// Example:
// var entity = p.EntityModel.Vertices.FirstOrDefault(e=>e.Name==""Customer"");
// return entity==null ? null : entity.FieldsMappedOntoRelatedFields;";
		}
	
		/// <summary>
		/// gets the initial code snippet for the Navigator element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Navigator()
		{
			return @"// Example:
// var entity = p.EntityModel.Vertices.FirstOrDefault(e=>e.Name==""Customer"");
// var relationships = p.GetAllRelationshipsForEntity(entity, true);
// // return all start navigators for these relationships.
// return relationships.Select(r=>r.GetStartNavigatorAsObject());";
		}
	
		
		/// <summary>
		/// gets the initial code snippet for the Relationship element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Relationship()
		{
			return @"// Example:
// var entity = p.EntityModel.Vertices.FirstOrDefault(e=>e.Name==""Order"");
// var relationships = p.GetAllRelationshipsForEntity(entity, false);";
		}
	
		/// <summary>
		/// gets the initial code snippet for the TypedListField element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TypedListField()
		{
			return @"// Example:
// var typedList = p.TypedLists.FirstOrDefault(e=>e.Name==""Customer"");
// return typedList==null ? null : typedList.Fields;";
		}
	
		/// <summary>
		/// gets the initial code snippet for the Schema element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Schema()
		{
			// Where keeps only schemas that contain tables, and the catalog is checked for null
			// before its schemas are read.
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// return catalog==null ? null : catalog.Schemas.Where(s=>s.Tables.Count>0);";
		}
	
		/// <summary>
		/// gets the initial code snippet for the Table element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Table()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// return schema==null ? null : schema.Tables.Where(t=>t.Fields.Count>0);";
		}
	
		/// <summary>
		/// gets the initial code snippet for the View element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_View()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// return schema==null ? null : schema.Views.Where(t=>t.Fields.Count>0);";
		}

		
		/// <summary>
		/// gets the initial code snippet for the StoredProcedure element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedure()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// return schema==null ? null : schema.StoredProcedures.Where(sp=>sp.Parameters.Count>0);";
		}

		
		/// <summary>
		/// gets the initial code snippet for the TableField element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableField()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// var table = schema.FindTableByName(""Customers"");
// return table==null ? null : table.Fields;";
		}
		
		/// <summary>
		/// gets the initial code snippet for the ViewField element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ViewField()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// var view = schema.FindViewByName(""Invoices"");
// return view==null ? null : view.Fields;";
		}
	

		/// <summary>
		/// gets the initial code snippet for the StoredProcedureParameter element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_StoredProcedureParameter()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// var proc = schema.FindStoredProcedureByName(""CustOrderHist"");
// return proc==null ? null : proc.Parameters;";
		}


		/// <summary>
		/// gets the initial code snippet for the ForeignKeyConstraint element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_ForeignKeyConstraint()
		{
			// The query syntax flattens schemas, their tables and each table's foreign key
			// constraints into one sequence of constraints.
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// return from s in catalog.Schemas
//		from t in s.Tables
//		from fk in t.ForeignKeyConstraints
//		select fk;";
		}


		/// <summary>
		/// gets the initial code snippet for the UniqueConstraint element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_UniqueConstraint()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// return from s in catalog.Schemas
//          from t in s.Tables
//			from uc in t.UniqueConstraints
//			select uc;";
		}
		
		
		/// <summary>
		/// gets the initial code snippet for the Sequence element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Sequence()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// return from s in catalog.Schemas
//			from seq in s.Sequences
//          select seq;";
		}
	
		
		/// <summary>
		/// gets the initial code snippet for the Resultset element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Resultset()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// return from s in catalog.Schemas
//			from proc in s.StoredProcedures
//			from rs in proc.Resultsets
//          select rs;";
		}
	

		/// <summary>
		/// gets the initial code snippet for the TableValuedFunctionCall element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunctionCall()
		{
			return "return p.TvfCalls;";
		}
		

		/// <summary>
		/// gets the initial code snippet for the TableValuedFunctionCallParameter element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunctionCallParameter()
		{
			// Same shape as the stored procedure call parameter example, cast to
			// TvfCallParameterDefinition instead.
			return @"// Example (a tvfcall parameter is just a field, like a typed view field):
// var tvfCall = p.TvfCalls.FirstOrDefault(tvfc=>tvfc.Name==""MyFunc"");
// return p.GetAllFieldsForGroupableModelElement(tvfCall).Cast<TvfCallParameterDefinition>();";
		}


		/// <summary>
		/// gets the initial code snippet for the TableValuedFunction element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunction()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// return schema==null ? null : schema.TableValuedFunctions.Where(tvf=>tvf.Parameters.Count>0);";
		}

		
		/// <summary>
		/// gets the initial code snippet for the TableValuedFunctionParameter element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_TableValuedFunctionParameter()
		{
			return @"// Example:
// var metaData = p.MetaData.GetMetaDataForDriverID(SqlServerSqlClientDriverID);
// var catalog = metaData.FindCatalogByName(""Northwind"");
// if(catalog==null)
// {
//		return null;
// }
// var schema = catalog.FindSchemaByName(""dbo"");
// var tvf = schema.FindTableValuedFunctionByName(""MyFunc"");
// return tvf==null ? null : tvf.Parameters;";
		}


		/// <summary>
		/// gets the initial code snippet for the Scalar element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_Scalar()
		{
			// for scalars, there is nothing we can do as it's not a group
			return string.Empty;
		}


		#region DO mode specific elements
		/// <summary>
		/// gets the initial code snippet for the DerivedModel element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_DerivedModel()
		{
			// Commented out, so the user has to remove the comment markers before Search has a
			// return statement.
			return @"// Example:
// return p.DerivedModels;";
		}
		
		
		/// <summary>
		/// gets the initial code snippet for the RootDerivedElement element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_RootDocument()
		{
			// SelectMany flattens the elements enumerated from every derived model into a single
			// sequence.
			return @"// Example:
// return p.DerivedModels.SelectMany(dm=>dm);";
		}
		
		
		/// <summary>
		/// gets the initial code snippet for the EmbeddedDerivedElement element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_EmbeddedDocument()
		{
			return @"// Example:
// var rootDerivedElements = p.DerivedModels.SelectMany(dm=>dm);
// return	from r in rootDerivedElements
//		from e in r.GetAllEmbeddedDocuments()
//		select e;";
		}
		
		
		/// <summary>
		/// gets the initial code snippet for the DocumentField element type
		/// </summary>
		/// <returns></returns>
		protected override string GetInitialCodeSnippet_DocumentField()
		{
			// Union merges the embedded-document fields with the root fields and also drops
			// duplicates, using the elements' own equality.
			return @"// Example:
// var rootDerivedElements = p.DerivedModels.SelectMany(dm=>dm);
// return rootDerivedElements.SelectMany(r=>r.GetAllEmbeddedDocuments()).SelectMany(e=>e.Fields)
//	   .Union(rootDerivedElements.SelectMany(r=>r.Fields));";
		}
		
		#endregion
		#endregion
	}
}

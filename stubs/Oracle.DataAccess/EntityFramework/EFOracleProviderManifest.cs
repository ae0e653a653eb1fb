// Stand-in for the Entity Framework 6 provider manifest of the Oracle Data Provider for .NET: the Oracle store types a storage model (SSDL)
// can use, which are the column types the Oracle driver (018) knows, with their facets and the conceptual (EDM) type each maps onto.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Oracle.DataAccess.EntityFramework
{
	/// <summary>
	/// The provider manifest of the Oracle store types.
	/// </summary>
	internal sealed class EFOracleProviderManifest : DbXmlEnabledProviderManifest
	{
		#region Class Member Declarations
		private static readonly XNamespace _manifestNamespace = "http://schemas.microsoft.com/ado/2006/04/edm/providermanifest";
		private const int MaxLengthOfLargeObjects = Int32.MaxValue;
		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="EFOracleProviderManifest"/> class.
		/// </summary>
		internal EFOracleProviderManifest() : base(CreateManifestReader())
		{
		}


		/// <summary>
		/// Gets the conceptual (EDM) type a value of the store type specified is read as, with the facets of the store type. A NUMBER with 
		/// scale 0 is an integer type chosen by its precision, as the Oracle driver reads it: below 5 digits Int16, below 10 Int32, below 19 Int64.
		/// </summary>
		/// <param name="storeType">The store type.</param>
		public override TypeUsage GetEdmType(TypeUsage storeType)
		{
			var storePrimitiveType = (PrimitiveType)storeType.EdmType;
			var edmType = PrimitiveType.GetEdmPrimitiveType(storePrimitiveType.PrimitiveTypeKind);
			int? maxLength = GetIntFacetValue(storeType, DbProviderManifest.MaxLengthFacetName);
			byte? precision = (byte?)GetIntFacetValue(storeType, DbProviderManifest.PrecisionFacetName);
			switch(storePrimitiveType.PrimitiveTypeKind)
			{
				case PrimitiveTypeKind.String:
					bool isUnicode = GetBoolFacetValue(storeType, DbProviderManifest.UnicodeFacetName);
					bool isFixedLength = GetBoolFacetValue(storeType, DbProviderManifest.FixedLengthFacetName);
					return ((maxLength == null) || (maxLength == MaxLengthOfLargeObjects)) ? TypeUsage.CreateStringTypeUsage(edmType, isUnicode, isFixedLength)
																							: TypeUsage.CreateStringTypeUsage(edmType, isUnicode, isFixedLength, maxLength.Value);
				case PrimitiveTypeKind.Binary:
					return ((maxLength == null) || (maxLength == MaxLengthOfLargeObjects)) ? TypeUsage.CreateBinaryTypeUsage(edmType, false)
																							: TypeUsage.CreateBinaryTypeUsage(edmType, false, maxLength.Value);
				case PrimitiveTypeKind.Decimal:
					byte scale = (byte)(GetIntFacetValue(storeType, DbProviderManifest.ScaleFacetName) ?? 0);
					byte realPrecision = precision ?? 38;
					if(scale == 0 && realPrecision < 19)
					{
						var integerKind = realPrecision < 5 ? PrimitiveTypeKind.Int16 : (realPrecision < 10 ? PrimitiveTypeKind.Int32 : PrimitiveTypeKind.Int64);
						return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(integerKind));
					}
					return TypeUsage.CreateDecimalTypeUsage(edmType, realPrecision, scale);
				case PrimitiveTypeKind.DateTime:
					return TypeUsage.CreateDateTimeTypeUsage(edmType, precision);
				case PrimitiveTypeKind.DateTimeOffset:
					return TypeUsage.CreateDateTimeOffsetTypeUsage(edmType, precision);
				case PrimitiveTypeKind.Time:
					return TypeUsage.CreateTimeTypeUsage(edmType, precision);
				default:
					return TypeUsage.CreateDefaultTypeUsage(edmType);
			}
		}


		/// <summary>
		/// Not done by the stand-in: the store type of a conceptual type is needed to create a database or a storage model, not to load one.
		/// </summary>
		public override TypeUsage GetStoreType(TypeUsage edmType)
		{
			throw new NotSupportedException("The stand-in's Entity Framework provider doesn't create storage models.");
		}


		/// <summary>
		/// Not done by the stand-in: the store schema definitions are used to read a database's schema into a storage model.
		/// </summary>
		protected override XmlReader GetDbInformation(string informationType)
		{
			throw new NotSupportedException("The stand-in's Entity Framework provider doesn't read a database's schema.");
		}


		/// <summary>
		/// Creates the reader of the provider manifest document: the Oracle store types with their facets.
		/// </summary>
		private static XmlReader CreateManifestReader()
		{
			var types = new List<XElement>();
			// character types: name, maximum length (0: large object), unicode, fixed length.
			foreach(var type in new[] { Tuple.Create("char", 2000, false, true), Tuple.Create("character", 2000, false, true), Tuple.Create("nchar", 1000, true, true),
										Tuple.Create("varchar", 4000, false, false), Tuple.Create("varchar2", 4000, false, false), Tuple.Create("nvarchar2", 2000, true, false),
										Tuple.Create("clob", 0, false, false), Tuple.Create("nclob", 0, true, false), Tuple.Create("long", 0, false, false),
										Tuple.Create("rowid", 18, false, true), Tuple.Create("urowid", 4000, false, false), Tuple.Create("xmltype", 0, true, false) })
			{
				types.Add(CreateType(type.Item1, PrimitiveTypeKind.String, CreateMaxLengthFacet(type.Item2), CreateFacet("Unicode", type.Item3), 
									 CreateFacet("FixedLength", type.Item4)));
			}
			// binary types: name, maximum length (0: large object).
			foreach(var type in new[] { Tuple.Create("raw", 2000), Tuple.Create("long raw", 0), Tuple.Create("blob", 0), Tuple.Create("bfile", 0) })
			{
				types.Add(CreateType(type.Item1, PrimitiveTypeKind.Binary, CreateMaxLengthFacet(type.Item2), CreateFacet("FixedLength", false)));
			}
			foreach(var name in new[] { "number", "numeric", "dec", "decimal" })
			{
				types.Add(CreateType(name, PrimitiveTypeKind.Decimal, CreateRangeFacet("Precision", 1, 38, 38), CreateRangeFacet("Scale", 0, 38, 0)));
			}
			types.Add(CreateType("int", PrimitiveTypeKind.Int32));
			types.Add(CreateType("integer", PrimitiveTypeKind.Int32));
			types.Add(CreateType("smallint", PrimitiveTypeKind.Int16));
			types.Add(CreateType("float", PrimitiveTypeKind.Double));
			types.Add(CreateType("double precision", PrimitiveTypeKind.Double));
			types.Add(CreateType("real", PrimitiveTypeKind.Single));
			types.Add(CreateType("date", PrimitiveTypeKind.DateTime, CreateFacet("Precision", 0)));
			types.Add(CreateType("timestamp", PrimitiveTypeKind.DateTime, CreateRangeFacet("Precision", 0, 9, 6)));
			types.Add(CreateType("timestamp with local time zone", PrimitiveTypeKind.DateTime, CreateRangeFacet("Precision", 0, 9, 6)));
			types.Add(CreateType("timestamp with time zone", PrimitiveTypeKind.DateTimeOffset, CreateRangeFacet("Precision", 0, 9, 6)));
			types.Add(CreateType("interval day to second", PrimitiveTypeKind.Time, CreateRangeFacet("Precision", 0, 9, 6)));
			types.Add(CreateType("interval year to month", PrimitiveTypeKind.Int64));
			var manifest = new XElement(_manifestNamespace + "ProviderManifest", new XAttribute("Namespace", "Oracle"), new XElement(_manifestNamespace + "Types", types));
			return XmlReader.Create(new StringReader(manifest.ToString()));
		}


		private static XElement CreateType(string name, PrimitiveTypeKind kind, params XElement[] facets)
		{
			var toReturn = new XElement(_manifestNamespace + "Type", new XAttribute("Name", name), new XAttribute("PrimitiveTypeKind", kind));
			if(facets.Length > 0)
			{
				toReturn.Add(new XElement(_manifestNamespace + "FacetDescriptions", facets));
			}
			return toReturn;
		}


		private static XElement CreateMaxLengthFacet(int maximumLength)
		{
			return maximumLength <= 0 ? CreateFacet("MaxLength", MaxLengthOfLargeObjects) : CreateRangeFacet("MaxLength", 1, maximumLength, maximumLength);
		}


		private static XElement CreateRangeFacet(string name, int minimum, int maximum, int defaultValue)
		{
			return new XElement(_manifestNamespace + name, new XAttribute("Minimum", minimum), new XAttribute("Maximum", maximum), 
								new XAttribute("DefaultValue", defaultValue), new XAttribute("Constant", false));
		}


		private static XElement CreateFacet(string name, object constantValue)
		{
			return new XElement(_manifestNamespace + name, new XAttribute("DefaultValue", constantValue is bool ? XmlConvert.ToString((bool)constantValue) : constantValue.ToString()),
								new XAttribute("Constant", true));
		}


		private static int? GetIntFacetValue(TypeUsage typeUsage, string facetName)
		{
			Facet facet;
			if(!typeUsage.Facets.TryGetValue(facetName, false, out facet) || facet.IsUnbounded || (facet.Value == null))
			{
				return null;
			}
			return Convert.ToInt32(facet.Value);
		}


		private static bool GetBoolFacetValue(TypeUsage typeUsage, string facetName)
		{
			Facet facet;
			return typeUsage.Facets.TryGetValue(facetName, false, out facet) && (facet.Value is bool) && (bool)facet.Value;
		}
	}
}

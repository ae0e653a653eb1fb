using System;
using System.Xml;
using BRINENOR.Tools.Algorithmia.Commands;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// The type definition of a field or parameter: the database type (the driver's value for it), its name and .NET type, and the length,
	/// precision and scale.
	/// </summary>
	public class DBTypeDefinition
	{
		/// <summary>
		/// Raised when the type definition changed.
		/// </summary>
		internal event EventHandler Changed;


		/// <summary>
		/// CTor. The type is unknown (-1) until set.
		/// </summary>
		public DBTypeDefinition()
		{
			this.DBType = -1;
			this.DBTypeAsString = string.Empty;
			this.RequiresInsertValue = true;
			this.UserDefinedTypeCatalog = string.Empty;
			this.UserDefinedTypeOwner = string.Empty;
			this.UserDefinedTypeName = string.Empty;
		}


		/// <summary>
		/// Sets the db type and its length, precision and scale. The type's name, .NET type and whether it requires a value at insert time
		/// are obtained from the driver specified. The change is done through a command, so it can be undone.
		/// </summary>
		/// <param name="dbType">The db type, the driver's value for the type.</param>
		/// <param name="driverToUse">The driver of the database.</param>
		/// <param name="length">The length.</param>
		/// <param name="precision">The precision.</param>
		/// <param name="scale">The scale.</param>
		public void SetDBType(int dbType, DBDriverBase driverToUse, int length, int precision, int scale)
		{
			var newState = this.Clone();
			newState.DBType = dbType;
			newState.Length = length;
			newState.Precision = precision;
			newState.Scale = scale;
			if(driverToUse != null)
			{
				newState.DBTypeAsString = driverToUse.ConvertDBTypeToString(dbType);
				newState.DBTypeAsNETType = driverToUse.ConvertDBTypeToNETType(dbType, precision, scale);
				newState.RequiresInsertValue = driverToUse.DBTypeRequiresInsertValue(dbType);
			}
			var originalState = this.Clone();
			Command<DBTypeDefinition>.DoNow(() => this.CopyFrom(newState), () => this.CopyFrom(originalState), "Set db type");
		}


		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		internal DBTypeDefinition Clone()
		{
			var toReturn = new DBTypeDefinition();
			toReturn.CopyValues(this);
			return toReturn;
		}


		/// <summary>
		/// Writes the type definition as attributes of the current element.
		/// </summary>
		internal void WriteAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString("DbType", XmlConvert.ToString(this.DBType));
			writer.WriteOptionalAttributeString("DbTypeName", this.DBTypeAsString);
			if(this.DBTypeAsNETType != null)
			{
				writer.WriteAttributeString("NetType", this.DBTypeAsNETType.AssemblyQualifiedName);
			}
			writer.WriteOptionalAttributeString("Length", this.Length);
			writer.WriteOptionalAttributeString("Precision", this.Precision);
			writer.WriteOptionalAttributeString("Scale", this.Scale);
			writer.WriteOptionalAttributeString("RequiresInsertValue", this.RequiresInsertValue, XmlConvert.ToString(this.RequiresInsertValue), true);
			if(this.IsOfUserDefinedType)
			{
				writer.WriteAttributeString("UdtCatalog", this.UserDefinedTypeCatalog);
				writer.WriteAttributeString("UdtOwner", this.UserDefinedTypeOwner);
				writer.WriteAttributeString("UdtName", this.UserDefinedTypeName);
				writer.WriteOptionalAttributeString("NetTypeSetByUdt", this.NetTypeSetByUserDefinedType);
			}
		}


		/// <summary>
		/// Reads the attributes written by WriteAttributes. The type is looked up by name in the driver specified, if any, so a project stays
		/// valid when the driver numbers its types differently.
		/// </summary>
		internal void ReadAttributes(XmlReader reader, DBDriverBase driverToUse)
		{
			this.DBType = reader.GetOptionalAttribute("DbType", s => XmlConvert.ToInt32(s), -1);
			this.DBTypeAsString = reader.GetOptionalAttribute("DbTypeName", s => s, string.Empty);
			this.Length = reader.GetOptionalAttribute("Length", s => XmlConvert.ToInt32(s), 0);
			this.Precision = reader.GetOptionalAttribute("Precision", s => XmlConvert.ToInt32(s), 0);
			this.Scale = reader.GetOptionalAttribute("Scale", s => XmlConvert.ToInt32(s), 0);
			this.RequiresInsertValue = reader.GetOptionalAttribute("RequiresInsertValue", s => XmlConvert.ToBoolean(s), true);
			this.UserDefinedTypeCatalog = reader.GetOptionalAttribute("UdtCatalog", s => s, string.Empty);
			this.UserDefinedTypeOwner = reader.GetOptionalAttribute("UdtOwner", s => s, string.Empty);
			this.UserDefinedTypeName = reader.GetOptionalAttribute("UdtName", s => s, string.Empty);
			this.NetTypeSetByUserDefinedType = reader.GetOptionalAttribute("NetTypeSetByUdt", s => XmlConvert.ToBoolean(s), false);
			var netTypeName = reader.GetAttribute("NetType");
			this.DBTypeAsNETType = string.IsNullOrEmpty(netTypeName) ? null : Type.GetType(netTypeName, false);
			if((driverToUse != null) && !this.NetTypeSetByUserDefinedType)
			{
				var typeFromName = string.IsNullOrEmpty(this.DBTypeAsString) ? -1 : driverToUse.ConvertStringToDBType(this.DBTypeAsString);
				if(typeFromName >= 0)
				{
					this.DBType = typeFromName;
				}
				if(this.DBType >= 0)
				{
					this.DBTypeAsString = driverToUse.ConvertDBTypeToString(this.DBType);
					this.DBTypeAsNETType = driverToUse.ConvertDBTypeToNETType(this.DBType, this.Precision, this.Scale) ?? this.DBTypeAsNETType;
				}
			}
		}


		private void CopyFrom(DBTypeDefinition source)
		{
			this.CopyValues(source);
			this.Changed?.Invoke(this, EventArgs.Empty);
		}


		private void CopyValues(DBTypeDefinition source)
		{
			this.DBType = source.DBType;
			this.DBTypeAsString = source.DBTypeAsString;
			this.DBTypeAsNETType = source.DBTypeAsNETType;
			this.Length = source.Length;
			this.Precision = source.Precision;
			this.Scale = source.Scale;
			this.RequiresInsertValue = source.RequiresInsertValue;
			this.UserDefinedTypeCatalog = source.UserDefinedTypeCatalog;
			this.UserDefinedTypeOwner = source.UserDefinedTypeOwner;
			this.UserDefinedTypeName = source.UserDefinedTypeName;
			this.NetTypeSetByUserDefinedType = source.NetTypeSetByUserDefinedType;
		}


		/// <summary>
		/// Returns the type as text, e.g. 'varchar(50)' or 'decimal(10, 2)'.
		/// </summary>
		public override string ToString()
		{
			if(this.Length > 0)
			{
				return string.Format("{0}({1})", this.DBTypeAsString, this.Length);
			}
			if(this.Precision > 0)
			{
				return this.Scale > 0 ? string.Format("{0}({1}, {2})", this.DBTypeAsString, this.Precision, this.Scale) : string.Format("{0}({1})", this.DBTypeAsString, this.Precision);
			}
			return this.DBTypeAsString;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the db type: the driver's value for the type. -1 if unknown.
		/// </summary>
		public int DBType { get; set; }

		/// <summary>
		/// Gets or sets the name of the db type.
		/// </summary>
		public string DBTypeAsString { get; set; }

		/// <summary>
		/// Gets or sets the .NET type values of the db type are read as.
		/// </summary>
		public Type DBTypeAsNETType { get; set; }

		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		public int Length { get; set; }

		/// <summary>
		/// Gets or sets the precision.
		/// </summary>
		public int Precision { get; set; }

		/// <summary>
		/// Gets or sets the scale.
		/// </summary>
		public int Scale { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a field of this type requires a value at insert time. False for types the database fills 
		/// in itself, e.g. row versions.
		/// </summary>
		public bool RequiresInsertValue { get; set; }

		/// <summary>
		/// Gets a value indicating whether the type is a user defined type.
		/// </summary>
		public bool IsOfUserDefinedType
		{
			get { return !string.IsNullOrEmpty(this.UserDefinedTypeName); }
		}

		/// <summary>
		/// Gets or sets the catalog of the user defined type.
		/// </summary>
		public string UserDefinedTypeCatalog { get; set; }

		/// <summary>
		/// Gets or sets the owner (schema) of the user defined type.
		/// </summary>
		public string UserDefinedTypeOwner { get; set; }

		/// <summary>
		/// Gets or sets the name of the user defined type.
		/// </summary>
		public string UserDefinedTypeName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether DBTypeAsNETType is the CLR type of the user defined type.
		/// </summary>
		public bool NetTypeSetByUserDefinedType { get; set; }
		#endregion
	}
}

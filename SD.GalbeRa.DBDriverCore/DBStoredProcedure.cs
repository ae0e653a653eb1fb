using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A stored procedure in a schema, with its parameters and the resultsets it returns.
	/// </summary>
	public class DBStoredProcedure : DBSchemaElement, IProjectElementMapTargetElement
	{
		#region Class Member Declarations
		private readonly CommandifiedList<DBStoredProcedureResultset> _resultsets;
		private readonly CommandifiedMember<int, DBElementChangeType> _numberOfResultsets;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name of the stored procedure.</param>
		public DBStoredProcedure(string name) : base(name)
		{
			this.Parameters = new Dictionary<int, DBStoredProcedureParameter>();
			_resultsets = this.CreateChildList<DBStoredProcedureResultset>();
			_numberOfResultsets = new CommandifiedMember<int, DBElementChangeType>("NumberOfResultsets", DBElementChangeType.Definition, 0);
			_numberOfResultsets.ValueChanged += (s, e) => this.OnElementChanged(DBElementChangeType.Definition, this);
		}


		/// <summary>
		/// Adds the parameter specified to the parameters of this procedure, under its ordinal position.
		/// </summary>
		/// <param name="toAdd">The parameter to add.</param>
		public void AddParameter(DBStoredProcedureParameter toAdd)
		{
			toAdd.ContainingElement = this;
			this.Parameters[toAdd.OrdinalPosition] = toAdd;
		}


		#region Serialization
		/// <summary>
		/// Writes this procedure as StoredProcedure element.
		/// </summary>
		internal virtual void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("StoredProcedure");
			this.WriteContents(writer);
			foreach(var resultset in _resultsets)
			{
				resultset.WriteToXml(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the StoredProcedure element the reader is positioned on into this procedure.
		/// </summary>
		internal void ReadFromXml(XmlReader reader, DBDriverBase driverInstance)
		{
			this.SetNameInitially(reader.GetMandatoryAttribute("Name"));
			this.ReadBaseAttributes(reader);
			_numberOfResultsets.SetInitialValue(reader.GetOptionalAttribute("NumberOfResultsets", XmlConvert.ToInt32, 0));
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					switch(subReader.LocalName)
					{
						case "CustomProperties":
							this.ReadCustomProperties(subReader);
							break;
						case "Parameter":
							var typeDefinition = new DBTypeDefinition();
							var parameter = new DBStoredProcedureParameter(subReader.GetMandatoryAttribute("Name"), typeDefinition, 
																		   subReader.GetOptionalAttribute("Direction", s => (ParameterDirection)XmlConvert.ToInt32(s), ParameterDirection.Input),
																		   subReader.GetOptionalAttribute("Ordinal", s => XmlConvert.ToInt32(s), 0));
							typeDefinition.ReadAttributes(subReader, driverInstance);
							parameter.IsResultsetParameter = subReader.GetOptionalAttribute("IsResultsetParameter", XmlConvert.ToBoolean, false);
							this.AddParameter(parameter);
							break;
						case "Resultset":
							var resultset = new DBStoredProcedureResultset(subReader.GetMandatoryAttribute("Name"));
							this.AddResultset(resultset);
							resultset.ReadFromXml(subReader, driverInstance);
							break;
					}
				}
			}
		}


		/// <summary>
		/// Writes the attributes, custom properties and parameters of this procedure.
		/// </summary>
		protected void WriteContents(XmlWriter writer)
		{
			writer.WriteAttributeString("Name", this.Name);
			this.WriteBaseAttributes(writer);
			writer.WriteOptionalAttributeString("NumberOfResultsets", _numberOfResultsets.MemberValue);
			this.WriteCustomProperties(writer);
			foreach(var parameter in this.Parameters.OrderBy(kvp => kvp.Key).Select(kvp => kvp.Value))
			{
				writer.WriteStartElement("Parameter");
				writer.WriteAttributeString("Name", parameter.ParameterName);
				writer.WriteAttributeString("Ordinal", XmlConvert.ToString(parameter.OrdinalPosition));
				writer.WriteOptionalAttributeString("Direction", parameter.Direction, XmlConvert.ToString((int)parameter.Direction), ParameterDirection.Input);
				writer.WriteOptionalAttributeString("IsResultsetParameter", parameter.IsResultsetParameter);
				parameter.TypeDefinition.WriteAttributes(writer);
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Adds the resultset read to this procedure.
		/// </summary>
		protected virtual void AddResultset(DBStoredProcedureResultset toAdd)
		{
			_resultsets.Add(toAdd);
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Gets the child elements of this procedure: its resultsets.
		/// </summary>
		internal override IEnumerable<DBElementBase> GetChildElements()
		{
			return _resultsets.ToListSafe().Cast<DBElementBase>().Concat(this.Parameters.Values).ToList();
		}


		/// <summary>
		/// Gets the parameters of this procedure a call passes (not those returning a resultset), ordered by ordinal position.
		/// </summary>
		internal override IReadOnlyList<IProjectElementFieldMapTargetElement> GetMappableFields()
		{
			return this.Parameters.OrderBy(kvp => kvp.Key).Where(kvp => !kvp.Value.IsResultsetParameter).Select(kvp => (IProjectElementFieldMapTargetElement)kvp.Value).ToList();
		}


		/// <summary>
		/// Removes this procedure from its schema.
		/// </summary>
		protected override void RemoveFromContainingSchema()
		{
			this.ContainingSchema?.StoredProcedures.Remove(this);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the parameters of this procedure, per ordinal position.
		/// </summary>
		public Dictionary<int, DBStoredProcedureParameter> Parameters { get; private set; }

		/// <summary>
		/// Gets the resultsets this procedure returns.
		/// </summary>
		public CommandifiedList<DBStoredProcedureResultset> Resultsets
		{
			get { return _resultsets; }
		}

		/// <summary>
		/// Gets or sets the number of resultsets this procedure returns: the number set (e.g. by the user, for a procedure whose resultsets 
		/// couldn't be retrieved), or the number of resultsets retrieved if that's larger.
		/// </summary>
		public int NumberOfResultsets
		{
			get { return Math.Max(_numberOfResultsets.MemberValue, _resultsets.Count); }
			set { _numberOfResultsets.MemberValue = value; }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		public virtual ProjectElementMapTargetElementType ElementType
		{
			get { return ProjectElementMapTargetElementType.StoredProcedure; }
		}

		IReadOnlyList<IProjectElementFieldMapTargetElement> IProjectElementMapTargetElement.Fields
		{
			get { return this.GetMappableFields(); }
		}

		IReadOnlyList<IProjectElementFieldMapTargetElement> IProjectElementMapTargetElement.PrimaryKeyFields
		{
			get { return new List<IProjectElementFieldMapTargetElement>(); }
		}

		IReadOnlyList<DBUniqueConstraint> IProjectElementMapTargetElement.UniqueConstraints
		{
			get { return new List<DBUniqueConstraint>(); }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.StoredProcedure; }
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A table valued function in a schema: a procedure with parameters which returns one resultset.
	/// </summary>
	public class DBTableValuedFunction : DBStoredProcedure
	{
		#region Class Member Declarations
		private DBStoredProcedureResultset _resultset;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name of the function.</param>
		public DBTableValuedFunction(string name) : base(name)
		{
		}


		#region Serialization
		/// <summary>
		/// Writes this function as TableValuedFunction element.
		/// </summary>
		internal override void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("TableValuedFunction");
			this.WriteContents(writer);
			if(_resultset != null)
			{
				_resultset.WriteToXml(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Sets the resultset read as the resultset of this function.
		/// </summary>
		protected override void AddResultset(DBStoredProcedureResultset toAdd)
		{
			this.Resultset = toAdd;
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Gets the child elements of this function: its parameters and resultset.
		/// </summary>
		internal override IEnumerable<DBElementBase> GetChildElements()
		{
			var toReturn = base.GetChildElements().ToList();
			if(_resultset != null)
			{
				toReturn.Add(_resultset);
			}
			return toReturn;
		}


		/// <summary>
		/// Removes this function from its schema.
		/// </summary>
		protected override void RemoveFromContainingSchema()
		{
			this.ContainingSchema?.TableValuedFunctions.Remove(this);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the resultset this function returns.
		/// </summary>
		public DBStoredProcedureResultset Resultset
		{
			get { return _resultset; }
			set
			{
				_resultset = value;
				if(_resultset != null)
				{
					_resultset.ContainingElement = this;
				}
			}
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		public override ProjectElementMapTargetElementType ElementType
		{
			get { return ProjectElementMapTargetElementType.TableValuedFunction; }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.TableValuedFunction; }
		}
		#endregion
	}
}

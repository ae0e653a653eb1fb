using System;
using System.Collections.Generic;
using System.Data;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A parameter of a stored procedure or table valued function.
	/// </summary>
	public class DBStoredProcedureParameter : DBTypedElementBase, IProjectElementFieldMapTargetElement
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="typeDefinition">The type definition of the parameter.</param>
		/// <param name="direction">The direction of the parameter.</param>
		/// <param name="ordinalPosition">The ordinal position of the parameter, 1 based.</param>
		public DBStoredProcedureParameter(string parameterName, DBTypeDefinition typeDefinition, ParameterDirection direction, int ordinalPosition)
			: base(typeDefinition)
		{
			this.ParameterName = parameterName ?? string.Empty;
			this.Direction = direction;
			this.OrdinalPosition = ordinalPosition;
		}


		/// <summary>
		/// Returns the full name of the parameter.
		/// </summary>
		public override string ToString()
		{
			return this.FullName;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the parameter.
		/// </summary>
		public string ParameterName { get; private set; }

		/// <summary>
		/// Gets the name of the parameter.
		/// </summary>
		public string FieldName
		{
			get { return this.ParameterName; }
		}

		/// <summary>
		/// Gets the stored procedure or table valued function this parameter is of.
		/// </summary>
		public DBStoredProcedure ParentStoredProcedure
		{
			get { return this.ContainingElement as DBStoredProcedure; }
		}

		/// <summary>
		/// Gets the stored procedure or table valued function this parameter is of.
		/// </summary>
		public IProjectElementMapTargetElement Parent
		{
			get { return this.ParentStoredProcedure; }
		}

		/// <summary>
		/// Gets the full name of the parameter: full name of its procedure.parameter
		/// </summary>
		public string FullName
		{
			get { return this.ParentStoredProcedure == null ? this.ParameterName : this.ParentStoredProcedure.FullName + "." + this.ParameterName; }
		}

		/// <summary>
		/// Gets the direction of the parameter.
		/// </summary>
		public ParameterDirection Direction { get; private set; }

		/// <summary>
		/// Gets the position of the parameter, 1 based.
		/// </summary>
		public int OrdinalPosition { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the parameter returns a resultset of the procedure (e.g. an Oracle REF CURSOR): a call passes
		/// no value for it, so it isn't a mappable field of the procedure.
		/// </summary>
		public bool IsResultsetParameter { get; set; }

		/// <summary>
		/// Gets a value indicating whether the parameter is nullable: true, a parameter can be passed a null value.
		/// </summary>
		public bool IsNullable
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether the parameter is an identity field: false.
		/// </summary>
		public bool IsIdentity
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the parameter is part of a primary key: false.
		/// </summary>
		public bool IsPrimaryKey
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the parameter is a foreign key field: false.
		/// </summary>
		public bool IsForeignKey
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the parameter is computed: false.
		/// </summary>
		public bool IsComputed
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the default sequence of the parameter: null.
		/// </summary>
		public DBSequence DefaultSequence
		{
			get { return null; }
		}

		/// <summary>
		/// Gets the type of this element: changes of a parameter are changes of its procedure.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.StoredProcedure; }
		}
		#endregion
	}
}

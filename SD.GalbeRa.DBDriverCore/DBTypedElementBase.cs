namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Base class of the relational model elements with a db type: the fields of tables, views and resultsets and the parameters of stored 
	/// procedures. Keeps the type definition and gives what's read from it.
	/// </summary>
	public abstract class DBTypedElementBase : DBElementBase
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="typeDefinition">The type definition of the element. If null, an empty type definition is used.</param>
		protected DBTypedElementBase(DBTypeDefinition typeDefinition)
		{
			this.TypeDefinition = typeDefinition ?? new DBTypeDefinition();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the type definition of the element.
		/// </summary>
		public DBTypeDefinition TypeDefinition { get; private set; }

		/// <summary>
		/// Gets the db type of the element as string.
		/// </summary>
		public string DbTypeAsString
		{
			get { return this.TypeDefinition.DBTypeAsString; }
		}

		/// <summary>
		/// Gets the .NET type of the element as string: the full name of the .NET type of its db type, or empty if that isn't known.
		/// </summary>
		public string NETTypeAsString
		{
			get { return this.TypeDefinition.DBTypeAsNETType?.FullName ?? string.Empty; }
		}

		/// <summary>
		/// Gets the length of the element.
		/// </summary>
		public int Length
		{
			get { return this.TypeDefinition.Length; }
		}

		/// <summary>
		/// Gets the precision of the element.
		/// </summary>
		public int Precision
		{
			get { return this.TypeDefinition.Precision; }
		}

		/// <summary>
		/// Gets the scale of the element.
		/// </summary>
		public int Scale
		{
			get { return this.TypeDefinition.Scale; }
		}
		#endregion
	}
}

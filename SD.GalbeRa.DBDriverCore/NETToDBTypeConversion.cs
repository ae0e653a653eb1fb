using System;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A conversion from a .NET type to a db type of a driver, used to find the db type for a field of a project element. A conversion 
	/// applies to a length, precision and scale when its filters accept them (no filter accepts all values); the overrides, if not -1, are
	/// the length, precision and scale the db type gets.
	/// </summary>
	public class NETToDBTypeConversion
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="netType">The .NET type.</param>
		/// <param name="dbType">The db type, the driver's value for the type.</param>
		public NETToDBTypeConversion(Type netType, int dbType)
		{
			this.NETType = netType;
			this.DBType = dbType;
			this.LengthOverride = -1;
			this.PrecisionOverride = -1;
			this.ScaleOverride = -1;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the .NET type.
		/// </summary>
		public Type NETType { get; private set; }

		/// <summary>
		/// Gets the db type.
		/// </summary>
		public int DBType { get; private set; }

		/// <summary>
		/// Gets or sets the filter on the length. Null accepts every length.
		/// </summary>
		public Func<int, bool> LengthFilter { get; set; }

		/// <summary>
		/// Gets or sets the filter on the precision. Null accepts every precision.
		/// </summary>
		public Func<int, bool> PrecisionFilter { get; set; }

		/// <summary>
		/// Gets or sets the filter on the scale. Null accepts every scale.
		/// </summary>
		public Func<int, bool> ScaleFilter { get; set; }

		/// <summary>
		/// Gets or sets the length the db type gets, -1 to use the length of the field.
		/// </summary>
		public int LengthOverride { get; set; }

		/// <summary>
		/// Gets or sets the precision the db type gets, -1 to use the precision of the field.
		/// </summary>
		public int PrecisionOverride { get; set; }

		/// <summary>
		/// Gets or sets the scale the db type gets, -1 to use the scale of the field.
		/// </summary>
		public int ScaleOverride { get; set; }

		/// <summary>
		/// Gets or sets the sort order: of the conversions which apply to a .NET type, the one with the lowest sort order is preferred.
		/// </summary>
		public int SortOrder { get; set; }
		#endregion
	}
}

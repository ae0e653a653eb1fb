using System;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Base class of the types which represent the spatial db types. A driver reports the .NET type of a spatial db type as one of these
	/// types; the framework's type mappings map them to the spatial type of the framework's provider.
	/// </summary>
	public abstract class SpatialTypeBase
	{
	}


	/// <summary>
	/// Represents a geography value (ellipsoidal coordinates).
	/// </summary>
	public class SpatialGeography : SpatialTypeBase
	{
	}


	/// <summary>
	/// Represents a geometry value (planar coordinates).
	/// </summary>
	public class SpatialGeometry : SpatialTypeBase
	{
	}


	/// <summary>
	/// Represents a collection of geometries.
	/// </summary>
	public class SpatialGeometryCollection : SpatialGeometry
	{
	}


	/// <summary>
	/// Represents a line string geometry.
	/// </summary>
	public class SpatialLineString : SpatialGeometry
	{
	}


	/// <summary>
	/// Represents a multi line string geometry.
	/// </summary>
	public class SpatialMultiLineString : SpatialGeometry
	{
	}


	/// <summary>
	/// Represents a multi point geometry.
	/// </summary>
	public class SpatialMultiPoint : SpatialGeometry
	{
	}


	/// <summary>
	/// Represents a multi polygon geometry.
	/// </summary>
	public class SpatialMultiPolygon : SpatialGeometry
	{
	}


	/// <summary>
	/// Represents a point geometry.
	/// </summary>
	public class SpatialPoint : SpatialGeometry
	{
	}


	/// <summary>
	/// Represents a polygon geometry.
	/// </summary>
	public class SpatialPolygon : SpatialGeometry
	{
	}
}

using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Type conversion definition class. Holds information about the type conversion definition a type converter using
	/// .NET native type (supported by a .NET native data-access adapter) 
	/// </summary>
	[Serializable]
	public class TypeConversionDefinition
	{
		#region Class Member Declarations
		private TypeConverterDefinition _converterToUse;
		private int _dbType;
		private int _length;
		private int _precision;
		private int _scale;
		private Type _dotNetTypeToConvert;
		private bool _dbTypeSet, _lengthSet, _precisionSet, _scaleSet;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public TypeConversionDefinition(TypeConverterDefinition converterToUse, Type dotNetTypeToConvert)
		{
			_converterToUse = converterToUse;
			// A DbType of -1 and zero length, precision and scale are placeholder values. Code
			// reading them should check the matching Set flag instead of relying on the value.
			_dbType = -1;
			_length = 0;
			_precision = 0;
			_scale = 0;
			_dotNetTypeToConvert = dotNetTypeToConvert;
			// The four flags track whether each value was given explicitly, so a real value of 0
			// can be told apart from "not set".
			_dbTypeSet = _lengthSet = _precisionSet = _scaleSet = false;
		}

		#region Class Property Definitions
		/// <summary>Gets the converter's core type.</summary>
		public Type ConverterCoreType
		{
			get { return (_converterToUse == null) ? null : _converterToUse.CoreType; }
		}
		
		/// <summary>Gets the name of the converter to use</summary>
		public string ConverterToUseName
		{
			// When no converter is set this returns an empty string, while ConverterCoreType
			// returns null.
			get { return ((_converterToUse == null) || (_converterToUse.ConverterInstance == null)) ? String.Empty : _converterToUse.ConverterInstance.GetType().ToString(); }
		}
		
		/// <summary>Gets / sets the type converter to use</summary>
		public TypeConverterDefinition ConverterToUse
		{
			get { return _converterToUse; }
			set { _converterToUse = value; }
		}

		/// <summary>Gets / sets the db type</summary>
		public int DbType
		{
			get { return _dbType; }
			set { _dbType = value; }
		}

		/// <summary>Gets / sets the length</summary>
		public int Length
		{
			get { return _length; }
			set { _length = value; }
		}

		/// <summary>Gets / sets the precision of the column.</summary>
		public int Precision
		{
			get { return _precision; }
			set { _precision = value; }
		}

		/// <summary>Gets / sets the scale of the column.</summary>
		public int Scale
		{
			get { return _scale; }
			set { _scale = value; }
		}

		/// <summary>Gets / sets the type of the dot net type.</summary>
		public Type DotNetTypeToConvert
		{
			get { return _dotNetTypeToConvert; }
			set { _dotNetTypeToConvert = value; }
		}
		
		/// <summary>
		/// Gets / sets flag specifying whether the DbType is set or not
		/// </summary>
		public bool DbTypeSet
		{
			get { return _dbTypeSet; }
			set { _dbTypeSet = value; }
		}

		/// <summary>
		/// Gets / sets flag specifying whether the Length is set or not
		/// </summary>
		public bool LengthSet
		{
			get { return _lengthSet; }
			set { _lengthSet = value; }
		}

		/// <summary>
		/// Gets / sets flag specifying whether the Precision is set or not
		/// </summary>
		public bool PrecisionSet
		{
			get { return _precisionSet; }
			set { _precisionSet = value; }
		}

		/// <summary>
		/// Gets / sets flag specifying whether the Scale is set or not
		/// </summary>
		public bool ScaleSet
		{
			get { return _scaleSet; }
			set { _scaleSet = value; }
		}
		#endregion
	}
}

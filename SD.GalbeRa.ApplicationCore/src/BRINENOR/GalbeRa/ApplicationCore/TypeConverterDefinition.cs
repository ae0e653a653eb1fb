using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Type converter definition class. Holds information about the type conversion definition a type converter to use
	/// if read by the driver.config file based definitions
	/// </summary>
	/// <remarks>
	/// Serializable because it's used by the PredefinedTypeConverterEditor, which executes it's EditValue code in a different appdomain (launches a dialog)
	/// </remarks>
	[Serializable()]
	public class TypeConverterDefinition : ISerializable
	{
		#region Class Member Declarations
		private string _assemblyName;
		private string _typeFullName;
		private string _description;
		[NonSerialized]
		private TypeConverter _converterInstance;
		[NonSerialized]
		private Type _coreType;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public TypeConverterDefinition()
		{
			_converterInstance = null;
			_assemblyName = string.Empty;
			_typeFullName = string.Empty;
			_coreType = null;
			_description = string.Empty;
		}
		

		/// <summary>
		/// CTor. Deserializing
		/// </summary>
		/// <param name="info">Info.</param>
		/// <param name="context">Context.</param>
		protected TypeConverterDefinition( SerializationInfo info, StreamingContext context)
		{
			_converterInstance = null;
			// The converter instance and core type are not serialized. After crossing an appdomain
			// they are null until ConverterInstance is set again.
			_coreType = null;
			
			_assemblyName = GeneralUtils.InfoGetString(info, "_assemblyName");
			_typeFullName = GeneralUtils.InfoGetString(info, "_typeFullName");
			_description =  GeneralUtils.InfoGetString(info, "_description");
		}


		/// <summary>
		/// Method for the ISerializable implementation, serializes members.
		/// </summary>
		/// <param name="info">Info.</param>
		/// <param name="context">Context.</param>
		public void GetObjectData( SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_assemblyName", _assemblyName);
			info.AddValue("_typeFullName", _typeFullName);
			info.AddValue("_description", _description);
		}


		/// <summary>
		/// Overridden the ToString() metod which returns both the name of the core type this
		/// converter uses and the type name of the converter to use. Furthermore, it adds
		/// 'using' between the two names.
		/// </summary>
		/// <returns>e.g. System.Boolean (using MyConverterClass)</returns>
		public override string ToString()
		{
			// CoreType is filled only through ConverterInstance or its setter, and it is not
			// serialized. On a freshly deserialized or default instance it is null and an empty
			// name is used.
			return String.Format("{0} (using {1})", (_coreType == null) ? string.Empty : _coreType.FullName, _typeFullName);
		}

		
		/// <summary>
		/// Overridden from the System.Object() class.
		/// </summary>
		/// <param name="obj">The object to check for equality.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			TypeConverterDefinition target = obj as TypeConverterDefinition;
			if(target==null)
			{
				return false;
			}
			// Equality compares core type, type name and assembly name. Description and converter
			// instance are not compared.
			return ((_coreType==target.CoreType) && (_typeFullName.Equals(target.TypeFullName)) &&
					(_assemblyName.Equals(target.AssemblyName)));
		}

		
		/// <summary>
		/// Overridden the GetHashCode() method
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// GetHashCode is the reference-based default while Equals compares values. Two equal
			// definitions can therefore land in different hash buckets.
			return base.GetHashCode ();
		}

		#region Class Property Definitions
		/// <summary>Description of the type converter</summary>
		public string Description
		{
			get { return _description;  }
			set { _description = value; }
		}
		
		/// <summary>Gets/sets he assembly name where the identifier type converter resides.</summary>
		public string AssemblyName
		{
			get { return _assemblyName; }
			set { _assemblyName = value; }
		}

		/// <summary>Gets/sets the type full name of the type converter.</summary>
		public string TypeFullName
		{
			get { return _typeFullName; }
			set { _typeFullName = value; }
		}

		/// <summary>
		/// Gets / sets the core type (core here: non-nullable) this converter is a converter for. The core type 
		/// is also determined when the instance of the converter is set
		/// </summary>
		public Type CoreType
		{
			get { return _coreType; }
			set { _coreType = value; }
		}

		/// <summary>Gets / sets the converter instance itself</summary>
		public TypeConverter ConverterInstance
		{
			get { return _converterInstance; }
			set 
			{ 
				_converterInstance = value;
				// The core type is worked out by asking the converter to create an instance with
				// null arguments and taking that instance's type. A null value, or a converter
				// that returns null, throws here.
				_coreType = _converterInstance.CreateInstance(null, null).GetType(); 
			}
		}

		
		/// <summary>
		/// Gets a string which is suitable for databinding. This is the string returned by the ToString() method.
		/// </summary>
		public string DataBindingDescription
		{
			get { return this.ToString();	}
		}
		#endregion
	}
}

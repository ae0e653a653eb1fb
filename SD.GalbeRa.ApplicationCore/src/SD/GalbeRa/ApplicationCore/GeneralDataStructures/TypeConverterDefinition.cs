using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
	/// <summary>
	/// Class for defining a custom type converter used in the designer. TypeConverterDefinition instances are defined in the TypeConvert project/assembly, which is
	/// loaded by the Designer. Type converter definitions can be imported into a project to make them available, or maybe later, be put into a list of available type
	/// converters by default.
	/// </summary>
	[Serializable]
	public class TypeConverterDefinition
	{
		#region Class Member Declarations
		private TypeConverter _converterInstance;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public TypeConverterDefinition()
		{
			_converterInstance = null;
			this.AssemblyName = string.Empty;
			this.TypeFullName = string.Empty;
			this.CoreType = null;
			this.Description = string.Empty;
		}


		/// <summary>
		/// string override
		/// </summary>
		/// <returns>typename of the type converter and namespace</returns>
		public override string ToString()
		{
			return this.TypeFullName;
		}


		/// <summary>
		/// Checks for equality
		/// </summary>
		/// <param name="obj">other instance</param>
		/// <returns>true if equal, otherwise false</returns>
		public override bool Equals(object obj)
		{
			var toCompare = obj as TypeConverterDefinition;
			if(toCompare == null)
			{
				return false;
			}
			// Two definitions are equal only when core type, type name and assembly name all
			// match; the string comparisons are case sensitive and throw if TypeFullName or
			// AssemblyName is null.
			return (this.CoreType == toCompare.CoreType) && this.TypeFullName.Equals(toCompare.TypeFullName) && this.AssemblyName.Equals(toCompare.AssemblyName);
		}
		

		/// <summary>
		/// Returns hashcode
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash code is based on the instance rather than the fields used by Equals, so
			// equal but distinct instances can hash differently.
			return base.GetHashCode();
		}



		/// <summary>
		/// Gets or sets a flag which marks the converter as only to be used at design-time, not in the runtime which uses GalbeRa Application Core. 
		/// </summary>		
		public bool DesignOnly
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the description of the type converter.
		/// </summary>		
		public string Description
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the filename and assembly of the assembly the used to get the type converter.
		/// </summary>		
		public string AssemblyName
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the name with full namespace of the type converter.
		/// </summary>
		public string TypeFullName
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the type which the TypeConverter is able to convert to and from.
		/// </summary>
		public Type CoreType
		{
			get; set;
		}
		
		/// <summary>
		/// Gets or sets the type converter instance.
		/// </summary>
		public TypeConverter ConverterInstance
		{
			get { return _converterInstance; }
			set
			{
				_converterInstance = value;
				if(value != null)
				{
					// The core type is taken from the converter's CreateInstance result; if that
					// returns null, any earlier CoreType value is kept.
					var coreInstance = value.CreateInstance(null, null);
					if(coreInstance != null)
					{
						// set the core type.
						this.CoreType = coreInstance.GetType();
					}
				}
			}
		}
		
		/// <summary>
		/// Gets a short description of this instance to bind winforms etc. to.
		/// </summary>
		public string DataBindingDescription
		{
			get { return this.ToString(); }
		}
	}
}

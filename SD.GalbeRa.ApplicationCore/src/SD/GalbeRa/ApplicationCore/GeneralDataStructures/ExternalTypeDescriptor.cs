using System;
using System.IO;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
	/// <summary>
	/// Describes a type loaded into the system from an external assembly, e.g. a driver, plug-in, importer, type converter or framework validator.
	/// Two descriptors are equal if they describe the same type in the same group.
	/// </summary>
	public class ExternalTypeDescriptor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalTypeDescriptor"/> class.
		/// </summary>
		/// <param name="typeGroup">The group the type belongs to, e.g. "Driver".</param>
		/// <param name="describedType">The type described.</param>
		public ExternalTypeDescriptor(string typeGroup, Type describedType)
		{
			this.TypeGroup = typeGroup;
			this.TypeFullName = describedType.FullName;
			this.AssemblyFilename = describedType.Assembly.IsDynamic ? string.Empty : Path.GetFileName(describedType.Assembly.Location);
		}


		/// <summary>
		/// Determines whether the specified object describes the same type in the same group.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as ExternalTypeDescriptor;
			return (other != null) && (other.TypeGroup == this.TypeGroup) && (other.TypeFullName == this.TypeFullName) && (other.AssemblyFilename == this.AssemblyFilename);
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			return (this.TypeGroup + "|" + this.TypeFullName).GetHashCode();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the group the type belongs to, e.g. "Driver" or "Plug-in".
		/// </summary>
		public string TypeGroup { get; private set; }

		/// <summary>
		/// Gets the full name of the type described.
		/// </summary>
		public string TypeFullName { get; private set; }

		/// <summary>
		/// Gets the filename of the assembly the type was loaded from.
		/// </summary>
		public string AssemblyFilename { get; private set; }
		#endregion
	}
}

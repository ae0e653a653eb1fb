using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Interfaces;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Wraps a field which can be mapped onto a target field, together with the path to it: a field of the element itself, or a field inside the
	/// value type of a field (e.g. Address.Street), possibly nested. Two wrappers are equal if their paths hold the same fields.
	/// </summary>
	public class MappableFieldWrapper
	{
		#region Class Member Declarations
		private readonly List<IMappableField> _path;
		#endregion


		/// <summary>
		/// Raised when a property of one of the fields in the path has changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				foreach(var field in _path)
				{
					field.PropertyChanged += value;
				}
			}
			remove
			{
				foreach(var field in _path)
				{
					field.PropertyChanged -= value;
				}
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="MappableFieldWrapper"/> class, for a field of the element itself.
		/// </summary>
		/// <param name="field">The field.</param>
		public MappableFieldWrapper(IMappableField field)
		{
			_path = new List<IMappableField>() { field };
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="MappableFieldWrapper"/> class, for a field inside the value type of the field specified.
		/// </summary>
		/// <param name="valueTypedField">The field whose type is the value type which contains the wrapped field.</param>
		/// <param name="fieldInValueType">The wrapper of the field inside the value type.</param>
		public MappableFieldWrapper(IMappableField valueTypedField, MappableFieldWrapper fieldInValueType)
		{
			_path = new List<IMappableField>() { valueTypedField };
			_path.AddRange(fieldInValueType.Path);
		}


		/// <summary>
		/// Gets the names of the fields in the path, delimited by the delimiter specified.
		/// </summary>
		/// <param name="delimiter">The delimiter.</param>
		public string GetPathAsString(string delimiter)
		{
			return string.Join(delimiter, _path.Select(f => f.Name));
		}


		/// <summary>
		/// Determines whether the specified object is a wrapper of the same path.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as MappableFieldWrapper;
			return (other != null) && other._path.SequenceEqual(_path);
		}


		/// <summary>
		/// Returns a hash code for this instance, based on the fields in the path.
		/// </summary>
		public override int GetHashCode()
		{
			return _path.Aggregate(17, (hash, f) => (hash * 31) + f.GetHashCode());
		}


		/// <summary>
		/// Returns the path as string.
		/// </summary>
		public override string ToString()
		{
			return this.PathAsString;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the fields in the path, from the field of the element itself to the wrapped field.
		/// </summary>
		public List<IMappableField> Path
		{
			get { return _path; }
		}

		/// <summary>
		/// Gets the wrapped field, the last field in the path.
		/// </summary>
		public IMappableField ReferredField
		{
			get { return _path[_path.Count - 1]; }
		}

		/// <summary>
		/// Gets a value indicating whether the wrapped field is a field inside a value type.
		/// </summary>
		public bool RepresentsValueTypeContainedField
		{
			get { return _path.Count > 1; }
		}

		/// <summary>
		/// Gets the names of the fields in the path, delimited by '.', e.g. Address.Street.
		/// </summary>
		public string PathAsString
		{
			get { return GetPathAsString("."); }
		}

		/// <summary>
		/// Gets the path as string to use in xml.
		/// </summary>
		public string PathAsStringForXml
		{
			get { return GetPathAsString("."); }
		}

		/// <summary>
		/// Gets the name to use for a target field name when the complete path is too long: the name of the wrapped field.
		/// </summary>
		public string PathAsStringForTargetFieldName
		{
			get { return this.ReferredField.Name; }
		}

		/// <summary>
		/// Gets the index to use when showing the wrapped field in a list: the index of the field of the element itself.
		/// </summary>
		public int FieldIndexForVisualization
		{
			get { return _path[0].FieldIndex; }
		}

		/// <summary>
		/// Gets a value indicating whether the wrapped field is optional.
		/// </summary>
		public bool IsOptional
		{
			get { return this.ReferredField.IsOptional; }
		}

		/// <summary>
		/// Gets a value indicating whether the wrapped field is part of the identifying fields.
		/// </summary>
		public bool IsPartOfIdentifyingFields
		{
			get { return this.ReferredField.IsPartOfIdentifyingFields; }
		}
		#endregion
	}
}

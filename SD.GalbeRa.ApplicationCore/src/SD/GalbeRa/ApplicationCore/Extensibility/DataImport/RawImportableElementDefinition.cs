using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Base class for the definitions of elements an importer offers to import (the first level info). The user marks the ones to import,
	/// after which the importer produces the data of those (the second level info).
	/// </summary>
	[Serializable]
	public class RawImportableElementDefinition : ISerializable, INotifyPropertyChanged, IDataErrorInfo
	{
		#region Class Member Declarations
		[NonSerialized]
		private Dictionary<string, string> _propertyErrors;
		private bool _importElement;
		#endregion

		/// <summary>
		/// Raised when a property has changed.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// Initializes a new instance of the <see cref="RawImportableElementDefinition"/> class.
		/// </summary>
		/// <param name="sourceName">The name of the element in the source.</param>
		/// <param name="elementType">The type of the element.</param>
		public RawImportableElementDefinition(string sourceName, ImportableElementType elementType)
		{
			this.SourceName = sourceName;
			this.ElementType = elementType;
			this.ObjectID = Guid.NewGuid();
		}


		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected RawImportableElementDefinition(SerializationInfo info, StreamingContext context)
		{
			this.SourceName = info.GetString("SourceName");
			this.ElementType = (ImportableElementType)info.GetInt32("ElementType");
			this.ObjectID = (Guid)info.GetValue("ObjectID", typeof(Guid));
			this.ImportElement = info.GetBoolean("ImportElement");
			this.IsIncludedDirectly = info.GetBoolean("IsIncludedDirectly");
		}


		/// <summary>
		/// Writes the data of this instance to the serialization info.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("SourceName", this.SourceName);
			info.AddValue("ElementType", (int)this.ElementType);
			info.AddValue("ObjectID", this.ObjectID);
			info.AddValue("ImportElement", this.ImportElement);
			info.AddValue("IsIncludedDirectly", this.IsIncludedDirectly);
		}


		/// <summary>
		/// Sets the error of the property specified. An empty error clears it.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="error">The error.</param>
		protected void SetPropertyError(string propertyName, string error)
		{
			if(_propertyErrors == null)
			{
				_propertyErrors = new Dictionary<string, string>();
			}
			if(string.IsNullOrEmpty(error))
			{
				_propertyErrors.Remove(propertyName);
			}
			else
			{
				_propertyErrors[propertyName] = error;
			}
		}


		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Name of the property which changed.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;
			if(handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}


		#region IDataErrorInfo Members
		/// <summary>
		/// Gets the errors of all properties, one per line.
		/// </summary>
		public string Error
		{
			get { return (_propertyErrors == null) ? string.Empty : string.Join(Environment.NewLine, _propertyErrors.Values); }
		}


		/// <summary>
		/// Gets the error of the property specified, or an empty string if there's none.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				string toReturn = null;
				if(_propertyErrors != null)
				{
					_propertyErrors.TryGetValue(columnName, out toReturn);
				}
				return toReturn ?? string.Empty;
			}
		}
		#endregion


		#region Class Property Declarations
		/// <summary>Gets the name of the element in the source.</summary>
		public string SourceName { get; private set; }
		/// <summary>Gets the type of the element.</summary>
		public ImportableElementType ElementType { get; private set; }
		/// <summary>Gets the id of this definition.</summary>
		public Guid ObjectID { get; private set; }
		/// <summary>Gets or sets a value indicating whether the user marked this element to be imported.</summary>
		public bool ImportElement
		{
			get { return _importElement; }
			set
			{
				_importElement = value;
				OnPropertyChanged("ImportElement");
			}
		}
		/// <summary>Gets or sets a value indicating whether this element is imported because it was selected, and not because another element
		/// needs it.</summary>
		public bool IsIncludedDirectly { get; set; }
		/// <summary>Gets the full name of the element in the source.</summary>
		public virtual string SourceFullName
		{
			get { return this.SourceName; }
		}
		/// <summary>Gets a value indicating whether the values set on this definition are valid.</summary>
		public virtual bool IsValid
		{
			get { return true; }
		}
		#endregion
	}
}

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface definition for field types.
	/// </summary>
	public interface IFieldType : System.ComponentModel.INotifyPropertyChanged, BRINENOR.Tools.Algorithmia.GeneralInterfaces.INotifyAsChanged, System.IComparable {
		/// <summary>
		/// Gets the type name.
		/// </summary>
		string TypeName { get; }
		/// <summary>
		/// Gets the field type name for Xml.
		/// </summary>
		string FieldTypeForXml { get; }
		/// <summary>
		/// Gets the type of the represented type.
		/// </summary>
		System.Type RepresentedType { get; }
		/// <summary>
		/// Gets the last changed property.
		/// </summary>
		string LastChangedProperty { get; }
		/// <summary>
		/// Gets the kind of type this instance contains.
		/// </summary>
		FieldTypeKind KindOfType { get; }

		/// <summary>
		/// Gets the default length.
		/// </summary>
		int DefaultLength { get; }

		/// <summary>
		/// Gets the default precision.
		/// </summary>
		int DefaultPrecision { get; }

		/// <summary>
		/// Gets the default scale.
		/// </summary>
		int DefaultScale { get; }
	}
}

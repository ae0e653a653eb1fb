using SD.GalbeRa.ApplicationCore.EntityModel;
namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport {
	/// <summary>
	/// Interface for importable objects with a field source
	/// </summary>
	public interface ImportableIDocumentFieldSource {
		/// <summary>
		/// Gets the kind of source the importable document fields come from.
		/// </summary>
		DocumentFieldSourceType SourceType { get;}
	}
}

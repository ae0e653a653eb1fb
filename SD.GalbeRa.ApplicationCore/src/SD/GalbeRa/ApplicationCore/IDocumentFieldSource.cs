using System;
using System.Linq;
using Microsoft.Win32;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Contains the various types of changes in the DocumentFieldSource
	/// </summary>
	public enum IDocumentFieldSourceChangeType
	{
		/// <summary>
		/// Value for SourceFieldName was changed
		/// </summary>
		SourceFieldName,
		/// <summary>
		/// Value for SourceNavigatorName was changed
		/// </summary>
		SourceNavigatorName,
		/// <summary>
		/// Value for SourceLastFieldName was changed
		/// </summary>
		SourceLastFieldName
	}


	/// <summary>
	/// Interface for the source of a DocumentFieldDefinition: an entity field, a document or a list of documents.
	/// </summary>
	public interface IDocumentFieldSource : INotifyAsChanged, INotifyAsRemoved
	{
		/// <summary>
		/// Event which is raised when one of the strings contained as fields in the document field source instance is changed
		/// </summary>
		event EventHandler<MemberChangedEventArgs<IDocumentFieldSourceChangeType, string>> ContainedStringPropertyChanged;


		/// <summary>
		/// Checks the passed in IDocumentFieldSource instance if it is the same as the current instance. If so, true is returned, otherwise false.
		/// </summary>
		/// <param name="source">IDocumentFieldSource instance to check</param>
		/// <returns>true if the current instance is the same as the instance passed in, otherwise false</returns>
		bool IsSame(IDocumentFieldSource source);

		
		/// <summary>
		/// Will link this IDocumentFieldSource with its containing TypeDefinitions and FieldElements.
		/// </summary>
		void BindEvents();


		/// <summary>
		/// Will unlink this IDocumentFieldSource from its containing TypeDefinitions and FieldElements
		/// </summary>
		void UnbindEvents();


		/// <summary>
		/// Serializes the object to the Writer specified.
		/// </summary>
		/// <param name="serializer">the serializer to use.</param>
		/// <param name="activeDocument">DocumentDefinitionBase containing the source</param>
		void SerializeToWriter(ISerializer serializer, DocumentDefinitionBase activeDocument);


		/// <summary>
	    /// Creates a copy of this source.
	    /// </summary>
	    /// <returns></returns>
	    IDocumentFieldSource Clone();


		/// <summary>
		/// Creates all validator objects for the given object. only called once.
		/// </summary>
		void CreateValidators();


		/// <summary>
		/// Will assign field and last field of the source given the Outputsettings container active project
		/// </summary>
		/// <param name="targetElementType">The element type this output setting value is applied to.</param>
		/// <param name="container">OutputSettings container which holds the framework settings for the active project.</param>
		void UpdateOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container);



		/// <summary>
		/// Reference to the FieldElement this object instance is used for.
		/// </summary>
		DocumentFieldDefinition ContainingField { get; set; }

	    /// <summary>
	    /// The name of the element of the source. For a field it's the name of the field, for a document it's the name of the document and for a navigator it's 
        /// the name of the navigator. (not as used in the source name property)
	    /// </summary>
	    string ElementName { get; }


		/// <summary>
		/// Returns the type of source wich is actualy used. E.g., for an IDocumentFieldSource instance, which is of type DocumentSource, the SourceType property
		/// returns DocumentFieldSourceType.Document
		/// </summary>
		DocumentFieldSourceType SourceType { get; }

		/// <summary>
		/// Returns a human readable string version of the SourceType property
		/// </summary>
		string SourceElementTypeAsString
		{
			// A read-only text form of SourceType, for showing to the user.
			get;
		}
	}
}

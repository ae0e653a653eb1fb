using System;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Enum for flags specifying if we have a normal project setting, or a setting that applies to a specific element in an entity model (E.g. Typedef setting) or derived model. 
	/// </summary>
	[Flags]
	public enum FrameworkSettingTargetElementType
	{
		/// <summary>
		/// Each element type is its own power of two so they can be combined; Entity | TypedView is
		/// 2 | 16 = 18. A new member needs the next free bit, 2097152.
		/// </summary>
		None = 0,
        /// <summary>
        /// Project uses All, so it applies to entity, relational and derived models alike.
        /// </summary>
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.All)]
		Project = 1,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        Entity = 2,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        ValueType = 4,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        TypedList = 8,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        TypedView = 16,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        SPCall = 32,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        NormalField = 64,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        TvfCall = 128,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        NavigatorSingleValue = 256,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        NavigatorCollection = 512,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        TypedListField = 1024,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        TypedViewField = 2048,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        SPCallParameter = 4096,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        FieldMappedOntoRelatedField = 8192,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.EntityModel)]
        TvfCallParameter = 16384,
        /// <summary>
        /// From here on the members belong to derived models; the ones above Project's use are for
        /// the entity model.
        /// </summary>
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.DerivedModel)]
        RootDerivedElement = 32768,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.DerivedModel)]
        EmbeddedDerivedElement = 65536,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.DerivedModel)]
        DerivedElementFieldScalar = 131072,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.DerivedModel)]
        DerivedElementFieldSetOfElements = 262144,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.DerivedModel)]
        DerivedElementFieldSingleElement = 524288,
        [SD.GalbeRa.ApplicationCore.Attributes.ModelTypeUsage(FrameworkUsingModelType.DerivedModel)]
		DerivedModel = 1048576,
		/// <summary>
		/// Foreign key field
		/// </summary>
		ForeignKeyField = 2097152,
		/// <summary>
		/// Field of a derived element extracted as identifier
		/// </summary>
		ExtractedIdentifier = 4194304,
		/// <summary>
		/// Filter property of a derived element
		/// </summary>
		FilterProperty = 8388608,
		/// <summary>
		/// Field of a value type definition
		/// </summary>
		ValueTypeDefinitionField = 16777216,
		/// <summary>
		/// Field of an embedded document
		/// </summary>
		EmbeddedDocumentField = 33554432,
		/// <summary>
		/// Field of a value type in a document
		/// </summary>
		ValueTypeDocumentField = 67108864,
		/// <summary>
		/// Field in a related element
		/// </summary>
		FieldInRelatedElement = 134217728
	}
}

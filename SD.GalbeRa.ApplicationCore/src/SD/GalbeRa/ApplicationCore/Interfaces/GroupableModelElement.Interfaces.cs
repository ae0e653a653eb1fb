using System.ComponentModel;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace SD.GalbeRa.ApplicationCore.Interfaces
{
    /// <summary>
    /// General interface for function mappable fields
    /// </summary>
    public interface IMappableField : INotifyPropertyChanged, INotifyAsChanged, INotifyAsRemoved
    {
        #region Class Property Declarations
        GroupableModelElement ContainingElement { get; }
        string Name { get; set; }
        string FullName { get; }
        string Description { get; }
        bool IsReadOnly { get; set; }
        bool IsOptional { get; set; }
        bool IsPartOfIdentifyingFields { get; set; }
        /// <summary>
        /// MaxLength, Precision and Scale have no setters here. They change only through
        /// SetNewFieldTypeProperties, which sets all three in one call.
        /// </summary>
        int MaxLength { get; }
        int Precision { get; }
        int Scale { get; }
        IFieldType FieldType { get; }
        MappableFieldType TypeOfMappableField { get; }
        /// <summary>
        /// Read-only flag for the caller. SetNewFieldType applies to simple fields only, so check
        /// this before calling it.
        /// </summary>
        bool CanSetNewFieldType { get; }
        /// <summary>
        /// Same name and type as IOutputSettingValuesTarget.OutputSettingValues, but this interface
        /// does not inherit that one. A field is therefore not usable as an output setting target
        /// through this contract alone.
        /// </summary>
        OutputSettingValuesContainer OutputSettingValues { get;  }
        bool IsForeignKeyField { get; }
        bool IsDiscriminator { get;  }
        /// <summary>
        /// 0-based index of the field. If the field represents a relation, and the relation doesn't contain  fieldIndexInPair, this property
        /// represents the index of the fieldin the projector (where each relation points to a different projector). If the field represents
        /// a field in an entity which participates in an inheritance hierarchy, the fieldindex represents the field index in the persitency model, not in the
        /// complete entity inheritance model.
        /// </summary>
        int FieldIndex { get; }
        #endregion

        #region Class Method Definitions

        /// <summary>
        /// Marks the field as removed. It is separate from the INotifyAsRemoved contract this
        /// interface also carries.
        /// </summary>
        void MarkAsRemoved();

        /// <summary>
        /// Sets the new field type for the mappable field. Applies to simple fields only. 
        /// </summary>
        /// <param name="newFieldType">The new field type.</param>
        void SetNewFieldType(IFieldType newFieldType);

        /// <summary>
        /// Sets the new field type properties for the field DataType
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="scale">The scale.</param>
        void SetNewFieldTypeProperties(int length, int precision, int scale);
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
	/// <summary>
	/// Class which represents a type conversion definition: it contains a couple (type converter type, db .net type) with a filter.
	/// </summary>
	public class TypeConversionDefinition : ISerializableToXml, INotifyPropertyChanged
	{
		#region Members
		private int _filterDbType;
		private int _filterLength;
		private int _filterPrecision;
		private int _filterScale;
		private bool _filterLengthSet, _filterPrecisionSet, _filterScaleSet, _filterDbTypeSet;

		// event

		/// <summary>
		/// Triggered when a property value is changed 
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="converterToUse"></param>
		/// <param name="dbDotNetType"></param>
		public TypeConversionDefinition(TypeConverterDefinition converterToUse, Type dbDotNetType)
		{
			ArgumentVerifier.CantBeNull(converterToUse, nameof(converterToUse));
			ArgumentVerifier.CantBeNull(dbDotNetType, nameof(dbDotNetType));
			this.ConverterToUse = converterToUse;
			_filterDbType = -1;
			_filterLength = 0;
			_filterPrecision = 0;
			_filterScale = 0;
			this.DbDotNetType = dbDotNetType;
			_filterLengthSet = _filterPrecisionSet = _filterScaleSet = _filterDbTypeSet = false;
			// The constructor assigns fields and auto-properties directly, so a new instance
			// starts unchanged and raises no events.
			this.IsChanged = false;
		}


		/// <summary>
		/// CTor for internal use only
		/// </summary>
		internal TypeConversionDefinition()
		{
		}


        
        /// <summary>
        /// Serializes the current instance to the writer specified.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        public void SerializeToWriter(ISerializer serializer)
		{
			// A definition without a converter writes nothing. A failed load clears
			// ConverterToUse, so the definition drops out of the project file on the next save.
			if(this.ConverterToUse == null)
			{
				return;
			}
			serializer.Writer.WriteStartElement("TypeConversionDefinition");
			serializer.Writer.WriteAttributeString("TypeConverter", ConverterToUse.TypeFullName);
			serializer.Writer.WriteAttributeString("DbDotNetType", this.DbDotNetType.GetFullTypeName());
			// Only filters whose Set flag is true are written. A filter value without its flag is
			// lost on save and comes back as "not set" on load.
			if(this.FilterDbTypeSet)
			{
				serializer.Writer.WriteAttributeString("FilterDbType", XmlConvert.ToString(this.FilterDbType));
			}
			if(this.FilterLengthSet)
			{
				serializer.Writer.WriteAttributeString("FilterLength", XmlConvert.ToString(this.FilterLength));
			}
			if(this.FilterPrecisionSet)
			{
				serializer.Writer.WriteAttributeString("FilterPrecision", XmlConvert.ToString(this.FilterPrecision));
			}
			if(this.FilterScaleSet)
			{
				serializer.Writer.WriteAttributeString("FilterScale", XmlConvert.ToString(this.FilterScale));
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the current instance from the xml reader specified
		/// </summary>
		/// <param name="localReader">The local reader.</param>
		/// <param name="typeConverterCoreTypes">The dictionary containing a lookup of type converter core types, in case the assembly has changed name ('_redirected' core types)</param>
		/// <param name="containingProject">The project that uses this instance</param>
		internal void DeserializeFromReader(XmlReader localReader, Dictionary<string, Type> typeConverterCoreTypes, Project containingProject)
		{
			// check typeconvertertype first, if not found fail 
			string typeConverter = localReader.GetAttribute("TypeConverter");
			// An unknown converter name aborts the load before any other attribute is read. The
			// definition is then reported as removed.
			this.ConverterToUse = containingProject.GetTypeConverterDefinition(typeConverter);
			if(this.ConverterToUse == null)
			{
				MessageManagerSingleton.GetInstance().DispatchMessage(
					new WarningMessage(MessageSourceConstants.ProjectIO, "DZ0004", false, "The type converter type '{0}' was not found. The associated type conversion definition was removed.", typeConverter));
				return;
			}
			string dbDotNetType = localReader.GetAttribute("DbDotNetType");
			if(!string.IsNullOrEmpty(dbDotNetType))
			{
				// Type.GetType is tried first. The lookup of redirected converter core types is
				// used when the name can't be resolved directly.
				DbDotNetType = Type.GetType(dbDotNetType) ?? typeConverterCoreTypes.GetValue(dbDotNetType);
			}
			// This is also reached when the attribute is missing or empty, because DbDotNetType
			// then keeps its prior value, which is null after the internal constructor.
			if(DbDotNetType == null)
			{
				// Clearing the converter marks this definition as removed, and SerializeToWriter
				// then skips it.
				this.ConverterToUse = null;
				MessageManagerSingleton.GetInstance().DispatchMessage(
					new WarningMessage(MessageSourceConstants.ProjectIO, "DZ0006", false, "The db .NET type '{0}' used in a type conversion definition for type converter '{1}' was not found. The associated type conversion definition was removed.", dbDotNetType, typeConverter));
				return;
			}

			// -1 means not set.
			_filterDbType = localReader.GetOptionalAttribute("FilterDbType", s => XmlConvert.ToInt32(s), -1);
			_filterDbTypeSet = (this.FilterDbType >= 0);
			_filterLength = localReader.GetOptionalAttribute("FilterLength", s => XmlConvert.ToInt32(s), -1);
			// The Set flag must be taken before the clamp on the next line. Clamping first would
			// turn a missing attribute's -1 into 0 and the flag would read as set. For example,
			// with FilterLength absent the reader returns -1, so the flag is false and 0 is
			// stored.
			_filterLengthSet = (this.FilterLength >= 0);
			_filterLength = ((this.FilterLength < 0) ? 0 : this.FilterLength);
			_filterPrecision = localReader.GetOptionalAttribute("FilterPrecision", s => XmlConvert.ToInt32(s), -1);
			// The flag is taken before clamping, as with FilterLength. A missing attribute gives
			// flag false and value 0.
			_filterPrecisionSet = (this.FilterPrecision >= 0);
			_filterPrecision = ((this.FilterPrecision < 0) ? 0 : this.FilterPrecision);
			_filterScale = localReader.GetOptionalAttribute("FilterScale", s => XmlConvert.ToInt32(s), -1);
			// The flag is taken before clamping, as with FilterLength. A missing attribute gives
			// flag false and value 0.
			_filterScaleSet = (this.FilterScale >= 0);
			_filterScale = ((this.FilterScale < 0) ? 0 : this.FilterScale);
		}


		/// <summary>
		/// IsChanged is only ever raised here, never reset. The event fires after the flag is set,
		/// so handlers see IsChanged as true.
		/// </summary>
		private void MarkElementAsChanged(string propertyName)
		{
			this.IsChanged = true;
			this.PropertyChanged.RaiseEvent(this, propertyName);
		}
		#region Class Property Declarations

		/// <summary>
		/// Gets the type of the converter internal core.
		/// </summary>
		/// <value>The type of the converter internal core.</value>
		public Type ConverterCoreType
		{
			get
			{
				// This is null when the converter couldn't be resolved on load.
				if(this.ConverterToUse!= null)
				{
					return this.ConverterToUse.CoreType;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the type of the converter.
		/// </summary>
		/// <value>The type of the converter.</value>
		public string ConverterToUseName 
		{ 
			get
			{ 
				if(this.ConverterToUse != null)
				{
					return this.ConverterToUse.ConverterInstance.GetType().ToString(); 
				}
				return string.Empty;
			} 
		}

		/// <summary>
		/// Gets the type of the converter's description.
		/// </summary>
		/// <value>The type of the converter.</value>
		public string ConverterToUseDescription
		{
			get
			{
				if(this.ConverterToUse != null)
				{
					return this.ConverterToUse.Description; 
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the converter to use.
		/// </summary>
		/// <value>The converter to use.</value>
		public TypeConverterDefinition ConverterToUse { get; set; }

		/// <summary>
		/// Gets or sets the type of the db .net.
		/// </summary>
		/// <value>The type of the db .net.</value>
		public Type DbDotNetType { get; set; }

		/// <summary>
		/// Gets or sets the filter db type.
		/// </summary>
		/// <value>The type of the db.</value>
		public int FilterDbType
		{
			get { return _filterDbType;}
			set 
			{ 
				// Value and Set flag are independent. Changing FilterDbType doesn't set
				// FilterDbTypeSet, so callers must set both for the filter to be saved.
				bool changed = (_filterDbType != value);
				_filterDbType = value;
				if(changed) 
				{
						MarkElementAsChanged("FilterDbType"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter Length.
		/// </summary>
		/// <value>The type of the Length.</value>
		public int FilterLength
		{
			get { return _filterLength;}
			set 
			{ 
				bool changed = (_filterLength != value);
				_filterLength = value;
				if(changed) 
				{
						MarkElementAsChanged("FilterLength"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter Precision.
		/// </summary>
		/// <value>The type of the Precision.</value>
		public int FilterPrecision
		{
			get { return _filterPrecision;}
			set 
			{ 
				bool changed = (_filterPrecision != value);
				_filterPrecision = value;
				if(changed) 
				{
						MarkElementAsChanged("FilterPrecision"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the filter Scale.
		/// </summary>
		/// <value>The type of the Scale.</value>
		public int FilterScale
		{
			get { return _filterScale;}
			set 
			{ 
				bool changed = (_filterScale != value);
				_filterScale = value;
				if(changed) 
				{
						MarkElementAsChanged("FilterScale"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [filter db type set].
		/// </summary>
		/// <value><c>true</c> if [filter db type set]; otherwise, <c>false</c>.</value>
		public bool FilterDbTypeSet
		{
			get
			{
				return _filterDbTypeSet;
			}
			set
			{
				bool changed = (_filterDbTypeSet != value);
				_filterDbTypeSet = value;
				if(changed)
				{
					MarkElementAsChanged("FilterDbTypeSet");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether FilterLength was set.
		/// </summary>
		/// <value><c>true</c> if FilterLength was set; otherwise, <c>false</c>.</value>
		public bool FilterLengthSet
		{
			get
			{
				return _filterLengthSet;
			}
			set
			{
				bool changed = (_filterLengthSet != value);
				_filterLengthSet = value;
				if(changed)
				{
						MarkElementAsChanged("FilterLengthSet"); 
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether FilterPrecision was set.
		/// </summary>
		/// <value><c>true</c> if FilterPrecision was set; otherwise, <c>false</c>.</value>
		public bool FilterPrecisionSet
		{
			get
			{
				return _filterPrecisionSet;
			}
			set
			{
				bool changed = (_filterPrecisionSet != value);
				_filterPrecisionSet = value;
				if(changed)
				{
					MarkElementAsChanged("FilterPrecisionSet");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether FilterScale was set.
		/// </summary>
		/// <value><c>true</c> if FilterScale was set; otherwise, <c>false</c>.</value>
		public bool FilterScaleSet
		{
			get
			{
				return _filterScaleSet;
			}
			set
			{
				bool changed = (_filterScaleSet != value);
				_filterScaleSet = value;
				if(changed)
				{
					MarkElementAsChanged("FilterScaleSet");
				}
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether this instance is changed.
		/// </summary>
		/// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
		public bool IsChanged { get; set; }
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Naming settings for derived elements. Each setter turns IsChanged on when its value really
	/// changes.
	/// </summary>
	public class DerivedModelSettings : ISerializableToXml
	{
		#region Class Member Declarations
		private bool _prefixDenormalizedFieldsWithNavigatorName;
		private bool _isChanged;
		private bool _syncDerivedElementNamesWithSourceElementNames;
		private string _derivedElementClassNameSuffix;

		// List of deserialization definitions
		private Dictionary<string, DeserializationDefinition> _deserializationDefinitions;
		// List of serialization definitions
		private List<SerializationDefinition> _serializationDefinitions;
		private DerivedModelDefinition _containingDerivedModel;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingDerivedModel"></param>
		public DerivedModelSettings(DerivedModelDefinition containingDerivedModel)
		{
			_containingDerivedModel = containingDerivedModel;
			InitClass();
			// Defaults are set before the (de)serializer tables are built, so any value missing
			// from the XML keeps its default.
			CreateValueSerializersDeserializers();
		}


		/// <summary>
		/// Inherits the setting from preferences, as configured in the user configuration.
		/// </summary>
		/// <param name="preferences">The preferences data.</param>
		public void InheritFromPreferences(UserConfiguration preferences)
		{
			if(preferences == null)
			{
				return;
			}

			this.PrefixDenormalizedFieldsWithNavigatorName = preferences.PrefixDenormalizedFieldsWithNavigatorName;
			this.DerivedElementClassNameSuffix = preferences.DerivedElementClassNameSuffix;
			this.SyncDerivedElementNamesWithSourceElementNames = preferences.SyncDerivedElementNamesWithSourceElementNames;
		}


		/// <summary>
		/// Serializes the configuration to XML
		/// </summary>
		/// <param name="serializer">Serializer to use</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("Settings");
			serializer.SerializeDataToXml(_serializationDefinitions, "Property");
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes the configuration from the reader passed in
		/// </summary>
		/// <param name="reader">Reader to read config from</param>
		public void DeserializeFromReader(XmlReader reader)
		{
			reader.PrepareReaderForFirstRead();
			using(var nestedReader = reader.GetSubtreeReader())
			{
				// Only properties listed in the table are read; an empty lambda is passed for the
				// callback.
				nestedReader.DeserializeXmlToData(_deserializationDefinitions, r => { });
			}
		}
		


		/// <summary>
		/// Clones this instance. Doesn't copy IsChanged, so cloned setting is in an unchanged state.
		/// </summary>
		/// <returns>cloned instance.</returns>
		public DerivedModelSettings Clone()
		{
			// The clone is made without a containing model, and its IsChanged is false since the
			// initializer only copies values that the object already holds.
			return new DerivedModelSettings(null)
			{
				DerivedElementClassNameSuffix = this.DerivedElementClassNameSuffix,
				PrefixDenormalizedFieldsWithNavigatorName = this.PrefixDenormalizedFieldsWithNavigatorName,
				SyncDerivedElementNamesWithSourceElementNames = this.SyncDerivedElementNamesWithSourceElementNames,
			};
		}


		/// <summary>
		/// Updates the settings specified. The values are taken from the settings passed in.
		/// </summary>
		/// <param name="newSettingValues">The new setting values.</param>
		internal void UpdateWithNewValues(DerivedModelSettings newSettingValues)
		{
			// The values go through the property setters, so IsChanged turns on only when a value
			// differs.
			this.DerivedElementClassNameSuffix = newSettingValues.DerivedElementClassNameSuffix;
			this.PrefixDenormalizedFieldsWithNavigatorName = newSettingValues.PrefixDenormalizedFieldsWithNavigatorName;
			this.SyncDerivedElementNamesWithSourceElementNames = newSettingValues.SyncDerivedElementNamesWithSourceElementNames;
		}


		/// <summary>
		/// Initializes the class.
		/// </summary>
		private void InitClass()
		{
			// initialize defaults here, so any setting which isn't overwritten is imported. This prevents errors at generation time
			// because of errors in the product which used to save fewer data fields to xml.
			_derivedElementClassNameSuffix = string.Empty;
			// Defaults: an empty suffix, prefixing on and name syncing off.
			_prefixDenormalizedFieldsWithNavigatorName = true;
			_syncDerivedElementNamesWithSourceElementNames = false;
		}


		/// <summary>
		/// Creates the value serializers and deserializers for the classes' definitions. Every user value field has to be accounted for in this 
		/// routine, by defining (de)serializer Func delegates in the _deserializationDefinitions and _serializationDefinitions
		/// collections. When a new userconfig entity is designed, the field values should be created and added to the collections.
		/// </summary>
		private void CreateValueSerializersDeserializers()
		{
			// key is the XML fragment used to persist the particular user configuration field. Needed to reuse serializer/deserializers with the other
			// config sets.
			_deserializationDefinitions = new Dictionary<string, DeserializationDefinition>();
			_serializationDefinitions = new List<SerializationDefinition>();

			// These keys must match the deserializer keys below, or saved values won't be read
			// back.
			_serializationDefinitions.Add(new SerializationDefinition("DerivedElementClassNameSuffix",	() => _derivedElementClassNameSuffix));
			_serializationDefinitions.Add(new SerializationDefinition("PrefixDenormalizedFieldsWithNavigatorName", () => XmlConvert.ToString(_prefixDenormalizedFieldsWithNavigatorName)));
			_serializationDefinitions.Add(new SerializationDefinition("SyncDerivedElementNamesWithSourceElementNames", () => XmlConvert.ToString(_syncDerivedElementNamesWithSourceElementNames)));

			var deserializers = new Dictionary<string, Action<string>>();
			deserializers.Add("DerivedElementClassNameSuffix",s=>_derivedElementClassNameSuffix=s);
			// XmlConvert.ToBoolean accepts only "true", "false", "1" or "0" and throws a
			// FormatException on any other value.
			deserializers.Add("PrefixDenormalizedFieldsWithNavigatorName", s => _prefixDenormalizedFieldsWithNavigatorName = XmlConvert.ToBoolean(s));
			deserializers.Add("SyncDerivedElementNamesWithSourceElementNames", s => _syncDerivedElementNamesWithSourceElementNames = XmlConvert.ToBoolean(s));

			var deserializationDefinition = new DeserializationDefinition(null, SerializationDefinitionTargetType.Property);
			deserializationDefinition.MemberSetFuncPerNameValue = deserializers;
			_deserializationDefinitions.Add("Property", deserializationDefinition);
		}
			
		#region Class Property Definitions
		/// <summary>
		/// When set to true (default), a field which is denormalized gets the navigator it is denormalized over as prefix to its name. This is done once. When set
		/// to false the field name is left as-is.
		/// </summary>
		[Category("Name construction")]
		[Description("When set to true (default), a field which is denormalized gets the navigator it is denormalized over as prefix to its name. This is done once. When set to false the field name is left as-is.")]
		public bool PrefixDenormalizedFieldsWithNavigatorName
		{
			get { return _prefixDenormalizedFieldsWithNavigatorName; }
			set
			{
				var toReturn = (_prefixDenormalizedFieldsWithNavigatorName != value);
				_prefixDenormalizedFieldsWithNavigatorName = value;
				// Uses |=, so IsChanged stays set until it is reset from outside, even when the
				// value is set back to what it was.
				_isChanged |= toReturn;
			}
		}


		/// <summary>
		/// When set to true (default is false), a field name is synced with the name of its source (e.g. entity field, navigator) if the source's name is changed. If you manually 
		/// rename the derived element field, it's left alone. When set to false (default) the field name is left as-is.
		/// </summary>
		[Category("Name construction")]
		[Description("When set to true (default is false), a field name is synced with the name of its source (e.g. entity field, navigator) if the source's name is changed. If you manually rename the derived element field, it's left alone. When set to false (default) the field name is left as-is.")]
		public bool SyncDerivedElementNamesWithSourceElementNames
		{
			get { return _syncDerivedElementNamesWithSourceElementNames; }
			set
			{
				var toReturn = (_syncDerivedElementNamesWithSourceElementNames != value);
				_syncDerivedElementNamesWithSourceElementNames = value;
				_isChanged |= toReturn;
			}
		}


		/// <summary>
		/// The class name suffix to append to the name of a Root Derived Element or an Embedded Derived Element to form the class name for that 
		/// element. Default is the empty string.
		/// </summary>
		[Category("Task performers, General")]
		[Description("The class name suffix to append to the name of a Root Derived Element or an Embedded Derived Element to form the class name for that element. Default is the empty string.")]
		public string DerivedElementClassNameSuffix
		{
			get { return _derivedElementClassNameSuffix; }
			set
			{
				var toReturn = (_derivedElementClassNameSuffix != value);
				_derivedElementClassNameSuffix = value;
				_isChanged |= toReturn;
			}
		}

		/// <summary>
		/// True if the setting object has changed, false otherwise. Can be manually reset (set when a new setting is created, therefore initially false and reset by code)
		/// </summary>
		public bool IsChanged
		{
			get { return _isChanged; }
			set { _isChanged = value; }
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// General container for output setting values, custom properties, additional namespaces and additional interfaces.
	/// Target framework independent. Can be used for any supported generator version. Used both in the configuration file as in the project file.
	/// </summary>
	public class OutputSettingValuesContainer : ISerializableToXml
	{
		#region Class Member Declarations
		private readonly FrameworkSettingTargetElementType _forTargetElementType;
		private Dictionary<string, object> _settingValues;
		private CustomProperties _customProperties;
		private List<string> _additionalInterfaces, _additionalNamespaces, _attributes, _ignoredDefaultAttributes, _ignoredDefaultAdditionalInterfaces, _ignoredDefaultAdditionalNamespaces;
		private readonly string _xmlElementName;
		private List<SettingRule> _attributeRules, _additionalInterfacesRules, _additionalNamespacesRules;
		#endregion
		
		#region Class Properties
		/// <summary>
		/// Gets a value indicating whether this instance is empty, that is, contains not SettingValues, no custom properties no IgnoredDefaultAdditionalInterfaces, no IgnoredDefaultAdditionalNamespaces, 
		/// no IgnoredDefaultAttributes, no AttributesWithRules, no AdditionalInterfacesWithRules, no AdditionalNamespacesWithRules
		/// </summary>
		public bool IsEmpty => SettingValues.Count<=0 && 
		                       CustomProperties.Count<=0 && 
		                       AdditionalInterfaces.Count<=0 && 
		                       AdditionalNamespaces.Count<=0 && 
		                       Attributes.Count<=0 && 
		                       IgnoredDefaultAttributes.Count<=0 && 
		                       IgnoredDefaultAdditionalInterfaces.Count<=0 && 
		                       IgnoredDefaultAdditionalNamespaces.Count<=0;

		/// <summary>
		/// Gets the framework element target type to which this container instance applies.
		/// </summary>
		public FrameworkSettingTargetElementType ForTargetElementType => _forTargetElementType;

		/// <summary>
		/// Gets or sets a value indicating whether the project containing this instance should be informed with an event if a value in this instance changes.
		/// Default: true. 
		/// </summary>
		/// <value>
		///   <c>true</c> if the project containing this instance should be informed with an event if a value in this instance changes; otherwise, <c>false</c>.
		/// </value>
		public bool NotifyProjectIfValueChanges { get; set; }

		/// <summary>
		/// Gets or sets the custom properties in this container.
		/// </summary>
		/// <value>
		/// The custom properties.
		/// </value>
		public CustomProperties CustomProperties
		{
			get => _customProperties;
			set
			{
				// A null value is ignored, so CustomProperties is never null after construction.
				if(value==null)
				{
					return;
				}
				SetCustomPropertiesInternal(value, true);
			}
		}

		/// <summary>
		/// Gets the attributes with rules as a list o pairs of attribute-rule
		/// </summary>
		public List<Pair<string, SettingRule>> AttributesWithRules => GetStringRulePairs(Attributes, AttributeRules);

		/// <summary>
		/// Gets the additional interfaces with rules as a list o pairs of additional interface-rule
		/// </summary>
		public List<Pair<string, SettingRule>> AdditionalInterfacesWithRules => GetStringRulePairs(AdditionalInterfaces, AdditionalInterfacesRules);

		/// <summary>
		/// Gets the additional namespaces with rules as a list o pairs of additional namespace-rule
		/// </summary>
		public List<Pair<string, SettingRule>> AdditionalNamespacesWithRules => GetStringRulePairs(AdditionalNamespaces, AdditionalNamespacesRules);

		/// <summary>
		/// Gets the list of inherited settings from the framework's additional interfaces which aren't to be used.
		/// </summary>
		public List<string> IgnoredDefaultAdditionalInterfaces => _ignoredDefaultAdditionalInterfaces ?? (_ignoredDefaultAdditionalInterfaces = new List<string>());

		/// <summary>
		/// Gets the list of inherited settings from the framework's additional namespaces which aren't to be used.
		/// </summary>
		public List<string> IgnoredDefaultAdditionalNamespaces => _ignoredDefaultAdditionalNamespaces ?? (_ignoredDefaultAdditionalNamespaces = new List<string>());

		/// <summary>
		/// Gets the list of inherited settings from the framework's attributes which aren't to be used.
		/// </summary>
		public List<string> IgnoredDefaultAttributes => _ignoredDefaultAttributes ?? (_ignoredDefaultAttributes = new List<string>());
		#endregion


		#region Class Properties Internals
		/// <summary>
		/// Gets the XML element name to use when serializing an instance of this class. Used for the containing element. 
		/// </summary>
		internal string XmlElementName => _xmlElementName;

		/// <summary>
		/// Gets or sets the containing element of this value container. This is necessary to resolve other rules, so set this property after creating a new instance. 
		/// </summary>
		internal IOutputSettingValuesTarget ContainingElement { get; set; }
		#endregion


		#region Class Properties Privates
		private List<string> AdditionalNamespaces => _additionalNamespaces ?? (_additionalNamespaces = new List<string>());

		private List<string> AdditionalInterfaces => _additionalInterfaces ?? (_additionalInterfaces = new List<string>());

		private List<string> Attributes => _attributes ?? (_attributes = new List<string>());
		
		private List<SettingRule> AttributeRules => _attributeRules ?? (_attributeRules = new List<SettingRule>());

		private List<SettingRule> AdditionalInterfacesRules => _additionalInterfacesRules ?? (_additionalInterfacesRules = new List<SettingRule>());

		private List<SettingRule> AdditionalNamespacesRules => _additionalNamespacesRules ?? (_additionalNamespacesRules = new List<SettingRule>());

		private Dictionary<string, object> SettingValues => _settingValues ?? (_settingValues = new Dictionary<string, object>());
		#endregion


		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="OutputSettingValuesContainer"/> class. Used for project settings.
		/// </summary>
		/// <param name="forTargetElementType">The framework setting target element type to which the settings in this container apply.</param>
		public OutputSettingValuesContainer(FrameworkSettingTargetElementType forTargetElementType) : this(forTargetElementType, "OutputSettingValues")
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OutputSettingValuesContainer"/> class. 
		/// </summary>
		/// <param name="forTargetElementType">The framework setting target element type to which the settings in this container apply.</param>
		/// <param name="xmlElementName">Name of the XML element.</param>
		internal OutputSettingValuesContainer(FrameworkSettingTargetElementType forTargetElementType, string xmlElementName)
		{
			_forTargetElementType = forTargetElementType;
			_customProperties = new CustomProperties();
			BindCustomPropertiesEvents();
			_xmlElementName = xmlElementName;
			// A null or empty element name falls back to "OutputSettingValues", the name the
			// public constructor uses.
			if(string.IsNullOrEmpty(xmlElementName))
			{
				_xmlElementName = "OutputSettingValues";
			}
			NotifyProjectIfValueChanges = true;
		}
		#endregion


		#region Class Interface implementation
		/// <summary>
		/// Serializes this instance to the writer specified. 
		/// </summary>
		/// <param name="serializer">Serializer instance to use to serialize this object</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// An empty container writes no element at all, not even an empty one. IsEmpty does not
			// check the rule lists, but every rule belongs to a string slot, so a container with
			// no strings has nothing to write in them.
			if(IsEmpty)
			{
                return;
            }

            serializer.Writer.WriteStartElement(_xmlElementName);

            this.CustomProperties.SerializeToWriter(serializer);
            SerializeSettingValues(serializer);
            SerializeAdditionalInterfaces(serializer);
			SerializeAdditionalNamespaces(serializer);
            SerializeAttributes(serializer);
			SerializeRules(serializer, this.AttributeRules, "AttributeRules");
			SerializeRules(serializer, this.AdditionalInterfacesRules, "AdditionalInterfacesRules");
			SerializeRules(serializer, this.AdditionalNamespacesRules, "AdditionalNamespacesRules");
            SerializeIgnoredDefaultAdditionalInterfaces(serializer);
            SerializeIgnoredDefaultAdditionalNamespaces(serializer);
            SerializeIgnoredDefaultAttributes(serializer);

            serializer.Writer.WriteEndElement();
		}


        /// <summary>
        /// Deserializes the object from the reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        public void DeserializeFromReader(XmlReader reader)
		{
            // Everything except custom properties is cleared first, because reading appends to the
            // lists and fills rule slots by index; custom properties read their own content.
            this.AttributeRules.Clear();
			this.Attributes.Clear();
			this.AdditionalInterfaces.Clear();
            this.AdditionalInterfacesRules.Clear();
            this.AdditionalNamespaces.Clear();
            this.AdditionalNamespacesRules.Clear();
			this.IgnoredDefaultAdditionalInterfaces.Clear();
            this.IgnoredDefaultAdditionalNamespaces.Clear();
            this.IgnoredDefaultAttributes.Clear();
            this.SettingValues.Clear();

            using(var subTree = reader.GetSubtreeReader())
            {
                while(subTree.ReadNext())
                {
                    switch(subTree.LocalName)
                    {
                        case "SettingValues":
                            DeserializeSettingValues(subTree);
                            break;
                        case "Interfaces":
                            DeserializeStringList(subTree, AdditionalInterfaces, "Name");
                            // One null rule slot is added per string so the rules list keeps the
                            // same length as the string list and a later rules element can fill
                            // slots by index. For example, three interfaces give three null slots,
                            // and a Rule with Index 1 then replaces the second slot.
                            foreach(var v in this.AdditionalInterfaces)
                            {
                                this.AdditionalInterfacesRules.Add(null);
                            }
                            break;
                        case "Namespaces":
                            DeserializeStringList(subTree, AdditionalNamespaces, "Name");
                            foreach(var v in this.AdditionalNamespaces)
                            {
                                this.AdditionalNamespacesRules.Add(null);
                            }
                            break;
                        // Rule elements fill slots created when the matching string list was read.
                        // SerializeToWriter always writes the string lists before the rule lists,
                        // which keeps this order in saved files.
                        case "AttributeRules":
                            DeserializeRules(subTree, this.AttributeRules);
                            break;
                        case "Attributes":
                            DeserializeStringList(subTree, this.Attributes, "Value");
                            foreach(var v in this.Attributes)
                            {
                                this.AttributeRules.Add(null);
                            }
                            break;
                        case "CustomProperties":
                            this.CustomProperties.DeserializeFromReader(subTree);
                            break;
                        case "AdditionalInterfacesRules":
                            DeserializeRules(subTree, this.AdditionalInterfacesRules);
                            break;
                        case "AdditionalNamespacesRules":
                            DeserializeRules(subTree, this.AdditionalNamespacesRules);
                            break;
                        case "IgnoredDefaultAttributes":
                            DeserializeStringList(subTree, this.IgnoredDefaultAttributes, "Value");
                            break;
                        case "IgnoredDefaultInterfaces":
                            DeserializeStringList(subTree, this.IgnoredDefaultAdditionalInterfaces, "Name");
                            break;
                        case "IgnoredDefaultNamespaces":
                            DeserializeStringList(subTree, this.IgnoredDefaultAdditionalNamespaces, "Name");
                            break;
                    }
                }
            }
        }
		#endregion


		#region Class API
		/// <summary>
		/// Gets the property bag for editing purposes based on the framework information passed in.
		/// </summary>
		/// <param name="frameworkHolder">ITargetFrameworkHolder object holding the target framework and the setting values for that target framework.</param>
		/// <returns></returns>
		public PropertyBag GetPropertyBagForEditing(ITargetFrameworkHolder frameworkHolder)
		{
			ArgumentVerifier.CantBeNull(frameworkHolder, "frameworkHolder");
			var framework = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(frameworkHolder.TargetFrameworkName);
			if(framework == null)
			{
				return new PropertyBag();
			}
			var settings = framework.GetSettingDefinitionsFiltered(this._forTargetElementType, frameworkHolder.UseLegacyDefaults);
			// Project-level definitions are used to find the setting named by DefaultSource,
			// because the value it points to is a project setting.
			var allSettings = framework.GetSettingDefinitionsFiltered(FrameworkSettingTargetElementType.Project, frameworkHolder.UseLegacyDefaults);
			
			var toReturn = new PropertyBag();
			// Only visible setting definitions for this container's target element type become
			// editable properties.
			foreach(var s in from SettingDefinition s in settings
			                 where s.IsVisible
			                 select s)
			{
				var description = (s.Description??string.Empty).Trim();
				if(!string.IsNullOrEmpty(description))
				{
					if(!description.EndsWith("."))
					{
						description += ".";
					}
					description += " ";
				}
				if(!string.IsNullOrEmpty(s.DefaultSource))
				{
					// When a setting takes its default from another setting, that setting's name
					// is added to the description, after the description text and its closing ".
					// ".
					description = string.Format("{0}This setting's default value is set through the default setting '{1}' in the framework specific settings in the Project Settings.", description, s.DefaultSource);
				}
				var p = new PropertySpecification(s.Name, s.GetSettingType(), s.Category, description);
				if(!string.IsNullOrEmpty(s.Source))
				{
					// it's a value from a value list, so set the type converter to use and fill the value list. 
					string valueListName = s.Source;
					var valueList = framework.ValueLists.FirstOrDefault(vl => vl.Name == valueListName);
					if(valueList != null)
					{
						p.ValueList.AddRange(valueList.Select(vlv => vlv.ValueText));
						p.TypeConverterType = typeof(PropertySpecificationValuesListTypeConverter);
					}
				}
				if(string.IsNullOrEmpty(s.DefaultSource))
				{
					// no default source, set default value directly
					if(!string.IsNullOrEmpty(s.Default))
					{
						p.DefaultValue = s.GetDefaultAsRealValue();
					}
				}
				else
				{
					// there's a default source, set that value as default value. First get the setting
					// from the output setting values container. 
					object sourceValueSetting=frameworkHolder.OutputSettingValues.GetSettingValue(s.DefaultSource);
					if(sourceValueSetting==null)
					{
                        string defaultSourceSettingName = s.DefaultSource;
                        var source = allSettings.FirstOrDefault(sd => sd.Name == defaultSourceSettingName);
						if(source == null)
						{
							// not set. use default value set for the referred setting. 
							p.DefaultValue = s.GetDefaultAsRealValue();
						}
						else
						{
							p.DefaultValue = source.GetDefaultAsRealValue();
						}
					}
					else
					{
						p.DefaultValue = sourceValueSetting;
					}
				}
				if(!s.CanBeEmpty)
				{
					// For settings that may not be empty, an empty string typed into the editor is
					// stored as null. Through SetSettingValue, null removes the stored value, so
					// the setting falls back to its default.
					p.ConvertEmptyStringToNull = true;
				}
				// The display name is the setting name split into separate words joined with
				// spaces.
				p.Attributes.Add(new System.ComponentModel.DisplayNameAttribute(string.Join(" ", CoreUtils.FragmentizeString(s.Name, true, true))));
				toReturn.PropertySpecifications.Add(p);
			}
			// set the value getter function and setter function
			toReturn.ValueGetterFunc = s => this.GetSettingValue(s);
			toReturn.ValueSetterFunc = (n, v) => this.SetSettingValue(n, v);

			return toReturn;
		}
		

		/// <summary>
		/// Gets the real setting value: it resolves the defaults value based on the defaults container passed in.
		/// </summary>
		/// <param name="settingName">Name of the setting to get the setting value for.</param>
		/// <param name="defaultsContainer">The defaults container.</param>
		/// <returns></returns>
		public object GetRealSettingValue(string settingName, ITargetFrameworkHolder defaultsContainer)
		{
			object v=GetSettingValue(settingName);
			if(v!=null)
			{
				// not null, return  
				return v;
			}
			else
			{
				var framework = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(defaultsContainer.TargetFrameworkName);
				if(framework == null)
				{
					return null;
				}
				// find definition
				var def = framework.GetSettingDefinitionsFiltered(this._forTargetElementType, defaultsContainer.UseLegacyDefaults).FirstOrDefault(s => s.Name == settingName);
				// Resolution order is: a value stored locally, then the DefaultSource setting
				// value in the defaults container, then the referred definition's default, then
				// this definition's default. Null comes back if the framework or definition is not
				// found.
				return GetDefaultValueForSetting(def, framework, defaultsContainer, defaultsContainer.UseLegacyDefaults);
			}
		}


		/// <summary>
		/// Gets the real setting value for a boolean value setting: it resolves the defaults value based on the defaults container passed in.
		/// </summary>
		/// <param name="settingName">Name of the setting to get the setting value for.</param>
		/// <param name="defaultsContainer">The defaults container.</param>
		/// <returns></returns>
		public bool GetRealBoolSettingValue(string settingName, ITargetFrameworkHolder defaultsContainer)
		{
			// An unset or unresolvable setting gives false. A stored value of another boxed type
			// makes this cast throw.
			return (bool?)this.GetRealSettingValue(settingName, defaultsContainer)??false;
		}


		/// <summary>
		/// Gets the real string setting value: it resolves the defaults value based on the defaults container passed in.
		/// </summary>
		/// <param name="settingName">Name of the setting to get the setting value for.</param>
		/// <param name="defaultsContainer">The defaults container.</param>
		/// <returns></returns>
		public string GetRealStringSettingValue(string settingName, ITargetFrameworkHolder defaultsContainer)
		{
			return (string)this.GetRealSettingValue(settingName, defaultsContainer)??string.Empty;
		}

		/// <summary>
		/// Gets the real int setting value: it resolves the defaults value based on the defaults container passed in.
		/// </summary>
		/// <param name="settingName">Name of the setting to get the setting value for.</param>
		/// <param name="defaultsContainer">The defaults container.</param>
		/// <returns></returns>
		public int GetRealIntSettingValue(string settingName, ITargetFrameworkHolder defaultsContainer)
		{
			// An unset or unresolvable int setting gives -1, so callers can tell it apart from a
			// real 0.
			return (int?)this.GetRealSettingValue(settingName, defaultsContainer) ?? -1;
		}

		/// <summary>
		/// Gets the setting value as stored locally. This method doesn't resolve unset setting values to its defaults in the project's framework instance. Use <see cref="GetRealSettingValue"/> to do this.
		/// </summary>
		/// <param name="settingName">Name of the setting to get the setting value for.</param>
		/// <returns></returns>
		/// <remarks>Can be null if the setting has no value set, in that case the framework's default has to be set.</remarks>
		public object GetSettingValue(string settingName)
		{
			return SettingValues.GetValue(ProduceValueKey(settingName));
		}

		
		/// <summary>
		/// Gets the real additional interfaces: it resolves after union with defaults which were already resolved.
		/// </summary>
		/// <param name="defaultsContainer">The defaults container.</param>
		/// <returns></returns>
		public IEnumerable<string> GetRealAdditionalInterfaces(ITargetFrameworkHolder defaultsContainer)
		{
			// The defaults container combines the filtered defaults with this container's own list
			// and leaves out the ignored defaults. Rules are resolved against ContainingElement,
			// so it must be set before this is called.
			return defaultsContainer.GetOutputSettingValuesFilteredForTargetElementType(oscv => oscv.GetFilteredAdditionalInterfaces(this.ContainingElement), this._forTargetElementType, this.IgnoredDefaultAdditionalInterfaces, this.AdditionalInterfaces);
		}


		/// <summary>
		/// Gets the real additional namespaces: it resolves after union with defaults which were already resolved.
		/// </summary>
		/// <param name="defaultsContainer">The defaults container.</param>
		/// <returns></returns>
		public IEnumerable<string> GetRealAdditionalNamespaces(ITargetFrameworkHolder defaultsContainer)
		{
			return defaultsContainer.GetOutputSettingValuesFilteredForTargetElementType(oscv => oscv.GetFilteredAdditionalNamespaces(this.ContainingElement), this._forTargetElementType, this.IgnoredDefaultAdditionalNamespaces, this.AdditionalNamespaces);
		}


		/// <summary>
		/// Gets the real attributes: it resolves after union with defaults which were already resolved.
		/// </summary>
		/// <param name="defaultsContainer">The defaults container.</param>
		/// <returns></returns>
		public IEnumerable<string> GetRealAttributes(ITargetFrameworkHolder defaultsContainer)
		{
			return defaultsContainer.GetOutputSettingValuesFilteredForTargetElementType(oscv=>oscv.GetFilteredAttributes(this.ContainingElement), this._forTargetElementType, this.IgnoredDefaultAttributes, this.Attributes);
		}

		
		/// <summary>
		/// returns the attributes list where the rules which are set for the attributes match the settings target given
		/// </summary>
		/// <param name="settingsTarget">The settings target which the rules have to resolve against</param>
		/// <returns>the subset of the attributes for which their rules resolved to true</returns>
		public List<string> GetFilteredAttributes(IOutputSettingValuesTarget settingsTarget)
		{
			return GetFilteredStringList(settingsTarget, this.Attributes, this.AttributeRules);
		}


        /// <summary>
        /// returns the additional interfaces list where the rules which are set for the additional interfaces match the settings target given
        /// </summary>
        /// <param name="settingsTarget">The settings target which the rules have to resolve against</param>
        /// <returns>the subset of the additional interfaces for which their rules resolved to true</returns>
        public List<string> GetFilteredAdditionalInterfaces(IOutputSettingValuesTarget settingsTarget)
		{
			return GetFilteredStringList(settingsTarget, this.AdditionalInterfaces, this.AdditionalInterfacesRules);

        }


        /// <summary>
        /// returns the additional namespaces list where the rules which are set for the additional namespaces match the settings target given
        /// </summary>
        /// <param name="settingsTarget">The settings target which the rules have to resolve against</param>
        /// <returns>the subset of the additional namespaces for which their rules resolved to true</returns>
        public List<string> GetFilteredAdditionalNamespaces(IOutputSettingValuesTarget settingsTarget)
		{
			return GetFilteredStringList(settingsTarget, this.AdditionalNamespaces, this.AdditionalNamespacesRules);

		}

		
		/// <summary>
		/// Set the attributes with setting rules directly, replacing all existing attributes. Meant for setters of e.g. a property bag where the attributes are available
		/// as a list of pair-of-value-and-setting-rule tuples. 
		/// </summary>
		/// <param name="attributesWithRules">The attributes with rules.</param>
		public void SetAttributesWithRules(List<Pair<string, SettingRule>> attributesWithRules)
		{
			SetStringsWithRules(attributesWithRules, Attributes, AttributeRules);
		}

		/// <summary>
		/// Set the additional interfaces with setting rules directly, replacing all existing additional interfaces. Meant for setters of e.g. a property bag where the additional interfaces are available
		/// as a list of pair-of-value-and-setting-rule tuples. 
		/// </summary>
		/// <param name="additionalInterfacesWithRules">The attributes with rules.</param>
		public void SetAdditionalInterfacesWithRules(List<Pair<string, SettingRule>> additionalInterfacesWithRules)
		{
			SetStringsWithRules(additionalInterfacesWithRules, AdditionalInterfaces, AdditionalInterfacesRules);
		}

		/// <summary>
		/// Set the additional namespaces with setting rules directly, replacing all existing additional namespaces. Meant for setters of e.g. a property bag where the additional namespaces are available
		/// as a list of pair-of-value-and-setting-rule tuples. 
		/// </summary>
		/// <param name="additionalNamespacesWithRules">The attributes with rules.</param>
		public void SetAdditionalNamespacesWithRules(List<Pair<string, SettingRule>> additionalNamespacesWithRules)
		{
			SetStringsWithRules(additionalNamespacesWithRules, AdditionalNamespaces, AdditionalNamespacesRules);
		}


        /// <summary>
        /// Sets the value for the setting name passed in.
        /// </summary>
        /// <param name="settingName">Name of the setting.</param>
        /// <param name="value">The value.</param>
        /// <param name="updateValueIfExists">if set to true and a value for the setting already exists, it will be replaced by the value passed in</param>
        public void SetSettingValue(string settingName, object value, bool updateValueIfExists = true)
        {
            bool markAsChanged = false;
            string valueKey = ProduceValueKey(settingName);
            // With updateValueIfExists set to false, an existing value is left untouched. A key
            // that is not present yet is added, even when the value is null.
            if (SettingValues.ContainsKey(valueKey))
            {
                if(updateValueIfExists)
                {
                    // Passing null for an existing key removes the value, which makes the setting
                    // fall back to its default.
                    if(value == null)
                    {
                        // remove value
                        SettingValues.Remove(valueKey);
                        markAsChanged = true;
                    }
                    else
                    {
                        // update value only if they're different
                        if(!GeneralUtils.ValuesAreEqual(SettingValues.GetValue(valueKey), value))
                        {
                            SettingValues[valueKey] = value;
                            markAsChanged = true;
                        }
                    }
                }
            }
            else
            {
                SettingValues.Add(valueKey, value);
                markAsChanged = true;
            }
            if(markAsChanged)
            {
                MarkElementAsChanged();
            }
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public OutputSettingValuesContainer Clone()
		{
			// The clone starts with NotifyProjectIfValueChanges set to true. Lists are copied
			// entry by entry, but SettingRule instances are shared with this instance; only the
			// custom properties are deep-copied.
			var clone = new OutputSettingValuesContainer(this.ForTargetElementType, _xmlElementName);
			foreach (var kvp in this.SettingValues)
			{
				clone.SettingValues.Add(kvp.Key, kvp.Value);
			}
			// No change event is raised, because the clone is not yet part of any project.
			clone.SetCustomPropertiesInternal(_customProperties.CreateDeepCopy(), false);
			clone.Attributes.AddRange(this.Attributes);
			clone.AttributeRules.AddRange(this.AttributeRules);
			clone.AdditionalInterfaces.AddRange(this.AdditionalInterfaces);
			clone.AdditionalInterfacesRules.AddRange(this.AdditionalInterfacesRules);
			clone.AdditionalNamespaces.AddRange(this.AdditionalNamespaces);
			clone.AdditionalNamespacesRules.AddRange(this.AdditionalNamespacesRules);
			clone.IgnoredDefaultAdditionalInterfaces.AddRange(this.IgnoredDefaultAdditionalInterfaces);
			clone.IgnoredDefaultAdditionalNamespaces.AddRange(this.IgnoredDefaultAdditionalNamespaces);
			clone.IgnoredDefaultAttributes.AddRange(this.IgnoredDefaultAttributes);

			return clone;
		}


		/// <summary>
		/// Notifies the project if the value changes, if required.
		/// </summary>
		public void MarkElementAsChanged()
		{
			// When notification is off, no change event is sent, but the change itself still
			// happens.
			if(!this.NotifyProjectIfValueChanges)
			{
				return;
			}
			EventRedispatcherSingleton.GetInstance().RedispatchSettingValueChanged();
		}


        /// <summary>
        /// Adds a value with the default for each setting in the framework settings passed in, if this instance has no value for that setting yet.
        /// </summary>
        /// <param name="frameworkSettings">The collection of settings to fit this instance container to</param>
        public void UpdateContainedSettingsListWithFrameworkSettings(List<SettingDefinition> frameworkSettings)
        {
            // for each setting definition, add a value with defaults
            foreach(SettingDefinition toCheck in frameworkSettings)
            {
                // updateValueIfExists is false, so values the user already set are kept and only
                // missing settings get their default value.
                this.SetSettingValue(toCheck.Name, toCheck.GetDefaultAsRealValue(), false);
            }
        }


		/// <summary>
		/// Updates the container with defaults: removes entries which match entries in the defaultsContainer exactly
		/// </summary>
		/// <param name="defaultsContainer">The defaults container.</param>
		public void UpdateContainedDataWithDefaults(OutputSettingValuesContainer defaultsContainer)
		{
			// Defaults of a different element type don't apply, so nothing is pruned.
			if(defaultsContainer==null || defaultsContainer.ForTargetElementType!=this._forTargetElementType)
			{
				return;
			}
			bool hasDataRemoved = false;
			// contained in defaultsContainer:
			// attributes, additional interfaces, additional namespaces, 
			// attribute rules, additional interfaces rules and additional namespaces rules have to be removed if they're in the defaultsContainer too and with the same
			// rule
			// and the ignorelists only have to be removed.
			foreach (var attribute in this.IgnoredDefaultAttributes.Except(defaultsContainer.Attributes).ToList())
			{
				// remove from list as it's not found 
				this.IgnoredDefaultAttributes.Remove(attribute);
				hasDataRemoved = true;
			}
			foreach (var additionalInterface in this.IgnoredDefaultAdditionalInterfaces.Except(defaultsContainer.AdditionalInterfaces).ToList())
			{
				this.IgnoredDefaultAdditionalInterfaces.Remove(additionalInterface);
				hasDataRemoved = true;
			}
			foreach (var additionalNamespace in this.IgnoredDefaultAdditionalNamespaces.Except(defaultsContainer.AdditionalNamespaces).ToList())
			{
				// remove from list as it's not found 
				this.IgnoredDefaultAdditionalNamespaces.Remove(additionalNamespace);
				hasDataRemoved = true;
			}
			// Strings that are also in the defaults are removed together with their rule slot,
			// which keeps both lists aligned. Only the string is compared, so an entry is removed
			// even when its rule differs from the one in the defaults.
			foreach (var value in this.Attributes.Intersect(defaultsContainer.Attributes).ToList())
			{
				// IndexOf finds the first occurrence only. Intersect returns each value once, so
				// if a string appears more than once, the later copies stay.
				int index = this.Attributes.IndexOf(value);
				if (index >= 0)
				{
					this.Attributes.RemoveAt(index);
					this.AttributeRules.RemoveAt(index);
					hasDataRemoved = true;
				}
			}
			foreach (var value in this.AdditionalInterfaces.Intersect(defaultsContainer.AdditionalInterfaces).ToList())
			{
				int index = this.AdditionalInterfaces.IndexOf(value);
				if (index >= 0)
				{
					this.AdditionalInterfaces.RemoveAt(index);
					this.AdditionalInterfacesRules.RemoveAt(index);
					hasDataRemoved = true;
				}
			}
			foreach (var value in this.AdditionalNamespaces.Intersect(defaultsContainer.AdditionalNamespaces).ToList())
			{
				int index = this.AdditionalNamespaces.IndexOf(value);
				if (index >= 0)
				{
					this.AdditionalNamespaces.RemoveAt(index);
					this.AdditionalNamespacesRules.RemoveAt(index);
					hasDataRemoved = true;
				}
			}
			if(hasDataRemoved)
			{
				this.MarkElementAsChanged();
			}
		}

		#region Equals and GetHashCode

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var toCompareWith = obj as OutputSettingValuesContainer;
			if(toCompareWith == null)
			{
				// clearly not equal
				return false;
			}
			// Setting values count toward equality, but custom properties do not.
			if(toCompareWith.SettingValues.Count != this.SettingValues.Count)
			{
				// different count, not equal. 
				return false;
			}
			bool toReturn = true;
			foreach (var kvp in this.SettingValues)
			{
				toReturn &= GeneralUtils.ValuesAreEqual(toCompareWith.GetSettingValue(kvp.Key), kvp.Value);
				if(!toReturn)
				{
					break;
				}
			}
			// String lists are compared in order, including their rules, while ignore lists are
			// compared as sets.
			toReturn &= CompareStringListsWithRules(toCompareWith.AttributesWithRules, this.Attributes, this.AttributeRules);
			toReturn &= CompareStringListsWithRules(toCompareWith.AdditionalInterfacesWithRules, this.AdditionalInterfaces, this.AdditionalInterfacesRules);
			toReturn &= CompareStringListsWithRules(toCompareWith.AdditionalNamespacesWithRules, this.AdditionalNamespaces, this.AdditionalNamespacesRules);
			
			toReturn &= this.IgnoredDefaultAttributes.SetEqual(toCompareWith.IgnoredDefaultAttributes);
			toReturn &= this.IgnoredDefaultAdditionalInterfaces.SetEqual(toCompareWith.IgnoredDefaultAdditionalInterfaces);
			toReturn &= this.IgnoredDefaultAdditionalNamespaces.SetEqual(toCompareWith.IgnoredDefaultAdditionalNamespaces);
			return toReturn;
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// The hash starts from the reference-based base hash, so two different instances that
			// compare as equal will almost always get different hash codes.
			if(this.SettingValues.Count <= 0)
			{
				return base.GetHashCode();
			}
			// base hash
			int toReturn = base.GetHashCode();

			// use all values in the dictionary for the xor, but only if they're not null.
			foreach (var v in this.SettingValues.Values.Where(v => v != null))
			{
				toReturn ^= v.GetHashCode();
			}
			return toReturn;
		}
		#endregion
		
		/// <summary>
		/// Merges with the value container passed in e.g. merges the user set values with the developer set ones by setting the right values. 
		/// </summary>
		/// <param name="toMergeWithThis">Container to merge with this container.</param>
		internal void MergeContainerWithThis(OutputSettingValuesContainer toMergeWithThis)
		{
			if(toMergeWithThis == null)
			{
				return;
			}
			// setting values: overwrite but keep present ones
			foreach (var kvp in toMergeWithThis.SettingValues)
			{
				// Incoming values win for keys present in both containers. No change event is
				// raised here.
				this.SettingValues[kvp.Key] = kvp.Value;
			}
			// lists: add only if not present.
			this.AddAttributeRange(toMergeWithThis.Attributes);
			this.AddAdditionalInterfacesRange(toMergeWithThis.AdditionalInterfaces);
			this.AddAdditionalNamespacesRange(toMergeWithThis.AdditionalNamespaces);

			// ignore lists: add only if differing ones.
			this.IgnoredDefaultAdditionalNamespaces.AddRange(toMergeWithThis.IgnoredDefaultAdditionalNamespaces.Except(this.IgnoredDefaultAdditionalNamespaces));
			this.IgnoredDefaultAdditionalInterfaces.AddRange(toMergeWithThis.IgnoredDefaultAdditionalInterfaces.Except(this.IgnoredDefaultAdditionalInterfaces));
			this.IgnoredDefaultAttributes.AddRange(toMergeWithThis.IgnoredDefaultAttributes.Except(this.IgnoredDefaultAttributes));

			// custom properties, merge and override.
			this._customProperties.MergeCustomProperties(toMergeWithThis.CustomProperties);
		}

		
		/// <summary>
		/// Adds all strings in the collection passed in. Default rules will be added too.
		/// </summary>
		/// <param name="toAdd">Collection to add</param>
		internal void AddAttributeRange(IEnumerable<string> toAdd)
		{
			AddStringRange(toAdd, this.Attributes, this.AttributeRules);
		}
		
		
		/// <summary>
		/// Adds all strings in the collection passed in. Default rules will be added too.
		/// </summary>
		/// <param name="toAdd">Collection to add</param>
		internal void AddAdditionalInterfacesRange(IEnumerable<string> toAdd)
		{
			AddStringRange(toAdd, this.AdditionalInterfaces, this.AdditionalInterfacesRules);
		}

		
		/// <summary>
		/// Adds all strings in the collection passed in. Default rules will be added too.
		/// </summary>
		/// <param name="toAdd">Collection to add</param>
		internal void AddAdditionalNamespacesRange(IEnumerable<string> toAdd)
		{
			AddStringRange(toAdd, this.AdditionalNamespaces, this.AdditionalNamespacesRules);
		}


		/// <summary>
		/// Sets the custom properties instance at hand, in an internal way. 
		/// </summary>
		/// <param name="value">The value to set</param>
		/// <param name="raiseEvent">if set to true, an event is raised using MarkElementAsChanged() if the instance differs from the previous one.</param>
		internal void SetCustomPropertiesInternal(CustomProperties value, bool raiseEvent)
		{
			// The handler is removed from the old instance before the swap, so changes made to the
			// replaced CustomProperties no longer raise events for this container.
			UnbindCustomPropertiesEvents();
			bool changed = _customProperties == null;
			if(_customProperties != null)
			{
				// Changed is decided by comparing contents, so assigning a copy with the same
				// contents raises no event.
				changed = !_customProperties.Equals(value);
			}
			_customProperties = value;
			BindCustomPropertiesEvents();
			if(changed && raiseEvent)
			{
				MarkElementAsChanged();
			}
		}

		#endregion


		#region Class Private Methods
		private bool CompareStringListsWithRules(List<Pair<string, SettingRule>> toCompareWith, List<string> toCompare, List<SettingRule> rulesToCompare)
		{
			// first check counts
			var toReturn = toCompare.Count == toCompareWith.Count;
			if(toReturn)
			{
				// check each pair.
				for(int i=0;i<toCompare.Count;i++)
				{
					toReturn &= toCompare[i] == toCompareWith[i].Value1;
					// A null rule only matches a null rule. A non-null rule is compared with
					// SettingRule.Equals.
					if(rulesToCompare[i]==null)
					{
						toReturn &= (toCompareWith[i].Value2==null);
					}
					else
					{
						toReturn &= rulesToCompare[i].Equals(toCompareWith[i].Value2);
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the setting's default value based on the settingDefinition passed in as a boxed native type instead of a textual value.
		/// </summary>
		/// <param name="settingDefinition">The setting definition.</param>
		/// <param name="framework">The framework which holds setting definition and targets etc.</param>
		/// <param name="defaultSettingsContainer">The default settings container as a TargetFrameworkHolder implementor.</param>
		/// <param name="useLegacyDefaults">if set to true, legacy defaults for the setting definitions are preferred above regular defaults.</param>
		/// <returns>default value for the settingDefinition passed in, or null in case the setting definition or framework passed in is null</returns>
		private static object GetDefaultValueForSetting(SettingDefinition settingDefinition, Framework framework, IOutputSettingValuesTarget defaultSettingsContainer, bool useLegacyDefaults)
		{
			if(settingDefinition == null)
			{
				return null;
			}
			object toReturn = null;
			var settings = framework.GetSettingDefinitionsFiltered(defaultSettingsContainer.TargetElementType, useLegacyDefaults);
			if(string.IsNullOrEmpty(settingDefinition.DefaultSource))
			{
				if(!string.IsNullOrEmpty(settingDefinition.Default))
				{
					toReturn = settingDefinition.GetDefaultAsRealValue();
				}
			}
			else
			{
				object sourceValueSetting = defaultSettingsContainer.OutputSettingValues.GetSettingValue(settingDefinition.DefaultSource);
				if(sourceValueSetting == null)
				{
					// default source not set. Take value from the settingDefinition directly but that is the default of the referred setting. 
                    string defaultSourceSettingName = settingDefinition.DefaultSource;
					var referredDefinition = settings.FirstOrDefault(sd => sd.Name == defaultSourceSettingName);
					if(referredDefinition == null)
					{
						// not found. Use the default of the settings of this settings definition as last resort. 
						toReturn = settingDefinition.GetDefaultAsRealValue();
					}
					else
					{
						toReturn = referredDefinition.GetDefaultAsRealValue();
					}
				}
				else
				{
					toReturn = sourceValueSetting;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Produces a unique settings value key given the name of the setting and the setting type (so element and project settings are stored separate)
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <returns></returns>
		private string ProduceValueKey(string settingName)
		{
			// The key prefix is the numeric value of the target element type, so values for
			// different element types never share a key. For example, type value 2 and setting "X"
			// give the key "2:X".
			string prefix = $"{(int)this._forTargetElementType}:";
			// A name that already carries this prefix is used as is, so keys taken from the
			// dictionary can be passed back in without getting a second prefix.
			return settingName.StartsWith(prefix) ? settingName : prefix + settingName;
		}


		/// <summary>
		/// Serializes the setting values. 
		/// </summary>
		private void SerializeSettingValues(ISerializer serializer)
		{
			if(this.SettingValues.Count <= 0)
			{
				return;
			}
            serializer.Writer.WriteStartElement("SettingValues");

			// sort by key before serializing. 
			foreach(var kvp in this.SettingValues.OrderBy(kvp=>kvp.Key))
			{
				// Null values are skipped, so they do not survive a save and load.
				if(kvp.Value != null)
				{
					// convert boolean values to normalized versions if the type is bool
					string valueToSerialize = kvp.Value.ToString();
					if(kvp.Value is bool)
					{
						// potential critical conversion problem if the other side isn't using invariant culture, however our app is always english US.
						valueToSerialize = XmlConvert.ToString((bool)kvp.Value);
					}
					serializer.Writer.WriteStartElement("SettingValue");
					serializer.Writer.WriteAttributeString("Name", kvp.Key);
					serializer.Writer.WriteAttributeString("Value", valueToSerialize);
					// The TypeCode number is stored so the reader can tell which values to turn
					// back into bool or int.
					serializer.Writer.WriteAttributeString("Type", ((int)Type.GetTypeCode(kvp.Value.GetType())).ToString());
					serializer.Writer.WriteEndElement(); // </SettingValue>
				}
			}

            serializer.Writer.WriteEndElement(); // </SettingValues>
		}


		/// <summary>
		/// Serializes the additional interfaces.
		/// </summary>
		private void SerializeAdditionalInterfaces(ISerializer serializer)
		{
			SerializeStringList(serializer, AdditionalInterfaces, "Interfaces", "Interface", "Name");
		}


		/// <summary>
		/// Serializes the additional namespaces.
		/// </summary>
		private void SerializeAdditionalNamespaces(ISerializer serializer)
		{
			SerializeStringList(serializer, this.AdditionalNamespaces, "Namespaces", "Namespace", "Name");
		}


		/// <summary>
		/// Serializes the attributes.
		/// </summary>
		private void SerializeAttributes(ISerializer serializer)
		{
			SerializeStringList(serializer, Attributes, "Attributes", "Attribute", "Value");
		}


		/// <summary>
		/// Serializes the setting rules in the list passed in.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		/// <param name="toSerialize">The collection to serialize.</param>
		/// <param name="elementName">Name of the element.</param>
		private void SerializeRules(ISerializer serializer, List<SettingRule> toSerialize, string elementName)
		{
			// The rules element is written only if at least one slot holds a non-empty rule. Null
			// slots are never written, and each rule written carries its slot index so it lands in
			// the right place on read.
			if(!toSerialize.Any(v => v != null && !v.IsEmpty))
			{
				// no non-empty rules, nothing to do
				return;
			}
			serializer.Writer.WriteStartElement(elementName);

			for(int i = 0; i < toSerialize.Count; i++)
			{
				if(toSerialize[i] != null)
				{
					toSerialize[i].SerializeToWriter(serializer, i);
				}
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Serializes the ignored default attributes.
		/// </summary>
		private void SerializeIgnoredDefaultAttributes(ISerializer serializer)
		{
			SerializeStringList(serializer, this.IgnoredDefaultAttributes, "IgnoredDefaultAttributes", "Attribute", "Value");
		}


		/// <summary>
		/// Serializes the ignored default additional namespaces.
		/// </summary>
		private void SerializeIgnoredDefaultAdditionalNamespaces(ISerializer serializer)
		{
			SerializeStringList(serializer, this.IgnoredDefaultAdditionalNamespaces, "IgnoredDefaultNamespaces", "Namespace", "Name");
		}


		/// <summary>
		/// Serializes the ignored default additional interfaces.
		/// </summary>
		private void SerializeIgnoredDefaultAdditionalInterfaces(ISerializer serializer)
		{
			SerializeStringList(serializer, this.IgnoredDefaultAdditionalInterfaces, "IgnoredDefaultInterfaces", "Interface", "Name");
		}


		/// <summary>
		/// Serializes a string list. 
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		/// <param name="toSerialize">To serialize.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="attributeName">Name of the attribute.</param>
		private static void SerializeStringList(ISerializer serializer, ICollection<string> toSerialize, string rootElementName, string elementName, string attributeName)
		{
			if(toSerialize.Count <= 0)
			{
				return;
			}

            serializer.Writer.WriteStartElement(rootElementName);

			foreach (var value in toSerialize)
			{
				serializer.Writer.WriteStartElement(elementName);
				serializer.Writer.WriteAttributeString(attributeName, value);
				serializer.Writer.WriteEndElement();
			}

            serializer.Writer.WriteEndElement();
		}

		
		/// <summary>
		/// Deserializes the rules and add these to the list passed in.
		/// </summary>
		/// <param name="reader">reader to read from</param>
		/// <param name="destination">Destination where the deserialized value should be stored</param>
		private void DeserializeRules(XmlReader reader, List<SettingRule> destination)
		{
            using(var subTree = reader.GetSubtreeReader())
            {
                while(subTree.ReadNext())
                {
                    if(subTree.LocalName == "Rule")
                    {
                        // The index is read from the outer reader, which sits on the same Rule
                        // element as the subtree reader, so it is the rule's own Index attribute;
                        // a missing Index maps to slot 0.
                        int index = XmlConvert.ToInt32(reader.GetAttribute("Index") ?? "0");
                        var rule = new SettingRule();
                        rule.DeserializeFromReader(subTree, this.ForTargetElementType);
                        // Assigns by position rather than adding, so the destination must already
                        // hold one slot per string; that is why the string list element has to be
                        // read before its rules element, otherwise this throws for an index past
                        // the end.
                        destination[index] = rule;
                    }
                }
            }
        }


        /// <summary>
        /// Deserializes the setting values. 
        /// </summary>
        private void DeserializeSettingValues(XmlReader reader)
		{
            using(var subTree = reader.GetSubtreeReader())
            {
                while(subTree.ReadNext())
                {
                    if(subTree.LocalName=="SettingValue")
                    {
						// A missing name gets a fresh GUID key so the value is still kept and
						// never overwrites another entry. The key is stored as read, so it keeps
						// the element type prefix that ProduceValueKey added when the value was
						// written.
						string key = reader.GetAttribute("Name") ?? Guid.NewGuid().ToString();
                        string sValue = reader.GetAttribute("Value") ?? string.Empty;
                        // A missing Type attribute gives an empty string to XmlConvert.ToInt32,
                        // which throws a FormatException.
                        var type = (TypeCode)XmlConvert.ToInt32(reader.GetAttribute("Type") ?? string.Empty);
                        object v;
                        switch(type)
                        {
                            case TypeCode.Boolean:
                                v = XmlConvert.ToBoolean(sValue);
                                break;
                            case TypeCode.Int32:
                                v = XmlConvert.ToInt32(sValue);
                                break;
                            // Every type code other than Boolean and Int32 is read back as the raw
                            // string, so only those two types are restored after a save and load.
                            default:
                                v = sValue;
                                break;
                        }
                        this.SettingValues[key] = v;
                    }
                }
            }
        }


		private void UnbindCustomPropertiesEvents()
		{
			if(_customProperties == null)
			{
				return;
			}
			_customProperties.ContentChanged -= _customProperties_ContentChanged;
		}

		private void BindCustomPropertiesEvents()
		{
			if(_customProperties == null)
			{
				return;
			}
			_customProperties.ContentChanged += _customProperties_ContentChanged;
		}
		
		private void _customProperties_ContentChanged(object sender, EventArgs e)
		{
			MarkElementAsChanged();
		}


		/// <summary>
		/// Every node in the subtree adds the named attribute's value, so a missing attribute adds
		/// null.
		/// </summary>
		private static void DeserializeStringList(XmlReader reader, ICollection<string> destination, string attributeName)
		{
            using(var subTree = reader.GetSubtreeReader())
            {
                while(subTree.ReadNext())
                {
                    destination.Add(subTree.GetAttribute(attributeName));
                }
            }
        }


		/// <summary>
		/// The rules list must be at least as long as the source list. A null rule means the string
		/// is always included.
		/// </summary>
		private List<string> GetFilteredStringList(IOutputSettingValuesTarget settingsTarget, List<string> source, List<SettingRule> rulesToApply)
		{
			var toReturn = new List<string>();
			for(int i = 0; i < source.Count; i++)
			{
				var rule = rulesToApply[i];
				if(rule==null || rule.Resolve(settingsTarget))
				{
					toReturn.Add(source[i]);
				}
			}
			return toReturn;
		}

		
		/// <summary>
		/// Both lists are cleared and rebuilt from the pairs, so they end up the same length. No
		/// change event is raised.
		/// </summary>
		private static void SetStringsWithRules(List<Pair<string, SettingRule>> stringsWithRules, List<string> stringDestination, List<SettingRule> rulesDestination)
		{
			rulesDestination.Clear();
			stringDestination.Clear();
			foreach(var s in stringsWithRules)
			{
				stringDestination.Add(s.Value1);
				rulesDestination.Add(s.Value2);
			}
		}

		
		private static void AddStringRange(IEnumerable<string> toAdd, List<string> destination, List<SettingRule> rules)
		{
			foreach(var s in toAdd)
			{
				// Strings already present are skipped, which keeps the list free of duplicates
				// when merging.
				if(destination.Contains(s))
				{
					continue;
				}
				destination.Add(s);
				rules.Add(null);
			}
		}


		/// <summary>
		/// Pairs strings with rules by position. The rules list must be at least as long as the
		/// string list, or this throws.
		/// </summary>
		private List<Pair<string, SettingRule>> GetStringRulePairs(List<string> stringSource, List<SettingRule> ruleSource)
		{
			var toReturn = new List<Pair<string, SettingRule>>();
			for(int i = 0; i < stringSource.Count; i++)
			{
				toReturn.Add(new Pair<string, SettingRule>(stringSource[i], ruleSource[i]));
			}
			return toReturn;
		}

		#endregion

	}
}

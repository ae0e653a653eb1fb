using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Reflection;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.DBDriverCore;
using System.Diagnostics;
using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Mapping;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks
{
	/// <summary>
	/// Class which models a framework definition file. These framework definition files contain definitions about which frameworks are available to use,
	/// and how each framework is configured: which setting definitions are available, whether a setting has documentation to show or not, which setting
	/// is visible in the designer and which aren't (i.e. the actual visibility of a setting is a framework characteristic).
	/// </summary>
	public class Framework
	{
		#region Class Member Declarations
		/// <summary>
		/// dictionary with key targetelementtype and as value the list of SettingDefinition objects for the target element type. Defaults to an empty list
		/// </summary>
		private readonly Dictionary<FrameworkSettingTargetElementType, List<SettingDefinition>> _cachedSettingDefinitionsPerTargetElementType;
		/// <summary>
		/// dictionary with key targetelementtype and as value the default attribute for the target element type. Defaults to an empty list
		/// </summary>
		private readonly MultiValueDictionary<FrameworkSettingTargetElementType, string> _defaultAttributesPerTargetElementType;
		/// <summary>
		/// dictionary with key targetelementtype and as value the default interface for the target element type. Defaults to an empty list
		/// </summary>
		private readonly MultiValueDictionary<FrameworkSettingTargetElementType, string> _defaultAdditionalInterfacesPerTargetElementType;
		/// <summary>
		/// dictionary with key targetelementtype and as value the default namespaces for the target element type. Defaults to an empty list
		/// </summary>
		private readonly MultiValueDictionary<FrameworkSettingTargetElementType, string> _defaultAdditionalNamespacesPerTargetElementType;
		/// <summary>
		/// set with accepted target type for enum to be assigned to. Empty if no target types are defined. 
		/// </summary>
		private HashSet<Type> _acceptedEnumTargetTypes;
		/// <summary>
		/// built at construction-time, contains type mappers for internal types to external types, to be used when the internal type in the dependent model isn't
		/// one that's natively supported by the target driver (e.g. database) and there's a difference between the underlying type repres
		/// </summary>
		private Dictionary<string, InternalTypeMappingSet> _internalTypeMappingsPerDriverID;

		/// <summary>
		/// static, readonly dictionary to map the awkward xml data on internal types to their .NET system type.
		/// </summary>
		private static Dictionary<string, Type> _internalTypeLookup;
		/// <summary>
		/// This value is used both by the constructor and when the sortOrder attribute is absent.
		/// </summary>
		private const int SortOrderDefault = 50;
		#endregion


		/// <summary>
		/// Class CTor
		/// </summary>
		static Framework()
		{
			// The lookup keys are the full type names as written in the definition files. A new
			// internal type must be registered here before the file can map it.
			_internalTypeLookup = new Dictionary<string, Type>();
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialGeography"] = typeof(SD.GalbeRa.DBDriverCore.SpatialGeography);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialGeometry"] = typeof(SD.GalbeRa.DBDriverCore.SpatialGeometry);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialGeometryCollection"] = typeof(SD.GalbeRa.DBDriverCore.SpatialGeometryCollection);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialLineString"] = typeof(SD.GalbeRa.DBDriverCore.SpatialLineString);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialMultiLineString"] = typeof(SD.GalbeRa.DBDriverCore.SpatialMultiLineString);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialMultiPoint"] = typeof(SD.GalbeRa.DBDriverCore.SpatialMultiPoint);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialMultiPolygon"] = typeof(SD.GalbeRa.DBDriverCore.SpatialMultiPolygon);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialPoint"] = typeof(SD.GalbeRa.DBDriverCore.SpatialPoint);
			_internalTypeLookup["SD.GalbeRa.DBDriverCore.SpatialPolygon"] = typeof(SD.GalbeRa.DBDriverCore.SpatialPolygon);
		}

		
		/// <summary>
		/// CTor
		/// </summary>
		public Framework()
		{
			this.Name = string.Empty;
			this.UsedByModelType = FrameworkUsingModelType.EntityModel;
			this.SupportedDriverIDs = new List<Guid>();
			this.SupportedPlatforms = new List<string>();
			this.SupportedTemplateGroups = new List<string>();
			this.ValidatorInstance = null;
			this.ValidatorAssemblyFileNamePath = string.Empty;
			this.SettingDefinitions = new List<SettingDefinition>();
			this.ValueLists = new List<ValueList>();
			this.SystemTypeConverters = new Dictionary<string, string>();
			this.SortOrder = SortOrderDefault;
			_defaultAdditionalInterfacesPerTargetElementType = new MultiValueDictionary<FrameworkSettingTargetElementType, string>();
			_defaultAttributesPerTargetElementType = new MultiValueDictionary<FrameworkSettingTargetElementType, string>();
			_defaultAdditionalNamespacesPerTargetElementType = new MultiValueDictionary<FrameworkSettingTargetElementType, string>();
			_cachedSettingDefinitionsPerTargetElementType = new Dictionary<FrameworkSettingTargetElementType, List<SettingDefinition>>();
			_acceptedEnumTargetTypes = new HashSet<Type>();
			this.DocumentationFolder = string.Empty;
			this.SupportsImplicitNumericConversions = false;
			_internalTypeMappingsPerDriverID = new Dictionary<string, InternalTypeMappingSet>();
		}


		/// <summary>
		/// Parses the framework settings node specified
		/// </summary>
		/// <param name="rootNode">Root node of the framework definition file.</param>
		/// <param name="settingDefinitions">Setting definitions node of the framework definition file</param>
		/// <param name="valueLists">Output parameter: All logical settings of this settings document for the framework</param>
		/// <param name="supportedFrameworks">The supported frameworks.</param>
		public static void ParseFrameworkSettingsNode(XmlNode rootNode, out List<SettingDefinition> settingDefinitions, out List<ValueList> valueLists, out List<string> supportedFrameworks)
		{
			settingDefinitions = new List<SettingDefinition>();
			valueLists = new List<ValueList>();
			supportedFrameworks = new List<string>();
			
			XmlNamespaceManager nsmgr = XmlUtils.GetNamespaceManager(rootNode.OwnerDocument);
			XmlNodeList nodes = rootNode.SelectNodes("/sd:frameworkSettings/sd:supportedFrameworks/*", nsmgr);
			if(nodes!=null)
			{
				// Entries without a name attribute (empty length) are skipped instead of producing
				// blank framework names.
				supportedFrameworks.AddRange(nodes.Cast<XmlNode>().Select(subelement => XmlUtils.GetAttributeValue(subelement, "name")).Where(name => name.Length>0));
			}

			nodes = rootNode.SelectNodes("/sd:frameworkSettings/sd:settingDefinitions/*", nsmgr);
			if(nodes!=null)
			{
				foreach(XmlNode node in nodes)
				{
					SettingDefinition definition = new SettingDefinition();
					Debug.Assert(node!=null, "node != null");
					definition.Name = XmlUtils.GetAttributeValue(node, "name");
					definition.Description = XmlUtils.GetAttributeValue(node, "description");
					definition.Category = XmlUtils.GetAttributeValue(node, "category");
					definition.Default = XmlUtils.GetAttributeValue(node, "default");
					definition.DefaultSource = XmlUtils.GetAttributeValue(node, "defaultSource");
					definition.Source = XmlUtils.GetAttributeValue(node, "source");
					definition.Type = XmlUtils.GetAttributeValue(node, "type");
					// If legacyDefault is absent, the legacy default falls back to the
					// already-read default value. Default must therefore be read first.
					definition.LegacyDefault = XmlUtils.GetAttributeValue(node, "legacyDefault", definition.Default);
					string targetElementTypeString = XmlUtils.GetAttributeValue(node, "targetElement");
					// Enum.Parse throws when targetElement is missing or names no enum member, so
					// every setting definition must carry a valid target element.
					definition.TargetElement = (FrameworkSettingTargetElementType)Enum.Parse(typeof(FrameworkSettingTargetElementType), targetElementTypeString);
					if(definition.Type == "enum")
					{
						if(definition.Source.Length<=0)
						{
							throw new ApplicationException("The setting definition '{0}' is specified as enum type but its source attribute is empty".AsFormatted(definition.Name));
						}
						// The type is loaded without throwing and with case-insensitive matching.
						// A null result is turned into a descriptive exception right below.
						Type enumType = Type.GetType(definition.Source, false, true);
						if(enumType==null)
						{
							throw new ApplicationException(
									 "The setting definition '{0}' is specified as enum type but the type definition '{1}' specified as the source attribute is not loadable. Please make sure the assembly is loadable from the GAC or from the probing path in the .config file.".AsFormatted(definition.Name, definition.Source));
						}
						else
						{
							definition.EnumType=enumType;
						}
					}
					// canBeEmpty
					targetElementTypeString = XmlUtils.GetAttributeValue(node, "canBeEmpty");
					if(!string.IsNullOrEmpty(targetElementTypeString))
					{
						definition.CanBeEmpty = (System.Xml.XmlConvert.ToBoolean(targetElementTypeString));
					}
					// isVisible
					targetElementTypeString = XmlUtils.GetAttributeValue(node, "isVisible");
					if(!string.IsNullOrEmpty(targetElementTypeString))
					{
						definition.IsVisible = (System.Xml.XmlConvert.ToBoolean(targetElementTypeString));
					}
					settingDefinitions.Add(definition);
				}
			}
			
			// parse all valuelists in the framework def node
			nodes = rootNode.SelectNodes("/sd:frameworkSettings/sd:valueLists/*", nsmgr);
			if(nodes!=null)
			{
				foreach(XmlNode node in nodes)
				{
					var valueList = new ValueList(XmlUtils.GetAttributeValue(node, "name"));
					var subnodes = node.SelectNodes("sd:value", nsmgr);
					if(subnodes!=null)
					{
						valueList.AddRange(subnodes.Cast<XmlNode>().Select(valueNode => new ValueListValue(XmlUtils.GetAttributeValue(valueNode, "displayText"), XmlUtils.GetAttributeValue(valueNode, "valueText"))));
						// A value list is added only when the value node query returns a list. An
						// empty list of values is still added.
						valueLists.Add(valueList);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Parses the framework definition node specified.
		/// </summary>
		/// <param name="rootNode">Root node with the framework definition</param>
		/// <returns></returns>
		public static Framework ParseFrameworkDefinitionNode(XmlNode rootNode)
		{
			XmlNamespaceManager nsmgr = XmlUtils.GetNamespaceManager(rootNode.OwnerDocument);
			
			string modelTypeObject = XmlUtils.GetAttributeValue(rootNode, "usedByModelType");
			string isLegacy = XmlUtils.GetAttributeValue(rootNode, "isLegacy");
			string sortOrder = XmlUtils.GetAttributeValue(rootNode, "sortOrder");
			string supportsImplicitEnumToNumericConversion = XmlUtils.GetAttributeValue(rootNode, "supportsImplicitEnumToNumericConversion");
			string supportsImplicitEnumToStringConversion = XmlUtils.GetAttributeValue(rootNode, "supportsImplicitEnumToStringConversion");
			Framework parsedFramework = new Framework()
			{
				Name = XmlUtils.GetAttributeValue(rootNode, "name"),
				DataFolder = XmlUtils.GetAttributeValue(rootNode, "dataFolder"),
				UsedByModelType = string.IsNullOrEmpty(modelTypeObject) ? FrameworkUsingModelType.EntityModel : (FrameworkUsingModelType)System.Xml.XmlConvert.ToInt32(modelTypeObject),
				IsLegacy = !string.IsNullOrEmpty(isLegacy) && XmlConvert.ToBoolean(isLegacy),
				SortOrder = string.IsNullOrEmpty(sortOrder) ? SortOrderDefault : XmlConvert.ToInt32(sortOrder),
				DocumentationFolder = XmlUtils.GetAttributeValue(rootNode, "documentationFolder")
			};

			// build the accepted types for enum conversions.
			parsedFramework.BuildAcceptedEnumTargetTypeList(string.IsNullOrEmpty(supportsImplicitEnumToNumericConversion) || XmlConvert.ToBoolean(supportsImplicitEnumToNumericConversion),
															string.IsNullOrEmpty(supportsImplicitEnumToStringConversion) || XmlConvert.ToBoolean(supportsImplicitEnumToStringConversion));
			// An absent attribute leaves implicit numeric conversions off, unlike the enum
			// conversion flags above.
			string supportsImplicitNumericConversions = XmlUtils.GetAttributeValue(rootNode, "supportsImplicitNumericConversions");
			parsedFramework.SupportsImplicitNumericConversions = !string.IsNullOrEmpty(supportsImplicitNumericConversions) && XmlConvert.ToBoolean(supportsImplicitNumericConversions);

			// parse the drivers to support
			XmlNodeList nodes = rootNode.SelectNodes("/sd:framework/sd:supportedDrivers/*", nsmgr);
			parsedFramework.ParseSupportedDriversNodes(nodes);
			
			// parse the platforms to support
			nodes = rootNode.SelectNodes("/sd:framework/sd:supportedPlatforms/*", nsmgr);
			parsedFramework.ParseSupportedPlatformsNodes(nodes);

			// parse the template groups to support
			nodes = rootNode.SelectNodes("/sd:framework/sd:supportedTemplateGroups/*", nsmgr);
			parsedFramework.ParseSupportedTemplateGroupsNodes(nodes);

			// parse attribute defaults set
			nodes = rootNode.SelectNodes("/sd:framework/sd:attributeDefaults/*", nsmgr);
			parsedFramework.ParseAttributeDefaultsNodes(nodes);

			// parse interface defaults set
			nodes = rootNode.SelectNodes("/sd:framework/sd:interfaceDefaults/*", nsmgr);
			parsedFramework.ParseInterfaceDefaultsNodes(nodes);

			nodes = rootNode.SelectNodes("/sd:framework/sd:namespaceDefaults/*", nsmgr);
			parsedFramework.ParseNamespaceDefaultsNodes(nodes);

			nodes = rootNode.SelectNodes("/sd:framework/sd:systemTypeConverters/*", nsmgr);
			parsedFramework.ParseSystemTypeConverterNodes(nodes);

			nodes = rootNode.SelectNodes("/sd:framework/sd:internalTypeMappings/*", nsmgr);
			// This must run after UsedByModelType is set in the initializer, because the internal
			// type mapping parse returns early for non-entity models.
			parsedFramework.ParseInternalTypeMappings(nodes);

			// validator assembly (validation framework extension)
			XmlNode validationAssemblyNode = rootNode.SelectSingleNode("/sd:framework/descendant::sd:validationAssembly", nsmgr);
			if(validationAssemblyNode!=null)
			{
				// Path.Combine keeps the path part only as given. If that part is empty, the
				// result is just the file name, which the validator loader resolves against
				// DataFolder when it isn't rooted.
				parsedFramework.ValidatorAssemblyFileNamePath = Path.Combine(XmlUtils.GetAttributeValue(validationAssemblyNode, "path"), 
																			 XmlUtils.GetAttributeValue(validationAssemblyNode, "filename"));
			}
			return parsedFramework;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets/Sets the framework name
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Gets/Sets the data folder (framework root folder)
		/// </summary>
		public string DataFolder { get; set; }
		/// <summary>
		/// Gets the supported driver ID.
		/// </summary>
		public List<Guid> SupportedDriverIDs { get; private set; }
		/// <summary>
		/// Gets the validator instance for this framework, if any
		/// </summary>
		public FrameworkValidatorBase ValidatorInstance { get; private set; }
		/// <summary>
		/// Gets the supported platform names.
		/// </summary>
		public List<string> SupportedPlatforms { get; private set; }
		/// <summary>
		/// Gets the supported template group names
		/// </summary>
		public List<string> SupportedTemplateGroups { get; private set; }
		/// <summary>
		/// Gets the setting definitions. 
		/// </summary>
		public List<SettingDefinition> SettingDefinitions { get; private set; }
		/// <summary>
		/// Gets the value lists defined in this framework, meant for lookup and grouping purposes
		/// </summary>
		public List<ValueList> ValueLists { get; private set; }
		/// <summary>
		/// Gets a dictionary of system type converters system type name plus generator related extra data as string for codegeneration. This is
		/// set during framework initialization
		/// </summary>
		public Dictionary<string, string> SystemTypeConverters { get; private set; }
		/// <summary>
		/// Gets or sets a value indicating which kind of model is compatible with this framework.
		/// </summary>
		public FrameworkUsingModelType UsedByModelType { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this framework is legacy. This is a designer feature.
		/// </summary>
		public bool IsLegacy { get; set; }
		/// <summary>
		/// gets/sets the sort order to use for the framework in the item lists
		/// </summary>
		public int SortOrder { get; set; }
		/// <summary>
		/// Gets/sets the documentation folder the templates use. Defaults to an empty string. Can be relative to the base program folder
		/// </summary>
		public string DocumentationFolder { get; set; }
		/// <summary>
		/// Holds the variable which is part of the framework definition. This is the full path+filename to the assembly to load
		/// </summary>
		internal string ValidatorAssemblyFileNamePath { get; set; }
		/// <summary>
		/// Gets The list with valid types which enums can be auto-matically converted to
		/// </summary>
		public HashSet<Type> AcceptedEnumTargetTypes
		{
			get
			{
				// The field is assigned in the constructor, so the fallback only matters if the
				// field is ever set to null. In that case a new empty set is returned each time,
				// and additions to it are lost.
				return _acceptedEnumTargetTypes ?? new HashSet<Type>();
			}
		}

		/// <summary>
		/// Gets if this framework supports implicit numerical conversions on numerical datatypes in equality inproject mappings
		/// </summary>
		public bool SupportsImplicitNumericConversions { get; private set; }
	
		#endregion

		#region Class Methods
		/// <summary>
		/// Returns a list of SettingDefinition instances which the framework supports filtered out for the specific target element type.
		/// </summary>
		/// <param name="targetElement">The target element.</param>
		/// <param name="useLegacyDefaults">if set to true, the default values of the framework are returned. If set to false the legacy
		/// default value of the settings are returned, as-is.</param>
		/// <returns>a list of filtered SettingDefinition settings. If the targetElement parameter doesn't match any of the setting definitions
		/// supported, an empty list will be returned</returns>
		public List<SettingDefinition> GetSettingDefinitionsFiltered(FrameworkSettingTargetElementType targetElement, bool useLegacyDefaults)
		{
			// The lock covers the lookup and the add together, so two threads asking for the same
			// element type don't both build and store a list.
			lock(_cachedSettingDefinitionsPerTargetElementType)
			{
				List<SettingDefinition> toUse = _cachedSettingDefinitionsPerTargetElementType.GetValue(targetElement);
				if(toUse==null)
				{
					// add a new list
					toUse = this.SettingDefinitions.Where(sd => (sd.TargetElement & targetElement) == targetElement).ToList();
					// Only the filtered list is cached per target element. The clone step below
					// still runs on every call, so callers get fresh copies and can change them
					// without touching the cache.
					_cachedSettingDefinitionsPerTargetElementType[targetElement] = toUse;
				}
				// Cloning happens inside the lock. This keeps the cached list from being
				// enumerated while another thread adds a new cache entry.
				return toUse.Select(s => s.CloneWithRealDefaultSet(useLegacyDefaults)).ToList();
			}
		}
		
		
		/// <summary>
		/// Internal method for Framework Tool usage to load the validator instance, if the validator instance isn't already loaded and
		/// the ValidatorAssemblyFileNamePath property isn't empty
		/// </summary>
		internal void LoadValidatorInstance()
		{
			if(string.IsNullOrEmpty(this.ValidatorAssemblyFileNamePath))
			{
				return;
			}
			// A relative path is resolved against DataFolder, not the current directory. For
			// example, "Validators\\v.dll" becomes DataFolder + "\\Validators\\v.dll".
			string fileNameToLoad = Path.IsPathRooted(this.ValidatorAssemblyFileNamePath) ? this.ValidatorAssemblyFileNamePath : Path.Combine(this.DataFolder, this.ValidatorAssemblyFileNamePath);
			// load the file
			try
			{
				Assembly toInspect = Assembly.LoadFrom(fileNameToLoad);
				if(toInspect!=null)
				{
					// found the assembly, now look for a type which is assignable from the FrameworkValidatorBase
					foreach(Type t in toInspect.GetTypes())
					{
						// Only non-abstract types that derive from FrameworkValidatorBase are considered; the
						// base type itself is skipped. The first one that can be created wins, so
						// type order in the assembly decides which validator is used.
						if(!t.IsSubclassOf(typeof(FrameworkValidatorBase)) || t.IsAbstract)
						{
							continue;
						}
						// found a type which derives from the FrameworkValidatorBase, create this instance
						var validatorInstance = (FrameworkValidatorBase)toInspect.CreateInstance(t.FullName);
						if(validatorInstance!=null)
						{
							this.ValidatorInstance = validatorInstance;
							// we're done
							break;
						}
					}
				}
			}
			catch
			{
				// fail siliently, don't let this brake the project loading mechanism
			}
		}


		/// <summary>
		/// Returns the external type name of the external type belonging to the type specified, if the driver ID has an external type to use instead of the type specified.
		/// </summary>
		/// <param name="typeToConvert">Type to search for an external name</param>
		/// <param name="driverID">DriverID of the driver to search a mapping for</param>
		/// <returns>full type name of the externa type to use instead if an external type is present, or null if the type itself has to be used.</returns>
		public string GetExternalTypeNameForTypeIfAny(Type typeToConvert, string driverID)
		{
			// A driver with no registered set yields null, meaning the internal type itself is
			// used. The driver ID key is a string and must match the forDatabase text exactly.
			InternalTypeMappingSet set = _internalTypeMappingsPerDriverID.GetValue(driverID);
			if(set==null)
			{
				return null;
			}
			InternalTypeMapping mapping = set.Get(typeToConvert);
			return mapping != null ? mapping.ExternalTypeName : null;
		}

		/// <summary>
		/// Collects work for the general <see cref="ProjectClasses.Project.ResetProject"/> method to perform framework reset related work only. This means
		/// work to be done that is specific for this framework, that is different between frameworks. All other work for <see cref="ProjectClasses.Project.ResetProject"/> is
		/// not collected here, but will be collected by other classes.
		/// </summary>
		/// <param name="collector">Collector to add the work items to that need to be done.</param>
		internal void CollectResetWork(WorkCollector collector)
		{
			// work to reset specifics for this framework:
			// - reset the default action combinations
			// - update the mapped, not automatically created mappings to conform to the new default action combination
			collector.AddWork(new LambdaRunnerWorkItem() { DoFunc = (p => { p.Properties.EntityActionCombinationDefaultForTable = ActionCombinationType.CreateRetrieveUpdateDelete;
																			// The first work item sets the new defaults. The
																			// second item reads them, so the two must stay in
																			// this order.
																			p.Properties.EntityActionCombinationDefaultForView = ActionCombinationType.Retrieve; })});

			collector.AddWork(new LambdaRunnerWorkItem() { DoFunc = (p => { foreach(var driverID in p.GetAllDriverIDsOfDatabasesWithMetaDataInProject())
						{
							// The mappings are copied with ToList before any changes are made.
							// Auto-created mappings and those without a target keep their current
							// action combination.
							foreach(var map in p.MappingData.GetAllEntityMappings(driverID).Where(em => em.MappedTarget != null && !em.IsAutoCreated).ToList())
							{
								// Every target that isn't a table, including views, gets the view
								// default.
								map.ActionCombination = map.MappedTarget.ElementType==ProjectElementMapTargetElementType.Table ? p.Properties.EntityActionCombinationDefaultForTable : p.Properties.EntityActionCombinationDefaultForView;
							}
						}
			})});
		}


		/// <summary>
		/// Initializes the defaults per target element type converter tables.
		/// </summary>
		/// <param name="toFill">To fill.</param>
		internal void InitializeDefaults(DefaultsPerTargetElementTypeContainer toFill)
		{
			ArgumentVerifier.CantBeNull(toFill, "toFill");
			// add a defaults store for each FrameworkSettingTargetElementType. Use a PerClass scope type for all.
			foreach(FrameworkSettingTargetElementType targetElement in toFill.Keys.ToList())
			{
				// Base and Project get no defaults store at all. Every other key already present
				// in toFill gets one, even when no defaults were parsed for it.
				if((targetElement == FrameworkSettingTargetElementType.None) || (targetElement == FrameworkSettingTargetElementType.Project))
				{
					// ignore the base element (and project, which doesn't have defaults)
					continue;
				}

				OutputSettingValuesContainer setValuesContainer = new OutputSettingValuesContainer(targetElement, "Defaults");
				// attribute defaults
				setValuesContainer.AddAttributeRange(_defaultAttributesPerTargetElementType.GetValues(targetElement, true));
				// interfaces defaults
				setValuesContainer.AddAdditionalInterfacesRange(_defaultAdditionalInterfacesPerTargetElementType.GetValues(targetElement, true));
				// namespace defaults
				setValuesContainer.AddAdditionalNamespacesRange(_defaultAdditionalNamespacesPerTargetElementType.GetValues(targetElement, true));
				
				// add it to the defaults store
				toFill.AddDefaultStore(targetElement, setValuesContainer);
			}
		}


		/// <summary>
		/// Gets the system type converters for this framework and the system and the structural datatype plugins supplied. 
		/// </summary>
		/// <param name="additionalTypeConverters">The additional type converters.</param>
		/// <returns>A dictionary with as key a type converter definition and as value the CodeGeneratorData string for the converter</returns>
		internal Dictionary<TypeConverterDefinition, string> GetSystemTypeConverters(TypeConverterStore additionalTypeConverters)
		{
			// key: definition, value: CodeGeneratorData. Build a dictionary per framework.
			Dictionary<TypeConverterDefinition, string> toReturn = new Dictionary<TypeConverterDefinition, string>();
			
			// lookup per type name. We can safely do this as we only fetch the converter for the design environment. We only use converters with an [DesignOnly(true)] attribute.
			Dictionary<string, TypeConverterDefinition> typeConverterLookup = new Dictionary<string, TypeConverterDefinition>();
			// first load all type converters which have to be used for the designer, from the system and the plugins provided. First we distinguish on the converter types required to load. 
			foreach(TypeConverterDefinition typeConverter in (CoreStateSingleton.GetInstance().LoadedTypeConverterStore.Values.Union(additionalTypeConverters.Values)).Where(tc => tc.DesignOnly && (tc.ConverterInstance!=null)))
			{
				typeConverterLookup[typeConverter.TypeFullName] = typeConverter;
			}

			// now build the dictionary per framework
			foreach(var typeConverterInfo in this.SystemTypeConverters)
			{
				// fetch the definition, if it exists
				TypeConverterDefinition definition = typeConverterLookup.GetValue(typeConverterInfo.Key);
				if(definition!=null)
				{
					// definition found, add it with its CodeGeneratorData
					toReturn[definition] = typeConverterInfo.Value;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Builds the accepted enum target type list based on the framework supports value for implicit conversion. 
		/// </summary>
		/// <param name="supportsImplicitEnumToNumericConversionValue">implicit enum to numeric conversion support, if true adds the numeric types, otherwise doesn't.</param>
		/// <param name="supportsImplicitEnumToStringConversionValue">implicit enum to string conversion support, if true adds the string type, otherwise doesn't.</param>
		internal void BuildAcceptedEnumTargetTypeList(bool supportsImplicitEnumToNumericConversionValue, bool supportsImplicitEnumToStringConversionValue)
		{
			if(supportsImplicitEnumToNumericConversionValue)
			{
				// Only the integral CLR types are added. Floating point and decimal types never
				// become accepted enum targets.
				_acceptedEnumTargetTypes.AddRange<Type>(new Type[] { typeof(int), typeof(short), typeof(long), typeof(byte), typeof(uint), typeof(ulong), typeof(ushort), typeof(sbyte) });
			}
			if(supportsImplicitEnumToStringConversionValue)
			{
				_acceptedEnumTargetTypes.Add(typeof(string));
			}
		}
		
		
		/// <summary>
		/// Determines the target element types set for the enumValue specified. The enumValue can be multi-bit flagged enum value which represents more than
		/// 1 FrameworkSettingTargetElementType value. 
		/// </summary>
		/// <param name="enumValue">The enum value.</param>
		/// <returns>A list of distinct FrameworkSettingTargetElementType values which represent the enum value specified. </returns>
		private static List<FrameworkSettingTargetElementType> DetermineTargetElementTypesSet(int enumValue)
		{
			// Base is excluded from the result. Every other flag is kept only when all of its bits
			// are present in enumValue, so a value of 0 yields an empty list and the default is
			// silently dropped.
			return ((FrameworkSettingTargetElementType[])Enum.GetValues(typeof(FrameworkSettingTargetElementType))).Where(value => value!=FrameworkSettingTargetElementType.None && ((enumValue & (int)value)==(int)value)).ToList();
		}
		#endregion

		#region Class Private Methods
		/// <summary>
		/// Parses the attribute defaults nodes.
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseAttributeDefaultsNodes(XmlNodeList elements)
		{
			if(elements==null)
			{
				return;
			}
			foreach(XmlNode attributeNode in elements)
			{
				// A missing or non-numeric targetElement attribute makes ToInt32 throw, which
				// aborts parsing of the whole framework definition.
				int targetElementValue = System.Xml.XmlConvert.ToInt32(XmlUtils.GetAttributeValue(attributeNode, "targetElement"));
				string attributeValue = XmlUtils.GetAttributeValue(attributeNode, "value");

				foreach(FrameworkSettingTargetElementType item in DetermineTargetElementTypesSet(targetElementValue))
				{
					_defaultAttributesPerTargetElementType.Add(item, attributeValue);
				}
			}
		}
		
		
		/// <summary>
		/// Parses the interface defaults nodes.
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseInterfaceDefaultsNodes(XmlNodeList elements)
		{
			if(elements==null)
			{
				return;
			}
			foreach(XmlNode attributeNode in elements)
			{
				int targetElementValue = System.Xml.XmlConvert.ToInt32(XmlUtils.GetAttributeValue(attributeNode, "targetElement"));
				string interfaceValue = XmlUtils.GetAttributeValue(attributeNode, "value");

				foreach(FrameworkSettingTargetElementType item in DetermineTargetElementTypesSet(targetElementValue))
				{
					_defaultAdditionalInterfacesPerTargetElementType.Add(item, interfaceValue);
				}
			}
		}
		

		/// <summary>
		/// Parses the namespace defaults nodes.
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseNamespaceDefaultsNodes(XmlNodeList elements)
		{
			if(elements==null)
			{
				return;
			}
			foreach(XmlNode attributeNode in elements)
			{
				int targetElementValue = System.Xml.XmlConvert.ToInt32(XmlUtils.GetAttributeValue(attributeNode, "targetElement"));
				string namespaceValue = XmlUtils.GetAttributeValue(attributeNode, "value");

				foreach(FrameworkSettingTargetElementType item in DetermineTargetElementTypesSet(targetElementValue))
				{
					_defaultAdditionalNamespacesPerTargetElementType.Add(item, namespaceValue);
				}
			}
		}
		
		
		/// <summary>
		/// Parses the supported drivers nodes.
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseSupportedDriversNodes(XmlNodeList elements)
		{
			if(elements==null)
			{
				return;
			}
			foreach(XmlNode metaDataNode in elements)
			{
				string buildInDriverID = XmlUtils.GetAttributeValue(metaDataNode, "id");
				if(buildInDriverID.Length>0)
				{
					// The Guid constructor throws on malformed text, which aborts the framework
					// parse. Entries with an empty id are skipped instead.
					this.SupportedDriverIDs.Add(new Guid(buildInDriverID));
				}
			}
		}
		
		
		/// <summary>
		/// Parses the supported platforms nodes.
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseSupportedPlatformsNodes(XmlNodeList elements)
		{
			if(elements==null)
			{
				return;
			}
			foreach(XmlNode metaDataNode in elements)
			{
				string platformName = XmlUtils.GetAttributeValue(metaDataNode, "name");
				if(platformName.Length>0)
				{
					this.SupportedPlatforms.Add(platformName);
				}
			}
		}
		
		
		/// <summary>
		/// Parses the supported template groups nodes.
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseSupportedTemplateGroupsNodes(XmlNodeList elements)
		{
			if(elements==null)
			{
				return;
			}
			foreach(XmlNode metaDataNode in elements)
			{
				string name = XmlUtils.GetAttributeValue(metaDataNode, "name");
				if(name.Length>0)
				{
					this.SupportedTemplateGroups.Add(name);
				}
			}
		}

		/// <summary>
		/// Parses the system type converter nodes.
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseSystemTypeConverterNodes(XmlNodeList elements)
		{
			if(elements==null)
			{
				return;
			}
			foreach(XmlNode attributeNode in elements)
			{
				string typeName = XmlUtils.GetAttributeValue(attributeNode, "typeName");
				string codeGeneratorData = XmlUtils.GetAttributeValue(attributeNode, "codeGeneratorData");

				if(!string.IsNullOrEmpty(typeName))
				{
					// A later entry with the same typeName replaces an earlier one. Entries with
					// an empty typeName are ignored.
					this.SystemTypeConverters[typeName] = codeGeneratorData ?? string.Empty;
				}
			}
		}


		/// <summary>
		/// Parses the external type mappings for driver definitions for database driver internal code generation
		/// </summary>
		/// <param name="elements">The elements.</param>
		private void ParseInternalTypeMappings(XmlNodeList elements)
		{
			// only apply these for designers which support entity code and not framework code
			if(this.UsedByModelType != FrameworkUsingModelType.EntityModel)
			{
				return;
			}

			// add the build-in direct external type naming. 
			InternalTypeMappingSet set = new InternalTypeMappingSet();
			// for direct sql types
			set.Add(new InternalTypeMapping(typeof(SpatialGeometry), "Microsoft.SqlServer.Types.SqlGeometry"));
			set.Add(new InternalTypeMapping(typeof(SpatialGeography), "Microsoft.SqlServer.Types.SqlGeography"));
			// The built-in set for this one driver ID is registered before the XML is read, so a
			// file entry with the same forDatabase value replaces it completely rather than
			// merging with it.
			_internalTypeMappingsPerDriverID["2D18D138-1DD2-467E-86CC-4838250611AE"] = set;

			if(elements==null)
			{
				return;
			}
			foreach(XmlNode rootNode in elements)
			{
				string databaseID = XmlUtils.GetAttributeValue(rootNode, "forDatabase");
				// Mapping groups without a forDatabase value are ignored, because there is no
				// driver key to store them under.
				if(string.IsNullOrWhiteSpace(databaseID))
				{
					continue;
				}

				InternalTypeMappingSet createdSet = new InternalTypeMappingSet();
				foreach(XmlNode mapping in rootNode.ChildNodes)
				{
					string internalTypeName = XmlUtils.GetAttributeValue(mapping, "internalType");
					string externalTypeName = XmlUtils.GetAttributeValue(mapping, "externalType");
					// Only internal type names listed in the static lookup are recognised. Unknown
					// names, and entries with an empty external type, are skipped without an
					// error.
					Type internalType = _internalTypeLookup.GetValue(internalTypeName);
					if((internalType==null) || (string.IsNullOrWhiteSpace(externalTypeName)))
					{
						continue;
					}
					createdSet.Add(new InternalTypeMapping(internalType, externalTypeName));
				}
				// register mapping set for this database
				_internalTypeMappingsPerDriverID[databaseID] = createdSet;
			}
		}
		#endregion
	}
}

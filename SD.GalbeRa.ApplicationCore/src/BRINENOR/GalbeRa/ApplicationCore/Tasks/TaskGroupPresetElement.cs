using System;
using System.Xml;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Base class for all elements which are part of a preset. These objects don't reference actual Task or TaskGroup objects as new instances
	/// are needed to execute a Task or TaskGroup.
	/// </summary>
	public abstract class TaskGroupPresetElement
	{
		#region Class Member Declarations
		/// <summary>
		/// A preset element holds only the name of a TaskManager element, so each time a preset is
		/// applied a new runnable instance is created.
		/// </summary>
		private string _name;
		private string _displayName;
		private bool _requiresClearCache;
		private bool _isEnabled;
		private TaskGroupElementType _type;		
		#endregion
		


		/// <summary>
		/// CTor
		/// </summary>
		protected TaskGroupPresetElement() : this(TaskGroupElementType.Task)
		{
		}


		/// <summary>
		/// C'Tor
		/// </summary>
		/// <param name="type">Type of the element. Can only be Task or TaskGroup</param>
		protected TaskGroupPresetElement(TaskGroupElementType type)
		{
			// The name starts as empty instead of null, so string operations on Name do not fail
			// before a name is assigned.
			_name = string.Empty;
			_type = type;
			_requiresClearCache = false;
			// New preset elements are enabled by default, so applying the preset includes them
			// unless they are switched off.
			_isEnabled = true;
			this.ForSpecificDatabase = string.Empty;
			this.DependsOnCycleTask = string.Empty;
			this.PerformRuleToUse = new PerformRule();
		}


		/// <summary>
		/// Reads the values of this element from the attributes of the preset element node specified (as written by Preset.Save). The name is
		/// read by the caller. A missing displayName means the name is displayed.
		/// </summary>
		/// <param name="nodeToParse">The node to parse.</param>
		internal virtual void ParseXml(XmlNode nodeToParse)
		{
			this.DisplayName = XmlUtils.GetAttributeValue(nodeToParse, "displayName");
			string attributeValue = XmlUtils.GetAttributeValue(nodeToParse, "isEnabled");
			if(!string.IsNullOrEmpty(attributeValue))
			{
				this.IsEnabled = XmlConvert.ToBoolean(attributeValue);
			}
			attributeValue = XmlUtils.GetAttributeValue(nodeToParse, "requiresCleanCache");
			if(!string.IsNullOrEmpty(attributeValue))
			{
				this.RequiresClearCache = XmlConvert.ToBoolean(attributeValue);
			}
			this.ForSpecificDatabase = XmlUtils.GetAttributeValue(nodeToParse, "forSpecificDatabase");
			this.DependsOnCycleTask = XmlUtils.GetAttributeValue(nodeToParse, "dependsOnCycleTask");
		}

		#region Class Property Definitions
		/// <summary>
		/// If set to true, the element represented by this preset element is enabled when the preset it's part of is applied to a RunQueue.
		/// If set to false, the element represented by this preset element is disabled when the preset it's part of is applied to a RunQueue.
		/// </summary>
		public bool IsEnabled
		{
			get	{ return _isEnabled;}
			set	{ _isEnabled = value;}
		}

		/// <summary>
		/// If set to true, the element represented by this preset element requires a clear cache action. This is achieved by adding a clearCache
		/// task at the front of the queue if this element is enabled and requires this behavior.
		/// </summary>
		public bool RequiresClearCache
		{
			get	{ return _requiresClearCache;}
			set	{ _requiresClearCache = value;}
		}

		/// <summary>
		/// Returns the type of that this element represents.
		/// </summary>
		public TaskGroupElementType Type
		{
			// The type can only be set through the constructor and cannot change afterwards.
			get	{ return _type;}
		}

		/// <summary>
		/// Gets / Sets the name to display for this element. If not set, the name is returned.
		/// </summary>
		public string DisplayName
		{
			get { return string.IsNullOrEmpty(_displayName) ? _name : _displayName; }
			set { _displayName = value; }
		}

		/// <summary>
		/// Gets / Sets the id of the driver of the database the element is performed for. Empty if it's performed for any database.
		/// </summary>
		public string ForSpecificDatabase { get; set; }

		/// <summary>
		/// Gets / Sets the source name of the code generation cycle task which has to be completed before the element is performed.
		/// </summary>
		public string DependsOnCycleTask { get; set; }

		/// <summary>
		/// Gets the perform rule applied to the element.
		/// </summary>
		public PerformRule PerformRuleToUse { get; private set; }

		/// <summary>
		/// Gets / Sets the name of the element this preset element represents. The name should be equal to an element in the TaskManager.
		/// </summary>
		public string Name
		{
			get	{ return _name;}
			set	{ _name = value;}
		}
		#endregion
	}
}

using System.Collections;
using System.Collections.Generic;
using System.Xml;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Preset element for a task group: holds the preset elements of the group's contents, in order.
	/// </summary>
	public class TaskGroupPreset : TaskGroupPresetElement, IEnumerable
	{
		private readonly List<TaskGroupPresetElement> _contents;

		/// <summary>
		/// Creates a new instance of a TaskGroupPreset
		/// </summary>
		public TaskGroupPreset() : base(TaskGroupElementType.TaskGroup)
		{
			_contents = new List<TaskGroupPresetElement>();
			this.AdditionalDestinationFolder = string.Empty;
			this.AdditionalRootNamespace = string.Empty;
		}


		/// <summary>
		/// Adds the preset element specified to the end of the contents of this group.
		/// </summary>
		public void Add(TaskGroupPresetElement toAdd)
		{
			_contents.Add(toAdd);
		}


		/// <summary>
		/// Reads the values of this element from the attributes of the task group preset node specified, including the additional destination folder
		/// and root namespace.
		/// </summary>
		internal override void ParseXml(XmlNode nodeToParse)
		{
			base.ParseXml(nodeToParse);
			this.AdditionalDestinationFolder = XmlUtils.GetAttributeValue(nodeToParse, "additionalDestinationFolder");
			this.AdditionalRootNamespace = XmlUtils.GetAttributeValue(nodeToParse, "additionalRootNamespace");
		}


		/// <summary>
		/// Returns an enumerator over the contents of this group.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _contents.GetEnumerator();
		}


		/// <summary>
		/// Gets or sets the folder, relative to the destination root folder, the contents of the group write to. Empty if none.
		/// </summary>
		public string AdditionalDestinationFolder { get; set; }

		/// <summary>
		/// Gets or sets the namespace appended to the root namespace for the contents of the group. Empty if none.
		/// </summary>
		public string AdditionalRootNamespace { get; set; }
	}
}

using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates
{
	/// <summary>
	/// Information container for an ad-hoc template as used by GalbeRa Designer. To be used in combination with DynamicCodeGenerationTask instances.
	/// </summary>
	public class AdHocTemplate
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="templateFilename">Filename of the template.</param>
		/// <param name="outputFilename">The output filename.</param>
		public AdHocTemplate(string templateFilename, string outputFilename)
		{
			// The output filename is checked first, so if both arguments are empty the exception
			// names outputFilename.
			if(string.IsNullOrEmpty(outputFilename))
			{
				throw new ArgumentException("Value cannot be null or empty.", "outputFilename");
			}
			if(string.IsNullOrEmpty(templateFilename))
			{
				throw new ArgumentException("Value cannot be null or empty.", "templateFilename");
			}
			// The "N" format gives 32 hex digits with no dashes, so every instance gets an ID such
			// as "AHT_" plus 32 hex characters, unique per instance.
			this.TemplateID = "AHT_" + Guid.NewGuid().ToString("N");
			this.TemplateFilename = templateFilename;
			this.TypeOfTemplate = ApplicationUtils.DetermineTemplateType(this.TemplateFilename);
			// The output path is split up: "out\\Gen\\a.cs" gives OutputFolder "out\\Gen" and
			// OutputFilename "a.cs".
			this.OutputFolder = Path.GetDirectoryName(outputFilename);
			this.OutputFilename = Path.GetFileName(outputFilename);
		}


		/// <summary>
		/// Creates the task from this ad-hoc template.
		/// </summary>
		/// <param name="tasks">The task manager, used to base the ad hoc task on.</param>
		/// <returns>
		/// new task instance
		/// </returns>
		internal Tasks.TaskGroupElement CreateTaskFromAdhocTemplate(Tasks.TaskManager tasks)
		{
			string templateTaskName = string.Empty;
			switch(this.TypeOfTemplate)
			{
				case TemplateType.Lpt:
					templateTaskName = ApplicationConstants.DefaultConsumeLptTemplateTaskName;
					break;
				case TemplateType.Tdl:
					templateTaskName = ApplicationConstants.DefaultConsumeTDLTemplateTaskName;
					break;
				// Template types other than Lpt and Tdl give no task; callers skip null results.
				default:
					return null;
			}
			var template = tasks.GetElementByName(templateTaskName) as Tasks.Task;
			if(template == null)
			{
				return null;
			}
			// A clone is filled in, so the shared task held by the task manager keeps its original
			// parameter values.
			template = (Tasks.Task)template.Clone();
			foreach(var parameter in template.Parameters)
			{
				// Only these four parameter names are overwritten; all other parameters keep the
				// values copied from the clone.
				switch(parameter.Key)
				{
					case "destinationFolder":
						parameter.Value.SetValueInternal(this.OutputFolder);
						break;
					case "filenameFormat":
						parameter.Value.SetValueInternal(this.OutputFilename);
						break;
					case "templateID":
						parameter.Value.SetValueInternal(this.TemplateID);
						break;
					case "emitType":
						parameter.Value.SetValueInternal(this.EmitType);
						break;
				}
			}
			return template;
		}



		/// <summary>
		/// Gets the type of the template.
		/// </summary>
		public TemplateType TypeOfTemplate { get; private set; }

		/// <summary>
		/// Gets the template ID unique to this template
		/// </summary>
		public string TemplateID { get; }

		/// <summary>
		/// Gets the template filename.
		/// </summary>
		public string TemplateFilename { get; }

		/// <summary>
		/// Gets the output folder
		/// </summary>
		public string OutputFolder { get; }

		/// <summary>
		/// Gets the output filename
		/// </summary>
		public string OutputFilename { get; }

		/// <summary>
		/// Gets or sets the EmitType option value
		/// </summary>
		public string EmitType { get; set; }
	}

	/// <summary>
	/// Container class for a set of ad-hoc templates.
	/// </summary>
	public class AdHocTemplateSet
	{
		private List<AdHocTemplate> _adhocTemplates;
		private TemplateBindings _bindingsCreatedFromSet;


		/// <summary>
		/// CTor
		/// </summary>
		public AdHocTemplateSet()
		{
			_adhocTemplates = new List<AdHocTemplate>();
			this.UsedByModelType = FrameworkUsingModelType.All;
		}


		/// <summary>
		/// Adds the specified ad hoc template to the set
		/// </summary>
		/// <param name="toAdd">To add.</param>
		public void Add(AdHocTemplate toAdd)
		{
			if(toAdd == null)
			{
				return;
			}
			_adhocTemplates.Add(toAdd);
		}


		/// <summary>
		/// Creates the template bindings from this adhoc template set.
		/// </summary>
		/// <returns>new TemplateBindings instance which contains the adhoc templates</returns>
		public TemplateBindings CreateTemplateBindingsFromSet()
		{
			// The bindings are built once and cached; templates added after the first call are not
			// in them.
			if(_bindingsCreatedFromSet != null)
			{
				return _bindingsCreatedFromSet;
			}
			// The binding language is "TDL" for Tdl templates and "C#" for every other type.
			_bindingsCreatedFromSet = new TemplateBindings(true);
			foreach(var template in _adhocTemplates)
			{
				_bindingsCreatedFromSet.AddBinding(template.TemplateID, template.TemplateFilename, string.Empty, 
													(template.TypeOfTemplate == TemplateType.Tdl) ? "TDL" : "C#", false);
			}
			// Template filenames are resolved against the folder of the set's file, so
			// SetPathFilename must come before this call.
			_bindingsCreatedFromSet.RootFolder = Path.GetDirectoryName(this.PathFilename);
			// A fixed precedence of 100 is assigned to these bindings.
			_bindingsCreatedFromSet.PrecedenceLevel = 100;
			return _bindingsCreatedFromSet;
		}
		
		
		/// <summary>
		/// Creates the task group containing tasks for the ad-hoc templates in this set, using the supplied <see cref="Tasks.TaskManager"/> for basing the ad-hoc tasks on.
		/// </summary>
		/// <param name="loadedTaskManager">The loaded task manager.</param>
		/// <returns>A task group with the tasks for the ad-hoc templates.</returns>
		public Tasks.TaskGroupElement CreateTaskGroupFromSet(Tasks.TaskManager loadedTaskManager)
		{
			// Templates that produce no task are left out, so the group may hold fewer tasks than
			// the set, or none.
			var toReturn = new Tasks.TaskGroup { Name = "Ad-hoc Templates from '" + this.PathFilename + "'" };
			foreach(var template in _adhocTemplates)
			{
				var templateTask = template.CreateTaskFromAdhocTemplate(loadedTaskManager);
				if(templateTask == null)
				{
					continue;
				}
				toReturn.Add(templateTask);
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the path filename, and summates the RelativePathFilenamePart property.
		/// </summary>
		/// <param name="filename">The filename.</param>
		public void SetPathFilename(string filename)
		{
			this.PathFilename = filename;
			this.RelativePathFilenamePart = Core.CoreUtils.StripRelativePathPartFromFullPathFilename(filename);
		}


		/// <summary>
		/// Parses the ad hoc templates node.
		/// </summary>
		/// <param name="rootNode">The root node.</param>
		/// <param name="filename">The filename.</param>
		/// <returns></returns>
		internal static AdHocTemplateSet ParseAdHocTemplatesNode(System.Xml.XmlNode rootNode, string filename)
		{
			AdHocTemplateSet toReturn = null;
			var allTemplateNodes = rootNode.SelectNodes("/sd:adhocTemplates/sd:template", rootNode.OwnerDocument.GetNamespaceManager());
			if(allTemplateNodes != null)
			{
				// The set is created whenever the query result is not null, so a file with no
				// template elements gives an empty set rather than null.
				toReturn = new AdHocTemplateSet();
				toReturn.SetPathFilename(filename);
				// A missing usedByModelType attribute defaults to 7; a non-numeric value makes
				// XmlConvert throw.
				toReturn.UsedByModelType = (FrameworkUsingModelType)System.Xml.XmlConvert.ToInt32(rootNode.GetAttributeValue("usedByModelType", 7.ToString()));
				foreach(System.Xml.XmlNode node in allTemplateNodes)
				{
					// A template element without filename or outputFilename makes the
					// AdHocTemplate constructor throw, which aborts the parse of the whole file.
					AdHocTemplate toAdd = new AdHocTemplate(node.GetAttributeValue("filename"), node.GetAttributeValue("outputFilename"));
					toAdd.EmitType = node.GetAttributeValue("emitType", "generic");
					toReturn.Add(toAdd);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the path filename used to store / load this set.
		/// </summary>
		public string PathFilename { get; private set; }

		/// <summary>
		/// Gets the relative path filename, without the base directory loaded.
		/// </summary>
		public string RelativePathFilenamePart { get; private set; }
		
		/// <summary>
		/// Gets or sets the target model the ad-hoc templates in this set are used by / to be used with.
		/// </summary>
		public FrameworkUsingModelType UsedByModelType { get; set; }
	}
}

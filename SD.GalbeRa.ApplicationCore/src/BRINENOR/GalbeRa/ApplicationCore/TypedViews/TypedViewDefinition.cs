using System;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using System.Linq;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;

namespace SD.GalbeRa.ApplicationCore.TypedViews
{
	/// <summary>
	/// Public class which defines a single typed view element to be used with adapter and SelfServicing. 
	/// </summary>
	public class TypedViewDefinition : GroupableModelElement 
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public TypedViewDefinition() : this(string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">The name of the group.</param>
		/// <param name="name">The name.</param>
		public TypedViewDefinition(string groupName, string name)
			: base(groupName, name, FrameworkSettingTargetElementType.TypedView, FrameworkSettingTargetElementType.TypedViewField)
		{ }

		/// <summary>
		/// Creates a fully initialized instance of a SourceLocationData object, which references the element represented
		/// by this GroupableModelElement.
		/// </summary>
		/// <returns></returns>
		public override SourceLocationData CreateSourceLocationDataObject() 
		{
			return new TypedViewDefinitionSourceLocationData(this);
		}

		/// <summary>
		/// Creates the mapping object for this instance. This is used by the constructor of derived mapping objects.
		/// </summary>
		/// <param name="driverID">driverID for which the mapping is constructed.</param>
		/// <returns></returns>
		internal override GroupableModelElementMapping CreateMappingObjectForThisInstance(string driverID)
		{
			return new TypedViewMapping(this, driverID);
		}

		/// <summary>
		/// Gets the name of the element for XML serialization purposes.
		/// </summary>
		/// <returns>Name of the element for xml serialization purposes</returns>
		protected internal override string GetElementNameForXml()
		{
			return "TypedViewDefinition";
		}

		/// <summary>
		/// Gets the name of the element for error reporting.
		/// </summary>
		/// <returns></returns>
		public override string GetElementNameForErrorReporting()
		{
			return "Typed View";
		}

		/// <summary>
		/// Deserializes the class from file using the reader object specified
		/// </summary>
		/// <param name="reader">Reader to read the serialized data from</param>
		/// <param name="containingProject">Project used for callbacks</param>
		public override void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			// The base call has to run first, since FullNameForXml comes from the name and group
			// it reads. The Add uses that name as key, so two typed views with the same full name
			// in one file would collide there.
			base.DeserializeFromReader(reader, containingProject);

			// add ourselves to the list of objects to perform a deferred link on, after the entire project has been loaded. 
			// This was needed to be able to test whether a referenced field does in fact exist.
			containingProject.DeserializationTempData.TypedViewPerFullName.Add(this.FullNameForXml, this);
		}


		/// <summary>
		/// Gets the name of the field name strip pattern, for example project.Properties.EntityFieldNameStripPattern
		/// </summary>
		/// <param name="properties">Date to use for the pattern.</param>
		/// <returns>the name stripping pattern</returns>
		protected override string GetFieldNameStripPattern(ProjectProperties properties)
		{
			// Typed view fields use their own strip pattern, separate from the one used for entity
			// fields.
			return properties.TypedViewFieldNameStripPattern;
		}


		/// <summary>
		/// Determines whether this element should have field ordering, which is the case if the containing project is set to use
		/// custom field ordering on new elements.
		/// </summary>
		/// <returns>true if the containing project uses custom field ordering on new elements, false otherwise</returns>
		protected internal override bool DetermineIfElementShouldHaveFieldOrdering()
		{
			// With no containing project yet, as during construction, this yields false rather
			// than reading the project properties.
			return this.ContainingProject != null && this.ContainingProject.Properties.UseCustomFieldOrderingOnNewElements;
		}


		/// <summary>
		/// Validates this object by checking the property values of the object which have to be filled. It returns true if validation
		/// was successfull otherwise false. If the validation was unsuccessful AND silentValidation is false, the validator manager
		/// is used to fetch the correct validator object for the instance of this object and the failure is reported to the validator. 
		/// </summary>
		/// <param name="containingProject">project to which this element belongs</param>
		/// <param name="silentValidation">If true, validators aren't triggered, otherwise they are for each failure</param>
		/// <returns>true if successful, false otherwise</returns>
		protected internal override bool Validate(Project containingProject, bool silentValidation)
		{
			bool validationResult = true;

			// check fieldcount: has to be > 0!
			if(GetAllMappableFields(false).Count() <= 0) 
			{
				validationResult = false;
				if(!silentValidation) 
				{
					// The correction removes this typed view from the containing project when
					// chosen, and returns true to report the correction as applied.
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The typed view '{0}' has no fields.",
						this.FullName).AddCorrection(string.Format("Remove '{0}' from the project", this.FullName), 1, () =>
																																	{
																																		this.ContainingProject.RemoveTypedViewDefinition(this);
																																		return true;
																																	}, CorrectionActionType.None));
				}
			}

			// A non-short-circuit & is used so the base validation always runs and reports its own
			// errors, even when the field count check already failed.
			return base.Validate(containingProject, silentValidation) & validationResult;
		}
	}
}

using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Base class for project settings. A project setting is a collection of configurable settings and is logically bound to a DBMS element (targettype), e.g. a connection or a Entity.
	/// </summary>
	public abstract class ProjectSettingGroup
	{
		#region Class Member Declarations
		/// <summary>
		/// Created once in either constructor and then reused, so every property bag for this group
		/// is built from the same source object.
		/// </summary>
		private readonly PropertyBagProvider _propertyBagProvider;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="currentProject">Current project, on which the settings to use belong.</param>
		/// <param name="propertiesClone">The properties clone to pull the settings from in <see cref="CreatePropertyBagOnCloneForProperties"/>. The exact layout of the clone is left to the implementing class.
		/// This object is a reference to the object on which the user can change the properties. This object should be cloned if you're using it in a new property view</param>
		protected ProjectSettingGroup(string groupName, Project currentProject, object propertiesClone)
		{
			// Both checks run before any assignment, so a null argument never leaves a half-built
			// group.
			ArgumentVerifier.CantBeNull(currentProject, "currentProject");
			ArgumentVerifier.CantBeNull(propertiesClone, "propertiesClone");
			this.GroupName = groupName;
			this.CurrentProject = currentProject;
			this.PropertiesClone = propertiesClone;
			// The provider wraps PropertiesClone, so bags it creates read from and write to that
			// object, not to the project directly.
			_propertyBagProvider = new PropertyBagProvider(this.PropertiesClone);
		}


		/// <summary>
		/// CTor. Supply _no_ clone of the object as clone object if the object supplied in <paramref name="propertyBagProvider"/> is immutable, or the cloning is done by the caller.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="propertyBagProvider">The property bag provider.</param>
		protected ProjectSettingGroup(string groupName, PropertyBagProvider propertyBagProvider)
		{
			// This constructor leaves CurrentProject and PropertiesClone null; subclasses using it
			// must not rely on either.
			ArgumentVerifier.CantBeNull(propertyBagProvider, "propertyBagProvider");
			this.GroupName = groupName;
			_propertyBagProvider = propertyBagProvider;
		}
		
		
		/// <summary>
		/// Gets the edit control to use in the property view. This control should be using the PropertyBagProvider style of editing controls from the Algorithmia framework.
		/// </summary>
		/// <returns>Control with editor to use in the property view</returns>
		/// <remarks>This edit control should be a new instance of a control, to make sure
		/// there can be no accidental sharing of control state.</remarks>
		public abstract System.Windows.Forms.Control GetEditControl();


		/// <summary>
		/// Finalizes the setting changes.
		/// </summary>
		public virtual void FinalizeSettingChanges()
		{
		}


		/// <summary>
		/// Creates the property bag on clone of #PropertiesClone for properties. It's copied from the object #PropertiesClone and the returned PropertyBag
		/// must handle the events correctly to reflect any changes it made to the properties on the PropertyView. 
		/// </summary>
		/// <param name="propertyNames">The property names to copy into the PropertyBag.</param>
		/// <returns>the created property bag with all the properties copied from #PropertiesClone</returns>
		protected PropertyBag CreatePropertyBagOnCloneForProperties(HashSet<string> propertyNames)
		{
			// Only the names in propertyNames end up in the bag; an empty set gives a bag with no
			// properties.
			return _propertyBagProvider.CreatePropertyBag(propertyNames);
		}


		#region Properties
		/// <summary>
		/// Gets the object which contains the properties, for use in the PropertyView
		/// </summary>
		protected object PropertiesClone { get; private set; }


		/// <summary>
		/// Gets the name of the group.
		/// </summary>
		public string GroupName { get; private set; }


		/// <summary>
		/// Gets the current project.
		/// </summary>
		protected Project CurrentProject { get; private set; }

		/// <summary>
		/// Gets a flag indicating that the edit control returned has to be embedded in a group box for display.
		/// </summary>
		public virtual bool EmbedEditorInGroupBox
		{
			// Subclasses whose editor already draws its own frame override this to return false.
			get { return true; }
		}
		#endregion
	}
}

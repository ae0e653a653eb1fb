using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// internal factory class for centralizing GroupableModelElement instance creation.
	/// </summary>
	internal static class GroupableModelElementFactory
	{
		#region Class Method Definitions

		/// <summary>
		/// Creates a new EntityDefinition instance. Ensures extensibility is applied.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="entityName">The name.</param>
		/// <returns></returns>
		internal static EntityDefinition CreateNewEntityDefinitionInstance(Project containingProject, string groupName, string entityName)
		{
			// The entity is built against the project's entity model before any plug-in is asked
			// about it, so event handlers receive a fully constructed instance.
			EntityDefinition toReturn = new EntityDefinition(groupName, entityName, containingProject.EntityModel);
			// if we're deserializing, we don't perform eventing on the new element, we only allow extensibility to modify the element
			// class instance to the desired behavior, or to create a completely custom element instance.
			bool shouldProceed = true;
			// While the project is deserializing, no before-add event is raised, so loading a
			// project cannot be vetoed by plug-ins.
			if(!containingProject.IsDeserializing)
			{
				// perform eventing and ask for permission
				shouldProceed = DesignerEventController.OnEntityBeforeAdd(toReturn);
			}
			if(!shouldProceed)
			{
				// A veto returns null, so callers must check for null before adding the element to
				// the project.
				return null;
			}
			// ask if a validator instance should be created for this element. The framework can return null if desired, and the project will
			// simply not have a validatorinstance for this element then.
			toReturn.CreateValidators(containingProject);
			// The new element is marked as changed so the project records unsaved work. This
			// happens even when the element was created during deserialization.
			toReturn.IsChanged = true;
			return toReturn;
		}

		/// <summary>
		/// Creates a new TypedViewDefinition instance. Ensures extensibility is applied.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="typedViewName">The name.</param>
		/// <returns></returns>
		public static TypedViewDefinition CreateNewTypedViewDefinitionInstance(Project containingProject, string groupName, string typedViewName)
		{
			// Unlike entities, typed views are constructed without the entity model. The same
			// veto-then-validate sequence still follows.
			TypedViewDefinition toReturn = new TypedViewDefinition(groupName, typedViewName);
			// if we're deserializing, we don't perform eventing on the new element, we only allow extensibility to modify the element
			// class instance to the desired behavior, or to create a completely custom element instance.
			bool shouldProceed = true;
			if(!containingProject.IsDeserializing)
			{
				// perform eventing and ask for permission
				shouldProceed = DesignerEventController.OnTypedViewBeforeAdd(toReturn);
			}
			if(!shouldProceed)
			{
				// Null means a plug-in refused the typed view, and the caller must not add it.
				return null;
			}
			// ask if a validator instance should be created for this element. The framework can return null if desired, and the project will
			// simply not have a validatorinstance for this element then.
			toReturn.CreateValidators(containingProject);
			toReturn.IsChanged = true;
			return toReturn;
		}



		/// <summary>
		/// Creates a new SPCallDefinition instance. Ensures extensibility is applied.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="spCallName">The name.</param>
		/// <returns></returns>
		public static StoredProcedureCalls.SPCallDefinition CreateNewSPCallDefinitionInstance(Project containingProject, string groupName, string spCallName)
		{
			// This follows the same rule as the other element kinds: event only outside
			// deserialization, null on veto, and validators only on acceptance.
			StoredProcedureCalls.SPCallDefinition toReturn = new StoredProcedureCalls.SPCallDefinition(groupName, spCallName);
			// if we're deserializing, we don't perform eventing on the new element, we only allow extensibility to modify the element
			// class instance to the desired behavior, or to create a completely custom element instance.
			bool shouldProceed = true;
			if(!containingProject.IsDeserializing)
			{
				// perform eventing and ask for permission
				shouldProceed = DesignerEventController.OnSPCallBeforeAdd(toReturn);
			}
			if(!shouldProceed)
			{
				// Null means a plug-in refused the stored procedure call.
				return null;
			}
			// ask if a validator instance should be created for this element. The framework can return null if desired, and the project will
			// simply not have a validatorinstance for this element then.
			toReturn.CreateValidators(containingProject);
			toReturn.IsChanged = true;
			return toReturn;
		}



		/// <summary>
		/// Creates a new TvfCallDefinition instance. Ensures extensibility is applied.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="tvfCallName">The name.</param>
		/// <param name="returnElement">The return element.</param>
		/// <returns></returns>
		public static TvfCallDefinition CreateNewTvfCallDefinitionInstance(Project containingProject, string groupName, string tvfCallName, GroupableModelElement returnElement)
		{
			// The return element is passed in at construction, so handlers of the before-add event
			// can already see it.
			TvfCallDefinition toReturn = new TvfCallDefinition(groupName, tvfCallName, returnElement);
			// if we're deserializing, we don't perform eventing on the new element, we only allow extensibility to modify the element
			// class instance to the desired behavior, or to create a completely custom element instance.
			bool shouldProceed = true;
			if(!containingProject.IsDeserializing)
			{
				// perform eventing and ask for permission
				shouldProceed = DesignerEventController.OnTvfCallBeforeAdd(toReturn);
			}
			if(!shouldProceed)
			{
				// Null means a plug-in refused the TVF call, and no validators are created for it.
				return null;
			}
			// ask if a validator instance should be created for this element. The framework can return null if desired, and the project will
			// simply not have a validatorinstance for this element then.
			toReturn.CreateValidators(containingProject);
			// The element is marked as changed for both interactive creation and deserialization
			// alike.
			toReturn.IsChanged = true;
			return toReturn;
		}

		#endregion

	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Static controller which raises the designer events: every enabled plug-in bound to an event (DesignerEventPluginBindings) is run through
	/// RunPluginFunc, with the element the event is about as its TargetValue. A plug-in bound to a 'Before' event can deny the action by cancelling
	/// the run or by setting its ExecutionResult to false. The state is kept per designer instance (context), see SetCurrentState.
	/// </summary>
	public static class DesignerEventController
	{
		#region Class Member Declarations
		private static readonly Dictionary<Guid, DesignerEventControllerData> _instancesPerId = new Dictionary<Guid, DesignerEventControllerData>();
		private static readonly object _semaphore = new object();
		private static DesignerEventControllerData _current = new DesignerEventControllerData();
		#endregion


		#region Class Public Methods
		/// <summary>
		/// Sets the current state to the one of the designer instance with the id specified. A state is created on first use.
		/// </summary>
		/// <param name="id">The id of the project (designer) instance.</param>
		internal static void SetCurrentState(Guid id)
		{
			lock(_semaphore)
			{
				DesignerEventControllerData data;
				if(!_instancesPerId.TryGetValue(id, out data))
				{
					data = new DesignerEventControllerData();
					_instancesPerId.Add(id, data);
				}
				_current = data;
			}
		}


		/// <summary>
		/// Subscribes the plugin specified to the event specified, enabled. A plugin already bound to the event isn't bound again.
		/// </summary>
		/// <param name="plugin">The plugin to bind.</param>
		/// <param name="toSubscribeTo">The event to bind the plugin to.</param>
		public static void SubscribePluginToEvent(PluginBase plugin, DesignerEvent toSubscribeTo)
		{
			if(DesignerEventPluginBindings.Any(b => (b.BoundEvent == toSubscribeTo) && (b.BoundPlugin == plugin)))
			{
				return;
			}
			DesignerEventPluginBindings.Add(new DesignerEventPluginBinding(toSubscribeTo, plugin, true));
		}

		/// <summary>Raises the ProjectAfterLoad event.</summary>
		public static void OnProjectAfterLoad(Project project) { RunBoundPlugins(DesignerEvent.ProjectAfterLoad, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the ProjectBeforeSave event. Returns false if a plugin denied the save.</summary>
		public static bool OnProjectBeforeSave(Project project) { return RunBoundPlugins(DesignerEvent.ProjectBeforeSave, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the ProjectAfterSave event.</summary>
		public static void OnProjectAfterSave(Project project) { RunBoundPlugins(DesignerEvent.ProjectAfterSave, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the ProjectBeforeClose event. Returns false if a plugin denied the close.</summary>
		public static bool OnProjectBeforeClose(Project project) { return RunBoundPlugins(DesignerEvent.ProjectBeforeClose, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the ProjectAfterClose event.</summary>
		public static void OnProjectAfterClose(Project project) { RunBoundPlugins(DesignerEvent.ProjectAfterClose, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the EntitiesAfterAdd event.</summary>
		public static void OnEntitiesAfterAdd(IEnumerable<EntityDefinition> entities) { RunBoundPlugins(DesignerEvent.EntitiesAfterAdd, entities, RunPluginEventArgumentType.Entities); }
		/// <summary>Raises the EntityBeforeAdd event. Returns false if a plugin denied the add.</summary>
		public static bool OnEntityBeforeAdd(EntityDefinition entity) { return RunBoundPlugins(DesignerEvent.EntityBeforeAdd, entity, RunPluginEventArgumentType.EntityDefinition); }
		/// <summary>Raises the EntityAfterAdd event.</summary>
		public static void OnEntityAfterAdd(EntityDefinition entity) { RunBoundPlugins(DesignerEvent.EntityAfterAdd, entity, RunPluginEventArgumentType.EntityDefinition); }
		/// <summary>Raises the EntityBeforeDelete event. Returns false if a plugin denied the delete.</summary>
		public static bool OnEntityBeforeDelete(EntityDefinition entity) { return RunBoundPlugins(DesignerEvent.EntityBeforeDelete, entity, RunPluginEventArgumentType.EntityDefinition); }
		/// <summary>Raises the EntityAfterDelete event.</summary>
		public static void OnEntityAfterDelete(EntityDefinition entity) { RunBoundPlugins(DesignerEvent.EntityAfterDelete, entity, RunPluginEventArgumentType.EntityDefinition); }
		/// <summary>Raises the ValueTypeBeforeAdd event. Returns false if a plugin denied the add.</summary>
		public static bool OnValueTypeBeforeAdd(ValueTypeDefinition valueType) { return RunBoundPlugins(DesignerEvent.ValueTypeBeforeAdd, valueType, RunPluginEventArgumentType.ValueTypeDefinition); }
		/// <summary>Raises the ValueTypeAfterAdd event.</summary>
		public static void OnValueTypeAfterAdd(ValueTypeDefinition valueType) { RunBoundPlugins(DesignerEvent.ValueTypeAfterAdd, valueType, RunPluginEventArgumentType.ValueTypeDefinition); }
		/// <summary>Raises the ValueTypeBeforeDelete event. Returns false if a plugin denied the delete.</summary>
		public static bool OnValueTypeBeforeDelete(ValueTypeDefinition valueType) { return RunBoundPlugins(DesignerEvent.ValueTypeBeforeDelete, valueType, RunPluginEventArgumentType.ValueTypeDefinition); }
		/// <summary>Raises the ValueTypeAfterDelete event.</summary>
		public static void OnValueTypeAfterDelete(ValueTypeDefinition valueType) { RunBoundPlugins(DesignerEvent.ValueTypeAfterDelete, valueType, RunPluginEventArgumentType.ValueTypeDefinition); }
		/// <summary>Raises the TypedViewsAfterAdd event.</summary>
		public static void OnTypedViewsAfterAdd(IEnumerable<TypedViewDefinition> typedViews) { RunBoundPlugins(DesignerEvent.TypedViewsAfterAdd, typedViews, RunPluginEventArgumentType.TypedViews); }
		/// <summary>Raises the TypedViewBeforeAdd event. Returns false if a plugin denied the add.</summary>
		public static bool OnTypedViewBeforeAdd(TypedViewDefinition typedView) { return RunBoundPlugins(DesignerEvent.TypedViewBeforeAdd, typedView, RunPluginEventArgumentType.TypedViewDefinition); }
		/// <summary>Raises the TypedViewAfterAdd event.</summary>
		public static void OnTypedViewAfterAdd(TypedViewDefinition typedView) { RunBoundPlugins(DesignerEvent.TypedViewAfterAdd, typedView, RunPluginEventArgumentType.TypedViewDefinition); }
		/// <summary>Raises the TypedViewBeforeDelete event. Returns false if a plugin denied the delete.</summary>
		public static bool OnTypedViewBeforeDelete(TypedViewDefinition typedView) { return RunBoundPlugins(DesignerEvent.TypedViewBeforeDelete, typedView, RunPluginEventArgumentType.TypedViewDefinition); }
		/// <summary>Raises the TypedViewAfterDelete event.</summary>
		public static void OnTypedViewAfterDelete(TypedViewDefinition typedView) { RunBoundPlugins(DesignerEvent.TypedViewAfterDelete, typedView, RunPluginEventArgumentType.TypedViewDefinition); }
		/// <summary>Raises the TypedListBeforeAdd event. Returns false if a plugin denied the add.</summary>
		public static bool OnTypedListBeforeAdd(TypedListDefinition typedList) { return RunBoundPlugins(DesignerEvent.TypedListBeforeAdd, typedList, RunPluginEventArgumentType.TypedListDefinition); }
		/// <summary>Raises the TypedListAfterAdd event.</summary>
		public static void OnTypedListAfterAdd(TypedListDefinition typedList) { RunBoundPlugins(DesignerEvent.TypedListAfterAdd, typedList, RunPluginEventArgumentType.TypedListDefinition); }
		/// <summary>Raises the TypedListBeforeDelete event. Returns false if a plugin denied the delete.</summary>
		public static bool OnTypedListBeforeDelete(TypedListDefinition typedList) { return RunBoundPlugins(DesignerEvent.TypedListBeforeDelete, typedList, RunPluginEventArgumentType.TypedListDefinition); }
		/// <summary>Raises the TypedListAfterDelete event.</summary>
		public static void OnTypedListAfterDelete(TypedListDefinition typedList) { RunBoundPlugins(DesignerEvent.TypedListAfterDelete, typedList, RunPluginEventArgumentType.TypedListDefinition); }
		/// <summary>Raises the SPCallsAfterAdd event.</summary>
		public static void OnSPCallsAfterAdd(IEnumerable<SPCallDefinition> spCalls) { RunBoundPlugins(DesignerEvent.SPCallsAfterAdd, spCalls, RunPluginEventArgumentType.SPCalls); }
		/// <summary>Raises the SPCallBeforeAdd event. Returns false if a plugin denied the add.</summary>
		public static bool OnSPCallBeforeAdd(SPCallDefinition spCall) { return RunBoundPlugins(DesignerEvent.SPCallBeforeAdd, spCall, RunPluginEventArgumentType.SPCallDefinition); }
		/// <summary>Raises the SPCallAfterAdd event.</summary>
		public static void OnSPCallAfterAdd(SPCallDefinition spCall) { RunBoundPlugins(DesignerEvent.SPCallAfterAdd, spCall, RunPluginEventArgumentType.SPCallDefinition); }
		/// <summary>Raises the SPCallBeforeDelete event. Returns false if a plugin denied the delete.</summary>
		public static bool OnSPCallBeforeDelete(SPCallDefinition spCall) { return RunBoundPlugins(DesignerEvent.SPCallBeforeDelete, spCall, RunPluginEventArgumentType.SPCallDefinition); }
		/// <summary>Raises the SPCallAfterDelete event.</summary>
		public static void OnSPCallAfterDelete(SPCallDefinition spCall) { RunBoundPlugins(DesignerEvent.SPCallAfterDelete, spCall, RunPluginEventArgumentType.SPCallDefinition); }
		/// <summary>Raises the TvfCallsAfterAdd event.</summary>
		public static void OnTvfCallsAfterAdd(IEnumerable<TvfCallDefinition> tvfCalls) { RunBoundPlugins(DesignerEvent.TvfCallsAfterAdd, tvfCalls, RunPluginEventArgumentType.TvfCalls); }
		/// <summary>Raises the TvfCallBeforeAdd event. Returns false if a plugin denied the add.</summary>
		public static bool OnTvfCallBeforeAdd(TvfCallDefinition tvfCall) { return RunBoundPlugins(DesignerEvent.TvfCallBeforeAdd, tvfCall, RunPluginEventArgumentType.TvfCallDefinition); }
		/// <summary>Raises the TvfCallAfterAdd event.</summary>
		public static void OnTvfCallAfterAdd(TvfCallDefinition tvfCall) { RunBoundPlugins(DesignerEvent.TvfCallAfterAdd, tvfCall, RunPluginEventArgumentType.TvfCallDefinition); }
		/// <summary>Raises the TvfCallBeforeDelete event. Returns false if a plugin denied the delete.</summary>
		public static bool OnTvfCallBeforeDelete(TvfCallDefinition tvfCall) { return RunBoundPlugins(DesignerEvent.TvfCallBeforeDelete, tvfCall, RunPluginEventArgumentType.TvfCallDefinition); }
		/// <summary>Raises the TvfCallAfterDelete event.</summary>
		public static void OnTvfCallAfterDelete(TvfCallDefinition tvfCall) { RunBoundPlugins(DesignerEvent.TvfCallAfterDelete, tvfCall, RunPluginEventArgumentType.TvfCallDefinition); }
		/// <summary>Raises the SyncRelationalModelDataBeforeStart event. Returns false if a plugin denied the sync.</summary>
		public static bool OnSyncRelationalModelDataBeforeStart(Project project) { return RunBoundPlugins(DesignerEvent.SyncRelationalModelDataBeforeStart, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the SyncRelationalModelDataAfterFinish event.</summary>
		public static void OnSyncRelationalModelDataAfterFinish(Project project) { RunBoundPlugins(DesignerEvent.SyncRelationalModelDataAfterFinish, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the ProjectValidationBeforeStart event. Returns false if a plugin denied the validation.</summary>
		public static bool OnProjectValidationBeforeStart(Project project) { return RunBoundPlugins(DesignerEvent.ProjectValidationBeforeStart, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the ProjectValidationAfterFinish event. Returns false if a plugin reported the project as not valid.</summary>
		public static bool OnProjectValidationAfterFinish(Project project) { return RunBoundPlugins(DesignerEvent.ProjectValidationAfterFinish, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the MetaDataAdjustmentBeforeStart event.</summary>
		public static void OnMetaDataAdjustmentBeforeStart(Project project) { RunBoundPlugins(DesignerEvent.MetaDataAdjustmentBeforeStart, project, RunPluginEventArgumentType.Project); }
		/// <summary>Raises the MetaDataAdjustmentAfterFinish event.</summary>
		public static void OnMetaDataAdjustmentAfterFinish(Project project) { RunBoundPlugins(DesignerEvent.MetaDataAdjustmentAfterFinish, project, RunPluginEventArgumentType.Project); }

		/// <summary>
		/// Converts the plural name specified into its singular form through the first enabled plugin bound to NamePluralToSingularConversion.
		/// </summary>
		/// <param name="name">The name to convert.</param>
		/// <returns>the string the plugin produced as its ExecutionResult, or the name specified if no plugin is bound or it produced no string.</returns>
		public static string OnNamePluralToSingularConversion(string name)
		{
			return ConvertName(DesignerEvent.NamePluralToSingularConversion, name);
		}


		/// <summary>
		/// Converts the singular name specified into its plural form through the first enabled plugin bound to NameSingularToPluralConversion.
		/// </summary>
		/// <param name="name">The name to convert.</param>
		/// <returns>the string the plugin produced as its ExecutionResult, or the name specified if no plugin is bound or it produced no string.</returns>
		public static string OnNameSingularToPluralConversion(string name)
		{
			return ConvertName(DesignerEvent.NameSingularToPluralConversion, name);
		}
		#endregion


		#region Class Private Methods
		/// <summary>
		/// Runs the enabled plugins bound to the event specified, with the argument specified as their target value.
		/// </summary>
		/// <returns>false if a plugin cancelled its run or set its ExecutionResult to false, otherwise true</returns>
		private static bool RunBoundPlugins(DesignerEvent toRaise, object argument, RunPluginEventArgumentType argumentType)
		{
			bool toReturn = true;
			foreach(var binding in GetEnabledBindings(toRaise))
			{
				var runArguments = RunPlugin(binding.BoundPlugin, argument, argumentType);
				if((runArguments != null) && (runArguments.Cancel || false.Equals(binding.BoundPlugin.ExecutionResult)))
				{
					toReturn = false;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Converts the name specified using the first enabled plugin bound to the conversion event specified.
		/// </summary>
		private static string ConvertName(DesignerEvent conversionEvent, string name)
		{
			var binding = GetEnabledBindings(conversionEvent).FirstOrDefault();
			if(binding == null)
			{
				return name;
			}
			var runArguments = RunPlugin(binding.BoundPlugin, name, RunPluginEventArgumentType.TargetValue);
			var converted = binding.BoundPlugin.ExecutionResult as string;
			return ((runArguments == null) || runArguments.Cancel || string.IsNullOrEmpty(converted)) ? name : converted;
		}


		/// <summary>
		/// Runs the plugin specified through RunPluginFunc, after resetting it and setting the argument as its target value.
		/// </summary>
		/// <returns>the arguments the plugin was run with, or null if there's no RunPluginFunc set.</returns>
		private static RunPluginEventArgs RunPlugin(PluginBase toRun, object argument, RunPluginEventArgumentType argumentType)
		{
			if(RunPluginFunc == null)
			{
				return null;
			}
			toRun.Reset();
			toRun.TargetValue = argument;
			// the plugin is reset here already, so the runner mustn't reset it again: that would clear the target value.
			var runArguments = new RunPluginEventArgs(argument, argumentType, toRun.Describe(), false);
			RunPluginFunc(toRun, runArguments);
			return runArguments;
		}


		/// <summary>
		/// Gets the enabled bindings of the event specified, as a copy so a plugin run can alter the bindings.
		/// </summary>
		private static List<DesignerEventPluginBinding> GetEnabledBindings(DesignerEvent boundEvent)
		{
			return DesignerEventPluginBindings.Where(b => b.IsEnabled && (b.BoundEvent == boundEvent)).ToList();
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the bindings of plugins to designer events of the current state.
		/// </summary>
		public static List<DesignerEventPluginBinding> DesignerEventPluginBindings
		{
			get { return _current.DesignerEventPluginBindings; }
		}


		/// <summary>
		/// Gets / sets the function which runs a plugin with the arguments specified. Set by the host (designer, command line tools). If not set,
		/// no plugin is run.
		/// </summary>
		public static Action<PluginBase, RunPluginEventArgs> RunPluginFunc
		{
			get { return _current.RunPluginFunc; }
			set { _current.RunPluginFunc = value; }
		}
		#endregion
	}
}

/*
 * Turns change events from a bound ProjectController into background analysis and validation work,
 * and chains follow-up work from each result. Each event handler goes to one of four call
 * limiters, which run HandleParallelWorkEventType with a model, mapping, meta-data or
 * derived-model source id and the Changed event type; the RealTimeStateMachineConfig maps that
 * pair to the work ids to start. StartWork caps concurrent runs per work id with a counter guarded
 * by _semaphore, then queues the work func on ParallelWorkBrokerSingleton, whose end callback
 * lowers the counter and reports exceptions. The Perform methods run a step against the current
 * project and report Succeeded or Failed through SignalWorkResult, which asks the config for the
 * next work. SetConfig must be called before any signal has an effect, and binding a controller
 * signals all four sources at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.TypedViews;

namespace SD.GalbeRa.ApplicationCore.Parallelization
{
	/// <summary>
	/// Two locks are used: _semaphore guards the config assignment and the in-flight counters,
	/// _controllerSemaphore guards the bound controller and reads of its project.
	/// </summary>
	public class RealTimeWorkController
	{
		/// <summary>
		/// The controller whose events are listened to; null when unbound, in which case every
		/// Perform method returns without running or signalling.
		/// </summary>
		private ProjectController _controller;
		/// <summary>
		/// Per work id, how many queued or running instances exist; an id only has an entry while
		/// its count is above zero.
		/// </summary>
		private readonly Dictionary<string, int> _numberOfInFlightWorkPerWorkId;
		/// <summary>
		/// Decides which work ids follow a given source id and event type, the work func, allowed
		/// concurrency and dispatch queue per id; while null, no work starts.
		/// </summary>
		private RealTimeStateMachineConfig _config;
		private readonly object _semaphore, _controllerSemaphore;
		/// <summary>
		/// Read only in StartWork, so pausing stops new dispatches but leaves queued and running
		/// work alone.
		/// </summary>
		private bool _isPaused;
		/// <summary>
		/// Captured at construction and replaceable through Context; used to raise the DDL export
		/// notification and to rethrow work exceptions on that context's thread.
		/// </summary>
		private SynchronizationContext _synchronizationContext;

		//These limiters dramatically improve the performance of parallel work. This is because ApplicationCore events
		//are raised with such a high frequency that there are hundreds of new calls made for a work item that already is
		//in need of being updated. This will basically task a couple of pieces of work hundreds of times instead of
		//only running once.
		private readonly CallLimiter _signalMetaDataWorkLimiter;
		private readonly CallLimiter _signalMappingDataWorkLimiter;
		private readonly CallLimiter _signalModelDataWorkLimiter;
		private readonly CallLimiter _signalDerivedModelDataWorkLimiter;
		/// <summary>
		/// Built once in the constructor so each limiter is always handed the same delegate
		/// instance; each one feeds its source id with the Changed event type into the config.
		/// </summary>
		private readonly Action _modelDataWorkLimiterFunc, _metaDataWorkLimiterFunc, _mappingDataWorkLimiterFunc,
							   _derivedModelDataLimiterFunc;

		/// <summary>
		/// Must be constructed on the thread whose SynchronizationContext should receive
		/// notifications and rethrown exceptions; on a thread without one, Context is null until
		/// set.
		/// </summary>
		public RealTimeWorkController()
		{
			_synchronizationContext = SynchronizationContext.Current;
			_numberOfInFlightWorkPerWorkId = new Dictionary<string, int>();
			_semaphore = new object();
			_controllerSemaphore = new object();
			_signalMappingDataWorkLimiter = new CallLimiter();
			_signalMetaDataWorkLimiter = new CallLimiter();
			_signalModelDataWorkLimiter = new CallLimiter();
			_signalDerivedModelDataWorkLimiter = new CallLimiter();
			// The four source ids here must match the ids the config uses as sources, or changes
			// of that kind start no work.
			_modelDataWorkLimiterFunc = () => this.HandleParallelWorkEventType("ModelDataWork", ParallelWorkEventType.Changed);
			_mappingDataWorkLimiterFunc = () => this.HandleParallelWorkEventType("MappingDataWork", ParallelWorkEventType.Changed);
			_metaDataWorkLimiterFunc = () => this.HandleParallelWorkEventType("MetaDataWork", ParallelWorkEventType.Changed);
			_derivedModelDataLimiterFunc = () => this.HandleParallelWorkEventType("DerivedModelDataWork", ParallelWorkEventType.Changed);
		}


		/// <summary>
		/// Taken under _semaphore, but HandleParallelWorkEventType and StartWork read _config
		/// without that lock, so a config swap can land between their reads.
		/// </summary>
		public void SetConfig(RealTimeStateMachineConfig config)
		{
			lock(_semaphore)
			{
				_config = config;
			}
		}

		/// <summary>
		/// Pauses the real time work. This basically means no new work is taken off the queue
		/// </summary>
		public void Pause()
		{
			// Start requests that arrive while paused are dropped, not deferred; Resume does not
			// replay them, so a later change signal is needed to start work again.
			_isPaused = true;
		}

		/// <summary>
		/// Resumes the work, i.e. no new work is no longer blocked from being dispatched.
		/// </summary>
		public void Resume()
		{
			_isPaused = false;
		}


		/// <summary>
		/// Safe to call when nothing is bound. Called from BindProjectController while it already
		/// holds _controllerSemaphore, which works because C# lock is reentrant on the same thread.
		/// </summary>
		public void UnbindProjectController()
		{
			lock(_controllerSemaphore)
			{
				if (_controller == null)
				{
					return;
				}

				// This list must stay in step with the subscriptions in BindProjectController; a
				// handler left attached would keep an old controller starting work.
				_controller.EntityDefinitionAdded -= this._controller_EntityDefinitionAddedRemoved;
				_controller.EntityDefinitionChanged -= this._controller_EntityDefinitionChanged;
				_controller.EntityDefinitionRemoved -= this._controller_EntityDefinitionAddedRemoved;
				_controller.GroupableModelElementMappingAdded -= this._controller_GroupableModelElementMappingAddedRemoved;
				_controller.GroupableModelElementMappingChanged -= this._controller_GroupableModelElementMappingChanged;
				_controller.GroupableModelElementMappingRemoved -= this._controller_GroupableModelElementMappingAddedRemoved;
				_controller.GroupableModelElementMappingTargetSetInvalidated -= this._controller_GroupableModelElementMappingTargetSetInvalidated;
				_controller.GroupNamesInvalidated -= this._controller_GroupNamesInvalidated;
				_controller.InheritanceEdgeAdded -= this._controller_InheritanceEdgeAddedRemoved;
				_controller.InheritanceEdgeRemoved -= this._controller_InheritanceEdgeAddedRemoved;
				_controller.MappingDataChanged -= this._controller_MappingDataChanged;
				_controller.MetaDataChanged -= this._controller_MetaDataChanged;
				_controller.MetaDataElementAdded -= this._controller_MetaDataElementAddedChangedRemoved;
				_controller.MetaDataElementChanged -= this._controller_MetaDataElementAddedChangedRemoved;
				_controller.MetaDataElementRemoved -= this._controller_MetaDataElementAddedChangedRemoved;
				_controller.ModelViewAdded -= this._controller_ModelViewAddedRemoved;
				_controller.ModelViewChanged -= this._controller_ModelViewChanged;
				_controller.ModelViewRemoved -= this._controller_ModelViewAddedRemoved;
				_controller.RelationshipAdded -= this._controller_RelationshipAddedRemoved;
				_controller.RelationshipRemoved -= this._controller_RelationshipAddedRemoved;
				_controller.RelationshipChanged -= this._controller_RelationshipChanged;
				_controller.SequenceSetInvalidated -= this._controller_SequenceSetInvalidated;
				_controller.SPCallDefinitionAdded -= this._controller_SPCallDefinitionAddedRemoved;
				_controller.SPCallDefinitionChanged -= this._controller_SPCallDefinitionChanged;
				_controller.SPCallDefinitionRemoved -= this._controller_SPCallDefinitionAddedRemoved;
				_controller.TargetFrameworkChanged -= this._controller_TargetFrameworkChanged;
				_controller.TvfCallDefinitionAdded -= this._controller_TvfCallDefinitionAddedRemoved;
				_controller.TvfCallDefinitionChanged -= this._controller_TvfCallDefinitionChanged;
				_controller.TvfCallDefinitionRemoved -= this._controller_TvfCallDefinitionAddedRemoved;
				_controller.TypedListDefinitionAdded -= this._controller_TypedListDefinitionAddedRemoved;
				_controller.TypedListDefinitionChanged -= this._controller_TypedListDefinitionChanged;
				_controller.TypedListDefinitionRemoved -= this._controller_TypedListDefinitionAddedRemoved;
				_controller.TypedViewDefinitionAdded -= this._controller_TypedViewDefinitionAddedRemoved;
				_controller.TypedViewDefinitionChanged -= this._controller_TypedViewDefinitionChanged;
				_controller.TypedViewDefinitionRemoved -= this._controller_TypedViewDefinitionAddedRemoved;
				_controller.TypeShortcutsInvalidated -= this._controller_TypeShortcutsInvalidated;
				_controller.ValueTypeDefinitionAdded -= this._controller_ValueTypeDefinitionAddedRemoved;
				_controller.ValueTypeDefinitionChanged -= this._controller_ValueTypeDefinitionChanged;
				_controller.ValueTypeDefinitionRemoved -= this._controller_ValueTypeDefinitionAddedRemoved;
				_controller.DerivedModelDefinitionChanged -= this._controller_DerivedModelDefinitionChanged;
				_controller.DerivedModelDefinitionAdded -= this._controller_DerivedModelDefinitionAdded;
				_controller.DerivedModelDefinitionRemoved -= this._controller_DerivedModelDefinitionRemoved;
				_controller.RootDocumentInModelChanged -= this._controller_RootDocumentInModelChanged;
				_controller.DDLSQLExported -= this._controller_DDLSQLExported;
				_controller.ElementSettingsChanged -= this._controller_ElementSettingsChanged;

				// Clearing the field makes GetCurrentProjectSafe and PerformMetaDataDDLExportCheck
				// see no project, so work already queued returns early without reporting a result.
				_controller = null;
			}
		}

		
		/// <summary>
		/// Rebinding first detaches from any previous controller, so one instance never listens to
		/// two controllers.
		/// </summary>
		public void BindProjectController(ProjectController toBindTo)
		{
			ArgumentVerifier.CantBeNull(toBindTo, nameof(toBindTo));
			lock(_controllerSemaphore)
			{
				if (_controller != null)
				{
					UnbindProjectController();
				}

				_controller = toBindTo;
				_controller.EntityDefinitionAdded += this._controller_EntityDefinitionAddedRemoved;
				_controller.EntityDefinitionChanged += this._controller_EntityDefinitionChanged;
				_controller.EntityDefinitionRemoved += this._controller_EntityDefinitionAddedRemoved;
				_controller.GroupableModelElementMappingAdded += this._controller_GroupableModelElementMappingAddedRemoved;
				_controller.GroupableModelElementMappingChanged += this._controller_GroupableModelElementMappingChanged;
				_controller.GroupableModelElementMappingRemoved += this._controller_GroupableModelElementMappingAddedRemoved;
				_controller.GroupableModelElementMappingTargetSetInvalidated += this._controller_GroupableModelElementMappingTargetSetInvalidated;
				_controller.GroupNamesInvalidated += this._controller_GroupNamesInvalidated;
				_controller.InheritanceEdgeAdded += this._controller_InheritanceEdgeAddedRemoved;
				_controller.InheritanceEdgeRemoved += this._controller_InheritanceEdgeAddedRemoved;
				_controller.MappingDataChanged += this._controller_MappingDataChanged;
				_controller.MetaDataChanged += this._controller_MetaDataChanged;
				_controller.MetaDataElementAdded += this._controller_MetaDataElementAddedChangedRemoved;
				_controller.MetaDataElementChanged += this._controller_MetaDataElementAddedChangedRemoved;
				_controller.MetaDataElementRemoved += this._controller_MetaDataElementAddedChangedRemoved;
				_controller.ModelViewAdded += this._controller_ModelViewAddedRemoved;
				_controller.ModelViewChanged += this._controller_ModelViewChanged;
				_controller.ModelViewRemoved += this._controller_ModelViewAddedRemoved;
				_controller.RelationshipAdded += this._controller_RelationshipAddedRemoved;
				_controller.RelationshipRemoved += this._controller_RelationshipAddedRemoved;
				_controller.RelationshipChanged += this._controller_RelationshipChanged;
				_controller.SequenceSetInvalidated += this._controller_SequenceSetInvalidated;
				_controller.SPCallDefinitionAdded += this._controller_SPCallDefinitionAddedRemoved;
				_controller.SPCallDefinitionChanged += this._controller_SPCallDefinitionChanged;
				_controller.SPCallDefinitionRemoved += this._controller_SPCallDefinitionAddedRemoved;
				_controller.TargetFrameworkChanged += this._controller_TargetFrameworkChanged;
				_controller.TvfCallDefinitionAdded += this._controller_TvfCallDefinitionAddedRemoved;
				_controller.TvfCallDefinitionChanged += this._controller_TvfCallDefinitionChanged;
				_controller.TvfCallDefinitionRemoved += this._controller_TvfCallDefinitionAddedRemoved;
				_controller.TypedListDefinitionAdded += this._controller_TypedListDefinitionAddedRemoved;
				_controller.TypedListDefinitionChanged += this._controller_TypedListDefinitionChanged;
				_controller.TypedListDefinitionRemoved += this._controller_TypedListDefinitionAddedRemoved;
				_controller.TypedViewDefinitionAdded += this._controller_TypedViewDefinitionAddedRemoved;
				_controller.TypedViewDefinitionChanged += this._controller_TypedViewDefinitionChanged;
				_controller.TypedViewDefinitionRemoved += this._controller_TypedViewDefinitionAddedRemoved;
				_controller.TypeShortcutsInvalidated += this._controller_TypeShortcutsInvalidated;
				_controller.ValueTypeDefinitionAdded += this._controller_ValueTypeDefinitionAddedRemoved;
				_controller.ValueTypeDefinitionChanged += this._controller_ValueTypeDefinitionChanged;
				_controller.ValueTypeDefinitionRemoved += this._controller_ValueTypeDefinitionAddedRemoved;
				_controller.DerivedModelDefinitionChanged += this._controller_DerivedModelDefinitionChanged;
				_controller.DerivedModelDefinitionAdded += this._controller_DerivedModelDefinitionAdded;
				_controller.DerivedModelDefinitionRemoved += this._controller_DerivedModelDefinitionRemoved;
				_controller.RootDocumentInModelChanged += this._controller_RootDocumentInModelChanged;
				_controller.DDLSQLExported += this._controller_DDLSQLExported;
				_controller.ElementSettingsChanged += this._controller_ElementSettingsChanged;
			}

			// Runs outside the lock, so the four initial signals for the newly loaded project do
			// not hold _controllerSemaphore while work is being started.
			StartInitialProjectLoadedWork();
		}


		/// <summary>
		/// Entry point for reporting a finished step; a null or empty id is ignored, so no
		/// follow-up work is chained from it.
		/// </summary>
		public void SignalWorkResult(string workId, ParallelWorkEventType result)
		{
			if(string.IsNullOrEmpty(workId))
			{
				return;
			}

			// The result is treated as a new source event: the config may map, say, a Succeeded
			// result of one validation to the next work ids to start.
			HandleParallelWorkEventType(workId, result);
		}


		/// <summary>
		/// Synchronously performs entity model analysis. 
		/// </summary>
		/// <param name="workId">The id of the work.</param>
		public void PerformEntityModelAnalysis(string workId)
		{
			this.PerformWork(workId, c => new EntityModelDataAnalysisService(c).PerformAnalysis());
		}


		/// <summary>
		/// Synchronously performs meta data analysis. 
		/// </summary>
		/// <param name="workId">The id of the work.</param>
		public void PerformMetaDataAnalysis(string workId)
		{
			this.PerformWork(workId, c => new MetaDataAnalyzeService(c).PerformAnalysis());
		}


		/// <summary>
		/// Synchronously performs model data validation.
		/// </summary>
		/// <param name="workId">The id of the work.</param>
		public void PerformModelDataValidation(string workId)
		{
			this.PerformWork(workId, c => c.ValidateModelElements());
		}


		/// <summary>
		/// Synchronously performs derived model data validation.
		/// </summary>
		/// <param name="workId">The id of the work.</param>
		public void PerformDerivedModelDataValidation(string workId)
		{
			this.PerformWork(workId, c => c.ValidateDerivedModels());
		}


		/// <summary>
		/// Synchronously performs entity model framework validation.
		/// </summary>
		/// <param name="workId">The id of the work.</param>
		public void PerformEntityModelFrameworkValidation(string workId)
		{
			this.PerformWork(workId, c => c.ValidateEntityModelFramework());
		}


		/// <summary>
		/// Synchronously performs mapping data validation
		/// </summary>
		/// <param name="workId">The id of the work.</param>
		public void PerformMappingDataValidation(string workId)
		{
			this.PerformWork(workId, c => c.ValidateMappings());
		}
		

		/// <summary>
		/// Synchronously performs a check if a DDL-SQL export of the meta-data is required. 
		/// If a DDL-SQL export is required, the ProjectController.OnDDLSQLExportActionIsRequired method
		/// will be called with true. This method otherwise called it with false if no DDL-SQL is required.
		/// </summary>
		/// <param name="workId">The id of the work.</param>
		public void PerformMetaDataDDLExportCheck(string workId)
		{
			// Controller and project are captured together under the lock so the rest of the
			// method keeps using the same pair even if the controller is unbound meanwhile.
			ProjectController projectController;
			Project project;
			bool ddlSqlNeeded;
			lock(_controllerSemaphore)
			{
				if(_controller?.ControlledProject == null)
				{
					return;
				}

				projectController = _controller;
				project = projectController.ControlledProject;
			}

			if(project == null)
			{
				return;
			}

			bool result = false;
			try
			{
				// If this check throws, result stays false, the finally block reports Failed, and
				// the exception still propagates to the caller.
				ddlSqlNeeded = project.CheckIfDDLSQLExportActionIsRequired();
				// Without a synchronization context the notification is raised directly on the
				// calling thread, which may be a worker thread.
				if (_synchronizationContext == null)
				{
					projectController.RaiseNeedsDDLExport(ddlSqlNeeded);
				}
				else
				{
					// Posting is asynchronous, so the notification may run after this method has
					// already signalled Succeeded.
					_synchronizationContext.Post(v => projectController.RaiseNeedsDDLExport(ddlSqlNeeded), null);
				}
				result = true;
			}
			finally
			{
				// The result is reported even on failure, so the config can chain follow-up work
				// from a Failed outcome too.
				this.SignalWorkResult(workId, result ? ParallelWorkEventType.Succeeded : ParallelWorkEventType.Failed);
			}
		}


		/// <summary>
		/// Public so outside code can request meta-data work; the other three signals are only
		/// raised from this class.
		/// </summary>
		public void SignalMetaDataChange()
		{
			_signalMetaDataWorkLimiter.Call(_metaDataWorkLimiterFunc);
		}


		/// <summary>
		/// Signals every source once, so the work chains for all four areas start for a freshly
		/// bound project.
		/// </summary>
		private void StartInitialProjectLoadedWork()
		{
			this.SignalModelDataChange();
			this.SignalMappingDataChange();
			this.SignalMetaDataChange();
			this.SignalDerivedModelDataChange();
		}

		
		private void SignalDerivedModelDataChange()
		{
			_signalDerivedModelDataWorkLimiter.Call(_derivedModelDataLimiterFunc);
		}


		private void SignalModelDataChange()
		{
			_signalModelDataWorkLimiter.Call(_modelDataWorkLimiterFunc);
		}


		private void SignalMappingDataChange()
		{
			_signalMappingDataWorkLimiter.Call(_mappingDataWorkLimiterFunc);
		}


		/// <summary>
		/// Called from the end callback of every queued work item, whether or not it threw, so each
		/// increment in StartWork is balanced by one decrement here.
		/// </summary>
		private void SignalWorkTaskAsEnded(string workId)
		{
			lock(_semaphore)
			{
				// Work done.
				int inFlightForWorkId = _numberOfInFlightWorkPerWorkId.GetValue(workId);
				// A count of zero means no entry exists, which leaves nothing to decrement.
				if(inFlightForWorkId > 0)
				{
					// The work is in flight, decrement the number of 'in-flight' work instances.
					inFlightForWorkId--;
					if(inFlightForWorkId > 0)
					{
						// only keep the record while the number is above 0 to save memory
						_numberOfInFlightWorkPerWorkId[workId] = inFlightForWorkId;
					}
					else
					{
						_numberOfInFlightWorkPerWorkId.Remove(workId);
					}
				}
			}
		}


		/// <summary>
		/// Works as a dispatcher: it looks up follow-up ids for the source and event type pair and
		/// tries to start each; a missing config, an empty source id or a null follow-up list all
		/// end it quietly.
		/// </summary>
		private void HandleParallelWorkEventType(string sourceID, ParallelWorkEventType eventType)
		{
			if(_config == null)
			{
				return;
			}

			if(string.IsNullOrEmpty(sourceID))
			{
				return;
			}

			var idsToStart = _config.GetFollowUpWorkIds(sourceID, eventType);
			if(idsToStart == null)
			{
				return;
			}

			// Each id goes through StartWork's pause check and concurrency cap on its own, so some
			// ids of the list may start while others are skipped.
			foreach(var id in idsToStart)
			{
				this.StartWork(id);
			}
		}


		/// <summary>
		/// Order matters here: the pause check and the work func lookup happen before the counter
		/// is raised, so a rejected request never leaves a count behind that no end callback would
		/// lower.
		/// </summary>
		private void StartWork(string workId)
		{
			if(_isPaused)
			{
				// ignore the start work request
				return;
			}

			// Runs when the broker finishes the task; the counter is lowered first so a new start
			// for this id is allowed even if the logging below throws.
			Action<Task> endWorkFunc = t =>
										{
											SignalWorkTaskAsEnded(workId);
											if(t.Exception != null)
											{
												// Flatten unwraps nested AggregateExceptions, so
												// each innermost exception becomes one "Inner
												// exception:" line in the logged text.
												var flattenedException = t.Exception.Flatten();
												string exceptionMessagesToLog = string.Join("", flattenedException.InnerExceptions.Select(x => "Inner exception: " + x.Message + Environment.NewLine).ToArray());
												
												MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(RealTimeWorkController), "Exception occurred in parallel work: {0}", true, false, exceptionMessagesToLog);

												// Without a synchronization context the exception is
												// only logged, not rethrown anywhere.
												if(_synchronizationContext != null)
												{
													// Rethrow on main thread, we've logged what has happened here. And since our build-in work on the
													// thread pool isn't waited for by the caller, ensure the exception isn't swallowed.
													_synchronizationContext.Post(v => { throw (Exception)v; }, flattenedException);
												}
											}
										};
			
			var workFunc = _config.GetWorkFuncForWorkId(workId);
			// An id without a work func in the config is ignored before any in-flight count is
			// raised.
			if(workFunc == null)
			{
				return;
			}

			Action wrappedWorkFunc;
			DispatchQueueType workType;
			// The check and increment share one lock so two threads cannot both see room for the
			// last allowed slot.
			lock(_semaphore)
			{
				int allowedInFlightWork = _config.GetNumberOfAllowedInFlightWorkForWorkId(workId);
				int alreadyInFlightForWorkId = _numberOfInFlightWorkPerWorkId.GetValue(workId);
				// Example: with 2 allowed and 2 in flight the request is dropped; with 1 in flight
				// the count becomes 2 and the work is queued. An allowed count of 0 or less means
				// the id never starts.
				if(alreadyInFlightForWorkId >= allowedInFlightWork)
				{
					// not allowed at the moment, skip.
					return;
				}
				// Raise in-flight for this work id. 
				alreadyInFlightForWorkId++;
				_numberOfInFlightWorkPerWorkId[workId] = alreadyInFlightForWorkId;
			}

			// The work func receives this controller and the id, so it can report back through
			// SignalWorkResult or one of the Perform methods.
			wrappedWorkFunc = () => workFunc(this, workId);
			workType = _config.GetDispatchQueueTypeForWorkId(workId);
			// Queued after the lock is released; the counter already includes this instance, and
			// endWorkFunc lowers it when the task ends.
			ParallelWorkBrokerSingleton.GetInstance().QueueWork(wrappedWorkFunc, workType, endWorkFunc);
		}

		
		/// <summary>
		/// Returns null when no controller is bound or the bound controller has no project.
		/// </summary>
		private Project GetCurrentProjectSafe()
		{
			Project project = null;
			lock(_controllerSemaphore)
			{
				if(_controller != null && _controller.ControlledProject != null)
				{
					project = _controller.ControlledProject;
				}
			}

			return project;
		}

		/// <summary>
		/// Runs toPerformFunc on the calling thread and reports its bool as Succeeded or Failed
		/// under workId.
		/// </summary>
		public void PerformWork(string workId, Func<Project, bool> toPerformFunc)
		{
			var project = this.GetCurrentProjectSafe();

			// With no project nothing is reported, so no follow-up work is chained from this work
			// id.
			if(project == null)
			{
				return;
			}

			bool result = false;
			try
			{
				// A thrown exception leaves result false, so Failed is reported in the finally
				// block before the exception goes on to the caller.
				result = toPerformFunc(project);
			}
			finally
			{
				this.SignalWorkResult(workId, result ? ParallelWorkEventType.Succeeded : ParallelWorkEventType.Failed);
			}
		}

		#region Event handlers

		/// <summary>
		/// A DDL-SQL export counts as a meta-data change, so meta-data work, such as the DDL export
		/// check, can run again.
		/// </summary>
		private void _controller_DDLSQLExported(object sender, EventArgs e)
		{
			this.SignalMetaDataChange();
		}


		/// <summary>
		/// All derived-model and root-document events go to the derived-model limiter.
		/// </summary>
		private void _controller_RootDocumentInModelChanged(object sender, ElementInListChangedEventArgs<DerivedModelContainingDocumentsChangeType, RootDocumentDefinition> e)
		{
			this.SignalDerivedModelDataChange();
		}


		private void _controller_DerivedModelDefinitionRemoved(object sender, ProjectElementAddedRemovedEventArgs<DerivedModelDefinition> e)
		{
			this.SignalDerivedModelDataChange();
		}


		private void _controller_DerivedModelDefinitionAdded(object sender, ProjectElementAddedRemovedEventArgs<DerivedModelDefinition> e)
		{
			this.SignalDerivedModelDataChange();
		}


		private void _controller_DerivedModelDefinitionChanged(object sender, ElementChangedEventArgs<DerivedModelDefinitionChangeType, DerivedModelDefinition> e)
		{
			this.SignalDerivedModelDataChange();
		}


		/// <summary>
		/// The value type, type shortcut, typed view, typed list, TVF and SP call, relationship,
		/// model view, inheritance, group name, entity, target framework and element settings
		/// handlers below all feed the model-data limiter.
		/// </summary>
		private void _controller_ValueTypeDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_ValueTypeDefinitionAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<ValueTypeDefinition> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TypeShortcutsInvalidated(object sender, EventArgs e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TypedViewDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TypedViewDefinitionAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<TypedViewDefinition> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TypedListDefinitionChanged(object sender, ElementChangedEventArgs<TypedListChangeType, TypedListDefinition> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TypedListDefinitionAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<TypedListDefinition> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TvfCallDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TvfCallDefinitionAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<TvfCallDefinition> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_TargetFrameworkChanged(object sender, EventArgs e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_SPCallDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_SPCallDefinitionAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<SPCallDefinition> e)
		{
			this.SignalModelDataChange();
		}


		/// <summary>
		/// Sequence invalidation is handled as a meta-data change, like the meta-data element and
		/// DDL export events.
		/// </summary>
		private void _controller_SequenceSetInvalidated(object sender, ContainerEventArgs<string> e)
		{
			this.SignalMetaDataChange();
		}


		private void _controller_RelationshipChanged(object sender, ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_RelationshipAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<RelationshipEdge> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_ModelViewAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<ModelView> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_ModelViewChanged(object sender, ElementChangedEventArgs<ModelViewChangeType, ModelView> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_MetaDataElementAddedChangedRemoved(object sender, ContainedElementActionEventArgs e)
		{
			this.SignalMetaDataChange();
		}


		private void _controller_MetaDataChanged(object sender, ElementChangedEventArgs<MetaDataChangeType, DatabaseMetaData> e)
		{
			this.SignalMetaDataChange();
		}


		/// <summary>
		/// Mapping data changes and every groupable element mapping event go to the mapping-data
		/// limiter.
		/// </summary>
		private void _controller_MappingDataChanged(object sender, ElementChangedEventArgs<MappingDataChangeType, DatabaseMappingData> e)
		{
			this.SignalMappingDataChange();
		}


		private void _controller_InheritanceEdgeAddedRemoved(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_GroupNamesInvalidated(object sender, EventArgs e)
		{
			this.SignalModelDataChange();
		}


		/// <summary>
		/// Invalidating a mapping target set counts as a mapping change, not a model change.
		/// </summary>
		private void _controller_GroupableModelElementMappingTargetSetInvalidated(object sender, ContainerEventArgs<string> e)
		{
			this.SignalMappingDataChange();
		}


		private void _controller_GroupableModelElementMappingChanged(object sender, ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping> e)
		{
			this.SignalMappingDataChange();
		}


		private void _controller_GroupableModelElementMappingAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping> e)
		{
			this.SignalMappingDataChange();
		}


		private void _controller_EntityDefinitionChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_EntityDefinitionAddedRemoved(object sender, ProjectElementAddedRemovedEventArgs<EntityDefinition> e)
		{
			this.SignalModelDataChange();
		}


		private void _controller_ElementSettingsChanged(object sender, EventArgs e)
		{
			this.SignalModelDataChange();
		}

		#endregion

		/// <summary>
		/// Setting this replaces the context captured by the constructor; null makes DDL
		/// notifications run on the worker thread and stops exceptions from being rethrown.
		/// </summary>
		public SynchronizationContext Context
		{
			get { return _synchronizationContext; }
			set { _synchronizationContext = value; }
		}
	}
}

using System;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Mapping;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Singleton for access to the instance of the EventRedispatcher class.
	/// </summary>
	public class EventRedispatcherSingleton
	{
		/// <summary>
		/// Singleton instance
		/// </summary>
		private static readonly EventRedispatcher _instance = new EventRedispatcher();

		/// <summary>
		/// Gets the instance of this singleton
		/// </summary>
		/// <returns>instance of the EventRedispatcher</returns>
		public static EventRedispatcher GetInstance()
		{
			// A single shared instance, so components that never reference each other still
			// subscribe to and raise the same events.
			return _instance;
		}
	}


	/// <summary>
	/// Simple class which re-dispatches certain events, which need to be acted upon by several components
	/// but which control them self reside in another DLL or dependency hierarchy. For those events, the 
	/// redispatcher is used.
	/// </summary>
	public class EventRedispatcher
	{
		#region Events
		/// <summary>
		/// Raised when a mapping changes in any preserved model somewhere.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<FieldMappingChangeType, FieldMapping>> FieldMappingChanged;

		/// <summary>
		/// Raised when a setting value has changed
		/// </summary>
		public event EventHandler SettingValueChanged;

		/// <summary>
		/// Raised when mapping in a TVF call return element is orphaned
		/// </summary>
		public event EventHandler<ContainerEventArgs<GroupableModelElement>> TvfCallReturnElementMappingOrphaned;

		/// <summary>
		/// Raised when the return element which is not null is orphaned (changed)
		/// </summary>
		public event EventHandler<ContainerEventArgs<GroupableModelElement>> TvfCallReturnElementChanged;

		/// <summary>
		/// Raised when a document field has changed, for example, field added
		/// </summary>
		public event EventHandler<ContainerEventArgs<DocumentFieldDefinition>> DocumentFieldChanged;
		#endregion
		
		#region Class Public Methods
		/// <summary>
		/// Redispatches the 'DocumentFieldChanged' event.
		/// </summary>
		/// <param name="changedField">The changed field.</param>
		public void RedispatchDocumentFieldChanged(DocumentFieldDefinition changedField)
		{
			// RaiseEvent is an extension method, which lets it be called here even when no handler
			// is subscribed and the event is null.
			DocumentFieldChanged.RaiseEvent(this, new ContainerEventArgs<DocumentFieldDefinition>(changedField));
		}


		/// <summary>
		/// Redispatches the 'FieldMappingChanged' event.
		/// </summary>
		/// <param name="typeOfChange">Type of the change.</param>
		/// <param name="changedFieldMapping">The changed field mapping.</param>
		public void RedispatchFieldMappingChanged(FieldMappingChangeType typeOfChange, FieldMapping changedFieldMapping)
		{
			FieldMappingChanged.RaiseEvent(this, new ElementChangedEventArgs<FieldMappingChangeType, FieldMapping>(typeOfChange, changedFieldMapping));
		}


		/// <summary>
		/// Redispatches the 'SettingValueChanged' event
		/// </summary>
		public void RedispatchSettingValueChanged()
		{
			SettingValueChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Redispatches the 'TvfCallReturnElementMappingOrphaned' event
		/// </summary>
		public void RedispatchTvfCallReturnElementMappingOrphaned(TvfCallDefinition tvfCallDefinition, GroupableModelElement oldReturnElement)
		{
			// Unlike the other events, the sender is the TVF call definition rather than this
			// redispatcher, so handlers can tell which call changed.
			TvfCallReturnElementMappingOrphaned.RaiseEvent(tvfCallDefinition, new ContainerEventArgs<GroupableModelElement>(oldReturnElement));
		}


		/// <summary>
		/// Redispatches the 'TvfCallReturnElementChanged' event
		/// </summary>
		public void RedispatchTvfCallReturnElementChanged(TvfCallDefinition tvfCallDefinition, GroupableModelElement newReturnElement)
		{
			// Sender is the TVF call definition; the args carry the new return element.
			TvfCallReturnElementChanged.RaiseEvent(tvfCallDefinition, new ContainerEventArgs<GroupableModelElement>(newReturnElement));
		}
		#endregion
	}
}

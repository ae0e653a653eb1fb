using System;
using System.ComponentModel;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Bindable wrapper around a syncable element (the relational model data of a database, a catalog or a schema), for the sync source
	/// editor's tree: the rows are related through their Id and ParentId.
	/// </summary>
	public class BindableSyncable : INotifyPropertyChanged, IDisposable
	{
		#region Events
		/// <summary>
		/// Raised when a property has changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Class Member Declarations
		private readonly ISyncable _wrappedSyncable;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="wrappedSyncable">The syncable element to wrap: a DatabaseMetaData, DBCatalog or DBSchema instance.</param>
		/// <param name="id">The id of this row.</param>
		/// <param name="parentId">The id of the parent row, 0 for a root row.</param>
		/// <param name="iconIndex">The index of the icon to show.</param>
		internal BindableSyncable(ISyncable wrappedSyncable, int id, int parentId, int iconIndex)
		{
			ArgumentVerifier.CantBeNull(wrappedSyncable, "wrappedSyncable");
			_wrappedSyncable = wrappedSyncable;
			this.Id = id;
			this.ParentId = parentId;
			this.IconIndex = iconIndex;
			var notifier = _wrappedSyncable as INotifyPropertyChanged;
			if(notifier != null)
			{
				notifier.PropertyChanged += WrappedSyncable_PropertyChanged;
			}
		}


		/// <summary>
		/// Unbinds this wrapper from the wrapped element.
		/// </summary>
		public void Dispose()
		{
			var notifier = _wrappedSyncable as INotifyPropertyChanged;
			if(notifier != null)
			{
				notifier.PropertyChanged -= WrappedSyncable_PropertyChanged;
			}
		}


		private void WrappedSyncable_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnSyncSourceChanged();
		}


		private void OnSyncSourceChanged()
		{
			this.PropertyChanged.RaiseEvent(this, "SyncSource");
			this.PropertyChanged.RaiseEvent(this, "LocalOverrideSyncSource");
			this.PropertyChanged.RaiseEvent(this, "EffectiveSyncSource");
		}


		private static DateTime? ToLocalTime(DateTime? utcValue)
		{
			return utcValue.HasValue ? utcValue.Value.ToLocalTime() : (DateTime?)null;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the id of this row.
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// Gets the id of the parent row.
		/// </summary>
		public int ParentId { get; private set; }

		/// <summary>
		/// Gets the index of the icon of this row.
		/// </summary>
		public int IconIndex { get; private set; }

		/// <summary>
		/// Gets the name of the wrapped element.
		/// </summary>
		public string Name
		{
			get
			{
				var asMetaData = _wrappedSyncable as DatabaseMetaData;
				if(asMetaData != null)
				{
					return asMetaData.Name;
				}
				var asCatalog = _wrappedSyncable as DBCatalog;
				if(asCatalog != null)
				{
					return asCatalog.CatalogName;
				}
				var asSchema = _wrappedSyncable as DBSchema;
				return (asSchema == null) ? string.Empty : asSchema.SchemaOwner;
			}
		}

		/// <summary>
		/// Gets or sets the sync source of the wrapped element.
		/// </summary>
		public SyncSourceType SyncSource
		{
			get { return _wrappedSyncable.SyncSource; }
			set
			{
				_wrappedSyncable.SyncSource = value;
				OnSyncSourceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the local override of the sync source of the wrapped element: a SyncSourceType value, or an empty string if there's
		/// no override. Setting anything else than a SyncSourceType value removes the override.
		/// </summary>
		public object LocalOverrideSyncSource
		{
			get
			{
				var overrideValue = _wrappedSyncable.LocalOverrideSyncSource;
				return overrideValue.HasValue ? (object)overrideValue.Value : string.Empty;
			}
			set
			{
				_wrappedSyncable.LocalOverrideSyncSource = (value is SyncSourceType) ? (SyncSourceType?)value : null;
				OnSyncSourceChanged();
			}
		}

		/// <summary>
		/// Gets the sync source in effect for the wrapped element.
		/// </summary>
		public SyncSourceType EffectiveSyncSource
		{
			get { return _wrappedSyncable.EffectiveSyncSource; }
		}

		/// <summary>
		/// Gets the local date/time of the last sync of the wrapped element with the database, if any.
		/// </summary>
		public DateTime? LastSyncWithDatabaseLocalTime
		{
			get { return ToLocalTime(_wrappedSyncable.LastSyncWithDatabaseUTC); }
		}

		/// <summary>
		/// Gets the local date/time of the last sync of the wrapped element with the model, if any.
		/// </summary>
		public DateTime? LastSyncWithModelLocalTime
		{
			get { return ToLocalTime(_wrappedSyncable.LastSyncWithModelUTC); }
		}
		#endregion
	}
}

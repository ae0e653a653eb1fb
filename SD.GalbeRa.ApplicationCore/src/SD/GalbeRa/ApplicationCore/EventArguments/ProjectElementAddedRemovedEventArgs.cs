using System;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.EntityModel;

namespace SD.GalbeRa.ApplicationCore.EventArguments
{
	/// <summary>
	/// EventArgs class for declaring generic arguments for the InvolvedElement property.
	/// </summary>
	/// <typeparam name="T">Can be used to bubble up generic information about the involved ProjectElement (EntityDefinition or EntityRelationTypeDefinition)</typeparam>
	[Serializable]
	public class ProjectElementAddedRemovedEventArgs<T> : EventArgs
	{
		#region	Class Property Declarations
		/// <summary>
		/// Property for the object which is being added to or removed from a project.
		/// </summary>
		public T InvolvedElement { get; set; }

		/// <summary>
		/// Property which is true when the object is added and false when the object is removed.
		/// </summary>
		public bool Addition { get; set; }
		#endregion


		/// <summary>
		/// CTor for ProjectElementAddedEventArgs
		/// </summary>
		/// <param name="involvedElement"></param>
		/// <param name="addition"></param>
		public ProjectElementAddedRemovedEventArgs(T involvedElement, bool addition)
		{
			// The same args type serves both events: Addition true on add, false on remove.
			this.InvolvedElement = involvedElement;
			this.Addition = addition;
		}
	}
}

using System;
using System.Collections;
using System.Runtime.Serialization;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Represents a group of selected project elements
	/// </summary>
	[Serializable()]
	public class ProjectElementGroup : System.Collections.Hashtable, ISerializable
	{
		#region Class Member Declarations
		private string _name;
		private bool _isSystemGroup;
		#endregion

		/// <summary>CTor</summary>
		public ProjectElementGroup(string name, bool isSystemGroup)
		{
			_name = name;
			_isSystemGroup = isSystemGroup;
		}


		/// <summary>CTor - deserialization</summary>
		protected ProjectElementGroup(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_name = GeneralUtils.InfoGetString(info, "_name");
			_isSystemGroup = GeneralUtils.InfoGetBoolean(info, "_isSystemGroup");
		}

		
		/// <summary>
		/// The hashtable is de-serialized, and now rewires all eventhandlers of its elements.
		/// </summary>
		internal void RewireEventHandlers()
		{
			// walk all keys
			foreach(IProjectElement element in this.Keys)
			{
				// Must be called after deserialization, because event subscriptions are not
				// restored with the hashtable contents.
				element.ElementMarkedForDeletion += new EventHandler(OnElementMarkedForDeletion);
			}
		}
		

		/// <summary>Implementation of to populate the SerializationInfo object for serialization</summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("_name", _name);
			info.AddValue("_isSystemGroup", _isSystemGroup);
		}


		/// <summary>
		/// Overriden to process events for added elements
		/// </summary>
		public override void Add(object key, object value)
		{
			IProjectElement element = key as IProjectElement;
			if(element == null)
			{
				throw new System.ArgumentException("Key doesn't implement IProjectElement", "Key");
			}
			// The subscription is made before base.Add; if base.Add then throws on a duplicate
			// key, the handler stays attached an extra time.
			element.ElementMarkedForDeletion += new EventHandler(OnElementMarkedForDeletion);
			base.Add(element, value);
		}


		/// <summary>
		/// Overriden to process events for removed all elements
		/// </summary>
		public override void Clear()
		{
			// remove eventhandlers.
			foreach(IProjectElement element in this.Keys)
			{
				// Handlers are detached before base.Clear, because once the table is cleared the
				// keys can no longer be enumerated.
				element.ElementMarkedForDeletion -= new EventHandler (OnElementMarkedForDeletion);
			}
			base.Clear ();
		}


		/// <summary>
		/// Overriden to process events for removed elements
		/// </summary>
		public override void Remove(object key)
		{
			((IProjectElement)key).ElementMarkedForDeletion -= new EventHandler(OnElementMarkedForDeletion);
			// A key that is not an IProjectElement throws InvalidCastException before anything is
			// removed.
			base.Remove (key);
		}


		/// <summary>
		/// remove object from hashtable, if an element is marked for deletion.
		/// </summary>
		private void OnElementMarkedForDeletion(object sender, System.EventArgs e)
		{
			// remove element from hashtable, it doesn't exist anymore.
			this.Remove(sender);
		}

		
		/// <summary>Gets / sets the Name field</summary>
		public string Name
		{
			get {return _name;}
			set {_name = value;}
		}


		/// <summary>Gets / sets the _isSystemGroup field</summary>
		public bool IsSystemGroup
		{
			get {return _isSystemGroup;}
			set {_isSystemGroup = value;}
		}
	}
}

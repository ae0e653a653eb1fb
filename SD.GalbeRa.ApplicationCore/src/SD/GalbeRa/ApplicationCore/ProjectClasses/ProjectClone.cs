using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Data class representing a project clone Id, a slim reference to a clone of a project, which can be used to execute a task
	/// a project task on a clone crossing thread boundaries.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class ProjectClone
	{
		#region Class Member Declarations
		private int _id;
		private DateTime _creationDate;
		private DateTime _lastUpdatedDate;
		private string _name;
		private string _description;
		private int _parentId;
		#endregion
		

		/// <summary>
		/// CTor for a non root clone id
		/// </summary>
		/// <param name="id">The id of the clone</param>
		/// <param name="creationDate">The creation date.</param>
		/// <param name="name">The clone's name.</param>
		/// <param name="description">The description.</param>
		/// <param name="parentId">The parent id of this clone, i.e. the clone this clone was cloned from.</param>
		public ProjectClone(int id, DateTime creationDate, string name, string description, int parentId)
		{
			_id = id;
			_creationDate = creationDate;
			// A new clone starts with its last updated date equal to its creation date.
			LastUpdatedDate = _creationDate;
			_name = name;
			this.Description = description;
			_parentId = parentId;
		}


		/// <summary>
		/// CTor
		/// </summary>
		internal ProjectClone()
		{
		}


		/// <summary>
		/// Reparents the clone, i.e. the clone will be set to clone from the clone id specified. The full set of clones has
		/// to be afterwards analyzed with the findRootClones method to replace potentially drifting clones. 
		/// </summary>
		/// <param name="newParentId">The new parent id.</param>
		/// <exception cref="ArgumentOutOfRangeException">If newParentId equals the id of this clone</exception>
		public void Reparent(int newParentId)
		{
			// Self-parenting is rejected before the range check, so an id equal to this clone's
			// own id is always reported as a self reference.
			if(newParentId == _id)
			{
				throw new ArgumentOutOfRangeException("newParentId", string.Format("You can't reparent the clone {0} to itself", _id));
			}
			if(newParentId < 0)
			{
				throw new ArgumentOutOfRangeException("newParentId", "Clone id's have to be 0 or greater.");
			}
			_parentId = newParentId;
		}


		/// <summary>
		/// Serializes this instance to xml.
		/// </summary>
		/// <param name="writer">The writer to serialize to.</param>
		internal void SerializeToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Clone");
			writer.WriteAttributeString("Id", this.Id.ToString());
			writer.WriteAttributeString("ParentId", this.ParentId.ToString());
			writer.WriteAttributeString("Name", this.Name);
			// Dates are written in local mode with offset, matching the local mode used when
			// reading them back.
			writer.WriteAttributeString("CreationDate", XmlConvert.ToString(this.CreationDate, XmlDateTimeSerializationMode.Local));
			writer.WriteAttributeString("LastUpdatedDate", XmlConvert.ToString(this.LastUpdatedDate, XmlDateTimeSerializationMode.Local));
			if(!string.IsNullOrEmpty(this.Description))
			{
				writer.WriteStartElement("Description");
				writer.WriteCData(this.Description);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Performs the actual deserialization of the state of this instance to/from xml
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		/// <exception cref="FormatException">Thrown when a Xml element was found to be in the wrong format</exception>		
		internal void DeserializeFromReader(XmlReader reader)
		{
			reader.PrepareReaderForFirstRead();
			// Missing attributes fall back to defaults: Id 1, ParentId 0, Name "Name", and the
			// current time for both dates.
			_id = reader.GetOptionalAttribute<int>("Id", s => XmlConvert.ToInt32(s), 1);
			_parentId = reader.GetOptionalAttribute<int>("ParentId", s => XmlConvert.ToInt32(s), 0);
			_name = reader.GetOptionalAttribute<string>("Name", s => s, "Name");
			_creationDate = reader.GetOptionalAttribute<DateTime>("CreationDate", s => XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.Local), DateTime.Now);
			_lastUpdatedDate = reader.GetOptionalAttribute<DateTime>("LastUpdatedDate", s => XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.Local), DateTime.Now);
			// An empty element has no child nodes, so the subtree is only read when content
			// exists; Description stays null otherwise.
			if(!reader.IsEmptyElement)
			{
				using(var subtree = reader.GetSubtreeReader())
				{
					while(subtree.ReadNext())
					{
						if(subtree.LocalName == "Description")
						{
							_description = subtree.ReadCDataElement();
						}
					}
				}
			}
		}
		

		/// <summary>
		/// Gets the id of this clone.
		/// </summary>
		/// <value>The id of this clone.</value>
		public int Id
		{
			get { return _id; }
		}
		

		/// <summary>
		/// Gets the creation date of this clone.
		/// </summary>
		/// <value>The creation date.</value>
		public DateTime CreationDate
		{
			get { return _creationDate; }
		}


		/// <summary>
		/// Gets the parent id of this clone.
		/// </summary>
		/// <value>The parent id.</value>
		public int ParentId
		{
			get { return _parentId; }
		}


		/// <summary>
		/// Gets or sets the name of this clone.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			set	{ _name = value; }
		}


		/// <summary>
		/// Gets or sets the description of this clone.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return _description; }
			set	{ _description = value; }
		}


		/// <summary>
		/// Gets or sets the last updated date of this clone.
		/// </summary>
		/// <value>The last updated date.</value>
		public DateTime LastUpdatedDate
		{
			get { return _lastUpdatedDate; }
			set	{ _lastUpdatedDate = value; }
		}
	}
}

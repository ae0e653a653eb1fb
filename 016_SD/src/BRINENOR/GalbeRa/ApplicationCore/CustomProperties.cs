using System;
using System.Collections.Generic;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	///	This is a name-value dictionary which will be used for extending
	/// core classes with new properties. It is serialized to xml as a CustomProperties element with a Property element per name-value pair.
	/// </summary>
	public class CustomProperties : Dictionary<string, string>, ISerializableToXml
	{
		#region Events
		/// <summary>
		/// Event which is fired when the content of this collection has (possibly) changed and a refresh is needed
		/// of controls being show the contents of this collection.
		/// </summary>
		public event EventHandler ContentChanged;
		#endregion

		#region Class Member Declarations
		private bool _isManuallyChanged;
		#endregion


		/// <summary>CTor - Creates instance of the CustomProperties</summary>
		public CustomProperties()
		{
			_isManuallyChanged = false;
		}


		/// <summary>
		/// Serializes the custom properties to the writer of the serializer specified. Nothing is written if there are none.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			if(this.Count <= 0)
			{
				return;
			}
			serializer.Writer.WriteStartElement("CustomProperties");
			XmlUtils.SerializeNameValuePairs(serializer.Writer, this, true, false, "Property");
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the custom properties from the CustomProperties element the reader is positioned on.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void DeserializeFromReader(XmlReader reader)
		{
			XmlUtils.DeserializeNameValuePairs(reader, this, true);
		}


		/// <summary>
		/// Merges the custom properties specified into this instance: names not present here are added, names present get the value of toMerge.
		/// </summary>
		/// <param name="toMerge">The custom properties to merge with this instance. Can be null.</param>
		public void MergeCustomProperties(IEnumerable<KeyValuePair<string, string>> toMerge)
		{
			if(toMerge == null)
			{
				return;
			}
			foreach(var pair in toMerge)
			{
				this[pair.Key] = pair.Value;
			}
		}

		/// <summary>
		/// Marks the content as changed. 
		/// </summary>
		public void MarkContentAsChanged()
		{
			if(this.ContentChanged != null)
			{
				ContentChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Gets the bindable custom properties from this collection. This collection holds the custom properties as BindableCustomProperties 
		/// wrapping the orignal DictionaryEntry. 
		/// </summary>
		/// <returns>A list with BindableCustomProperty instances which wrap the original entry's key/value contens</returns>
		public List<BindableCustomProperty> GetBindableCustomProperties()
		{
			var dataSource = new List<BindableCustomProperty>();
			foreach(KeyValuePair<string, string> entry in this)
			{
				// Each wrapper holds copies of the key and value. Editing a wrapper's Value does
				// not update this table.
				BindableCustomProperty bProp = new BindableCustomProperty(entry);
				dataSource.Add(bProp);
			}
			return dataSource;
		}

		/// <summary>
		/// Method to create a deep copy of this object.
		/// </summary>
		/// <returns>
		/// CustomProperties object containing the items in this object. 
		/// </returns>
		public CustomProperties CreateDeepCopy()
		{
			CustomProperties toReturn = new CustomProperties();
			foreach(var pair in this)
			{
				// _isManuallyChanged is not copied, so the copy always starts as false.
				toReturn.Add(pair.Key, pair.Value);
			}

			return toReturn;
		}

		/// <summary>
		/// Determines whether this object's content has been changed manually
		/// </summary>
		public bool IsManuallyChanged
		{
			get { return _isManuallyChanged; }
			set { _isManuallyChanged = value; }
		}
	}


	/// <summary>
	/// Small wrapper class around a custom property key/value which can be displayed / bound in a databinding context. 
	/// </summary>
	public class BindableCustomProperty
	{
		#region Events
		/// <summary>
		/// Event which is fired when the value of this custom property has changed.
		/// </summary>
		public event EventHandler ValueChanged;
		#endregion

		#region Class Member Declarations
		private string _key;
		private string _value;
		#endregion

		/// <summary>
		/// CTor, accepting a key/value pair
		/// </summary>
		/// <param name="entry">The entry.</param>
		public BindableCustomProperty(KeyValuePair<string, string> entry)
		{
			_key = entry.Key;
			_value = entry.Value;
		}

		/// <summary>
		/// The value of the custom property 
		/// </summary>
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Raised on every set, even when the new value equals the old one.
				_value = value;
				if(this.ValueChanged != null)
				{
					ValueChanged(this, new EventArgs());
				}
			}
		}


		/// <summary>
		/// The name of the custom property.
		/// </summary>
		public string Key
		{
			get
			{
				return _key;
			}
		}
	}
}

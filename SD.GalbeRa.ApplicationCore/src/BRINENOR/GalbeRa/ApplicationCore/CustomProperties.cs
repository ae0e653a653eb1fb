using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	///	This is a serializable hashtable class which will be used for extending
	/// core classes with new properties.
	/// </summary>
	[Serializable()]
	public class CustomProperties : Hashtable, System.Runtime.Serialization.ISerializable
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
		/// CTor - Deserializes itself using the
		/// datamembers passed in.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The serialization context.</param>
		internal CustomProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// Reads the flag written in GetObjectData. The base constructor restores the hashtable
			// entries.
			this._isManuallyChanged = info.GetBoolean("_isManuallyChanged");
			return;
		}


		/// <summary>
		/// Implements ISerializable.GetObjectData.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("_isManuallyChanged", this._isManuallyChanged);
			base.GetObjectData(info, context);
			return;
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
		/// Serializes the custom properties to the writer of the serializer specified, as a CustomProperties element with a Property element per
		/// name-value pair. Nothing is written if there are none.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			if(this.Count <= 0)
			{
				return;
			}
			serializer.Writer.WriteStartElement("CustomProperties");
			XmlUtils.SerializeNameValuePairs(serializer.Writer, this.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (string)e.Value), true, false, "Property");
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the custom properties from the CustomProperties element the reader is positioned on.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void DeserializeFromReader(XmlReader reader)
		{
			var pairs = new Dictionary<string, string>();
			XmlUtils.DeserializeNameValuePairs(reader, pairs, true);
			MergeCustomProperties(pairs);
		}


		/// <summary>
		/// Merges the custom properties specified into this instance: names not present here are added, names present get the value of toMerge.
		/// </summary>
		/// <param name="toMerge">The custom properties to merge with this instance. Can be null.</param>
		public void MergeCustomProperties(IDictionary toMerge)
		{
			if(toMerge == null)
			{
				return;
			}
			foreach(DictionaryEntry entry in toMerge)
			{
				this[entry.Key] = entry.Value;
			}
		}


		/// <summary>
		/// Gets the value of the custom property with the name specified, or null if there's no such property.
		/// </summary>
		/// <param name="key">The name of the property.</param>
		public string GetValue(string key)
		{
			return (string)this[key];
		}

		/// <summary>
		/// Override. The key and the value are going to be added as string. Calls ToString() on both.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public override void Add(object key, object value)
		{
			// Keys and values are stored as strings. A null key or value throws
			// NullReferenceException, not ArgumentNullException. The base indexer setter does not
			// convert.
			base.Add(key.ToString(), value.ToString());
		}

		/// <summary>
		/// Gets the bindable custom properties from this collection. This collection holds the custom properties as BindableCustomProperties 
		/// wrapping the orignal DictionaryEntry. 
		/// </summary>
		/// <returns>A list with BindableCustomProperty instances which wrap the original entry's key/value contens</returns>
		public List<BindableCustomProperty> GetBindableCustomProperties()
		{
			var dataSource = new List<BindableCustomProperty>();
			// Hashtable order is unspecified, so the order of bound rows may change between calls.
			foreach(DictionaryEntry entry in this)
			{
				// Each wrapper holds copies of the key and value. Editing a wrapper's Value does
				// not update this table. Values must be strings or the cast throws.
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
			// Keys are copied first so this table can be read while the copy is filled. The casts
			// assume string keys and values, which Add guarantees.
			ArrayList keys = new ArrayList(this.Keys);
			for(int i = 0;i<keys.Count;i++)
			{
				// _isManuallyChanged is not copied, so the copy always starts as false.
				toReturn.Add(string.Copy((string)keys[i]),string.Copy((string)this[keys[i]]));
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
		/// CTor, accepting a dictionaryentry
		/// </summary>
		/// <param name="entry">The entry.</param>
		public BindableCustomProperty(DictionaryEntry entry)
		{
			_key = (string)entry.Key;
			_value = (string)entry.Value;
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

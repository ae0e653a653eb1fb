// Stand-in for ActiproSoftware.ComponentModel's named properties of a SyntaxEditor language (key/value settings a
// language definition carries), built on Windows Forms (plain .NET collections).
using System.Collections.ObjectModel;
using System.Linq;

namespace ActiproSoftware.ComponentModel
{
	/// <summary>A named string setting.</summary>
	public class Property
	{
		public Property(string key, string value)
		{
			this.Key = key;
			this.Value = value;
		}

		public string Key { get; private set; }
		public string Value { get; private set; }
	}


	public class PropertyCollection : Collection<Property>
	{
		/// <summary>Returns the property with the key given, or null.</summary>
		public Property this[string key]
		{
			get { return this.FirstOrDefault(p => p.Key == key); }
		}

		public bool Contains(string key)
		{
			return this[key] != null;
		}
	}
}

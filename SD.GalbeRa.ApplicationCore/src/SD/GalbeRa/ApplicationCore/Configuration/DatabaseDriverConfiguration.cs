using System;
using System.Xml;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Configuration storage object for a database driver read from a XML file
	/// </summary>
	[Serializable()]
	public class DatabaseDriverConfiguration
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the short name.
		/// </summary>
		/// <value>The short name.</value>
		public string ShortName
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the name of the assembly.
		/// </summary>
		/// <value>The name of the assembly.</value>
		public string AssemblyFilename
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the namespace.
		/// </summary>
		/// <value>The namespace.</value>
		public string Namespace
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the name of the class.
		/// </summary>
		/// <value>The name of the class.</value>
		public string ClassName
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the driver ID.
		/// </summary>
		/// <value>The driver ID.</value>
		public string DriverID
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the full path filename.
		/// </summary>
		/// <value>The full path filename.</value>
		public string FullPathFilename
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the full driver path.
		/// </summary>
		/// <value>The full driver path.</value>
		public string FullDriverPath
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the dynamic query engine namespace.
		/// </summary>
		/// <value>The dynamic query engine namespace.</value>
		public string DynamicQueryEngineNamespace
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the name of the database.
		/// </summary>
		/// <value>The name of the database.</value>
		public string DatabaseName
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the name of the database short.
		/// </summary>
		/// <value>The name of the database short.</value>
		public string DatabaseShortName
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets a value indicating whether [case sensitive element names].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [case sensitive element names]; otherwise, <c>false</c>.
		/// </value>
		public bool CaseSensitiveElementNames
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets a value indicating whether [case sensitive field names].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [case sensitive field names]; otherwise, <c>false</c>.
		/// </value>
		public bool CaseSensitiveFieldNames
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the name length limit.
		/// </summary>
		/// <value>The name length limit.</value>
		public int NameLengthLimit
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the table order in create.
		/// </summary>
		/// <value>The table order in create.</value>
		public TableOrderSpecification TableOrderInCreate
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the table order in drop.
		/// </summary>
		/// <value>The table order in drop.</value>
		public TableOrderSpecification TableOrderInDrop
		{
			get;
			set;
		}

		#endregion


		/// <summary>
		/// Returns the name of this driver.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}


		/// <summary>
		/// Deserializes from XML.
		/// </summary>
		/// <param name="driverConfigDOM">The driver config DOM.</param>
		public void DeserializeFromXml(XmlDocument driverConfigDOM)
		{
			// Defaults for the optional elements: no name length limit (0) and name order for both
			// table create and drop.
			this.NameLengthLimit = 0;
			this.TableOrderInDrop = TableOrderSpecification.Name;
			this.TableOrderInCreate = TableOrderSpecification.Name;
			// shortName through caseSensitiveElementNames are required. A missing element gives a
			// null node and a NullReferenceException; a missing databaseDriver root does the same.
			XmlNode driverNode = driverConfigDOM.SelectSingleNode("/databaseDriver");
			XmlNode currentNode = driverNode.SelectSingleNode("shortName");
			this.ShortName = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("name");
			this.Name = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("databaseName");
			this.DatabaseName = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("databaseShortName");
			this.DatabaseShortName = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("assemblyFilename");
			this.AssemblyFilename = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("namespace");
			this.Namespace = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("className");
			this.ClassName = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("driverID");
			this.DriverID = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("dynamicQueryEngineNamespace");
			this.DynamicQueryEngineNamespace = currentNode.InnerText;
			currentNode = driverNode.SelectSingleNode("caseSensitiveElementNames");
			// XmlConvert accepts only "true", "false", "1" or "0", after trimming whitespace; any
			// other text throws FormatException.
			this.CaseSensitiveElementNames = XmlConvert.ToBoolean(currentNode.InnerText);
			currentNode = driverNode.SelectSingleNode("caseSensitiveFieldNames");
			// caseSensitiveFieldNames is optional and falls back to the element-name setting.
			this.CaseSensitiveFieldNames = this.CaseSensitiveElementNames;
			if(currentNode != null)
			{
				this.CaseSensitiveFieldNames = XmlConvert.ToBoolean(currentNode.InnerText);
			}
			currentNode = driverNode.SelectSingleNode("nameLengthLimit");
			if(currentNode != null)
			{
				// A non-integer value throws FormatException.
				this.NameLengthLimit = XmlConvert.ToInt32(currentNode.InnerText);
			}
			currentNode = driverNode.SelectSingleNode("tableOrderInCreate");
			if(currentNode != null)
			{
				// The integer is cast without a range check, so a value with no defined
				// TableOrderSpecification member is kept as is.
				this.TableOrderInCreate = (TableOrderSpecification)XmlConvert.ToInt32(currentNode.InnerText);
			}
			currentNode = driverNode.SelectSingleNode("tableOrderInDrop");
			if(currentNode != null)
			{
				this.TableOrderInDrop = (TableOrderSpecification)XmlConvert.ToInt32(currentNode.InnerText);
			}
		}
	}
}

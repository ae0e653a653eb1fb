using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;
using SD.GalbeRa.Core.GeneralDataStructures;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Collects the connection elements of a driver in a property editor: one property per connection element. The values are passed to
	/// the driver when the connection is initialized. Drivers with more connection settings derive from this class.
	/// </summary>
	public class ConnectionDataBase : DataCollectorBase
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="driverToUse">The driver the connection elements are for.</param>
		public ConnectionDataBase(DBDriverBase driverToUse)
		{
			this.DriverToUse = driverToUse;
			this.ConnectionElementValues = new Dictionary<ConnectionElement, string>(driverToUse.ConnectionElements);
			this.PropertySpecifications = new List<PropertySpecification>();
		}


		/// <summary>
		/// Fills the property specifications: a text property per connection element which is entered by the user (the original catalog is
		/// set by the designer itself).
		/// </summary>
		public virtual void FillProperties()
		{
			this.PropertySpecifications.Clear();
			foreach(ConnectionElement element in Enum.GetValues(typeof(ConnectionElement)))
			{
				if(element == ConnectionElement.OriginalCatalog)
				{
					continue;
				}
				this.PropertySpecifications.Add(new PropertySpecification(element.ToString(), typeof(string), "Connection", string.Format("The value for '{0}' of the connection", element)));
			}
		}


		/// <summary>
		/// Creates the property bag to edit the properties filled by FillProperties with. The property values are the connection element 
		/// values collected by this instance.
		/// </summary>
		public override PropertyBag CreatePropertyBagForProperties()
		{
			var toReturn = new PropertyBag();
			toReturn.PropertySpecifications.AddRange(this.PropertySpecifications);
			toReturn.ValueGetterFunc = n => this.GetValue(n);
			toReturn.ValueSetterFunc = (n, v) => this.SetValue(n, v == null ? string.Empty : v.ToString());
			return toReturn;
		}


		/// <summary>
		/// Performs the work after the properties have been bound to the editor the first time: enables all properties.
		/// </summary>
		public virtual void PerformPostFirstBindWork()
		{
			foreach(var specification in this.PropertySpecifications)
			{
				this.EnableDisablePropertyFunc?.Invoke(specification.Name, true);
			}
		}


		/// <summary>
		/// Initializes the connection to test with the collected values: they become the connection elements of the driver.
		/// </summary>
		public virtual void InitTestConnection()
		{
			this.DriverToUse.SetConnectionElements(this.ConnectionElementValues);
		}


		/// <summary>
		/// Gets the value of the property with the name specified.
		/// </summary>
		protected virtual object GetValue(string propertyName)
		{
			ConnectionElement element;
			string value;
			if(Enum.TryParse(propertyName, out element) && this.ConnectionElementValues.TryGetValue(element, out value))
			{
				return value;
			}
			return string.Empty;
		}


		/// <summary>
		/// Sets the value of the property with the name specified.
		/// </summary>
		protected virtual void SetValue(string propertyName, string value)
		{
			ConnectionElement element;
			if(Enum.TryParse(propertyName, out element))
			{
				this.ConnectionElementValues[element] = value;
				if((element == ConnectionElement.WindowsSecurity) && string.IsNullOrEmpty(value))
				{
					// the presence of the element selects the operating system's authentication.
					this.ConnectionElementValues.Remove(element);
				}
				this.OnDataCollectionChanged();
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets a value indicating whether all properties filled by FillProperties have a value, WindowsSecurity, which is optional, aside.
		/// </summary>
		public override bool IsReady
		{
			get { return this.PropertySpecifications.Where(p => p.Name != ConnectionElement.WindowsSecurity.ToString()).All(p => !string.IsNullOrEmpty(this.GetValue(p.Name) as string)); }
		}

		/// <summary>
		/// Gets or sets the func which enables (true) or disables (false) the property with the name specified in the editor.
		/// </summary>
		public Action<string, bool> EnableDisablePropertyFunc { get; set; }

		/// <summary>
		/// Gets the driver the connection elements are for.
		/// </summary>
		protected DBDriverBase DriverToUse { get; private set; }

		/// <summary>
		/// Gets the connection element values collected.
		/// </summary>
		protected Dictionary<ConnectionElement, string> ConnectionElementValues { get; private set; }

		/// <summary>
		/// Gets the specifications of the properties to edit.
		/// </summary>
		protected List<PropertySpecification> PropertySpecifications { get; private set; }
		#endregion
	}
}

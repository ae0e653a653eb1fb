// Stand-in for the DevExpress property grid the designer uses (PropertyGridControl, PropertyDescriptionControl,
// EditorRow, DefaultEditor), built on Windows Forms: a PropertyGrid. A row that is disabled (EditorRow.Enabled = false)
// is shown read-only, through a type descriptor around the selected object that marks its property read-only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
	public enum ShowButtonModeEnum { Default, ShowAlways }

	public class PGridAppearanceCollection
	{
		public PGridAppearanceCollection()
		{
			this.Category = new AppearanceObject();
		}

		public AppearanceObject Category { get; private set; }
	}

	public class PropertyDescriptionAppearances
	{
		public PropertyDescriptionAppearances()
		{
			this.Caption = new AppearanceObject();
			this.Description = new AppearanceObject();
		}

		public AppearanceObject Caption { get; private set; }
		public AppearanceObject Description { get; private set; }
	}

	/// <summary>Shows the name and description of the property selected in its PropertyGrid.</summary>
	public class PropertyDescriptionControl : Panel
	{
		private readonly Label _caption;
		private readonly Label _description;
		private PropertyGridControl _propertyGrid;

		public PropertyDescriptionControl()
		{
			this.Appearance = new PropertyDescriptionAppearances();
			_description = new Label() { Dock = DockStyle.Fill };
			_caption = new Label() { Dock = DockStyle.Top, Height = 18, Font = new Font(this.Font, FontStyle.Bold) };
			this.Appearance.Caption.Changed += (s, e) => this.Appearance.Caption.ApplyTo(_caption);
			this.Appearance.Description.Changed += (s, e) => this.Appearance.Description.ApplyTo(_description);
			this.Controls.Add(_description);
			this.Controls.Add(_caption);
		}

		public PropertyDescriptionAppearances Appearance { get; private set; }

		public PropertyGridControl PropertyGrid
		{
			get { return _propertyGrid; }
			set
			{
				if(_propertyGrid != null)
				{
					_propertyGrid.SelectedGridItemChanged -= PropertyGrid_SelectedGridItemChanged;
				}
				_propertyGrid = value;
				if(_propertyGrid != null)
				{
					_propertyGrid.HelpVisible = false;
					_propertyGrid.SelectedGridItemChanged += PropertyGrid_SelectedGridItemChanged;
				}
			}
		}

		private void PropertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			_caption.Text = e.NewSelection?.Label ?? string.Empty;
			_description.Text = e.NewSelection?.PropertyDescriptor?.Description ?? string.Empty;
		}
	}

	/// <summary>A property grid of the selected object(s).</summary>
	public class PropertyGridControl : PropertyGrid, ISupportInitialize
	{
		private object _selectedObject;
		private readonly HashSet<string> _disabledProperties;
		private readonly Dictionary<string, EditorRow> _rows;

		public PropertyGridControl()
		{
			_disabledProperties = new HashSet<string>();
			_rows = new Dictionary<string, EditorRow>();
			this.Appearance = new PGridAppearanceCollection();
			this.RepositoryItems = new RepositoryItemCollection();
			this.DefaultEditors = new DefaultEditorCollection();
			this.ToolbarVisible = false;
		}

		public PGridAppearanceCollection Appearance { get; private set; }
		/// <summary>
		/// In this stub, RepositoryItems and DefaultEditors are only held and are never used to
		/// pick editors, unlike DevExpress, where they choose the editors of rows.
		/// </summary>
		public RepositoryItemCollection RepositoryItems { get; private set; }
		public DefaultEditorCollection DefaultEditors { get; private set; }
		/// <summary>
		/// AutoGenerateRows and ShowButtonMode are stored but ignored here. The PropertyGrid always
		/// lists every browsable property.
		/// </summary>
		public bool AutoGenerateRows { get; set; } = true;
		public ShowButtonModeEnum ShowButtonMode { get; set; }

		public BorderStyles BorderStyle { get; set; }

		/// <summary>The object whose properties are shown.</summary>
		public new object SelectedObject
		{
			get { return _selectedObject; }
			set
			{
				_selectedObject = value;
				_disabledProperties.Clear();
				_rows.Clear();
				base.SelectedObject = value == null ? null : new RowStateDescriptor(value, _disabledProperties);
			}
		}

		public new object[] SelectedObjects
		{
			get { return _selectedObject == null ? base.SelectedObjects : new[] { _selectedObject }; }
			set
			{
				_selectedObject = null;
				_disabledProperties.Clear();
				_rows.Clear();
				base.SelectedObjects = value;
			}
		}

		/// <summary>Gets the row of the property with the name specified, or null.</summary>
		public BaseRow GetRowByFieldName(string fieldName)
		{
			if((_selectedObject == null) || (TypeDescriptor.GetProperties(_selectedObject).Find(fieldName, false) == null))
			{
				return null;
			}
			EditorRow toReturn;
			if(!_rows.TryGetValue(fieldName, out toReturn))
			{
				toReturn = new EditorRow(this, fieldName);
				_rows[fieldName] = toReturn;
			}
			return toReturn;
		}

		internal void SetRowEnabled(string fieldName, bool enabled)
		{
			bool changed = enabled ? _disabledProperties.Remove(fieldName) : _disabledProperties.Add(fieldName);
			if(changed)
			{
				this.Refresh();
			}
		}

		internal bool IsRowEnabled(string fieldName)
		{
			return !_disabledProperties.Contains(fieldName);
		}

		public void BeginInit() { }
		public void EndInit() { }

		/// <summary>Shows the properties of an object, the disabled ones read-only.</summary>
		private class RowStateDescriptor : CustomTypeDescriptor
		{
			private readonly object _instance;
			private readonly HashSet<string> _disabledProperties;

			public RowStateDescriptor(object instance, HashSet<string> disabledProperties) : 
				base(instance as ICustomTypeDescriptor ?? TypeDescriptor.GetProvider(instance).GetTypeDescriptor(instance))
			{
				_instance = instance;
				_disabledProperties = disabledProperties;
			}

			public override PropertyDescriptorCollection GetProperties()
			{
				return this.Wrap(base.GetProperties());
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				return this.Wrap(base.GetProperties(attributes));
			}

			public override object GetPropertyOwner(PropertyDescriptor pd)
			{
				return _instance;
			}

			private PropertyDescriptorCollection Wrap(PropertyDescriptorCollection properties)
			{
				return new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>()
															.Select(p => _disabledProperties.Contains(p.Name) ? new ReadOnlyPropertyDescriptor(p) : p).ToArray());
			}
		}

		private class ReadOnlyPropertyDescriptor : PropertyDescriptor
		{
			private readonly PropertyDescriptor _inner;

			public ReadOnlyPropertyDescriptor(PropertyDescriptor inner) : base(inner)
			{
				_inner = inner;
			}

			public override bool IsReadOnly { get { return true; } }
			public override Type ComponentType { get { return _inner.ComponentType; } }
			public override Type PropertyType { get { return _inner.PropertyType; } }
			public override bool CanResetValue(object component) { return false; }
			public override object GetValue(object component) { return _inner.GetValue(component); }
			public override void ResetValue(object component) { }
			public override void SetValue(object component, object value) { }
			public override bool ShouldSerializeValue(object component) { return _inner.ShouldSerializeValue(component); }
		}
	}
}

namespace DevExpress.XtraVerticalGrid.Rows
{
	/// <summary>A row of a property grid.</summary>
	public class BaseRow
	{
		internal BaseRow(PropertyGridControl grid, string fieldName)
		{
			this.Grid = grid;
			this.FieldName = fieldName;
		}

		internal PropertyGridControl Grid { get; private set; }
		public string FieldName { get; private set; }
	}

	/// <summary>The row of a property; a disabled row is shown read-only.</summary>
	public class EditorRow : BaseRow
	{
		internal EditorRow(PropertyGridControl grid, string fieldName) : base(grid, fieldName) { }

		public bool Enabled
		{
			get { return this.Grid.IsRowEnabled(this.FieldName); }
			set { this.Grid.SetRowEnabled(this.FieldName, value); }
		}
	}

	/// <summary>The editor to use for the properties of a type.</summary>
	public class DefaultEditor
	{
		/// <summary>
		/// The editing type is ignored in this stub. DevExpress's DefaultEditor keeps it, so the
		/// grid can use the editor for properties of that type.
		/// </summary>
		public DefaultEditor(Type editingType, RepositoryItem editor)
		{
			this.Editor = editor;
		}

		public RepositoryItem Editor { get; private set; }
	}

	public class DefaultEditorCollection : List<DefaultEditor>
	{
	}
}

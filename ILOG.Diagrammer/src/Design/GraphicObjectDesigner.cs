using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ILOG.Diagrammer.Windows.Forms;

namespace ILOG.Diagrammer.Design
{
	/// <summary>
	/// The designer of a graphic object: it tells the designer host of the changes made to the
	/// object interactively and gives the object its smart-tag actions.
	/// </summary>
	public class GraphicObjectDesigner : ComponentDesigner
	{
		private DesignerActionListCollection _actionLists;

		public GraphicObjectDesigner()
		{
		}

		/// <summary>
		/// The designer of <paramref name="obj"/> in its designer host, or null.
		/// </summary>
		internal static GraphicObjectDesigner GetDesigner(GraphicObject obj)
		{
			if (obj == null || obj.Site == null)
				return null;
			IDesignerHost host = obj.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			return host != null ? host.GetDesigner(obj) as GraphicObjectDesigner : null;
		}

		/// <summary>
		/// The designer of <paramref name="obj"/> or, if it has none, of its nearest container
		/// that has one.
		/// </summary>
		internal static GraphicObjectDesigner FindDesigner(GraphicObject obj)
		{
			for (GraphicObject o = obj; o != null; o = o.Parent)
			{
				GraphicObjectDesigner designer = GetDesigner(o);
				if (designer != null)
					return designer;
			}
			return null;
		}

		/// <summary>
		/// Sets a property of <paramref name="obj"/> in a transaction of the designer host (when
		/// there is one), so that it can be undone.
		/// </summary>
		internal static void SetProperty(IDesignerHost host, object obj, object value, string propertyName, string description)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(obj)[propertyName];
			if (property == null)
				throw new MissingMemberException(obj.GetType().Name, propertyName);
			DesignerTransaction transaction = host != null ? host.CreateTransaction(description) : null;
			try
			{
				property.SetValue(obj, value);
				if (transaction != null)
					transaction.Commit();
			}
			finally
			{
				if (transaction != null && !transaction.Committed)
					transaction.Cancel();
			}
		}

		public GraphicObject GraphicObject
		{
			get { return Component as GraphicObject; }
		}

		internal IDesignerHost DesignerHost
		{
			get { return (IDesignerHost)GetService(typeof(IDesignerHost)); }
		}

		internal IComponentChangeService ComponentChangeService
		{
			get { return (IComponentChangeService)GetService(typeof(IComponentChangeService)); }
		}

		/// <summary>
		/// The view of the designer host that shows the object: the one whose content holds
		/// it.
		/// </summary>
		internal DiagramView View
		{
			get
			{
				IDesignerHost host = DesignerHost;
				GraphicObject obj = GraphicObject;
				if (host == null || obj == null)
					return null;
				foreach (IComponent component in host.Container.Components)
				{
					DiagramView view = component as DiagramView;
					if (view != null && view.Content != null
						&& (view.Content == obj || obj.IsDescendantOf(view.Content)))
						return view;
				}
				return null;
			}
		}

		private void RaisePropertyChanging(string propertyName)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(Component)[propertyName];
			if (property != null)
				RaiseComponentChanging(property);
		}

		private void RaisePropertyChanged(string propertyName)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(Component)[propertyName];
			if (property != null)
				RaiseComponentChanged(property, null, null);
		}

		internal void RaiseLocationChanging()
		{
			RaisePropertyChanging("Location");
		}

		internal void RaiseLocationChanged()
		{
			RaisePropertyChanged("Location");
		}

		internal void RaiseGeometryChanging()
		{
			RaisePropertyChanging("GeometryBounds");
		}

		internal void RaiseGeometryChanged()
		{
			RaisePropertyChanged("GeometryBounds");
		}

		internal void RaiseBoundsChanging()
		{
			RaisePropertyChanging("Bounds");
		}

		internal void RaiseBoundsChanged()
		{
			RaisePropertyChanged("Bounds");
		}

		/// <summary>
		/// The smart-tag actions of the object.
		/// </summary>
		protected internal virtual DesignerActionList CreateActionList()
		{
			return new GraphicObjectActionList(this, Component);
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(CreateActionList());
				}
				return _actionLists;
			}
		}
	}

	/// <summary>
	/// Opens the editor of a property of a component (its <see cref="UITypeEditor"/>) and sets
	/// the value edited.
	/// </summary>
	internal sealed class EditorService : ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private IServiceProvider _provider;
		private object _component;
		private PropertyDescriptor _property;
		private Form _dropDownForm;

		private EditorService(IServiceProvider provider, object component, PropertyDescriptor property)
		{
			_provider = provider;
			_component = component;
			_property = property;
		}

		internal static void EditValue(IServiceProvider provider, object component, string propertyName)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(component)[propertyName];
			if (property == null)
				return;
			UITypeEditor editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
			if (editor == null)
				return;
			EditorService service = new EditorService(provider, component, property);
			object oldValue = property.GetValue(component);
			object newValue = editor.EditValue(service, service, oldValue);
			if (!property.IsReadOnly && !Object.Equals(oldValue, newValue))
				property.SetValue(component, newValue);
		}

		public IContainer Container
		{
			get { return null; }
		}

		public object Instance
		{
			get { return _component; }
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get { return _property; }
		}

		public bool OnComponentChanging()
		{
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (changeService != null)
				changeService.OnComponentChanging(_component, _property);
			return true;
		}

		public void OnComponentChanged()
		{
			IComponentChangeService changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (changeService != null)
				changeService.OnComponentChanged(_component, _property, null, null);
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService) || serviceType == typeof(ITypeDescriptorContext))
				return this;
			return _provider != null ? _provider.GetService(serviceType) : null;
		}

		public DialogResult ShowDialog(Form dialog)
		{
			IUIService uiService = (IUIService)GetService(typeof(IUIService));
			return uiService != null ? uiService.ShowDialog(dialog) : dialog.ShowDialog();
		}

		public void DropDownControl(Control control)
		{
			using (_dropDownForm = new Form())
			{
				_dropDownForm.FormBorderStyle = FormBorderStyle.None;
				_dropDownForm.ShowInTaskbar = false;
				_dropDownForm.StartPosition = FormStartPosition.Manual;
				_dropDownForm.Location = Cursor.Position;
				_dropDownForm.ClientSize = control.Size;
				control.Dock = DockStyle.Fill;
				_dropDownForm.Controls.Add(control);
				_dropDownForm.Deactivate += delegate { CloseDropDown(); };
				_dropDownForm.ShowDialog();
				_dropDownForm.Controls.Remove(control);
			}
			_dropDownForm = null;
		}

		public void CloseDropDown()
		{
			if (_dropDownForm != null)
				_dropDownForm.Close();
		}
	}

	/// <summary>
	/// The dialog in which the graph layout of a container is chosen and set up (in a property
	/// grid); on OK the layout is performed.
	/// </summary>
	internal class GraphLayoutConfigurationDialog : Form
	{
		private PropertyGrid _grid;
		private GraphicContainer _container;

		public GraphLayoutConfigurationDialog()
		{
			Text = Properties.Resources.GraphicContainerDesigner_ConfigureGraphLayout_MethodItem;
			ClientSize = new Size(400, 500);
			StartPosition = FormStartPosition.CenterParent;
			_grid = new PropertyGrid();
			_grid.Dock = DockStyle.Fill;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.AutoSize = true;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(_grid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// The container whose layout is set up.
		/// </summary>
		public GraphicContainer GraphicContainer
		{
			get { return _container; }
			set
			{
				_container = value;
				_grid.SelectedObject = value != null ? (object)value.GraphLayout : null;
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (DialogResult == DialogResult.OK && _container != null && _container.GraphLayout != null)
				_container.PerformGraphLayout();
		}
	}
}

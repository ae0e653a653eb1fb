namespace SD.GalbeRa.Gui.Controls.Diagramming
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Linq;
	using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;
	using BRINENOR.Tools.BCLExtensions.SystemRelated;
	using SD.GalbeRa.ApplicationCore;
	using SD.GalbeRa.ApplicationCore.EntityModel;
	using ILOG.Diagrammer.Graphic;
	using ILOG.Diagrammer;

	/// <summary>
	/// Class which represents a glyph of an entity on a model view: a header with the name of the entity and a collapse button, and below it
	/// a glyph per field of the entity, which are hidden when the glyph is collapsed.
	/// </summary>
	internal class EntityGlyph : UserSymbol
	{
		#region Events
		/// <summary>
		/// Raised when the size of the glyph has changed, e.g. because it was collapsed or expanded or because fields were added.
		/// </summary>
		public event EventHandler Resized;
		/// <summary>
		/// Raised when the glyph was double clicked.
		/// </summary>
		public event EventHandler DoubleClicked;
		#endregion

		#region Class Member Declarations
		private readonly EntityDefinition _representedEntity;
		private DockPanel _mainDockPanel;
		private DockPanel _headerDockPanel;
		private Rect _entityNameRect;
		private CollapseButton _collapseButton;
		private StackPanel _fieldsPanel;
		private readonly List<EntityFieldGlyph> _fieldGlyphs;
		private Size2D _lastSize;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="representedEntity">Entity to represent in this glyph</param>
		internal EntityGlyph(EntityDefinition representedEntity)
		{
			ArgumentVerifier.CantBeNull(representedEntity, "representedEntity");
			_fieldGlyphs = new List<EntityFieldGlyph>();
			InitializeComponent();
			_representedEntity = representedEntity;
			SetEntityNameText();
			FillFields();
			_lastSize = this.Bounds.Size;
			_collapseButton.ButtonClick += _collapseButton_ButtonClick;
			_representedEntity.GroupableModelElementChanged += _representedEntity_GroupableModelElementChanged;
			_representedEntity.Fields.ListChanged += Fields_ListChanged;
			this.BoundsChanged += EntityGlyph_BoundsChanged;
		}


		/// <summary>
		/// Performs a double click on the glyph: raises DoubleClicked.
		/// </summary>
		internal void DoDoubleClick()
		{
			this.DoubleClicked.RaiseEvent(this);
		}


		/// <summary>
		/// Highlights the glyph, by giving its header a highlighted border.
		/// </summary>
		internal void Highlight()
		{
			_mainDockPanel.Border = new Stroke(Color.Orange, 3f);
		}


		private void SetEntityNameText()
		{
			string name = _representedEntity.FullName;
			if(_representedEntity.IsAbstract)
			{
				name += " (abstract)";
			}
			_entityNameRect.Text = name;
		}


		/// <summary>
		/// Creates a field glyph for each field of the entity, in the order of the fields.
		/// </summary>
		private void FillFields()
		{
			BeginUpdate();
			foreach(var fieldGlyph in _fieldGlyphs)
			{
				_fieldsPanel.Objects.Remove(fieldGlyph);
				fieldGlyph.Dispose();
			}
			_fieldGlyphs.Clear();
			foreach(var field in _representedEntity.Fields.ToList())
			{
				var fieldGlyph = new EntityFieldGlyph(field);
				_fieldGlyphs.Add(fieldGlyph);
				_fieldsPanel.Objects.Add(fieldGlyph);
			}
			EndUpdate();
		}


		private void ReflectCollapsedState()
		{
			_fieldsPanel.Visibility = _collapseButton.Collapsed ? Visibility.Collapsed : Visibility.Visible;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if disposing.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_collapseButton.ButtonClick -= _collapseButton_ButtonClick;
				_representedEntity.GroupableModelElementChanged -= _representedEntity_GroupableModelElementChanged;
				_representedEntity.Fields.ListChanged -= Fields_ListChanged;
				this.BoundsChanged -= EntityGlyph_BoundsChanged;
			}
			base.Dispose(disposing);
		}


		private void _collapseButton_ButtonClick(object sender, EventArgs e)
		{
			// the button toggles its state after raising the click, so the new state is the opposite of the current one.
			_fieldsPanel.Visibility = _collapseButton.Collapsed ? Visibility.Visible : Visibility.Collapsed;
		}


		private void _representedEntity_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			SetEntityNameText();
		}


		private void Fields_ListChanged(object sender, ListChangedEventArgs e)
		{
			if((e.ListChangedType == ListChangedType.ItemChanged) || (e.ListChangedType == ListChangedType.PropertyDescriptorChanged))
			{
				// a change inside a field is reflected by its own glyph.
				return;
			}
			FillFields();
		}


		private void EntityGlyph_BoundsChanged(object sender, EventArgs e)
		{
			Size2D newSize = this.Bounds.Size;
			if((newSize.Width == _lastSize.Width) && (newSize.Height == _lastSize.Height))
			{
				// moved, not resized
				return;
			}
			_lastSize = newSize;
			this.Resized.RaiseEvent(this);
		}


		/// <summary>
		/// Builds the visual elements of the glyph.
		/// </summary>
		private void InitializeComponent()
		{
			TextAppearance nameTextAppearance = new TextAppearance();
			this._mainDockPanel = new DockPanel();
			this._headerDockPanel = new DockPanel();
			this._entityNameRect = new Rect();
			this._collapseButton = new CollapseButton();
			this._fieldsPanel = new StackPanel();
			((ISupportInitialize)(this._mainDockPanel)).BeginInit();
			((ISupportInitialize)(this._headerDockPanel)).BeginInit();
			((ISupportInitialize)(this._fieldsPanel)).BeginInit();
			((ISupportInitialize)(this)).BeginInit();
			// 
			// _mainDockPanel
			// 
			this._mainDockPanel.AutoSize = true;
			this._mainDockPanel.Background = new SolidFill(Color.White);
			this._mainDockPanel.Border = new Stroke(Color.FromArgb(100, 100, 100));
			this._mainDockPanel.CornerRadius = new CornerRadius(5F, 5F, 5F, 5F);
			this._mainDockPanel.MinimumSize = new Size2D(150F, 30F);
			this._mainDockPanel.Name = "_mainDockPanel";
			this._mainDockPanel.Objects.Add(this._headerDockPanel);
			this._mainDockPanel.Objects.Add(this._fieldsPanel);
			// 
			// _headerDockPanel
			// 
			this._headerDockPanel.AutoSize = true;
			this._headerDockPanel.Background = new SolidFill(Color.FromArgb(60, 58, 60));
			this._headerDockPanel.Name = "_headerDockPanel";
			this._headerDockPanel.Objects.Add(this._collapseButton);
			this._headerDockPanel.Objects.Add(this._entityNameRect);
			this._mainDockPanel.SetDock(this._headerDockPanel, ILOG.Diagrammer.Graphic.DockStyle.Top);
			// 
			// _collapseButton
			// 
			this._collapseButton.Name = "_collapseButton";
			this._headerDockPanel.SetDock(this._collapseButton, ILOG.Diagrammer.Graphic.DockStyle.Right);
			this._headerDockPanel.SetMargins(this._collapseButton, new Margins(2F, 2F, 5F, 5F));
			this._headerDockPanel.SetVerticalAlignment(this._collapseButton, ILOG.Diagrammer.Graphic.VerticalAlignment.Center);
			// 
			// _entityNameRect
			// 
			this._entityNameRect.AutoSize = true;
			this._headerDockPanel.SetDock(this._entityNameRect, ILOG.Diagrammer.Graphic.DockStyle.Fill);
			this._headerDockPanel.SetMargins(this._entityNameRect, new Margins(10F, 10F, 5F, 5F));
			this._entityNameRect.Name = "_entityNameRect";
			this._entityNameRect.Stroke = null;
			nameTextAppearance.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			nameTextAppearance.Foreground = new SolidFill(Color.White);
			nameTextAppearance.RenderingHint = TextRenderingHint.ClearTypeGridFit;
			this._entityNameRect.TextAppearance = nameTextAppearance;
			// 
			// _fieldsPanel
			// 
			this._fieldsPanel.AutoSize = true;
			this._fieldsPanel.Name = "_fieldsPanel";
			this._fieldsPanel.Orientation = Orientation.Vertical;
			this._mainDockPanel.SetDock(this._fieldsPanel, ILOG.Diagrammer.Graphic.DockStyle.Fill);
			this._mainDockPanel.SetMargins(this._fieldsPanel, new Margins(5F, 5F, 3F, 3F));
			// 
			// EntityGlyph
			// 
			this.CanResize = false;
			this.CanRotate = false;
			this.ChildResizeMode = ResizeMode.None;
			this.KeepAspectRatio = false;
			this.Objects.Add(this._mainDockPanel);
			((ISupportInitialize)(this._fieldsPanel)).EndInit();
			((ISupportInitialize)(this._headerDockPanel)).EndInit();
			((ISupportInitialize)(this._mainDockPanel)).EndInit();
			((ISupportInitialize)(this)).EndInit();
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets the entity the glyph represents.
		/// </summary>
		internal EntityDefinition RepresentedEntity
		{
			get { return _representedEntity; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the glyph was moved by the user.
		/// </summary>
		internal bool ManuallyMoved { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the fields of the glyph are hidden.
		/// </summary>
		internal bool Collapsed
		{
			get { return _collapseButton.Collapsed; }
			set
			{
				_collapseButton.Collapsed = value;
				ReflectCollapsedState();
			}
		}
		#endregion
	}
}

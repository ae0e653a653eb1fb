/*
 * Holds the settings of a sub-diagram's icon and keeps a live graphic in step with them. Setting
 * Image turns the string into a graphic: an absolute URI becomes an Image graphic, anything else
 * is parsed as XML, and the graphic's first solid-filled shape supplies the default color. Install
 * ties the icon to an owner SubDiagram and a DockPanel. After that, the layout setters re-dock the
 * graphic, and replacing the graphic uninstalls the old one and installs the new one. In button
 * mode, mouse handlers tint the first shape found in the graphic and a click toggles the owner's
 * expanded state; in icon mode a double-click does.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Serialization;

namespace ILOG.Diagrammer.Graphic
{
    /// <summary>
    /// Specifies a sub-diagram icon.
    /// </summary>
    [
    Editor("ILOG.Diagrammer.Design.SubDiagramIconEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.Drawing.Design.UITypeEditor)),
    TypeConverter(typeof(SubDiagramIconConverter)),
    DesignerSerializer(typeof(SubDiagramIconXmlSerializer), typeof(ObjectXmlSerializerBase))]
    public class SubDiagramIcon
    {
        /// <summary>
        /// Amounts passed as the change argument of SetButtonColor: a positive value lightens the
        /// base color for hover, a negative one darkens it for a press.
        /// </summary>
        const float LIGHTER = 0.1f;
        const float DARKER = -0.1f;
        /// <summary>
        /// Key under which SetTransform stores the graphic's size in the graphic's own Properties
        /// the first time it is laid out.
        /// </summary>
        static readonly object originalSizeProperty = new object();


        /// <summary>
        /// owner, panel and isButton are set only by Install and stay set after Uninstall. A later
        /// property change therefore docks the graphic into the same panel again.
        /// </summary>
        SubDiagram owner;
        DockPanel panel;
        string definitionString;
        GraphicObject graphicObject;
        bool isButton;
        /// <summary>
        /// Fallback used by SetButtonColor when Color is Empty. It is replaced by the parsed
        /// graphic's solid fill color, or Black, each time an image loads.
        /// </summary>
        System.Drawing.Color defaultColor;
        /// <summary>
        /// True only when Image was parsed as XML rather than taken as a URI;
        /// SubDiagramIconXmlSerializer reads it to decide whether to write base64.
        /// </summary>
        internal bool inlineIvn = false;

        /// <summary>
        /// Creates a new SubDiagramIcon instance.
        /// </summary>
        public SubDiagramIcon()
        {
            // Light blue fallback that applies until an image is loaded.
            this.defaultColor = System.Drawing.Color.FromArgb(128, 128, 255);
        }

        DockStyle dock = DockStyle.Fill;

        /// <summary>
        /// Gets or sets the image of the icon
        /// </summary>
        [
        Localizable(true),
        TypeConverter(typeof(SubDiagramIconImageConverter)),
        Editor("ILOG.Diagrammer.Design.SubDiagramIconEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(System.Drawing.Design.UITypeEditor)),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_Image_Description"),
        DefaultValue(null)]
        public string Image
        {
            get
            {
                return this.definitionString;
            }
            set
            {
                if (value != this.definitionString)
                {
                    this.definitionString = value;

                    if (definitionString != null)
                    {
                        // The current default color is kept so that a failed load can restore it.
                        System.Drawing.Color color = defaultColor;
                        try
                        {
                            // The default is cleared before GraphicObject is assigned. Its setter
                            // calls SetButtonColor, which then changes nothing unless Color is
                            // set, and the graphic keeps its own colors until its fill is read
                            // back on the line that sets defaultColor.
                            this.defaultColor = System.Drawing.Color.Empty;
                            this.inlineIvn = false;
                            Uri uri;
                            // Any string that parses as an absolute URI is loaded as an Image
                            // graphic at the origin. Every other string must be a complete XML
                            // graphic document encoded as UTF-8.
                            if (Uri.TryCreate(this.definitionString, UriKind.Absolute, out uri))
                            {
                                GraphicObject = new Image(uri, Point2D.Empty);
                            }
                            else
                            {
                                GraphicObject = ILOG.Diagrammer.GraphicObject.FromXmlStream(new MemoryStream(Encoding.UTF8.GetBytes(definitionString)));
                                this.inlineIvn = true;
                            }
                            this.defaultColor = GetButtonColor(this.graphicObject);
                        }
                        catch (Exception)
                        {
                            this.GraphicObject = null;
                            this.defaultColor = color;
                        }
                    }
                    else
                    {
                        // A null image removes the graphic from the panel through the
                        // GraphicObject setter; defaultColor stays as it was.
                        this.GraphicObject = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the icon GraphicObject
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GraphicObject GraphicObject
        {
            get
            {
                return this.graphicObject;
            }
            set
            {
                // The old graphic is taken off the panel and its handlers removed before the swap.
                // Without this, both graphics would sit in the panel and the old one would still
                // react to the mouse.
                if (value != this.graphicObject)
                {
                    if (this.graphicObject != null && this.panel != null)
                    {
                        Uninstall(this.panel);
                    }
                    this.graphicObject = value;
                    if (this.graphicObject != null)
                    {
                        // A change of 0 applies the plain base color, either Color or the default,
                        // with no hover or press tint.
                        SetButtonColor(this.graphicObject, 0f);
                        if (this.panel != null)
                        {
                            // Re-installing only happens once Install has supplied a panel; before
                            // that the new graphic is just stored.
                            Install(this.owner, this.panel, this.isButton);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records where the icon lives and whether it acts as a button. When a graphic exists, it
        /// then applies Visible, hooks the mouse handlers for that mode and docks the graphic. With
        /// no graphic, only the fields are stored.
        /// </summary>
        internal void Install(SubDiagram owner, DockPanel panel, Boolean isButton)
        {
            this.owner = owner;
            this.panel = panel;
            this.isButton = isButton;
            if (this.graphicObject != null)
            {
                this.graphicObject.Visibility = this.visible ? Visibility.Visible : Visibility.Hidden;
                AddButtonHandlers();
                DockObject();
            }
        }

        /// <summary>
        /// Removes the graphic and its handlers from the given panel. Handler removal uses the
        /// current isButton, so it undoes what the last Install hooked only if isButton has not
        /// changed since then.
        /// </summary>
        internal void Uninstall(DockPanel panel)
        {
            if (this.graphicObject != null)
            {
                panel.Objects.Remove(this.graphicObject);
                RemoveButtonHandlers();
            }
        }

        /// <summary>
        /// Gets or sets the docking style of the icon
        /// </summary>
        [Localizable(true),
        DefaultValue(DockStyle.Fill),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_Dock_Description")]
        public DockStyle Dock
        {
            get
            {
                return this.dock;
            }
            set
            {
                // This setter and the alignment, margin and size setters all re-dock through
                // DockObject, which does nothing until a graphic and a panel exist.
                if (value != this.dock)
                {
                    this.dock = value;
                    DockObject();
                }
            }
        }

        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center;

        /// <summary>
        /// Gets or sets the horizontal docking positioning of the icon
        /// </summary>
        [Localizable(true),
        DefaultValue(HorizontalAlignment.Center),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_HorizontalAlignment_Description")]
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return this.horizontalAlignment;
            }
            set
            {
                if (value != this.horizontalAlignment)
                {
                    this.horizontalAlignment = value;
                    DockObject();
                }
            }
        }

        VerticalAlignment verticalAlignment = VerticalAlignment.Center;

        /// <summary>
        /// Gets or sets the vertical docking positioning of the icon
        /// </summary>
        [Localizable(true),
        DefaultValue(VerticalAlignment.Center),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_VerticalAlignment_Description")]
        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return this.verticalAlignment;
            }
            set
            {
                if (value != this.verticalAlignment)
                {
                    this.verticalAlignment = value;
                    DockObject();
                }
            }
        }

        /// <summary>
        /// Three on every side, matching the "3,3,3,3" DefaultValue text used by the designer.
        /// </summary>
        Margins margins = new Margins(3);

        /// <summary>
        /// Gets or sets the icon margins
        /// </summary>
        [Localizable(true),
        DefaultValue(typeof(Margins), "3,3,3,3"),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_Margins_Description")]
        public Margins Margins
        {
            get
            {
                return this.margins;
            }
            set
            {
                if (value != this.margins)
                {
                    this.margins = value;
                    DockObject();
                }
            }
        }

        /// <summary>
        /// Empty means keep the graphic's own recorded size; any non-empty value resizes the
        /// graphic in SetTransform.
        /// </summary>
        Size2D size = Size2D.Empty;

        /// <summary>
        /// Gets or sets the object size.
        /// </summary>
        /// <remarks>The default size (0,0) implies to keep the size defined in the underlying graphic object.</remarks>
        [
        Localizable(true),
        DefaultValue(typeof(Size2D), "0,0"),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_Size_Description")]
        public Size2D Size
        {
            get
            {
                return this.size;
            }
            set
            {
                if (value != this.size)
                {
                    this.size = value;
                    DockObject();
                }
            }
        }

        bool visible = true;

        /// <summary>
        /// Gets or sets the icon visibility
        /// </summary>
        [DefaultValue(true),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_Visible_Description")]
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                if (value != this.visible)
                {
                    this.visible = value;
                    // Visibility is pushed only to an existing graphic; Install applies the stored
                    // value to graphics set later.
                    if (graphicObject != null)
                    {
                        this.graphicObject.Visibility = this.visible ? Visibility.Visible : Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Empty means no explicit color, and SetButtonColor then uses defaultColor instead.
        /// </summary>
        System.Drawing.Color color = System.Drawing.Color.Empty;

        /// <summary>
        /// Gets or sets the button color
        /// </summary>
        [Localizable(true),
        NotifyParentProperty(true),
        LocalizedDescription("SubDiagramIcon_Color_Description")]
        public System.Drawing.Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                if (value != this.color)
                {
                    this.color = value;
                    if (graphicObject != null)
                    {
                        SetButtonColor(this.graphicObject, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Color has no DefaultValue attribute, so this method keeps Empty out of serialized output
        /// and lets the designer treat Empty as the default.
        /// </summary>
        bool ShouldSerializeColor()
        {
            return this.color != System.Drawing.Color.Empty;
        }

        /// <summary>
        /// Button mode reacts to hover, press and click. Icon mode listens only for mouse-down and
        /// reacts to double-clicks. The unsubscription in RemoveButtonHandlers works with new
        /// delegate instances because delegates with the same target and method compare equal.
        /// </summary>
        void AddButtonHandlers()
        {
            if (isButton)
            {
                graphicObject.MouseEnter += new ObjectEventHandler(button_MouseEnter);
                graphicObject.MouseLeave += new ObjectEventHandler(button_MouseLeave);
                graphicObject.MouseDown += new ObjectMouseEventHandler(button_MouseDown);
                graphicObject.MouseClick += new ObjectMouseEventHandler(button_MouseClick);
            }
            else
            {
                graphicObject.MouseDown += new ObjectMouseEventHandler(icon_MouseDown);
            }
        }

        void RemoveButtonHandlers()
        {
            if (isButton)
            {
                graphicObject.MouseEnter -= new ObjectEventHandler(button_MouseEnter);
                graphicObject.MouseLeave -= new ObjectEventHandler(button_MouseLeave);
                graphicObject.MouseDown -= new ObjectMouseEventHandler(button_MouseDown);
                graphicObject.MouseClick -= new ObjectMouseEventHandler(button_MouseClick);
            }
            else
            {
                graphicObject.MouseDown -= new ObjectMouseEventHandler(icon_MouseDown);
            }
        }

        void DockObject()
        {
            if (this.graphicObject != null && this.panel != null)
            {
                // The graphic is removed first and added back after its transform and dock
                // settings are updated, so each call leaves it in the panel once.
                this.panel.Objects.Remove(this.graphicObject);
                this.SetTransform();
                this.panel.SetDock(this.graphicObject, this.Dock);
                this.panel.SetHorizontalAlignment(this.graphicObject, this.HorizontalAlignment);
                this.panel.SetVerticalAlignment(this.graphicObject, this.VerticalAlignment);
                this.panel.SetMargins(this.graphicObject, this.Margins);
                if (isButton)
                {
                    // A button is appended after all other panel objects.
                    this.panel.Objects.Add(this.graphicObject);
                }
                else
                {
                    // A plain icon goes in at index 1, so the panel must already hold at least one
                    // other object at this point.
                    this.panel.Objects.Insert(1, this.graphicObject);
                }
            }
        }

        /// <summary>
        /// Resets the graphic to an identity transform and sizes it, then composes its transform
        /// with the inverse of the panel's transform, which undoes the panel's own transform for
        /// the icon. It uses the panel, so it must run only after Install. Example: a 32x32 graphic
        /// with Size empty is recorded as 32x32 on the first call and not resized. A later call
        /// after Size goes from 16x16 back to empty resizes it to 32x32 again.
        /// </summary>
        internal void SetTransform()
        {
            if (this.graphicObject != null)
            {
                Size2D originalSize;
                object value = graphicObject.Properties[originalSizeProperty];
                if (value == null)
                {
                    graphicObject.Properties[originalSizeProperty] = graphicObject.Size;
                    // On the first call the graphic is left at its current size, which was just
                    // recorded.
                    originalSize = Size2D.Empty;
                }
                else
                {
                    originalSize = (Size2D)value;
                }
                if (!this.Size.IsEmpty)
                {
                    originalSize = Size;
                }
                this.graphicObject.Transform = Transform.Identity;
                if (!originalSize.IsEmpty)
                {
                    this.graphicObject.Resize(originalSize.Width, originalSize.Height);
                }
                this.graphicObject.Transform = this.graphicObject.Transform * this.panel.Transform.Inverse();
            }
        }

        internal void button_MouseEnter(object sender, ObjectEventArgs e)
        {
            // Entering with the left button already held shows the pressed, darker tint; otherwise
            // the lighter hover tint is shown.
            if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
            {
                SetButtonColor((GraphicObject)sender, DARKER);
            }
            else
            {
                SetButtonColor((GraphicObject)sender, LIGHTER);
            }
            e.Consumed = true;
        }

        internal void button_MouseLeave(object sender, ObjectEventArgs e)
        {
            SetButtonColor((GraphicObject)sender, 0f);
            e.Consumed = true;
        }

        internal void button_MouseDown(object sender, ObjectMouseEventArgs e)
        {
            // Only a left press darkens the button and is consumed; other buttons pass through
            // unchanged.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                SetButtonColor((GraphicObject)sender, DARKER);
                e.Consumed = true;
            }
        }

        internal void button_MouseClick(object sender, ObjectMouseEventArgs e)
        {
            SetButtonColor((GraphicObject)sender, 0f);
            // Relies on owner having been set by Install, since the handlers are only hooked
            // there.
            owner.ToggleExpanded();
            e.Consumed = true;
        }

        internal void icon_MouseDown(object sender, ObjectMouseEventArgs e)
        {
            // Only the second click of a double-click toggles the owner; single presses are left
            // to other handlers.
            if (e.Clicks == 2)
            {
                owner.ToggleExpanded();
                e.Consumed = true;
            }
        }

        /// <summary>
        /// The base color is Color if set, else defaultColor; if both are Empty, the shape is left
        /// untouched. A change of DARKER (-0.1) becomes ColorUtil.Darker(color, 0.1). Fill and
        /// stroke both take the resulting color, and the stroke keeps its width, or width 1 when
        /// the shape had no stroke.
        /// </summary>
        void SetButtonColor(GraphicObject button, float change)
        {
            Shape shape = GetButtonShape(button);
            if (shape != null)
            {
                System.Drawing.Color color = this.color;
                if (color == System.Drawing.Color.Empty)
                {
                    color = this.defaultColor;
                }

                if (color != System.Drawing.Color.Empty)
                {
                    if (change > 0)
                    {
                        color = ColorUtil.Lighter(color, change);
                    }
                    else if (change < 0)
                    {
                        color = ColorUtil.Darker(color, -change);
                    }
                    Fill fill = new SolidFill(color);
                    shape.Fill = fill;
                    shape.Stroke = new Stroke(color, (shape.Stroke != null ? shape.Stroke.Width : 1f));
                }
            }
        }

        /// <summary>
        /// Returns Black when no shape is found or the first shape found lacks a solid fill, so
        /// such an image gets Black as its default button color.
        /// </summary>
        internal static System.Drawing.Color GetButtonColor(GraphicObject button)
        {
            Shape buttonShape = GetButtonShape(button);
            if (buttonShape != null && buttonShape.Fill is SolidFill)
            {
                return ((SolidFill)buttonShape.Fill).Color;
            }
            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Depth-first search: the object itself if it is a Shape, else the graphic inside an
        /// Image, else each child in order. The first Shape found wins, and null means none exists.
        /// </summary>
        static Shape GetButtonShape(GraphicObject button)
        {
            if (button is Shape)
            {
                return (Shape)button;
            }
            if (button is Image)
            {
                return GetButtonShape(((Image)button).GraphicObject);
            }
            if (button is IManageChildren)
            {
                foreach (GraphicObject child in ((IManageChildren)button).Children)
                {
                    Shape button2 = GetButtonShape(child);
                    if (button2 != null)
                    {
                        return button2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tests whether the specified object is a SubDiagramIcon instance with the same values as this SubDiagramIcon instance.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>true if the object is a SubDiagramIcon instance with the same values as the object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Compares the Image string and the layout and appearance settings only; owner, panel,
            // graphic and the derived default color are not compared.
            var o = obj as SubDiagramIcon;
            if (o == null)
            {
                return false;
            }
            return
                o.definitionString == definitionString &&
                o.dock == dock &&
                o.horizontalAlignment == horizontalAlignment &&
                o.verticalAlignment == verticalAlignment &&
                o.margins == margins &&
                o.size == size &&
                o.visible == visible &&
                o.color == color;
        }

        /// <summary>
        /// Returns the hash code of this SubDiagramIcon instance.
        /// </summary>
        /// <returns>The hash code of this SubDiagramIcon instance.</returns>
        public override int GetHashCode()
        {
            // XOR of the hash codes of the same fields that Equals compares, so equal icons give
            // equal hash codes; a null Image adds 0.
            return
                (definitionString != null ? definitionString.GetHashCode() : 0) ^
                dock.GetHashCode() ^
                horizontalAlignment.GetHashCode() ^
                verticalAlignment.GetHashCode() ^
                margins.GetHashCode() ^
                size.GetHashCode() ^
                visible.GetHashCode() ^
                color.GetHashCode();
        }

        /// <summary>
        /// Only dock, both alignments and color are copied. Image, margins, size and visibility
        /// start from the new instance's defaults, and the copy is not installed anywhere.
        /// </summary>
        internal SubDiagramIcon Copy()
        {
            return new SubDiagramIcon
            {
                dock = this.dock,
                horizontalAlignment = this.horizontalAlignment,
                verticalAlignment = this.verticalAlignment,
                color = this.color,
            };
        }
    }
}

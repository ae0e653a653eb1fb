/*
 * Draws one field of an entity as a diagram symbol: a text label plus one of four icons docked to
 * its left. The constructor builds the layout from the designer part, subscribes to the field's
 * change event, then fills in the label and picks the icon. Later change events re-run only the
 * part of that work the change affects. Dispose removes the subscription.
 */
namespace SD.GalbeRa.Gui.Controls.Diagramming
{
    using System;
    using System.Collections.Generic;
    using ILOG.Diagrammer;
    using SD.GalbeRa.ApplicationCore;
    using SD.GalbeRa.Gui.Classes;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
    using BRINENOR.Tools.Algorithmia.UtilityClasses;

    public partial class EntityFieldGlyph : ILOG.Diagrammer.Graphic.UserSymbol
    {
        #region Class Member Declarations
        /// <summary>
        /// Set once in the constructor and checked for null there, so every method below can use it
        /// without a null check.
        /// </summary>
        private readonly IFieldElementCore _representedField;
        #endregion


        #region Class Constructor
		
        public EntityFieldGlyph(IFieldElementCore representedField)
        {
            ArgumentVerifier.CantBeNull(representedField, "representedField");

            // Must run before VisualizeElements, because ReflectName and ReflectFieldIconType work
            // on the rect and images this call creates.
            InitializeComponent();

            _representedField = representedField;
            // Once subscribed, the field holds a reference to this glyph until Dispose removes the
            // handler.
            _representedField.IFieldElementCoreChanged += _representedField_IFieldElementCoreChanged;

            this.VisualizeElements();
        }
		
        #endregion


        #region Class Property Declarations
        internal IFieldElementCore RepresentedField
        {
            get { return _representedField; }
        }
        #endregion


        #region Class Member Methods		
        private void VisualizeElements()
        {
            // Name, icon and size changes are grouped between BeginUpdate and EndUpdate;
            // ReflectFieldIconType nests its own pair inside this one.
            BeginUpdate();

            this.ReflectName();
            this.ReflectFieldIconType();

            float scaleFactor = ModelViewer.ScaleFactor;
            // Only scales up; a factor of 1 or less keeps the designer size. With 1.25 the panel
            // goes from 112.9557 x 16 to about 141.19 x 20.
            if(scaleFactor > 1.0f)
            {
                this.ResizeControl(scaleFactor, _mainDockPanel);
            }

            EndUpdate();
        }

        private void ResizeControl(float scaleFactor, GraphicObject toResize)
        {
            // Multiplies the current size, so each call compounds; it is reached only once, from
            // the constructor.
            toResize.Size = new Size2D(toResize.Size.Width * scaleFactor, toResize.Size.Height * scaleFactor);
        }

        private void ReflectFieldIconType()
        {
            BeginUpdate();

            // Collect the icons as a list so we can make all icons insible except the one we need
            List<ILOG.Diagrammer.Graphic.Image> fieldIcons = new List<ILOG.Diagrammer.Graphic.Image>();
            fieldIcons.Add(_normalFieldImage);
            fieldIcons.Add(_normalHiddenFieldImage);
            fieldIcons.Add(_pkFieldImage);
            fieldIcons.Add(_valueTypeFieldImage);
            // See which icon we need to show.
            ILOG.Diagrammer.Graphic.Image iconToUse;
            // Order of precedence: identifying fields always get the PK icon, then value-type
            // fields get the value-type icon. Foreign key fields get the hidden icon only while
            // the preference is on. Every other case, including a null FieldType, gets the normal
            // icon.
            if (_representedField.IsPartOfIdentifyingFields)
            {
                iconToUse = _pkFieldImage;
            }
            else
            {
                if (_representedField.FieldType != null)
                {
                    if (_representedField.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition)
                    {
                        iconToUse = _valueTypeFieldImage;
                    }
                    else
                    {
                        if (GuiStateSingleton.GetInstance().Preferences.HideForeignKeyFieldsInEditor)
                        {
                            iconToUse = _representedField.IsForeignKeyField ? _normalHiddenFieldImage : _normalFieldImage;
                        }
                        else
                        {
                            iconToUse = _normalFieldImage;
                        }
                    }
                }
                else
                {
                    iconToUse = _normalFieldImage;
                }
            }

            // Collapse all icons except the one to use
            fieldIcons.ForEach(icon => 
                               {
                                   // Only icons that differ from the chosen one and aren't already
                                   // collapsed are changed, so icons already in the right state
                                   // aren't reassigned.
                                   if(icon !=null && icon.Visibility != Visibility.Collapsed && icon != iconToUse)
                                   {
                                       icon.Visibility = Visibility.Collapsed;
                                   }
                               }
                              );
            // Now set the icon to use to visible
            if ((iconToUse != null) && iconToUse.Visibility != Visibility.Visible)
            {
                iconToUse.Visibility = Visibility.Visible;
            }

            EndUpdate();
        }

        private void ReflectName()
        {
            string newText = _representedField.FullName;
            if (_representedField.IsDiscriminator)
            {
                // For example, a field with full name "Id" that is the discriminator shows "Id
                // (Disc.)".
                newText += " (Disc.)";
            }
            _fieldTextRect.Text = newText;
        }

        private void _representedField_IFieldElementCoreChanged(object sender, ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore> e)
        {
            switch(e.TypeOfChange)
            {
                // These changes alter neither the label nor the icon. Change types with no case
                // here also fall through without any action.
                case IFieldElementCoreChangeType.Virtuality:
                case IFieldElementCoreChangeType.MaxLength:
                case IFieldElementCoreChangeType.Scale:
                case IFieldElementCoreChangeType.Precision:
                    break;
                case IFieldElementCoreChangeType.Name:
                    ReflectName();
                    break;
                case IFieldElementCoreChangeType.IsDiscriminator:
                // A filter change also only refreshes the label text.
                case IFieldElementCoreChangeType.Filter:
                    ReflectName();
                    break;
                // Only these two change types re-pick the icon.
                case IFieldElementCoreChangeType.FieldType:
                case IFieldElementCoreChangeType.IsPartOfIdentifyingFields:
                    ReflectFieldIconType();
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();

                // Detaching stops the field from raising events into a disposed glyph and from
                // keeping it referenced.
                _representedField.IFieldElementCoreChanged -=  _representedField_IFieldElementCoreChanged;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}

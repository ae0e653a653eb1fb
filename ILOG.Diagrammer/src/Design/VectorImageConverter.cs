/*
 * Gives a text label for a graphic object property: the object's type name in parentheses, or an
 * empty string when there is no object. Only conversion to string is added; other directions keep
 * the TypeConverter defaults.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Security.Permissions;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;

namespace ILOG.Diagrammer.Design
{
    class VectorImageConverter : TypeConverter
    {
        #region TypeConverter Overrides

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // A null value yields the empty string even when the context instance is an Image.
                if (value != null)
                {
                    // The GraphicObject is taken from the context instance when it is an Image;
                    // otherwise the value itself is used if it is a GraphicObject.
                    ILOG.Diagrammer.Graphic.Image image =
                        context != null ? context.Instance as ILOG.Diagrammer.Graphic.Image : null;
                    GraphicObject gObj =
                        image != null ? image.GraphicObject : value as GraphicObject;
                    if (gObj != null)
                    {
                        // Only the short runtime type name is shown, without namespace, so an
                        // object of class Foo appears as (Foo).
                        return "(" + gObj.GetType().Name + ")";
                    }
                }
                // Also reached when an Image context holds no GraphicObject, or when the value is
                // not a GraphicObject.
                return "";
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }
}

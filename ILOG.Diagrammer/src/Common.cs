/*
 * Converts Point2D values to and from text for property editing, and describes them for designer
 * code generation. The text form is the two coordinates joined by the culture's list separator.
 * Point2DCollection wraps each change in a CollectionChanging event before and a CollectionChanged
 * event after. It refuses inserts, removes and clears while it is fixed-size, and it never
 * supports moving or sorting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

#pragma warning disable 1591

namespace ILOG.Diagrammer
{
    #region Point2DConverter

    /// <summary>
    /// Parses and formats Point2D as text; for example, with the invariant culture "1,2" becomes
    /// (1, 2) and "3.5" becomes (3.5, 3.5).
    /// </summary>
    internal class Point2DConverter : ExpandableObjectConverter
    {
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted in addition to whatever the base converter handles.
            if (sourceType == typeof(String))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // InstanceDescriptor output lets designer serialization rebuild the point as a
            // constructor call.
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // A null culture falls back to the invariant culture, so parsing and formatting
                // agree when no culture is given.
                if (culture == null)
                {
                    culture = System.Globalization.CultureInfo.InvariantCulture;
                }
                // Only the first character of the culture's list separator is used to split the
                // text.
                var separator = new Char[] { culture.TextInfo.ListSeparator[0] };
                var strings = ((String)value).Split(separator);
                // A single value is used for both X and Y.
                if (strings.Length == 1)
                {
                    return new Point2D(Single.Parse(strings[0], culture.NumberFormat),
                                       Single.Parse(strings[0], culture.NumberFormat));
                }
                else if (strings.Length == 2)
                {
                    return new Point2D(Single.Parse(strings[0], culture.NumberFormat),
                                       Single.Parse(strings[1], culture.NumberFormat));
                }
            }
            // Text with three or more parts, and any non-string value, is passed to the base
            // converter.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value is Point2D)
            {
                var p = (Point2D)value;
                if (destinationType == typeof(string))
                {
                    if (culture == null)
                    {
                        culture = System.Globalization.CultureInfo.InvariantCulture;
                    }
                    // Produces text such as "1,2" with the invariant culture, which ConvertFrom
                    // with the same culture parses back to the same point.
                    return p.X.ToString(culture.NumberFormat) + culture.TextInfo.ListSeparator +
                        p.Y.ToString(culture.NumberFormat);
                }
                else if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
                {
                    // Looks for a public (Single, Single) constructor; if none exists, the request
                    // falls through to the base converter.
                    Type[] ctorParams = new Type[] { typeof(Single), typeof(Single) };
                    var ctor = typeof(Point2D).GetConstructor(ctorParams);
                    if (ctor != null)
                    {
                        object[] ctorValues = new object[] { p.X, p.Y };
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, ctorValues);
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    #endregion

     #region Point2DCollection

    /// <summary>
    /// A collection of <see cref="Point2D"/>.
    /// </summary>
    internal class Point2DCollection :
        ILOG.Diagrammer.Util.Collection<Point2D>
    {
        /// <summary>
        /// Raised after the contents have changed.
        /// </summary>
        public event EventHandler CollectionChanged;
        /// <summary>
        /// Collection-specific fixed-size flag, combined with the base IList.IsFixedSize in
        /// CheckFixedSize.
        /// </summary>
        private Boolean _fixedSize = false;
        protected void OnCollectionChanged(EventArgs args)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, args);
            }
        }

        /// <summary>
        /// Raised before the contents change, so handlers can still see the old points.
        /// </summary>
        public event EventHandler CollectionChanging;
        protected void OnCollectionChanging(EventArgs args)
        {
            if (CollectionChanging != null)
            {
                CollectionChanging(this, args);
            }
        }

        /// <summary>
        /// Stores the fixed-size flag; CheckFixedSize reads this field as well as IList.IsFixedSize
        /// from the base collection.
        /// </summary>
        internal Boolean IsFixedSize
        {
            get
            {
                return _fixedSize;
            }
            set
            {
                _fixedSize = value;
            }
        }

        /// <summary>
        /// Appends by inserting the whole array at index Count.
        /// </summary>
        public void AddRange(Point2D[] collection)
        {
            this.InsertRange(this.Count, collection);
        }

        /// <summary>
        /// Copies the points straight into the underlying list, so no events fire and no fixed-size
        /// check runs during construction.
        /// </summary>
        public Point2DCollection(IEnumerable<Point2D> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            ((List<Point2D>)(object)this.Items).AddRange(points);
        }

        protected override void ClearItems()
        {
            // The check comes before the events, so a refused clear raises neither event.
            this.CheckFixedSize();

            this.OnCollectionChanging(EventArgs.Empty);
            base.ClearItems();
            this.OnCollectionChanged(EventArgs.Empty);
        }

        protected override void InsertItems(int index, IEnumerable<Point2D> collection)
        {
            this.CheckFixedSize();

            this.OnCollectionChanging(EventArgs.Empty);
            base.InsertItems(index, collection);
            this.OnCollectionChanged(EventArgs.Empty);
        }

        protected override void RemoveItems(int index, int count)
        {
            this.CheckFixedSize();

            this.OnCollectionChanging(EventArgs.Empty);
            base.RemoveItems(index, count);
            this.OnCollectionChanged(EventArgs.Empty);
        }

        protected override void SetItem(int index, Point2D item)
        {
            // Assigning an equal point is a no-op with no events; replacing a point never checks
            // fixed size, because the count stays the same.
            if (object.Equals(item, this[index]))
            {
                return;
            }
            this.OnCollectionChanging(EventArgs.Empty);
            base.SetItem(index, item);
            this.OnCollectionChanged(EventArgs.Empty);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            // Reordering points is not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sorting points is not supported.
        /// </summary>
        protected override void SortItems(int index, int count, IComparer<Point2D> comparer)
        {
            throw new NotSupportedException();
        }

        void CheckFixedSize()
        {
            // Either the local flag or the base collection's own fixed-size state makes the
            // collection refuse changes.
            if (_fixedSize || ((System.Collections.IList)this).IsFixedSize)
            {
                throw new InvalidOperationException("Collection is read-only");
            }
        }

        /// <summary>
        /// Replaces all points at once, raising one Changing/Changed pair; a fixed-size collection
        /// of 3 points accepts a 3-point set but throws for 4, and points must not be null.
        /// </summary>
        public void Set(ICollection<Point2D> points)
        {
            if (this.Items.Count != points.Count)
            {
                CheckFixedSize();
            }
            this.OnCollectionChanging(EventArgs.Empty);
            this.Items.Clear();
            ((List<Point2D>)(object)this.Items).AddRange(points);
            this.OnCollectionChanged(EventArgs.Empty);
        }
    }
    #endregion
}

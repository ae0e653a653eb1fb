using System;
using System.IO;
using System.Reflection;

using ILOG.Diagrammer.Internal;

using System.Drawing.Drawing2D;


namespace ILOG.Diagrammer.Util
{
    /// <summary>
    /// Represents an area. An area may be built using a GraphicsPath object or from
    /// a PathData object.
    /// </summary>
    internal sealed class Area
    {
#pragma warning disable 649
        /// <summary>
        /// Stays null when the helper type could not be resolved. Every operation then does
        /// nothing, and ToPathData returns an empty PathData.
        /// </summary>
        private object _impl;


        /// <summary>
        /// Static initializers run in textual order, so this field must stay above AreaType.
        /// Otherwise GetAreaType would read a null assembly.
        /// </summary>
        private static readonly Assembly AreaAssembly = GetAreaAssembly();


        private static Type GetAreaType()
        {
            // Returns null rather than throwing when the type name is absent. The constructors
            // check for that null.
            return AreaAssembly.GetType("ILOG.Diagrammer.Util.AreaImpl");
        }


        private static readonly Type AreaType = GetAreaType();
#pragma warning restore 649


        /// <summary>
        /// Returns the assembly that hosts the implementation of the Area
        /// class.
        /// </summary>
        /// <returns>a reference to the Util assembly</returns>
        private static Assembly GetAreaAssembly()
        {
            // The helper is loaded from bytes embedded in this assembly rather than from a file on
            // disk. The resource name is resolved relative to the namespace of Area.
            Assembly a = typeof(Area).Assembly;
            using (Stream s = a.GetManifestResourceStream(typeof(Area), "ILOG.Diagrammer.Util.dll"))
            {
                // The buffer is sized from the stream length, so the cast to int limits the
                // resource to int.MaxValue bytes. A missing resource makes s null, and this line
                // then throws inside the type initializer.
                byte[] b = new byte[s.Length];
                // A single Read call is assumed to return the whole resource. The return value is
                // not checked.
                s.Read(b, 0, (int)s.Length);
                return Assembly.Load(b);
            }
        }


        /// <summary>
        /// Initializes a new instance of the Area class build on the specified
        /// graphics path.
        /// </summary>
        /// <param name="path">The <see cref="GraphicsPath"/> that defines the Area object.</param>
        public Area(GraphicsPath path)
        {
            // The cast to object forces a reference comparison instead of the Type equality
            // operator.
            if ((object)AreaType != null)
            {
                _impl = Activator.CreateInstance(AreaType, new object[] { path });
            }
        }


        /// <summary>
        /// Initializes a new instance of the Area class build on the specified
        /// PathData object.
        /// </summary>
        /// <param name="pathData">A <see cref="PathData"/> object containing information for the height calculation.</param>
        public Area(PathData pathData)
        {
            if ((object)AreaType != null)
            {
                _impl = Activator.CreateInstance(AreaType, new object[] { pathData });
            }
        }


        /// <summary>
        /// Returns a PathData object that corresponds to this area.
        /// </summary>
        /// <returns>A PathData object that defines this area.</returns>
        public PathData ToPathData()
        {
            if (_impl == null)
            {
                return new PathData();
            }

            // The method is looked up by name on every call. An empty type array selects the
            // parameterless overload.
            MethodInfo mi = AreaType.GetMethod("ToPathData", new Type[] { });
            if (mi == null)
            {
                return new PathData();
            }
            else
            {
                Object r = mi.Invoke(_impl, null);
                // Returns null if the helper returns something other than a PathData.
                return r as PathData;
            }
        }


        /// <summary>
        /// Adds the outline of this Area object's
        /// graphics representation to the specified
        /// GraphicsPath object.
        /// </summary>
        /// <param name="path">The GraphicsPath object to which to add the outline.</param>
        public void AddToGraphicsPath(GraphicsPath path)
        {
            if (_impl == null)
            {
                return;
            }

            // If the helper lacks this method, the call silently leaves path unchanged.
            MethodInfo mi = AreaType.GetMethod("AddToGraphicsPath",
                                               new Type[] { typeof(GraphicsPath) });

            if (mi != null)
            {
                mi.Invoke(_impl, new Object[] { path });
            }
        }


        /// <summary>
        /// Replaces this Area object with the union of
        /// itself and the specified Area object.
        /// </summary>
        /// <param name="rhs">The other area object.</param>
        public void Add(Area rhs)
        {
            // Each operation mutates this instance in place. rhs is only read.
            Combine(rhs, "Add");
        }


        /// <summary>
        /// Replaces this Area object with the portion of
        /// the rectangular region of this Area that does
        /// not intersect with the specified Area object.
        /// </summary>
        /// <param name="rhs">The other area object.</param>
        public void Subtract(Area rhs)
        {
            Combine(rhs, "Subtract");
        }


        /// <summary>
        /// Replaces this Area object with the intersection
        /// of itself and the specified Area object.
        /// </summary>
        /// <param name="rhs">The other area object.</param>
        public void Intersect(Area rhs)
        {
            Combine(rhs, "Intersect");
        }


        /// <summary>
        /// Replaces this Area object with the union minus the
        /// intersection of itself and the specified Area object.
        /// </summary>
        /// <param name="rhs">The other area object.</param>
        public void ExclusiveOr(Area rhs)
        {
            Combine(rhs, "ExclusiveOr");
        }


        /// <summary>
        /// Replaces this Area object with the area that results
        /// applying a method of the given name between this Area
        /// and another Area object. The named method must have the
        /// signature Xxxxx(ILOG.Diagrammer.Util.Area rhs) and return void. The method must
        /// implement the combination of areas.
        /// </summary>
        /// <param name="rhs">The other area object.</param>
        /// <param name="method">The name of the method to apply.</param>
        public void Combine(Area rhs, string method)
        {
            // If this instance has no implementation, nothing happens. If rhs has none, null is
            // passed to the helper method.
            if (_impl == null)
            {
                return;
            }

            // The lookup uses the helper type as the parameter type, not Area, because the inner
            // _impl objects are what get combined. A method name that does not match is ignored
            // without error.
            MethodInfo mi = AreaType.GetMethod(method,
                                               new Type[] { AreaType });

            if (mi != null)
            {
                mi.Invoke(_impl, new Object[] { rhs._impl });
            }
        }
    }
}

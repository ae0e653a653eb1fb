using System;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore.Attributes
{
    /// <summary>
    /// Indicates the properties in the GeneratorSetUp class which are used for the modeltype given.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ModelTypeUsageAttribute : Attribute
    {
        #region Class Property Declarations    
        /// <summary>
        /// Gets or sets model type usage
        /// </summary>
        public FrameworkUsingModelType ModelType
        {
            get;
            set;
        }
        #endregion


        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="modelType">Model type value</param>
        public ModelTypeUsageAttribute(FrameworkUsingModelType modelType)
        {
            this.ModelType = modelType;
        }
    }
}

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.StoredProcedures
{
    /// <summary>
    /// SPCallParameterDefinition. This class represents an actual instantiation of a
    /// SP Call Parameter in use in a certain place in the application, and has a link to the
    /// definition of the Parameter in the DLL, DotNetType wrapped in a IDBInputParameterDefinition.
    /// </summary>
    [Serializable()]
    public class SPCallParameterDefinition : ISerializable
    {
        #region Class Member Declarations
        /// <summary>
        /// The parameter index, name and .NET type are fixed at construction. Only the name and
        /// nullability can change afterwards.
        /// </summary>
        private IDBStoredProcedureParameter _relatedParameter;
        private string _parameterName;
        private Type _dotNetType;
        private int _parameterIndex;
        private SPCallDefinition _containingSPCall;
        private bool _isNullable;
        private ElementVersion _version;
        /// <summary>
        /// The tag is NonSerialized and set to null in both constructors, so it never survives a
        /// save and reload.
        /// </summary>
        [NonSerialized()]
        private object _tag;
        #endregion

        public event EventHandler SPCallParameterDefinitionChanged;

        /// <summary>
        /// CTor
        /// </summary>
        public SPCallParameterDefinition(IDBStoredProcedureParameter relatedParameter, int parameterIndex, string parameterName)
        {
            _tag = null;
            _relatedParameter = relatedParameter;
            _parameterName = parameterName;
            _parameterIndex = parameterIndex;
            // Requires a related parameter with a TypeDefinition. A null argument throws
            // NullReferenceException here.
            _dotNetType = relatedParameter.TypeDefinition.DBTypeAsNETType;
            _containingSPCall = null;
            _isNullable = false;
            _version = new ElementVersion();
        }


        /// <summary>
        /// This constructor is used by ISerializable. The keys read here have to match the keys
        /// written in GetObjectData.
        /// </summary>
        private SPCallParameterDefinition (SerializationInfo info,StreamingContext context)
        {
            _tag = null;
            _relatedParameter = (IDBStoredProcedureParameter)info.GetValue("_relatedParameter", typeof(IDBStoredProcedureParameter));
            _parameterName = info.GetString("_parameterName");
            _dotNetType = (Type)info.GetValue("_dotNetType", typeof(Type));
            _parameterIndex = info.GetInt32("_parameterIndex");
            _containingSPCall = (SPCallDefinition)info.GetValue("_containingSPCall", typeof(SPCallDefinition));
            // Nullability and version go through GeneralUtils readers. A missing _version entry
            // ends up as a fresh ElementVersion below, so older saved data still loads.
            _isNullable = GeneralUtils.InfoGetBoolean(info, "_isNullable");
            _version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
            if (_version == null)
            {
                _version = new ElementVersion();
            }
        }


        #region Class Overrides

        /// <summary>
        /// Gets object data for serialization
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info,StreamingContext context)
        {
            // Adding or renaming a key here requires the same change in the serialization
            // constructor.
            info.AddValue("_relatedParameter", _relatedParameter);
            info.AddValue("_parameterIndex", _parameterIndex);
            info.AddValue("_parameterName", _parameterName);
            info.AddValue("_dotNetType", _dotNetType);
            // The containing call is serialized as a back-reference. The formatter's object graph
            // handling keeps the cycle to a single instance.
            info.AddValue("_containingSPCall",_containingSPCall);
            info.AddValue("_isNullable", _isNullable);
            info.AddValue("_version", _version);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The version is bumped before listeners are told, so handlers already see the updated
        /// version.
        /// </summary>
        private void MarkSPCallParameterDefinitionAsChanged()
        {
            _version.MarkAsChanged();
            if (this.SPCallParameterDefinitionChanged != null)
            {
                this.SPCallParameterDefinitionChanged(this, new EventArgs());
            }
        }

        #endregion Private methods


        #region Class Property Definitions
        /// <summary>
        /// Gets the version identifier of this SPCallParameterDefinition. This identifier is used to identify
        /// a modified definition.
        /// </summary>
        public ElementVersion Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Gets or sets the Tag property.
        /// </summary>
        [Browsable(false)]
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Gets/sets the containing SPCallParameter
        /// </summary>        
        [Browsable(false)]
        public SPCallDefinition ContainingSPCall
        {
            get { return _containingSPCall; }
            set { _containingSPCall = value; }
        }

        /// <summary>
        /// Gets the related infomation specified with this parameter.
        /// </summary>
        [Browsable(false)]
        public IDBStoredProcedureParameter RelatedParameter
        {
            get { return _relatedParameter; }
        }

        /// <summary>
        /// Gets the name of the DB Parameter which is the StoredProcedure Parameter representation of the SPCallParameter.
        /// </summary>
        public string SPParameterName
        {
            // The SPParameter properties read through to the driver parameter on each access. They
            // are not copied values.
            get { return _relatedParameter.ParameterName; }
        }

        /// <summary>
        /// Gets the length of the DB Type of the DB Parameter which is the StoredProcedure Parameter representation of the SPCallParameter.
        /// </summary>
        public int SPParameterLength
        {
            get { return _relatedParameter.TypeDefinition.Length; }
        }

        /// <summary>
        /// Gets the precision of the DB Type of the DB Parameter which is the StoreProcedure Parameter representation of the SPCallParameter.
        /// </summary>
        public int SPParameterPrecision
        {
            get { return _relatedParameter.TypeDefinition.Precision; }
        }


        /// <summary>
        /// Gets the scale of the DB Type of the DB Parameter which is the StoreProcedure Parameter representation of the SPCallParameter.
        /// </summary>
        public int SPParameterScale
        {
            get { return _relatedParameter.TypeDefinition.Scale; }
        }


        /// <summary>
        /// Gets the DB Type of the DB Parameter which is the StoreProcedure Parameter representation of the SPCallParameter.
        /// </summary>
        public string SPParameterDBTypeAsString
        {
            get { return _relatedParameter.TypeDefinition.DBTypeAsString;}
        }


        /// <summary>
        /// Gets the name of this SPCallParameter
        /// </summary>
        public string ParameterName
        {
            get 
            {
                return _parameterName;
            }
            set 
            {
                // validate
                if((value == null) || (value.Trim().Length <= 0))
                {
                    throw new ArgumentException("ParameterName can't be of zero length or just contain whitespace.","ParameterName");
                }
                _parameterName = value;
                // A change is signaled even when the new name equals the old one.
                MarkSPCallParameterDefinitionAsChanged();
            }
        }

        /// <summary>
        /// Gets the .NET Type associated with this SPCallParameter. This type is the CLR
        /// Type to use for this parameter within .NET
        /// </summary>
        public Type DotNetType
        {
            get { return _dotNetType;}
        }

        /// <summary>
        /// Gets the Index of the Parameter. 
        /// </summary>
        public int ParameterIndex
        {
            get { return _parameterIndex;}
        }

        /// <summary>
        /// Gets/sets if this parameter is nullable. This is not 
        /// automatically determinable due to constructs in procedures like
        /// ISNULL(&#64;parameter,1) and things like COALESCE etc. so the default of this
        /// value is always false
        /// </summary>
        public bool IsNullable
        {
            get {return _isNullable;}
            set
            {
                // Nothing is signaled when the value does not actually change.
                if(_isNullable!=value)
                {
                    _isNullable=value;
                    MarkSPCallParameterDefinitionAsChanged();
                }
            }
        }
        #endregion
    }
}

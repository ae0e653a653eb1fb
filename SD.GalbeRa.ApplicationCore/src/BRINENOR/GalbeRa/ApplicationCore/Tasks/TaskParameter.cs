using System;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
    /// <summary>
    /// Represents a parameter for a task.
    /// </summary>
    public class TaskParameter
    {
        #region Events

        /// <summary>
        /// Called it the value is changed
        /// </summary>
        public event System.EventHandler Changed;

        #endregion

        #region Class Member Declarations

        private string _name;
        private string _value;
        private string _description;
        private bool _isOptional;
        private bool _isChanged;
        private TaskParameterValueType _valueType;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskParameter"/> class.
        /// </summary>
        public TaskParameter()
        {
            _name = string.Empty;
            _value = string.Empty;
            // A new parameter is optional and typed as String until a task definition says
            // otherwise.
            _isOptional = true;
            _description = string.Empty;
            _valueType=TaskParameterValueType.String;
            _isChanged = false;
        }


        #region Private/Protected Methods

        /// <summary>
        /// Raises the <see cref="Changed"/> event
        /// </summary>
        protected virtual void OnChanged()
        {
            // IsChanged is set only when something listens. With no subscriber, a value change
            // leaves IsChanged false.
            if (this.Changed != null)
            {
                _isChanged = true;
                this.Changed(this, EventArgs.Empty);
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Clones the task parameter.
        /// </summary>
        public TaskParameter Clone()
        {
            // The copy is made through the property setters. Value is set on a fresh object with
            // no Changed subscribers, so the copy starts with IsChanged false and no handlers
            // attached.
            TaskParameter param = new TaskParameter();
            param.Name = _name;
            param.Value = _value;
            param.Description = _description;
            param.IsOptional = _isOptional;
            param.ValueType = _valueType;
            return param;
        }

        #endregion

        #region Class Property Definitions

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        public TaskParameterValueType ValueType
        {
            set { _valueType=value;}
            get { return _valueType;}
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }

        /// <summary>
        /// Gets/sets the Name ofthe parameter
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets/sets the Value of the parameter
        /// </summary>
        public string Value
        {
            get { return _value; }
            set 
            {
                // The old value is compared so that assigning the same string again raises no
                // Changed event.
                string oldValue = _value;
                _value = value;
                // The comparison is ordinal string inequality, so a difference only in case still
                // counts as a change.
                if (oldValue != value)
                {
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets/sets if parameter is optional or not
        /// </summary>
        public bool IsOptional
        {
            get { return _isOptional; }
            set { _isOptional = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the taskparameter is changed
        /// </summary>
        /// <value><c>true</c> if changed; otherwise, <c>false</c>.</value>
        public bool IsChanged
        {
            get { return _isChanged; }
            internal set { _isChanged = value; }
        }
        #endregion
    }
}

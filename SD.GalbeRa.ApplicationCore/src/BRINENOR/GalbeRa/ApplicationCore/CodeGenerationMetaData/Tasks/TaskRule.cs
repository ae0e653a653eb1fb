using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Container for a perform or an element selection rule.
	/// </summary>
	public abstract class TaskRule : INotifyAsChanged
	{
		#region Private Members

		private bool _isEnabled;
		private string _settingName;
		private string _operand;
		private FrameworkSettingTargetElementType _targetElementType;
		private PerformRuleOperator _operatorToUse;

		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		protected TaskRule(FrameworkSettingTargetElementType defaultElementType)
		{
			_settingName = string.Empty;
			_operatorToUse = PerformRuleOperator.NoOp;
			_operand = string.Empty;
			this._targetElementType = defaultElementType;
		}

		/// <summary>
		/// Copies the values of the source object to this objects
		/// </summary>
		/// <param name="source">The source.</param>
		public void CopyValues(TaskRule source)
		{
			this.IsEnabled = source.IsEnabled;
			this.Operand = source.Operand;
			this.OperatorToUse = source.OperatorToUse;
			this.SettingName = source.SettingName;
			this.TargetElementType = source.TargetElementType;
		}

		/// <summary>
		/// Evaluates the contained settings to determine if the object/framework holder translates
		/// to Perform this task/taskgroup or to select the element from the core model.
		/// </summary>
		/// <param name="targetFrameworkHolder">The target framework holder.</param>
		/// <returns>true if the task should be performed, otherwise false.</returns>
		/// <remarks>objectToEvaluate is used in the viewer mode</remarks>
		public bool Evaluate(ITargetFrameworkHolder targetFrameworkHolder, IOutputSettingValuesTarget objectToEvaluate)
		{
			// A disabled rule never blocks anything: it always evaluates to true, whatever its
			// setting, operator or operand.
			if(!this.IsEnabled)
			{
				return true;
			}
			object settingValue = null;

			// The object's own values are used only when an object is given and its element type
			// matches this rule's target type; otherwise the framework holder's setting decides.
			if(objectToEvaluate == null || objectToEvaluate.TargetElementType != this._targetElementType)
			{
				// evaluate using framework setting
				settingValue = targetFrameworkHolder.OutputSettingValues.GetSettingValue(this.SettingName);
			}
			else
			{
				// evaluate using the fields of the object, which have to be used to override any setting in the framework holder.
				settingValue = objectToEvaluate.OutputSettingValues.GetRealSettingValue(this.SettingName, targetFrameworkHolder);
			}
			// A setting that has no value, or a missing operand, lets the task run rather than
			// skipping it.
			if(settingValue == null || this.Operand == null)
			{
				return true;
			}
			// settings are converted to lowercase strings, to compare.s
			string realValue = settingValue.ToString().ToLowerInvariant();
			bool toReturn;
			switch(this.OperatorToUse)
			{
				case PerformRuleOperator.Equal:
					toReturn = realValue == this.Operand.ToLowerInvariant();
					break;
				case PerformRuleOperator.NotEqual:
					toReturn = realValue != this.Operand.ToLowerInvariant();
					break;
				// The operand is a comma separated list that is not trimmed: "a,b" contains "b",
				// but "a, b" holds " b", which never matches "b".
				case PerformRuleOperator.In:
					toReturn = this.Operand.ToLowerInvariant().Split(',').Any(s => s == realValue);
					break;
				// NotIn is true when no list entry equals the value; an operand of "" splits into
				// a single empty entry.
				case PerformRuleOperator.NotIn:
					toReturn = this.Operand.ToLowerInvariant().Split(',').All(s => s != realValue);
					break;
				// NoOp and any unknown operator value let the task run.
				default:
					toReturn = true;
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Parses the xml node passed in and extracts the values to this instance. Assumes the passed in node has
		/// the rule definitions in their attributes.
		/// </summary>
		/// <param name="performRuleNode">The node with the perform rule.</param>
		internal void ParseXml(XmlNode performRuleNode)
		{
			if(performRuleNode == null)
			{
				return;
			}
			// A missing isEnabled attribute leaves the current value unchanged, which is false for
			// a new rule.
			string sAttributeValue = XmlUtils.GetAttributeValue(performRuleNode, "isEnabled");
			if(!string.IsNullOrEmpty(sAttributeValue))
			{
				this.IsEnabled = XmlConvert.ToBoolean(sAttributeValue);
			}
			this.SettingName = XmlUtils.GetAttributeValue(performRuleNode, "settingName");
			this.Operand = XmlUtils.GetAttributeValue(performRuleNode, "operand");
			sAttributeValue = XmlUtils.GetAttributeValue(performRuleNode, "operator");
			if(!string.IsNullOrEmpty(sAttributeValue))
			{
				// The operator is stored as its integer value, so the enum's numeric values must
				// stay stable for saved files to load.
				this.OperatorToUse = (PerformRuleOperator) XmlConvert.ToInt32(sAttributeValue);
			}
			sAttributeValue = XmlUtils.GetAttributeValue(performRuleNode, "targetElementType");
			// A missing targetElementType falls back to Project, not to the default type passed to
			// the constructor.
			if(string.IsNullOrEmpty(sAttributeValue))
			{
				this.TargetElementType = FrameworkSettingTargetElementType.Project;
			}
			else
			{
				this.TargetElementType = (FrameworkSettingTargetElementType) Convert.ToInt32(sAttributeValue);
			}
		}


		/// <summary>
		/// Adds as xml nodes to this instance to node.
		/// </summary>
		/// <param name="parentNode">The parent node.</param>
		internal void AddAsXmlNodesToNode(XmlNode parentNode)
		{
			// A rule with operator NoOp is not written at all; on load it keeps its constructor
			// defaults.
			if(this.IsEmpty())
			{
				return;
			}
			XmlNode performRuleNode = XmlUtils.XmlAddNode(parentNode, this.XmlRootName);
			XmlUtils.XmlAddAttribute(performRuleNode, "isEnabled", XmlConvert.ToString(this.IsEnabled));
			XmlUtils.XmlAddAttribute(performRuleNode, "settingName", this.SettingName);
			XmlUtils.XmlAddAttribute(performRuleNode, "operator", XmlConvert.ToString((int) this.OperatorToUse));
			XmlUtils.XmlAddAttribute(performRuleNode, "operand", this.Operand);
			XmlUtils.XmlAddAttribute(performRuleNode, "targetElementType", XmlConvert.ToString((int) this.TargetElementType));
		}


		/// <summary>Returns true if this instance is empty, otherwise false.</summary>
		public bool IsEmpty()
		{
			// operator is the only required item, the rest only has to be filled in when operator is not NoOp
			return this._operatorToUse == PerformRuleOperator.NoOp;
		}

		#region Private methods
		private void OnChanged()
		{
			this.HasBeenChanged.RaiseEvent(this);
		}
		#endregion

		#region Properties
		/// <summary>Gets the name of the root of the xml element</summary>
		public virtual string XmlRootName
		{
			get { return "taskRule"; }
		}

		/// <summary>Gets or sets a value indicating whether this rule is enabled. The default is disabled</summary>
		public bool IsEnabled
		{
			get
			{
				return this._isEnabled;
			}
			set
			{
				// Each setter raises HasBeenChanged only when the value actually differs, so
				// assigning the same value is silent.
				var wasChanged = this._isEnabled;
				this._isEnabled = value;
				if(wasChanged != this._isEnabled)
				{
					OnChanged();
				}
			}
		}


		/// <summary>Gets or sets the name of the setting which value is used for rule evaluation.</summary>
		public string SettingName
		{
			get
			{
				return this._settingName;
			}
			set
			{
				var wasChanged = this._settingName;
				this._settingName = value;
				if(wasChanged != this._settingName)
				{
					OnChanged();
				}
			}
		}


		/// <summary>Gets or sets the operand to compare the value against.</summary>
		public string Operand
		{
			get
			{
				return this._operand;
			}
			set
			{
				var wasChanged = this._operand;
				this._operand = value;
				if(wasChanged != this._operand)
				{
					OnChanged();
				}
			}
		}

		/// <summary> Gets or sets the operator to use</summary>
		public PerformRuleOperator OperatorToUse
		{
			get
			{
				return this._operatorToUse;
			}
			set
			{
				var wasChanged = this._operatorToUse;
				this._operatorToUse = value;
				if(wasChanged != this._operatorToUse)
				{
					OnChanged();
				}
			}
		}


		/// <summary>Gets or sets the target element type.</summary>
		public FrameworkSettingTargetElementType TargetElementType
		{
			get
			{
				return this._targetElementType;
			}
			set
			{
				var wasChanged = this._targetElementType;
				this._targetElementType = value;
				if(wasChanged != this._targetElementType)
				{
					OnChanged();
				}
			}
		}
		#endregion

		#region Interface implementations
		/// <summary>
		/// Interface implementation to Raise the HasBeenChanged event.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		#endregion
	}
}

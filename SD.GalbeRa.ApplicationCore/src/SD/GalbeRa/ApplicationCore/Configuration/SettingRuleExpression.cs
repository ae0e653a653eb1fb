using System;
using System.Collections;
using System.Reflection;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Class which defines a single expression for use in a <see cref="SettingRule"/>.
	/// </summary>
	public class SettingRuleExpression
	{
		#region Class Member Declarations
		/// <summary>
		/// May be null after loading a rule with an unknown property name; IsValid is false then.
		/// </summary>
		private PropertyInfo _property;
		private SettingRuleExpressionOperator _operator;
		private object _value;
		private SettingRuleOperator _concatenationOperator;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="property">Property to evaluate</param>
		/// <param name="operatorToUse">Operator to use</param>
		/// <param name="value">Value to use.</param>
		public SettingRuleExpression(PropertyInfo property, SettingRuleExpressionOperator operatorToUse, object value)
		{
			_property = property;
			_operator = operatorToUse;
			_value = value;
			_concatenationOperator = SettingRuleOperator.NoOp;
		}


		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// IsTrue, IsFalse and NoOp print no value, because they do not use one. An example
			// output is "And Name StartsWith Foo".
			return string.Format("{0}{1} {2} {3}",
					this.ConcatenationOperator == SettingRuleOperator.NoOp ? string.Empty : string.Format("{0} ", this.ConcatenationOperator),
					this.Property == null ? "<unknown>" : this.Property.Name,
					this.Operator,
					(this.Operator==SettingRuleExpressionOperator.IsFalse || this.Operator==SettingRuleExpressionOperator.IsTrue || this.Operator == SettingRuleExpressionOperator.NoOp) 
						? string.Empty : (this.Value == null ? "<null>" : this.Value.ToString()));
		}


		/// <summary>
		/// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var toCompareTo = obj as SettingRuleExpression;
			if(toCompareTo == null)
			{
				return false;
			}
			// Properties are compared by PropertyInfo reference and values with object.Equals, so
			// a boxed Int32 5 differs from an Int64 5.
			return this.Property == toCompareTo.Property && this.Operator == toCompareTo.Operator &&
					object.Equals(this.Value, toCompareTo.Value) && this.ConcatenationOperator == toCompareTo.ConcatenationOperator;
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
		public override int GetHashCode()
		{
			// Reference hashing, so equal expressions can hash differently.
			return base.GetHashCode();
		}


		/// <summary>
		/// Resolves this expression using the source object specified. A property is read from the source object specified and is evaluated 
		/// by the expression in combination with the value stored.
		/// </summary>
		/// <param name="source">The source object to get the property from to evaluate.</param>
		/// <returns>True if the rule expression resolved to true using the property value from the object specified, false otherwise</returns>
		public bool Resolve(object source)
		{
			// Invalid expressions and a null source always resolve false, whatever the operator.
			if((source == null) || !this.IsValid)
			{
				return false;
			}
			var toReturn = false;
			try
			{ 
				// get property value from source object
				var propertyValue = this.Property.GetValue(source, null) ?? System.DBNull.Value;

				// the field type property we work with contains a FieldType object, which serializes to a huge amount of xml text. 
				// we work with the typename of this object for the settings, so change the propertyvalue to the typename now.
				if(this.Property.PropertyType == typeof(IFieldType))
				{
					// the property is of the IFieldType type, but the value is a string, so fix that.
					propertyValue = !(propertyValue is IFieldType) ? string.Empty : ((IFieldType)propertyValue).TypeName;
				}
				// String values go to ordinal, case-sensitive string operators. Everything else
				// uses Comparer.Default.
				if(propertyValue is string)
				{
					// Relational operators such as GreaterThan are not handled here and yield
					// false for strings.
					toReturn = HandleStringComparison(propertyValue);
				}
				else
				{
					// Comparer.Default throws when the types are not comparable, for example Int32
					// against Int64 or DBNull against a value. The catch below turns that into
					// false.
					toReturn = HandleComparison(propertyValue);
				}
			}
			catch
			{
				// failed, invalid rule for target or source
				toReturn = false;
			}
			return toReturn;
		}


		/// <summary>
		/// Handles the string comparison.
		/// </summary>
		/// <param name="propertyValue">The property value.</param>
		/// <returns></returns>
		private bool HandleStringComparison(object propertyValue)
		{
			var toReturn = false;
			// A null value compares as the empty string. Contains and StartsWith with an empty
			// string are then always true.
			var toCompareTo = this.Value == null ? string.Empty : this.Value.ToString();
			var toCompare = propertyValue == null ? string.Empty : propertyValue.ToString();
			switch(this.Operator)
			{
				case SettingRuleExpressionOperator.Contains:
					toReturn = toCompare.Contains(toCompareTo);
					break;
				case SettingRuleExpressionOperator.NotContains:
					toReturn = !toCompare.Contains(toCompareTo);
					break;
				case SettingRuleExpressionOperator.Equal:
					toReturn = string.CompareOrdinal(toCompareTo, toCompare) == 0;
					break;
				case SettingRuleExpressionOperator.NotEqual:
					toReturn = string.CompareOrdinal(toCompareTo, toCompare) != 0;
					break;
				case SettingRuleExpressionOperator.EndsWith:
					toReturn = toCompare.EndsWith(toCompareTo);
					break;
				case SettingRuleExpressionOperator.NotEndsWith:
					toReturn = !toCompare.EndsWith(toCompareTo);
					break;
				case SettingRuleExpressionOperator.StartsWith:
					toReturn = toCompare.StartsWith(toCompareTo);
					break;
				case SettingRuleExpressionOperator.NotStartsWith:
					toReturn = !toCompare.StartsWith(toCompareTo);
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Handles the comparison.
		/// </summary>
		/// <param name="propertyValue">The property value.</param>
		/// <returns></returns>
		private bool HandleComparison(object propertyValue)
		{
			// all others use a Comparer object. 
			var toReturn = false;
			// Contains-style operators are not handled here and yield false for non-string values.
			var comparer = Comparer.Default;
			switch(this.Operator)
			{
				case SettingRuleExpressionOperator.Equal:
					toReturn = comparer.Compare(propertyValue, this.Value) == 0;
					break;
				case SettingRuleExpressionOperator.GreaterEqual:
					toReturn = comparer.Compare(propertyValue, this.Value) >= 0;
					break;
				case SettingRuleExpressionOperator.GreaterThan:
					toReturn = comparer.Compare(propertyValue, this.Value) > 0;
					break;
				case SettingRuleExpressionOperator.IsFalse:
					// The stored Value is ignored; the property value is compared against the
					// boolean literal.
					toReturn = comparer.Compare(propertyValue, false) == 0;
					break;
				case SettingRuleExpressionOperator.IsTrue:
					toReturn = comparer.Compare(propertyValue, true) == 0;
					break;
				case SettingRuleExpressionOperator.LesserEqual:
					toReturn = comparer.Compare(propertyValue, this.Value) <= 0;
					break;
				case SettingRuleExpressionOperator.LesserThan:
					toReturn = comparer.Compare(propertyValue, this.Value) < 0;
					break;
				case SettingRuleExpressionOperator.NotEqual:
					toReturn = comparer.Compare(propertyValue, this.Value) != 0;
					break;
			}
			return toReturn;
		}



		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>a deep clone of this instance</returns>
		internal SettingRuleExpression Clone()
		{
			// Value is copied as a reference, so a mutable value object is shared between the
			// clone and the original.
			return new SettingRuleExpression(this.Property, this.Operator, this.Value){ConcatenationOperator = this.ConcatenationOperator};
		}


		/// <summary>
		/// Fixes a null value for the property type to a value type if value is null and property is a value type.
		/// </summary>
		internal void FixNullValue()
		{
			if(_property == null)
			{
				// Without a property the value has no meaningful type, so it is cleared.
				_value = null;
				return;
			}
			switch(System.Type.GetTypeCode(_property.PropertyType))
			{
				case TypeCode.String:
					_value = _value ?? string.Empty;
					break;
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
				case TypeCode.Byte:
					// The literal 0 is a boxed Int32 even for Int16, Int64 or Byte properties, so
					// the Comparer may throw on those and Resolve returns false.
					_value = _value ?? 0;
					break;
				case TypeCode.Boolean:
					// Boolean properties are used only with IsTrue/IsFalse, which need no value,
					// so any value is dropped.
					_value = null;
					break;
			}
		}


		/// <summary>
		/// Serializes his expression to the file using the serializer's writer
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		internal void SerializeToXml(ISerializer serializer)
		{
			// Invalid expressions are silently dropped from the output, so a saved and reloaded
			// rule can have fewer expressions.
			if(!this.IsValid)
			{
				return;
			}
			serializer.Writer.WriteStartElement("RuleExpression");
			serializer.Writer.WriteOptionalAttributeString("ConcatenateOperator", this.ConcatenationOperator,
															((int)this.ConcatenationOperator).ToString(),
															SettingRuleOperator.NoOp);
			serializer.Writer.WriteAttributeString("Property", this.Property.Name);
			serializer.Writer.WriteAttributeString("Operator", ((int)this.Operator).ToString());
			var itemValue = this.Value;
			if(this.Property.PropertyType.IsEnum && this.Value != null)
			{
				// Enum values are written as their integer, because DeserializeFromReader reads
				// them back with Enum.ToObject from an Int32.
				itemValue = (int)this.Value;
			}
			serializer.Writer.WriteOptionalAttributeString("Value", itemValue);
			serializer.Writer.WriteEndElement();
		}
		

		/// <summary>
		/// Determines the rule validity.
		/// </summary>
		/// <returns></returns>
		private bool DetermineRuleValidity()
		{
			if(this.Property == null)
			{
				return false;
			}
			if(this.Operator == SettingRuleExpressionOperator.NoOp)
			{
				return false;
			}
			if(this.Value != null)
			{
				return true;
			}
			// IsTrue and IsFalse are the only operators valid with a null value.
			if(this.Operator == SettingRuleExpressionOperator.IsTrue || this.Operator == SettingRuleExpressionOperator.IsFalse)
			{
				return true;
			}
			return false;
		}


		#region Properties
		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				// Validity is recomputed on every read, because Property, Operator and Value are
				// all settable.
				return this.DetermineRuleValidity();
			}
		}


		/// <summary>
		/// Gets or sets the property to evaluate.
		/// </summary>
		/// <value>The property.</value>
		public PropertyInfo Property { get { return _property;} set { _property = value; } }
		
		
		/// <summary>
		/// Gets or sets the operator.
		/// </summary>
		public SettingRuleExpressionOperator Operator { get { return _operator;} set { _operator = value; } }
		
		
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public object Value { get { return _value;} set { _value = value; } }


		/// <summary>
		/// Gets or sets the concatenation operator to use. If this expression is right to another expression, this operator is used
		/// to combine the results of both expressions.
		/// </summary>
		public SettingRuleOperator ConcatenationOperator { get { return _concatenationOperator;} set { _concatenationOperator = value; } }
		#endregion
	}
}

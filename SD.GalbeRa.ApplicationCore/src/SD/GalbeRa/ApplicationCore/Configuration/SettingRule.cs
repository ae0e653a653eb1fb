using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
	/// <summary>
	/// Class which defines the rule used in a <see cref="ProjectSetting"/> rule list.
	/// </summary>
	public class SettingRule
	{
		#region Class Member Declarations
		/// <summary>
		/// Order matters: each expression's concatenation operator combines its result with the
		/// running result of all expressions before it.
		/// </summary>
		private readonly List<SettingRuleExpression> _expressions;
		#endregion
		

		/// <summary>
		/// CTor
		/// </summary>
		public SettingRule()
		{
			_expressions = new List<SettingRuleExpression>();
		}


		/// <summary>
		/// Clones this instance. This will create a deep copy of all containing rule expressions as well.
		/// </summary>
		/// <returns>the deep clone of this instance</returns>
		public SettingRule Clone()
		{
			// A fresh rule is built and each expression goes through AddSettingRuleExpression, so
			// the first cloned expression keeps its own operator and later NoOp operators are
			// turned into And.
			var toReturn = new SettingRule();
			foreach(var toClone in _expressions)
			{
				toReturn.AddSettingRuleExpression(toClone.Clone());
			}
			return toReturn;
		}


		/// <summary>
		/// Fixes null values of the expressions, based on the type of the property each expression evaluates.
		/// </summary>
		public void FixNullValues()
		{
			foreach(var expression in _expressions)
			{
				expression.FixNullValue();
			}
		}


		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// An empty rule prints "<empty>" instead of an empty string, so it stays visible in a
			// list.
			if(_expressions.Count <= 0)
			{
				return "<empty>";
			}
			var builder = new StringBuilder();
			foreach(var expression in _expressions)
			{
				// Each expression is followed by a space, so the result always ends with a
				// trailing space.
				builder.AppendFormat("{0} ", expression.ToString());
			}
			return builder.ToString();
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
			var toCompareTo = obj as SettingRule;
			if(toCompareTo == null)
			{
				return false;
			}
			// Rules with different expression counts are unequal; otherwise expressions are
			// compared pairwise by position, so the same expressions in another order are unequal.
			var matchCount = toCompareTo.Expressions.Count == _expressions.Count;
			if(matchCount)
			{
				for(int i=0;i<_expressions.Count; i++)
				{
					if(toCompareTo[i] == null)
					{
						matchCount &= _expressions[i] == null;
					}
					else
					{
						matchCount &= toCompareTo[i].Equals(_expressions[i]);
					}
				}
			}
			return matchCount;
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
		public override int GetHashCode()
		{
			// Falls back to reference hashing, so two equal rules can give different hash codes.
			return base.GetHashCode();
		}


		#region Class Property Declarations
		/// <summary>
		/// Adds the setting rule expression.
		/// </summary>
		/// <param name="toAdd">To add.</param>
		/// <returns></returns>
		public int AddSettingRuleExpression(SettingRuleExpression toAdd)
		{
			// A null expression is ignored and -1 is returned instead of an index.
			if(toAdd == null)
			{
				return -1;
			}
			// force proper concatenation prefix
			if(_expressions.Count > 0 )
			{
				// Only expressions after the first get a default operator; a NoOp in a later
				// position would make Resolve discard everything before it. An explicit operator
				// is kept as given.
				if(toAdd.ConcatenationOperator == SettingRuleOperator.NoOp)
				{
					// force proper operator
					toAdd.ConcatenationOperator = SettingRuleOperator.And;
				}
			}
			_expressions.Add(toAdd);
			return _expressions.Count - 1;
		}


		/// <summary>
		/// Removes the setting rule expression.
		/// </summary>
		/// <param name="toRemove">To remove.</param>
		public void RemoveSettingRuleExpression(SettingRuleExpression toRemove)
		{
			if(toRemove == null)
			{
				return;
			}

			// Removing an unknown expression changes nothing, but the first operator is still
			// reset below.
			_expressions.Remove(toRemove);
			// After the first expression is removed, the new first one may still carry And/Or.
			// Resetting it to NoOp makes it start the evaluation again.
			if(_expressions.Count > 0)
			{
				// fix concatenation on first item
				_expressions[0].ConcatenationOperator = SettingRuleOperator.NoOp;
			}
		}


		/// <summary>
		/// Removes the setting rule expression.
		/// </summary>
		/// <param name="index">The index.</param>
		public void RemoveSettingRuleExpression(int index)
		{
			// Throws ArgumentOutOfRangeException for an index outside the list.
			this.RemoveSettingRuleExpression(_expressions[index]);
		}


		/// <summary>
		/// Resolves the rule using the property values from the supplied source object.
		/// </summary>
		/// <param name="source">The source object to use to pull property values from.</param>
		/// <returns>true if rule passed, false otherwise</returns>
		/// <remarks>If the source object is null or doesn't have the properties of the rule expressions, the result
		/// is considered false.</remarks>
		public bool Resolve(object source)
		{
			// An empty rule resolves to true. A null source does not short-circuit; each
			// expression returns false for it and is combined as usual.
			var toReturn = true;
			foreach(var expression in _expressions)
			{
				var result = expression.Resolve(source);
				// Evaluation is strictly left to right with no precedence: "A Or B And C" is
				// computed as (A Or B) And C. For example, A=true, B=false, C=false gives false.
				switch(expression.ConcatenationOperator)
				{
					case SettingRuleOperator.And:
						toReturn &= result;
						break;
					case SettingRuleOperator.AndNot:
						toReturn &= !result;
						break;
					case SettingRuleOperator.NoOp:
						// NoOp replaces the accumulated result instead of combining with it. It is
						// meant only for the first expression.
						toReturn = result;
						break;
					case SettingRuleOperator.Or:
						toReturn |= result;
						break;
					case SettingRuleOperator.OrNot:
						toReturn |= !result;
						break;
				}
			}
			return toReturn;
		}
		#endregion


		/// <summary>
		/// Serializes to file using the serializer's writer
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		/// <param name="index">The index.</param>
		public void SerializeToWriter(ISerializer serializer, int index)
		{
			serializer.Writer.WriteStartElement("Rule");
			serializer.Writer.WriteAttributeString("Index", index.ToString());
			foreach(var toSerialize in _expressions)
			{
				toSerialize.SerializeToXml(serializer);
			}
			serializer.Writer.WriteEndElement();
		}
		
		
		/// <summary>
		/// Deserializes the rule from the file using the reader supplied. The reader should be positioned on the start
		/// element of this rule.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="elementType">Element type the rule belongs to</param>
		internal void DeserializeFromReader(XmlReader reader, FrameworkSettingTargetElementType elementType)
		{
			// Only public properties of the target type marked AllowInSettingRule can be resolved
			// by name. Any other name yields a null property, and the expression then stays
			// invalid.
			var allowedProperties = ApplicationUtils.ConvertFrameworkSettingTargetElementTypeToRealType(elementType).GetProperties()
											.Where(p => p.GetCustomAttributes(typeof(AllowInSettingRuleAttribute), false).Any())
											.ToDictionary(p => p.Name);
			// The subtree reader limits reading to this Rule element, so sibling rules are left
			// for the caller.
			using(var ruleReader = reader.GetSubtreeReader())
			{
				while(ruleReader.ReadNext())
				{
					// A missing attribute means NoOp, which matches the writer leaving out the
					// attribute for NoOp.
					var concatenateOperator = ruleReader.GetOptionalAttribute<SettingRuleOperator>("ConcatenateOperator",
													(s) => (SettingRuleOperator)XmlConvert.ToInt32(s),
													SettingRuleOperator.NoOp);
					var property = allowedProperties.GetValue(ruleReader.GetAttribute("Property"));
					// Operator is required; a missing or non-numeric attribute makes XmlConvert
					// throw and aborts loading.
					var expressionOperator = (SettingRuleExpressionOperator)XmlConvert.ToInt32(ruleReader.GetAttribute("Operator"));
					var value = ruleReader.GetOptionalAttribute<string>("Value", s=>s);
					object realValue = null;
					// With an empty value or an unknown property, realValue stays null;
					// FixNullValues can later fill in a default.
					if((!string.IsNullOrEmpty(value)) && (property != null))
					{
						// determine value to set: it depends on the property type
						if(property.PropertyType == typeof(IFieldType))
						{
							// it's an IFieldType, we can't convert it, we've stored the name only
							realValue = value;
						}
						else
						{
							if(property.PropertyType.IsEnum)
							{
								// Enums are stored as their integer value, matching the int cast
								// in SerializeToXml.
								realValue = Enum.ToObject(property.PropertyType, XmlConvert.ToInt32(value));
							}
							else
							{
								switch(Type.GetTypeCode(property.PropertyType))
								{
									case TypeCode.Boolean:
										realValue = XmlConvert.ToBoolean(value);
										break;
									case TypeCode.String:
										realValue = value;
										break;
									case TypeCode.Int16:
										realValue = XmlConvert.ToInt16(value);
										break;
									case TypeCode.Int32:
										realValue = XmlConvert.ToInt32(value);
										break;
									case TypeCode.Int64:
										realValue = XmlConvert.ToInt64(value);
										break;
									case TypeCode.Byte:
										realValue = XmlConvert.ToByte(value);
										break;
									default:
										// unknown type; we'll cop it and take the value as is.
										realValue = value;
										break;
								}
							}
						}
					}
					// Expressions are added directly rather than through AddSettingRuleExpression,
					// so operators load exactly as stored, with no And defaulting.
					_expressions.Add(new SettingRuleExpression(property, expressionOperator, realValue){ConcatenationOperator = concatenateOperator});
				}
			}
		}


		#region Properties
		/// <summary>
		/// Returns (copy of) the expressions list for this rule.
		/// </summary>
		public List<SettingRuleExpression> Expressions { get { return _expressions.ToList();}}


		/// <summary>
		/// Gets the SettingRuleExpression with the index specified.
		/// </summary>
		public SettingRuleExpression this[int index] { get { return _expressions[index]; } }


		/// <summary>
		/// Gets a value indicating whether this instance is empty.
		/// </summary>
		public bool IsEmpty { get { return _expressions.Count <= 0; } }
		#endregion
	}
}

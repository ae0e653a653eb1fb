using System;

using BRINENOR.GalbeRa.ApplicationCore.Entities;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Class which represents a predicate in a Predicate Expression. A predicate is an operator and 1 or 2 operands, which
	/// themselves can be other expressions or fields or simply values.
	/// </summary>
	[Serializable()]
	public class Expression
	{
		#region Class Member Declarations
		/// <summary>
		/// An operand is null when it is not set: both operands for an empty expression, and the
		/// right operand for a field-only expression.
		/// </summary>
		private ExpressionElement		_leftOperand;
		private ExpressionElement		_rightOperand;
		private ExOp					_operator;		

		#endregion

		/// <summary>
		/// Default CTor. Creates an empty Expression. You need to set the properties to get a valid predicate.
		/// </summary>
		public Expression()
		{
			_leftOperand = null;
			_rightOperand = null;
			// ExOp.None means no operator has been set yet; the single-field constructor also uses
			// it.
			_operator = ExOp.None;
		}

		
		/// <summary>
		/// CTor to create an expression where both operands are Expressions.
		/// </summary>
		/// <param name="leftOperand">Left Operand</param>
		/// <param name="operatorToUse">Operator (e.g. ExOp.And)</param>
		/// <param name="rightOperand">Right Operand</param>
		public Expression(Expression leftOperand, ExOp operatorToUse, Expression rightOperand)
		{
			// Operands are stored by reference inside ExpressionElement, so later changes to a
			// sub-expression affect this expression as well.
			_leftOperand = new ExpressionElement(ExpressionElementType.Expression, leftOperand);
			_rightOperand = new ExpressionElement(ExpressionElementType.Expression, rightOperand);
			_operator = operatorToUse;
		}


		/// <summary>
		/// CTor to create an expression where the operand is a field
		/// </summary>
		/// <param name="field">The field representing a predicate</param>
		public Expression(EntityFieldDefinition field)
		{
			// A single field is the whole predicate: there is no right operand and no operator.
			_leftOperand = new ExpressionElement(ExpressionElementType.Field, field);
			_rightOperand = null;
			_operator = ExOp.None;
		}
		  

		/// <summary>
		/// CTor to create an expression where both operands are fields.
		/// </summary>
		/// <param name="leftOperand">Left Operand</param>
		/// <param name="operatorToUse">Operator (e.g. ExOp.Like)</param>
		/// <param name="rightOperand">Right Operand</param>
		public Expression(EntityFieldDefinition leftOperand, ExOp operatorToUse, EntityFieldDefinition rightOperand)
		{
			_leftOperand = new ExpressionElement(ExpressionElementType.Field, leftOperand);
			_rightOperand = new ExpressionElement(ExpressionElementType.Field, rightOperand);
			_operator = operatorToUse;
		}


		/// <summary>
		/// CTor to create an expression where the left operand is a field and the right operand a value
		/// </summary>
		/// <param name="leftOperand">Left Operand</param>
		/// <param name="operatorToUse">Operator (e.g. ExOp.Like)</param>
		/// <param name="rightOperand">Right Operand - a value</param>
		public Expression(EntityFieldDefinition leftOperand, ExOp operatorToUse, object rightOperand)
		{
			_leftOperand = new ExpressionElement(ExpressionElementType.Field, leftOperand);
			// The value is stored as a Value element as it is; no type check against the field is
			// done here.
			_rightOperand = new ExpressionElement(ExpressionElementType.Value, rightOperand);
			_operator = operatorToUse;
		}


		/// <summary>
		/// CTor to create an expression where the left operand is a field and the right operand an Expression
		/// </summary>
		/// <param name="leftOperand">Left Operand</param>
		/// <param name="operatorToUse">Operator (e.g. ExOp.Like)</param>
		/// <param name="rightOperand">Right Operand - an expression</param>
		public Expression(EntityFieldDefinition leftOperand, ExOp operatorToUse, Expression rightOperand)
		{
			_leftOperand = new ExpressionElement(ExpressionElementType.Field, leftOperand);
			_rightOperand = new ExpressionElement(ExpressionElementType.Expression, rightOperand);
			_operator = operatorToUse;
		}


		/// <summary>
		/// CTor to create an expression where the left operand is a value and the right operand a field.
		/// </summary>
		/// <param name="leftOperand">Left Operand - a value</param>
		/// <param name="operatorToUse">Operator (e.g. ExOp.Like)</param>
		/// <param name="rightOperand">Right Operand - a field</param>
		public Expression(object leftOperand, ExOp operatorToUse, EntityFieldDefinition rightOperand)
		{
			_leftOperand = new ExpressionElement(ExpressionElementType.Value, leftOperand);
			_rightOperand = new ExpressionElement(ExpressionElementType.Field, rightOperand);
			_operator = operatorToUse;
		}


		/// <summary>
		/// CTor to create an expression where the left operand is an expression and the right operand is a field
		/// </summary>
		/// <param name="leftOperand">Left Operand</param>
		/// <param name="operatorToUse">Operator (e.g. ExOp.Like)</param>
		/// <param name="rightOperand">Right Operand - a field</param>
		public Expression(Expression leftOperand, ExOp operatorToUse, EntityFieldDefinition rightOperand)
		{
			_leftOperand = new ExpressionElement(ExpressionElementType.Expression, leftOperand);
			_rightOperand = new ExpressionElement(ExpressionElementType.Field, rightOperand);
			_operator = operatorToUse;
		}


		#region Class Property Declarations
		/// <summary>
		/// The Left Operand of this predicate
		/// </summary>
		public ExpressionElement LeftOperand
		{
			get	{ return _leftOperand; }
		}

		/// <summary>
		/// The Right Operand of this predicate
		/// </summary>
		public ExpressionElement RightOperand
		{
			get	{ return _rightOperand; }
		}

		/// <summary>
		/// The Operator of this predicate
		/// </summary>
		public ExOp Operator
		{
			get	{ return _operator; }
		}
		#endregion
	}
}

using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Enum with available relation types
	/// </summary>
	public enum EntityRelationType
	{
		/// <summary> One-to-one relation</summary>
		OneToOne=0,
		/// <summary> One-to-many relation</summary>
		OneToMany,
		/// <summary> Many-to-many relation</summary>
		ManyToMany,
		/// <summary> Many-to-one relation</summary>
		ManyToOne
	}


	/// <summary>
	/// Enum with available expression operators
	/// </summary>
	public enum ExOp
	{
		/// <summary> Empty or invalid operator</summary>
		None,
		/// <summary> Add operator</summary>
		Add,
		/// <summary> Substract operator</summary>
		Sub,
		/// <summary> Multiply operator</summary>
		Mul,
		/// <summary> Divide operator</summary>
		Div,
		/// <summary> Modulo operator</summary>
		Mod,
		/// <summary> Equal operator</summary>
		Equal,
		/// <summary> Greaterequal operator</summary>
		GreaterEqual,
		/// <summary> Greater than operator</summary>
		GreaterThan,
		/// <summary> Lessequal operator</summary>
		LessEqual,
		/// <summary> Less than operator</summary>
		LesserThan,
		/// <summary> Notequal operator</summary>
		NotEqual,
		/// <summary> And operator</summary>
		And,
		/// <summary> Or operator</summary>
		Or,
		/// <summary> Bitwise and operator</summary>
		BitwiseAnd,
		/// <summary> Bitwise or operator</summary>
		BitwiseOr,
		/// <summary> Bitwise xor operator</summary>
		BitwiseXor
	}

	/// <summary>
	/// Enum with available expression element types
	/// </summary>
	public enum ExpressionElementType
	{
		/// <summary>This expression element is a value</summary>
		Value=0,
		/// <summary>This expression element is a field</summary>
		Field,
		/// <summary>This expression element is an expression</summary>
		Expression
	}
}

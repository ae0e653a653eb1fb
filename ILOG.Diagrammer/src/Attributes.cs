using System;

namespace ILOG.Diagrammer
{
	/// <summary>
	/// The names of the assemblies that the attributes of the library refer to by name.
	/// </summary>
	internal static class AssemblyRef
	{
		internal const string ILOGDiagrammerDesign = "ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340";
	}

	/// <summary>
	/// Marks a property that is part of the style of a graphic object (copied by style copies).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
	public sealed class StylePropertyAttribute : Attribute
	{
		/// <summary>
		/// The value a property without the attribute has.
		/// </summary>
		public static readonly StylePropertyAttribute Default = new StylePropertyAttribute(false);

		private bool _isAStyleProperty;

		public StylePropertyAttribute(bool isAStyleProperty)
		{
			_isAStyleProperty = isAStyleProperty;
		}

		public bool IsAStyleProperty
		{
			get { return _isAStyleProperty; }
		}

		public override bool Equals(object obj)
		{
			StylePropertyAttribute a = obj as StylePropertyAttribute;
			return a != null && a._isAStyleProperty == _isAStyleProperty;
		}

		public override int GetHashCode()
		{
			return _isAStyleProperty.GetHashCode();
		}

		public override bool IsDefaultAttribute()
		{
			return !_isAStyleProperty;
		}
	}

	/// <summary>
	/// Names the type of the selection graphic shown for a selected object of the marked type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class SelectionGraphicAttribute : Attribute
	{
		private string _selectionGraphicType;

		public SelectionGraphicAttribute(Type selectionGraphicType)
		{
			_selectionGraphicType = selectionGraphicType.AssemblyQualifiedName;
		}

		public SelectionGraphicAttribute(string selectionGraphicType)
		{
			_selectionGraphicType = selectionGraphicType;
		}

		/// <summary>
		/// The assembly-qualified name of the selection graphic type.
		/// </summary>
		public string SelectionGraphicType
		{
			get { return _selectionGraphicType; }
		}
	}

	/// <summary>
	/// Names a type of anchor that objects of the marked type offer; with <c>valid</c> false,
	/// removes an anchor type a base class offers.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class AnchorAttribute : Attribute
	{
		private string _anchorType;
		private bool _valid;

		public AnchorAttribute(Type anchorType)
			: this(anchorType, true)
		{
		}

		public AnchorAttribute(Type anchorType, bool valid)
		{
			_anchorType = anchorType.AssemblyQualifiedName;
			_valid = valid;
		}

		/// <summary>
		/// The assembly-qualified name of the anchor type.
		/// </summary>
		public string AnchorType
		{
			get { return _anchorType; }
		}

		public bool Valid
		{
			get { return _valid; }
		}

		public override object TypeId
		{
			get { return this; }
		}
	}

	/// <summary>
	/// Names the interactor that creates objects of the marked type in a view.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class CreateObjectInteractorAttribute : Attribute
	{
		private string _interactorType;

		public CreateObjectInteractorAttribute(string interactorType)
		{
			_interactorType = interactorType;
		}

		public string InteractorType
		{
			get { return _interactorType; }
		}
	}
}

using System;

namespace ILOG.Diagrammer.GraphLayout.Internal
{
	/// <summary>
	/// A mutable rectangle the layout algorithms work with.
	/// </summary>
	internal sealed class InternalRect
	{
		public float X;
		public float Y;
		public float Width;
		public float Height;

		public InternalRect()
		{
		}

		public InternalRect(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// This copies the values into a new instance, so later changes to either rectangle leave
		/// the other alone.
		/// </summary>
		public InternalRect(InternalRect source)
			: this(source.X, source.Y, source.Width, source.Height)
		{
		}

		public void Reshape(float x, float y, float width, float height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Grows the rectangle so that it also holds <paramref name="rect"/>.
		/// </summary>
		public void Add(InternalRect rect)
		{
			// Right and bottom are taken before X and Y move, since both depend on the old values.
			// Adding (5,5,10,10) to (0,0,10,10) gives (0,0,15,15). A rectangle with zero or
			// negative size is not skipped, unlike in Rectangle2D.Union.
			float right = Math.Max(X + Width, rect.X + rect.Width);
			float bottom = Math.Max(Y + Height, rect.Y + rect.Height);
			X = Math.Min(X, rect.X);
			Y = Math.Min(Y, rect.Y);
			Width = right - X;
			Height = bottom - Y;
		}

		public override bool Equals(object obj)
		{
			InternalRect r = obj as InternalRect;
			// Equality is by value even though the fields are public and can change.
			return r != null && r.X == X && r.Y == Y && r.Width == Width && r.Height == Height;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ (Y.GetHashCode() << 5) ^ (Width.GetHashCode() << 11) ^ (Height.GetHashCode() << 17);
		}
	}

	/// <summary>
	/// A mutable point the layout algorithms work with.
	/// </summary>
	internal sealed class InternalPoint
	{
		public float X;
		public float Y;

		public InternalPoint()
		{
		}

		public InternalPoint(float x, float y)
		{
			X = x;
			Y = y;
		}

		public override bool Equals(object obj)
		{
			InternalPoint p = obj as InternalPoint;
			return p != null && p.X == X && p.Y == Y;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ (Y.GetHashCode() << 7);
		}
	}
}

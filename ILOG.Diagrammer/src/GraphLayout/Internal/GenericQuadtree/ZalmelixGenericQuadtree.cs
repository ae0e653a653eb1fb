/*
 * Spatial index that files objects by their bounding boxes, which it fetches through the shared
 * GenericIndexedSet, in a tree of rectangular nodes. A node keeps objects in its own array until
 * its subtree count reaches the set's max-in-node value. It then splits: each object whose box
 * fits one quadrant goes down to a child created on first use, and objects crossing a midline stay
 * in the node. Add first makes the root cover the new box, either by widening an undivided root or
 * by wrapping a divided one in larger parents, and then descends with NodeAdd. Remove and
 * NodeInsideP follow the same FindPos path, and the queries walk the tree and hand each matching
 * object to a GenericApplyObject.
 */
using System;
using ILOG.Diagrammer;
using ILOG.Diagrammer.GraphLayout.Internal.GenericQuadtree;
namespace ILOG.Diagrammer.GraphLayout.Internal.GenericQuadtree
{
	internal sealed class ZalmelixGenericQuadtree
	{
		public static bool IsOptimizeMode()
		{
			return ZalmelixGenericQuadtree.OptimizeMode;
		}
		public static void SetOptimizeMode(bool s)
		{
			ZalmelixGenericQuadtree.OptimizeMode = s;
		}
		/// <summary>
		/// Position codes are bit flags: one horizontal bit ORed with one vertical bit names a
		/// quadrant. For example QTop|QRight = 4|1 = 5, the value FindPos returns for a box in the
		/// top-right quarter.
		/// </summary>
		private const int QRight = 1;
		private const int QLeft = 2;
		private const int QTop = 4;
		private const int QBottom = 8;
		private const int QTopR = 5;
		private const int QTopL = 6;
		private const int QBottomR = 9;
		private const int QBottomL = 10;
		/// <summary>
		/// Returned by FindPos for a box that crosses a midline or for a node too small to split;
		/// such objects stay in the current node's own array.
		/// </summary>
		private const int QInside = 65535;
		/// <summary>
		/// Shared by every tree. When it is false, Add looks the object up first and throws on a
		/// duplicate, and Remove throws if the object is not found.
		/// </summary>
		private static bool OptimizeMode = true;
		/// <summary>
		/// Nodes whose width or height is at most this are never split: FindPos returns QInside for
		/// them, and NodeAdd keeps appending to their array.
		/// </summary>
		private const double ZalmelixMinBBoxSize = 1E-05;
		/// <summary>
		/// Half the side of the default bounds: with no rect, the root spans -10000 to 10000 on
		/// each axis.
		/// </summary>
		private const double ZalmelixInitialQuadtreeSize = 10000.0;
		private ZalmelixGenericQuadtree _topL;
		private ZalmelixGenericQuadtree _topR;
		private ZalmelixGenericQuadtree _bottomL;
		private ZalmelixGenericQuadtree _bottomR;
		/// <summary>
		/// This node's own objects in insertion order, with _count of the slots in use; slots past
		/// _count are unused.
		/// </summary>
		private object[] _elements;
		private int _count;
		/// <summary>
		/// Set once the node has split. While it is set, new objects go to children by FindPos, and
		/// only those that FindPos maps to QInside land in _elements.
		/// </summary>
		private bool _divided = false;
		private GenericIndexedSet _set;
		/// <summary>
		/// Number of objects in this whole subtree. NodeAdd raises it at every level it passes, so
		/// a parent's count includes its children's, and the split test compares it with the
		/// max-in-node value.
		/// </summary>
		private int _nbelements = 0;
		/// <summary>
		/// Cached union of the boxes in _elements only, not in the children. ComputeBBox rebuilds
		/// it when _contentBBoxValid is false, and every change to _elements clears that flag.
		/// </summary>
		private readonly InternalRect _contentBBox = new InternalRect(0f, 0f, 0f, 0f);
		private bool _contentBBoxValid = false;
		/// <summary>
		/// Node bounds in doubles. Top children take the lower half of the y range, so "top" means
		/// smaller y.
		/// </summary>
		private double _x;
		private double _y;
		private double _width;
		private double _height;
		/// <summary>
		/// A null rect gives the default square from -10000 to 10000 on both axes; Add widens or
		/// grows it later as needed.
		/// </summary>
		internal ZalmelixGenericQuadtree(GenericIndexedSet s, InternalRect rect)
		{
			this._set = s;
			if (rect != null)
			{
				this._x = rect.X;
				this._y = rect.Y;
				this._width = rect.Width;
				this._height = rect.Height;
				return;
			}
			this._x = -10000.0;
			this._y = -10000.0;
			this._width = 20000.0;
			this._height = 20000.0;
		}
		internal ZalmelixGenericQuadtree(GenericIndexedSet s) : this(s, null)
		{
		}
		/// <summary>
		/// Order matters: the root must already cover the box before NodeAdd runs, because FindPos
		/// only compares the box with the midlines and takes for granted that it lies inside the
		/// node.
		/// </summary>
		internal void Add(object obj)
		{
			InternalRect iRect = this._set.BoundingBox(obj);
			if (!ZalmelixGenericQuadtree.OptimizeMode && this.NodeInsideP(obj, iRect) != null)
			{
				throw new System.Exception("ZalmelixGenericQuadtree.add: " + obj + " [" + iRect + "] Already in quadtree");
			}
			if (!this.Contains(iRect))
			{
				if (!this._divided)
				{
					// An undivided root holds all its objects in its own array, so its bounds can
					// be widened without moving anything.
					this.Add(iRect);
				}
				else
				{
					// A divided root is not widened, since the children's halves would no longer
					// match its midlines. Instead it is wrapped in parents of doubled size.
					this.GrowToRect(iRect);
				}
			}
			this.NodeAdd(obj, iRect);
		}
		/// <summary>
		/// The box is fetched again here, so it must be the same as when the object was added.
		/// NodeRemove follows the quadrant the current box maps to and returns false if the object
		/// is not on that path.
		/// </summary>
		internal bool Remove(object obj)
		{
			InternalRect iRect = this._set.BoundingBox(obj);
			if (!ZalmelixGenericQuadtree.OptimizeMode)
			{
				if (this.NodeInsideP(obj, iRect) != null)
				{
					return this.NodeRemove(obj, iRect);
				}
				throw new System.Exception("ZalmelixGenericQuadtree.remove: " + obj + " [" + iRect + "] not in quadtree");
			}
			return this.NodeRemove(obj, iRect);
		}
		/// <summary>
		/// Marks only this node's cached content box as stale; the children keep their own flags.
		/// </summary>
		internal void InvalidateContentBBox()
		{
			this._contentBBoxValid = false;
		}
		/// <summary>
		/// Grows bbox to take in the boxes of every object in this subtree. A node lying strictly
		/// inside bbox is skipped with its children: Add places each object in a node whose bounds
		/// contain its box, so that node's objects cannot enlarge bbox.
		/// </summary>
		internal void ComputeBBox(InternalRect bbox)
		{
			if (this._x > (double)bbox.X && this._y > (double)bbox.Y && this._x + this._width < (double)(bbox.X + bbox.Width) && this._y + this._height < (double)(bbox.Y + bbox.Height))
			{
				return;
			}
			// The cached union is rebuilt from scratch. The first box replaces the empty rect, and
			// later boxes are added to it.
			if (!this._contentBBoxValid)
			{
				this._contentBBox.Reshape(0f, 0f, 0f, 0f);
				for (int i = 0; i < this._count; i++)
				{
					object obj = this._elements[i];
					InternalRect iRect = this._set.BoundingBox(obj);
					if (this._contentBBox.IsEmpty())
					{
						this._contentBBox.Reshape(iRect.X, iRect.Y, iRect.Width, iRect.Height);
					}
					else
					{
						this._contentBBox.Add(iRect);
					}
				}
				this._contentBBoxValid = true;
			}
			// An empty bbox from the caller is replaced rather than unioned.
			if (bbox.IsEmpty())
			{
				bbox.Reshape(this._contentBBox.X, this._contentBBox.Y, this._contentBBox.Width, this._contentBBox.Height);
			}
			else
			{
				bbox.Add(this._contentBBox);
			}
			if (this._topL != null)
			{
				this._topL.ComputeBBox(bbox);
			}
			if (this._topR != null)
			{
				this._topR.ComputeBBox(bbox);
			}
			if (this._bottomL != null)
			{
				this._bottomL.ComputeBBox(bbox);
			}
			if (this._bottomR != null)
			{
				this._bottomR.ComputeBBox(bbox);
			}
		}
		/// <summary>
		/// Visits this node's objects in array order, then the subtrees in the order top-left,
		/// top-right, bottom-left, bottom-right. Each object in the subtree is visited once.
		/// </summary>
		internal void Apply(GenericApplyObject f, object args)
		{
			for (int i = 0; i < this._count; i++)
			{
				f.Apply(this._elements[i], args);
			}
			if (this._topL != null)
			{
				this._topL.Apply(f, args);
			}
			if (this._topR != null)
			{
				this._topR.Apply(f, args);
			}
			if (this._bottomL != null)
			{
				this._bottomL.Apply(f, args);
			}
			if (this._bottomR != null)
			{
				this._bottomR.Apply(f, args);
			}
		}
		/// <summary>
		/// Calls f for each object whose box lies wholly within rect. A node inside rect hands its
		/// whole subtree to Apply without testing boxes, and a node that does not touch rect is
		/// skipped with its children. Otherwise each of the node's own objects is tested, and the
		/// children are searched.
		/// </summary>
		internal void ApplyInside(InternalRect rect, GenericApplyObject f, object args)
		{
			if (this.IsContained(rect))
			{
				this.Apply(f, args);
				return;
			}
			if (this.Intersects(rect))
			{
				for (int i = 0; i < this._count; i++)
				{
					object obj = this._elements[i];
					if (this.Inside(obj, rect))
					{
						f.Apply(obj, args);
					}
				}
				if (this._topL != null)
				{
					this._topL.ApplyInside(rect, f, args);
				}
				if (this._topR != null)
				{
					this._topR.ApplyInside(rect, f, args);
				}
				if (this._bottomL != null)
				{
					this._bottomL.ApplyInside(rect, f, args);
				}
				if (this._bottomR != null)
				{
					this._bottomR.ApplyInside(rect, f, args);
				}
			}
		}
		/// <summary>
		/// Uses the same pruning as ApplyInside, but an object qualifies when its box touches or
		/// overlaps rect.
		/// </summary>
		internal void ApplyIntersect(InternalRect rect, GenericApplyObject f, object args)
		{
			if (this.IsContained(rect))
			{
				this.Apply(f, args);
				return;
			}
			if (this.Intersects(rect))
			{
				for (int i = 0; i < this._count; i++)
				{
					object obj = this._elements[i];
					if (this.Intersects(obj, rect))
					{
						f.Apply(obj, args);
					}
				}
				if (this._topL != null)
				{
					this._topL.ApplyIntersect(rect, f, args);
				}
				if (this._topR != null)
				{
					this._topR.ApplyIntersect(rect, f, args);
				}
				if (this._bottomL != null)
				{
					this._bottomL.ApplyIntersect(rect, f, args);
				}
				if (this._bottomR != null)
				{
					this._bottomR.ApplyIntersect(rect, f, args);
				}
			}
		}
		public bool Contains(object obj, InternalPoint p)
		{
			InternalRect bbox = this._set.BoundingBox(obj);
			return bbox.Inside(p.X, p.Y);
		}
		public bool Intersects(object obj, InternalRect rect)
		{
			InternalRect bbox = this._set.BoundingBox(obj);
			return bbox.Intersects(rect);
		}
		/// <summary>
		/// The roles are reversed here: this asks whether rect contains the object's box.
		/// </summary>
		public bool Inside(object obj, InternalRect rect)
		{
			InternalRect bbox = this._set.BoundingBox(obj);
			return rect.Contains(bbox);
		}
		/// <summary>
		/// Maps a quadrant code from FindPos to the child that would hold it; QInside and any other
		/// code give null.
		/// </summary>
		private ZalmelixGenericQuadtree TreeFromPosition(int pos)
		{
			switch (pos)
			{
			case 5:
				return this._topR;
			case 6:
				return this._topL;
			case 9:
				return this._bottomR;
			case 10:
				return this._bottomL;
			default:
				return null;
			}
		}
		/// <summary>
		/// Returns one object whose box contains p, or null. The child quadrant holding p is
		/// searched first, and its result wins if it finds one. Only then are this node's own
		/// objects scanned from the last added back, so among them the latest added wins.
		/// </summary>
		internal object LastContains(InternalPoint p)
		{
			if (!this.Inside(p.X, p.Y))
			{
				return null;
			}
			if (this._divided)
			{
				int pos = this.FindPos(p);
				ZalmelixGenericQuadtree iGenericQuadtree = this.TreeFromPosition(pos);
				if (iGenericQuadtree != null)
				{
					object obj = iGenericQuadtree.LastContains(p);
					if (obj != null)
					{
						return obj;
					}
				}
			}
			if (this._elements != null && this._count != 0)
			{
				for (int i = this._count - 1; i >= 0; i--)
				{
					object obj2 = this._elements[i];
					if (this.Contains(obj2, p))
					{
						return obj2;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Drops this node's objects and children but keeps its bounds, so the tree can be filled
		/// again over the same area.
		/// </summary>
		internal void DeleteAll()
		{
			this._elements = null;
			this._contentBBoxValid = false;
			this._count = 0;
			this._bottomR = null;
			this._topL = null;
			this._topR = null;
			this._bottomL = null;
		}
		/// <summary>
		/// Copies a node's bounds, children, counts and object array so that GrowToPoint can push
		/// the current root one level down. The content box is copied but marked stale.
		/// </summary>
		private ZalmelixGenericQuadtree(ZalmelixGenericQuadtree q)
		{
			this._topL = q._topL;
			this._topR = q._topR;
			this._bottomL = q._bottomL;
			this._bottomR = q._bottomR;
			this._elements = q._elements;
			this._divided = q._divided;
			this._set = q._set;
			this._nbelements = q._nbelements;
			this._count = q._count;
			this._x = q._x;
			this._y = q._y;
			this._width = q._width;
			this._height = q._height;
			this._contentBBoxValid = false;
			this._contentBBox.Reshape(q._contentBBox.X, q._contentBBox.Y, q._contentBBox.Width, q._contentBBox.Height);
		}
		/// <summary>
		/// Files obj in this subtree; _nbelements is raised first, so obj is counted at every level
		/// it passes. Example with max-in-node 4: the first three objects are appended (counts 1 to
		/// 3 are below 4), and the fourth makes the count 4, which splits the node.
		/// </summary>
		private void NodeAdd(object obj, InternalRect rect)
		{
			this._nbelements++;
			int maxInNode = this._set.GetMaxInNode();
			if (this._nbelements < maxInNode && !this._divided)
			{
				this.EnsureCapacity(this._count + 1);
				this._elements[this._count++] = obj;
				this._contentBBoxValid = false;
				return;
			}
			// A node too small to split keeps everything in its own array, however many objects
			// arrive.
			if (!this._divided && System.Math.Min((double)this._width, (double)this._height) <= 1E-05)
			{
				this.EnsureCapacity(this._count + 1);
				this._elements[this._count++] = obj;
				this._contentBBoxValid = false;
				return;
			}
			// Split: obj is appended with the others, and the whole array is detached and filed
			// again by NodeAddList. Boxes crossing a midline come back into this node's array.
			if (this._nbelements >= maxInNode && !this._divided)
			{
				this._divided = true;
				if (this._elements == null)
				{
					this._elements = new object[1];
					this._count = 0;
				}
				this.EnsureCapacity(this._count + 1);
				this._elements[this._count++] = obj;
				this._contentBBoxValid = false;
				object[] array = this._elements;
				int num = this._count;
				this._elements = null;
				this._count = 0;
				this.NodeAddList(array, num);
				return;
			}
			// Already divided: go to the quadrant child, creating it on first use with half of
			// this node's bounds.
			int num2 = this.FindPos(rect);
			switch (num2)
			{
			case 5:
				if (this._topR == null)
				{
					this._topR = new ZalmelixGenericQuadtree(this._set);
					this._topR._x = this._x + this._width / 2.0;
					this._topR._y = this._y;
					// The right and bottom halves take their size as the far edge minus their
					// start, so they end exactly at this node's far edge.
					this._topR._width = this._x + this._width - this._topR._x;
					this._topR._height = this._height / 2.0;
				}
				this._topR.NodeAdd(obj, rect);
				return;
			case 6:
				if (this._topL == null)
				{
					this._topL = new ZalmelixGenericQuadtree(this._set);
					this._topL._x = this._x;
					this._topL._y = this._y;
					this._topL._width = this._width / 2.0;
					this._topL._height = this._height / 2.0;
				}
				this._topL.NodeAdd(obj, rect);
				return;
			case 9:
				if (this._bottomR == null)
				{
					this._bottomR = new ZalmelixGenericQuadtree(this._set);
					this._bottomR._x = this._x + this._width / 2.0;
					this._bottomR._y = this._y + this._height / 2.0;
					this._bottomR._width = this._x + this._width - this._bottomR._x;
					this._bottomR._height = this._y + this._height - this._bottomR._y;
				}
				this._bottomR.NodeAdd(obj, rect);
				return;
			case 10:
				if (this._bottomL == null)
				{
					this._bottomL = new ZalmelixGenericQuadtree(this._set);
					this._bottomL._x = this._x;
					this._bottomL._y = this._y + this._height / 2.0;
					this._bottomL._width = this._width / 2.0;
					this._bottomL._height = this._y + this._height - this._bottomL._y;
				}
				this._bottomL.NodeAdd(obj, rect);
				return;
			}
			// QInside: the box crosses a midline or the node is tiny, so the object stays here.
			this.EnsureCapacity(this._count + 1);
			this._elements[this._count++] = obj;
			this._contentBBoxValid = false;
		}
		private bool NodeRemove(object obj, InternalRect rect)
		{
			// The subtree count is lowered only when the object was found. A child whose count
			// reaches zero is dropped, and the node becomes undivided once all four are gone.
			bool result;
			if (this._divided)
			{
				int num = this.FindPos(rect);
				switch (num)
				{
				case 5:
					if (this._topR != null)
					{
						result = this._topR.NodeRemove(obj, rect);
						if (this._topR._nbelements == 0)
						{
							this._topR = null;
						}
					}
					else
					{
						result = false;
					}
					break;
				case 6:
					if (this._topL != null)
					{
						result = this._topL.NodeRemove(obj, rect);
						if (this._topL._nbelements == 0)
						{
							this._topL = null;
						}
					}
					else
					{
						result = false;
					}
					break;
				case 9:
					if (this._bottomR != null)
					{
						result = this._bottomR.NodeRemove(obj, rect);
						if (this._bottomR._nbelements == 0)
						{
							this._bottomR = null;
						}
					}
					else
					{
						result = false;
					}
					break;
				case 10:
					if (this._bottomL != null)
					{
						result = this._bottomL.NodeRemove(obj, rect);
						if (this._bottomL._nbelements == 0)
						{
							this._bottomL = null;
						}
					}
					else
					{
						result = false;
					}
					break;
				// A box crossing a midline was stored in this node's own array, so it is looked
				// for there.
				case 65535:
					result = ((this._elements != null) && this.RemoveElement(obj));
					break;
				default:
					result = false;
					break;
				}
				if (this._topL == null && this._topR == null && this._bottomL == null && this._bottomR == null)
				{
					this._divided = false;
				}
			}
			else
			{
				// An undivided node keeps all its objects itself.
				result = (this._elements != null && this.RemoveElement(obj));
			}
			if (result)
			{
				this._nbelements--;
			}
			return result;
		}
		/// <summary>
		/// Returns the quadrant code the box fits in, or QInside. A box starting exactly on a
		/// midline counts as right or bottom, and one ending exactly on it counts as left or top.
		/// Example: x 0 and width 100 give midline 50. A box at x 40 with width 10 ends on 50 and
		/// is left, while width 20 crosses the midline and gives QInside before y is looked at.
		/// </summary>
		private int FindPos(InternalRect rect)
		{
			// Tiny nodes never split, so everything in them is QInside.
			if ((double)this._width <= 1E-05 || (double)this._height <= 1E-05)
			{
				return 65535;
			}
			double x = (double)rect.X;
			double num = this._x + this._width / 2.0;
			int num2 = 1;
			if (x < num)
			{
				if (x + (double)rect.Width <= num)
				{
					num2 = 2;
				}
				else
				{
					return 65535;
				}
			}
			double y = (double)rect.Y;
			double num3 = this._y + this._height / 2.0;
			if (y < num3)
			{
				if (y + (double)rect.Height <= num3)
				{
					return num2 | 4;
				}
				return 65535;
			}
			return num2 | 8;
		}
		/// <summary>
		/// A point maps to a quadrant unless the node is tiny. Points on a midline go right or
		/// bottom, matching the box version.
		/// </summary>
		private int FindPos(InternalPoint p)
		{
			if ((double)this._width <= 1E-05 || (double)this._height <= 1E-05)
			{
				return 65535;
			}
			if ((double)p.X >= this._x + this._width / 2.0)
			{
				if ((double)p.Y >= this._y + this._height / 2.0)
				{
					return 9;
				}
				return 5;
			}
			else
			{
				if ((double)p.Y >= this._y + this._height / 2.0)
				{
					return 10;
				}
				return 6;
			}
		}
		/// <summary>
		/// Enlarges a divided root until it covers the point, by repeatedly pushing the current
		/// node down as one child of a node of doubled size. Add calls this only on divided roots,
		/// so each old node stays aligned with one quarter of its new parent.
		/// </summary>
		private void GrowToPoint(float px, float py)
		{
			if (this.Inside(px, py))
			{
				return;
			}
			// The point's position sets the growth direction: left if px is at or left of the
			// node's x, else right; top if py is at or above y, else bottom. Example: a node at
			// 0,0 of size 100 and the point (250, 50) give right|bottom = 9. The node doubles to
			// 200, then to 400, and the old root ends up two levels down at the top-left.
			int responsePos = ((double)this._x >= (double)px) ? 2 : 1;
			responsePos |= (((double)this._y >= (double)py) ? 4 : 8);
			ZalmelixGenericQuadtree iGenericQuadtree;
			// Own objects are detached here and handed only to the first, deepest copy. Later
			// copies get none, since each wider node holds just one child.
			object[] elements = this._elements;
			int count = this._count;
			this._elements = null;
			this._contentBBoxValid = false;
			this._count = 0;
			bool flag = true;
			int num = responsePos;
			switch (num)
			{
			case 5:
				while (!this.Inside(px, py))
				{
					iGenericQuadtree = new ZalmelixGenericQuadtree(this);
					if (flag)
					{
						flag = false;
						iGenericQuadtree._elements = elements;
						iGenericQuadtree._count = count;
					}
					else
					{
						iGenericQuadtree._elements = null;
						iGenericQuadtree._count = 0;
					}
					iGenericQuadtree._x = this._x;
					iGenericQuadtree._y = this._y;
					iGenericQuadtree._width = this._width;
					iGenericQuadtree._height = this._height;
					// Growing up and right: the old area becomes the bottom-left quarter, so only
					// y moves back by one height.
					this._y -= this._height;
					this._width *= 2.0;
					this._height *= 2.0;
					this._bottomL = iGenericQuadtree;
					this._topL = null;
					this._topR = null;
					this._bottomR = null;
				}
				break;
			case 6:
				while (!this.Inside(px, py))
				{
					iGenericQuadtree = new ZalmelixGenericQuadtree(this);
					if (flag)
					{
						flag = false;
						iGenericQuadtree._elements = elements;
						iGenericQuadtree._count = count;
					}
					else
					{
						iGenericQuadtree._elements = null;
						iGenericQuadtree._count = 0;
					}
					iGenericQuadtree._x = this._x;
					iGenericQuadtree._y = this._y;
					iGenericQuadtree._width = this._width;
					iGenericQuadtree._height = this._height;
					// Growing up and left: the old area becomes the bottom-right quarter, so both
					// x and y move back.
					this._x += -this._width;
					this._y += -this._height;
					this._width *= 2.0;
					this._height *= 2.0;
					this._bottomR = iGenericQuadtree;
					this._topL = null;
					this._topR = null;
					this._bottomL = null;
				}
				break;
			case 9:
				while (!this.Inside(px, py))
				{
					iGenericQuadtree = new ZalmelixGenericQuadtree(this);
					if (flag)
					{
						flag = false;
						iGenericQuadtree._elements = elements;
						iGenericQuadtree._count = count;
					}
					else
					{
						iGenericQuadtree._elements = null;
						iGenericQuadtree._count = 0;
					}
					iGenericQuadtree._x = this._x;
					iGenericQuadtree._y = this._y;
					iGenericQuadtree._width = this._width;
					iGenericQuadtree._height = this._height;
					// Growing down and right: the origin stays, and the old area is the top-left
					// quarter.
					this._width *= 2.0;
					this._height *= 2.0;
					this._topL = iGenericQuadtree;
					this._topR = null;
					this._bottomL = null;
					this._bottomR = null;
				}
				break;
			case 10:
				while (!this.Inside(px, py))
				{
					iGenericQuadtree = new ZalmelixGenericQuadtree(this);
					if (flag)
					{
						flag = false;
						iGenericQuadtree._elements = elements;
						iGenericQuadtree._count = count;
					}
					else
					{
						iGenericQuadtree._elements = null;
						iGenericQuadtree._count = 0;
					}
					iGenericQuadtree._x = this._x;
					iGenericQuadtree._y = this._y;
					iGenericQuadtree._width = this._width;
					iGenericQuadtree._height = this._height;
					// Growing down and left: the old area is the top-right quarter, so only x
					// moves back.
					this._x -= this._width;
					this._width *= 2.0;
					this._height *= 2.0;
					this._topR = iGenericQuadtree;
					this._topL = null;
					this._bottomL = null;
					this._bottomR = null;
				}
				break;
			}
			// The grown root holds no objects of its own and is divided, as its only child is the
			// previous root.
			this._divided = true;
			this._elements = null;
			this._contentBBoxValid = false;
			this._count = 0;
		}
		/// <summary>
		/// Both corners are needed, because growth toward the first may leave the opposite corner
		/// still outside.
		/// </summary>
		private void GrowToRect(InternalRect rect)
		{
			this.GrowToPoint(rect.X, rect.Y);
			this.GrowToPoint(rect.X + rect.Width, rect.Y + rect.Height);
		}
		/// <summary>
		/// Files each object of a detached array into this divided node. Quadrant boxes go to
		/// children through NodeAdd, which raises the children's counts; this node's count is not
		/// raised again, since its own NodeAdd already counted them.
		/// </summary>
		private void NodeAddList(object[] l, int count)
		{
			for (int i = 0; i < count; i++)
			{
				object obj = l[i];
				InternalRect bbox = this._set.BoundingBox(obj);
				int num = this.FindPos(bbox);
				switch (num)
				{
				case 5:
					if (this._topR == null)
					{
						this._topR = new ZalmelixGenericQuadtree(this._set);
						this._topR._x = this._x + this._width / 2.0;
						this._topR._y = this._y;
						this._topR._width = this._x + this._width - this._topR._x;
						this._topR._height = this._height / 2.0;
					}
					this._topR.NodeAdd(obj, bbox);
					break;
				case 6:
					if (this._topL == null)
					{
						this._topL = new ZalmelixGenericQuadtree(this._set);
						this._topL._x = this._x;
						this._topL._y = this._y;
						this._topL._width = this._width / 2.0;
						this._topL._height = this._height / 2.0;
					}
					this._topL.NodeAdd(obj, bbox);
					break;
				case 9:
					if (this._bottomR == null)
					{
						this._bottomR = new ZalmelixGenericQuadtree(this._set);
						this._bottomR._x = this._x + this._width / 2.0;
						this._bottomR._y = this._y + this._height / 2.0;
						this._bottomR._width = this._x + this._width - this._bottomR._x;
						this._bottomR._height = this._y + this._height - this._bottomR._y;
					}
					this._bottomR.NodeAdd(obj, bbox);
					break;
				case 10:
					if (this._bottomL == null)
					{
						this._bottomL = new ZalmelixGenericQuadtree(this._set);
						this._bottomL._x = this._x;
						this._bottomL._y = this._y + this._height / 2.0;
						this._bottomL._width = this._width / 2.0;
						this._bottomL._height = this._y + this._height - this._bottomL._y;
					}
					this._bottomL.NodeAdd(obj, bbox);
					break;
				default:
					this.EnsureCapacity(this._count + 1);
					this._elements[this._count++] = obj;
					this._contentBBoxValid = false;
					break;
				}
			}
		}
		/// <summary>
		/// Finds the node holding obj by following the same FindPos path as NodeAdd, or returns
		/// null. A node whose bounds do not touch the box is ruled out first, and membership is
		/// checked by reference.
		/// </summary>
		internal ZalmelixGenericQuadtree NodeInsideP(object obj, InternalRect rect)
		{
			if (!this.Intersects(rect))
			{
				return null;
			}
			if (!this._divided)
			{
				if (this.Contains(obj))
				{
					return this;
				}
				return null;
			}
			else
			{
				int num = this.FindPos(rect);
				switch (num)
				{
				case 5:
					if (this._topR != null)
					{
						return this._topR.NodeInsideP(obj, rect);
					}
					return null;
				case 6:
					if (this._topL != null)
					{
						return this._topL.NodeInsideP(obj, rect);
					}
					return null;
				case 9:
					if (this._bottomR != null)
					{
						return this._bottomR.NodeInsideP(obj, rect);
					}
					return null;
				case 10:
					if (this._bottomL != null)
					{
						return this._bottomL.NodeInsideP(obj, rect);
					}
					return null;
				case 65535:
					if (this.Contains(obj))
					{
						return this;
					}
					return null;
				default:
					return null;
				}
			}
		}
		/// <summary>
		/// The first array gets at least the max-in-node size, so a leaf fills up without
		/// regrowing. Later growth doubles the length, so a length of 4 needing 5 becomes 8.
		/// </summary>
		private void EnsureCapacity(int minCapacity)
		{
			if (this._elements == null)
			{
				this._elements = new object[System.Math.Max(this._set.GetMaxInNode(), minCapacity)];
				return;
			}
			int num = this._elements.Length;
			if (minCapacity > num)
			{
				object[] elements = this._elements;
				int num2 = num * 2;
				if (num2 < minCapacity)
				{
					num2 = minCapacity;
				}
				this._elements = new object[num2];
				System.Array.Copy(elements, 0, this._elements, 0, this._count);
			}
		}
		/// <summary>
		/// Removes the first reference-equal entry and shifts the tail left. This keeps insertion
		/// order for the back-to-front scan in LastContains.
		/// </summary>
		private bool RemoveElement(object obj)
		{
			if (this._elements == null)
			{
				return false;
			}
			for (int i = 0; i < this._count; i++)
			{
				if (obj == this._elements[i])
				{
					int num = this._count - i - 1;
					if (num > 0)
					{
						System.Array.Copy(this._elements, i + 1, this._elements, i, num);
					}
					this._elements[--this._count] = null;
					this._contentBBoxValid = false;
					return true;
				}
			}
			return false;
		}
		private bool Contains(object obj)
		{
			if (this._elements == null)
			{
				return false;
			}
			for (int i = 0; i < this._count; i++)
			{
				if (obj == this._elements[i])
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Inclusive: a box touching the node's edges counts as inside.
		/// </summary>
		private bool Contains(InternalRect rect)
		{
			return (double)rect.X >= this._x && (double)(rect.X + rect.Width) <= this._x + this._width && (double)rect.Y >= this._y && (double)(rect.Y + rect.Height) <= this._y + this._height;
		}
		/// <summary>
		/// The reverse test: whether this node lies wholly within rect.
		/// </summary>
		private bool IsContained(InternalRect rect)
		{
			return this._x >= (double)rect.X && this._x + this._width <= (double)(rect.X + rect.Width) && this._y >= (double)rect.Y && this._y + this._height <= (double)(rect.Y + rect.Height);
		}
		private bool Inside(float x, float y)
		{
			return (double)x >= this._x && (double)x <= this._x + this._width && (double)y >= this._y && (double)y <= this._y + this._height;
		}
		/// <summary>
		/// Touching edges count as intersecting.
		/// </summary>
		private bool Intersects(InternalRect rect)
		{
			return this._x <= (double)(rect.X + rect.Width) && this._x + this._width >= (double)rect.X && this._y <= (double)(rect.Y + rect.Height) && this._y + this._height >= (double)rect.Y;
		}
		/// <summary>
		/// Widens the bounds to take in the box, even one with zero width or height.
		/// </summary>
		private void Add(InternalRect rect)
		{
			// Example: bounds -10000 to 10000 and a box at x 15000 with width 100 give x -10000
			// and width 25100.
			double num = System.Math.Min(this._x, (double)rect.X);
			double num2 = System.Math.Max(this._x + this._width, (double)(rect.X + rect.Width));
			double num3 = System.Math.Min(this._y, (double)rect.Y);
			double num4 = System.Math.Max(this._y + this._height, (double)(rect.Y + rect.Height));
			this._x = num;
			this._y = num3;
			this._width = num2 - num;
			this._height = num4 - num3;
		}
	}
}

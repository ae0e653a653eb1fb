using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.GraphLayout;
using Xunit;

namespace Diagrammer.Tests
{
	public class LayoutTests
	{
		private static Rect AddNode(Group group, float width, float height)
		{
			Rect node = new Rect();
			// All nodes start on one spot: the layout has to spread them.
			node.Rectangle = new Rectangle2D(0, 0, width, height);
			group.Objects.Add(node);
			return node;
		}

		/// <summary>
		/// The link runs from one node to the other, and the layouts take that direction as parent
		/// to child.
		/// </summary>
		private static Link AddLink(Group group, GraphicObject from, GraphicObject to)
		{
			Link link = new Link();
			group.Objects.Add(link);
			link.Start = from;
			link.End = to;
			return link;
		}

		private static void AssertNoOverlap(IList<Rect> nodes)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				for (int j = i + 1; j < nodes.Count; j++)
				{
					Rectangle2D a = nodes[i].Bounds;
					Rectangle2D b = nodes[j].Bounds;
					// The comparisons are strict, so rectangles that only touch don't overlap. For
					// example, a spanning x 0..60 and b spanning 60..120 fail b.X < a.Right (60 <
					// 60).
					bool overlap = a.X < b.Right && b.X < a.Right && a.Y < b.Bottom && b.Y < a.Bottom;
					Assert.False(overlap, "nodes " + i + " and " + j + " overlap");
				}
			}
		}

		private static float CenterY(GraphicObject obj)
		{
			// This is the vertical centre: y 40 with height 30 gives 55.
			return obj.Bounds.Y + obj.Bounds.Height / 2;
		}

		[Fact]
		public void TreeLayoutPutsEachChildBelowItsParentWithoutOverlap()
		{
			Group group = new Group();
			Rect root = AddNode(group, 60, 30);
			Rect a = AddNode(group, 60, 30);
			Rect b = AddNode(group, 60, 30);
			Rect c = AddNode(group, 60, 30);
			AddLink(group, root, a);
			AddLink(group, root, b);
			AddLink(group, a, c);
			TreeLayout layout = new TreeLayout();
			layout.FlowDirection = LayoutFlowDirection.TopToBottom;
			group.GraphLayout = layout;
			group.PerformGraphLayout();

			// A child may sit anywhere below its parent, but never above the parent's bottom edge.
			Assert.True(a.Bounds.Top >= root.Bounds.Bottom);
			Assert.True(b.Bounds.Top >= root.Bounds.Bottom);
			Assert.True(c.Bounds.Top >= a.Bounds.Bottom);
			AssertNoOverlap(new Rect[] { root, a, b, c });
			// The roots are copied into an array so Assert.Contains can search them.
			Assert.Contains(root, new ArrayList(layout.GetCalcRoots()).ToArray());
		}

		[Fact]
		public void TreeLayoutInLevelModeGivesTheNodesOfALevelOneBandAlongTheFlow()
		{
			Group group = new Group();
			Rect root = AddNode(group, 60, 30);
			Rect tall = AddNode(group, 60, 90);
			Rect small = AddNode(group, 60, 20);
			Rect leaf = AddNode(group, 60, 20);
			AddLink(group, root, tall);
			AddLink(group, root, small);
			AddLink(group, small, leaf);
			TreeLayout layout = new TreeLayout();
			layout.FlowDirection = LayoutFlowDirection.Right;
			// EqualHeight with North alignment gives a level one band. Tall (90) and small (20)
			// are on one level, so they start at the same x.
			layout.LayoutMode = TreeLayoutMode.EqualHeight;
			layout.LevelAlignment = TreeLayoutLevelAlignment.North;
			group.GraphLayout = layout;
			group.PerformGraphLayout();

			// The flow goes right: the second level starts at one x, the third after it.
			Assert.Equal(tall.Bounds.Left, small.Bounds.Left, 3);
			Assert.True(tall.Bounds.Left >= root.Bounds.Right);
			Assert.True(leaf.Bounds.Left >= small.Bounds.Right);
			AssertNoOverlap(new Rect[] { root, tall, small, leaf });
		}

		[Fact]
		public void HierarchicalLayoutPutsTheEndsOfEachLinkOnDifferentLevels()
		{
			Group group = new Group();
			Rect[] nodes = new Rect[5];
			for (int i = 0; i < nodes.Length; i++)
				nodes[i] = AddNode(group, 60, 30);
			// A diamond, a tail and a link back to the top (a cycle the layout must break).
			int[][] edges = { new[] { 0, 1 }, new[] { 0, 2 }, new[] { 1, 3 }, new[] { 2, 3 }, new[] { 3, 4 }, new[] { 4, 0 } };
			foreach (int[] e in edges)
				AddLink(group, nodes[e[0]], nodes[e[1]]);
			HierarchicalLayout layout = new HierarchicalLayout();
			layout.FlowDirection = LayoutFlowDirection.Bottom;
			group.GraphLayout = layout;
			group.PerformGraphLayout();

			foreach (int[] e in edges)
			{
				object from = nodes[e[0]];
				object to = nodes[e[1]];
				Assert.NotEqual(layout.GetCalcNodeLevelIndex(from), layout.GetCalcNodeLevelIndex(to));
				Assert.NotEqual(CenterY(nodes[e[0]]), CenterY(nodes[e[1]]));
			}
			// The links that go with the flow point down.
			Assert.True(CenterY(nodes[1]) > CenterY(nodes[0]));
			Assert.True(CenterY(nodes[4]) > CenterY(nodes[3]));
			AssertNoOverlap(nodes);
		}

		[Fact]
		public void HierarchicalLayoutHonoursASameLevelConstraint()
		{
			Group group = new Group();
			Rect top = AddNode(group, 60, 30);
			Rect middle = AddNode(group, 60, 30);
			Rect bottom = AddNode(group, 60, 30);
			Rect lonely = AddNode(group, 60, 30);
			AddLink(group, top, middle);
			AddLink(group, middle, bottom);
			HierarchicalLayout layout = new HierarchicalLayout();
			// Bottom is on level 2 (top 0, middle 1). Lonely has no links, so only the constraint
			// can put it on level 2.
			layout.AddConstraint(new HierarchicalSameLevelConstraint(bottom, lonely));
			group.GraphLayout = layout;
			group.PerformGraphLayout();

			Assert.Equal(2, layout.GetCalcNodeLevelIndex(bottom));
			Assert.Equal(2, layout.GetCalcNodeLevelIndex(lonely));
		}
	}
}

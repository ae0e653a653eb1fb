/*
 * Checks whether a set of marked leaf HRPNodes can be coloured consistently, passing colours from
 * each leaf up through its parents. Run marks every given node, then colours them one by one and
 * stops at the first failure, in which case all of them are unmarked. Color has a node compute its
 * final colour from the marked-leaf count. PropagateColor hands that colour to the parent once the
 * parent has heard from all its children, and it stops when a node's subtree holds every marked
 * leaf. Children that are linked as neighbours are combined by GetNeighborChainColor, which walks
 * the whole chain and yields one colour code, or NOCOLOR when the chain is inconsistent.
 */
using System;
using System.Collections;

namespace ILOG.Diagrammer.GraphLayout.Internal.HLayout.RelPositioning {
  internal sealed class HRPColoring {
    
    // -------------------------------------
    // Coloring
    
    private const int BLACK               =   1;
    private const int WHITE               =   0;
    private const int GRAY                =   2;
    private const int BLACKWHITE          =   3;
    private const int WHITEBLACK          =   4;
    private const int NOCOLOR             =   5;
    
    // used if linear node has gray child
    // that's needed because the resulting color (either black-white (3), white-black(4) or black (1)
    // depends on the position of the black node
    private const int GRAY_EXPECT_WHITE   = 100;
    private const int GRAY_EXPECT_BLACK   = 101;

    internal HRPGraph _graph;
    /// <summary>
    /// Number of nodes passed to Run. A node whose marked-leaf count equals this value covers all
    /// of them.
    /// </summary>
    internal int _numMarkedLeaves;
    
    internal HRPColoring(HRPGraph graph) {
      Init(graph);
    }
    
    public void Init(HRPGraph graph) {
      _graph = graph;
      _numMarkedLeaves = 0;
    }

    public bool Run(ArrayList nodes) {
      bool success = true;
      // With zero or one node there is nothing to reconcile: this returns success and marks
      // nothing.
      if (nodes.Count <= 1)
        return success;

      // Must be set before colouring, because CalcFinalColor and the completeness checks compare
      // against it.
      _numMarkedLeaves = nodes.Count;
      IJavaStyleEnumerator enumerator = TranslateUtil.Collection2JavaStyleEnum(nodes);
      while (enumerator.HasMoreElements()) {
        HRPNode node = (HRPNode)enumerator.NextElement();
        node.MarkForColoring();
      }
      enumerator = TranslateUtil.Collection2JavaStyleEnum(nodes);
      // Colouring stops at the first node that fails, so later nodes are never coloured.
      while (success && enumerator.HasMoreElements()) {
        HRPNode node = (HRPNode)enumerator.NextElement();
        success = Color(node);
      }
      if (!success) {
        // On failure every node in the list is unmarked, whether or not colouring reached it.
        enumerator = TranslateUtil.Collection2JavaStyleEnum(nodes);
        while (enumerator.HasMoreElements()) {
          HRPNode node = (HRPNode)enumerator.NextElement();
          node.UnmarkForColoring();
        }
      }
      return success;
    }

    // receives leaf node without color

    private bool Color(HRPNode node) {
      // A leaf that cannot find a valid final colour fails the whole run without touching its
      // parent.
      if (!node.CalcFinalColor(_numMarkedLeaves))
        return false;
      return PropagateColor(node);
    }

    // current node is completely colored i.e. has final (not intermediate) color
    // recursive method

    private bool PropagateColor(HRPNode node) {
      // Once a node covers every marked leaf, propagation stops there with success.
      if (IsGroupComplete(node)) {
        return true;
      }
      HRPNode parent = node.GetParent();
      if (parent == null) {
        return true;
      }
      parent.UpdateColorInfoFromChild(node);
      // The parent still waits for other children, so this returns success and leaves the parent
      // for a later child's propagation to finish.
      if (!parent.IsCompletelyColored()) {
        return true;
      }
      // For neighboured children the parent takes the colour of the whole chain and propagates at
      // once. Otherwise the parent computes its own final colour through Color.
      if (node.IsNeighbored()) {
        int finalColor = GetNeighborChainColor(node);
        if (finalColor == NOCOLOR) {
          return false;
        }
        parent.SetColor(finalColor);
        return PropagateColor(parent);
      }
      return Color(parent);
    }

    // receives node whose neighbor color sequence of the whole neighbor group
    // is needed

    private int GetNeighborChainColor(HRPNode node) {
      // The walk starts at one end of the chain. GetNeighborIndex(next) gives the index of the
      // node just visited, so 1 minus it leads to the following neighbour. result holds the
      // combined colour seen so far, and markedLeaves sums the marked leaves of the chain nodes
      // visited.
      node = node.GetLeftmostOrExtremeNeighbor();
      HRPNode next = null;
      int currentNeighborIndex = 0;
      int nextNeighborIndex = node.GetNeighborIndex(null);
      bool isOrdered = node.HasOrderedNeighbors();
      int result = NOCOLOR;
      int markedLeaves = 0;
      while (node != null) {
        int currentColor = node.GetColor();
        markedLeaves += node.GetNumberOfMarkedLeaves();
        nextNeighborIndex = node.GetNeighborIndex(next);
        // Ordered chain BLACK, BLACK, WHITE: result goes from NOCOLOR to BLACK, stays BLACK, then
        // becomes BLACKWHITE. In an unordered chain the last step gives GRAY_EXPECT_WHITE instead,
        // which ends as GRAY.
        switch (result) {
          case NOCOLOR:
            result = currentColor;
            break;

          case BLACK:
            switch (currentColor) {
              case BLACK:
                break;

              case GRAY:
                // A grey node after a black run has its black side facing the node just visited.
                node.SetIndexOfBlackSideNeighbor(nextNeighborIndex);
                result = (isOrdered ? BLACKWHITE : GRAY_EXPECT_WHITE);
                break;

              case WHITE:
                result = (isOrdered ? BLACKWHITE : GRAY_EXPECT_WHITE);
                break;

              case BLACKWHITE:
                result = BLACKWHITE;
                break;

              default:
                return NOCOLOR;
            }
            break;

          case WHITE:
            switch (currentColor) {
              case WHITE:
                break;

              case GRAY:
                // After a white run the grey node's black side faces away from the node just
                // visited.
                node.SetIndexOfBlackSideNeighbor(1 - nextNeighborIndex);
                result = (isOrdered ? WHITEBLACK : GRAY_EXPECT_BLACK);
                break;

              case BLACK:
                result = (isOrdered ? WHITEBLACK : GRAY_EXPECT_BLACK);
                break;

              case WHITEBLACK:
                result = WHITEBLACK;
                break;

              default:
                return NOCOLOR;
            }
            break;

          case GRAY:
            switch (currentColor) {
              case BLACK:
                // next is the earlier grey node. currentNeighborIndex is its index toward the
                // current node, so its black side is made to face this black node.
                next.SetIndexOfBlackSideNeighbor(currentNeighborIndex);
                result = (isOrdered ? WHITEBLACK : GRAY_EXPECT_BLACK);
                break;

              case WHITE:
                next.SetIndexOfBlackSideNeighbor(1 - currentNeighborIndex);
                result = (isOrdered ? BLACKWHITE : GRAY_EXPECT_WHITE);
                break;

              case GRAY:
              case BLACKWHITE:
                  // Two grey pieces in one chain are accepted only when the chain covers all
                  // marked leaves. The two grey nodes are then set to face each other.
                  if (markedLeaves == _numMarkedLeaves) {
                    next.SetIndexOfBlackSideNeighbor(currentNeighborIndex);
                    node.SetIndexOfBlackSideNeighbor(nextNeighborIndex);
                    return GRAY;
                  }
                  return NOCOLOR;
            
              default:
                return NOCOLOR;
            }
            break;

          case WHITEBLACK:
          case GRAY_EXPECT_BLACK:
            switch (currentColor) {
              case BLACK:
                result = (isOrdered ? WHITEBLACK : GRAY_EXPECT_BLACK);
                break;
                
              case WHITE:
              case GRAY:
              case BLACKWHITE:
                // A break after a white-to-black transition is tolerated only when the chain holds
                // every marked leaf.
                if (markedLeaves == _numMarkedLeaves) {
                  node.SetIndexOfBlackSideNeighbor(nextNeighborIndex);
                  return GRAY;
                }
                return NOCOLOR;
            
              default:
                return NOCOLOR;
            }
            break;

          case BLACKWHITE:
          case GRAY_EXPECT_WHITE:
            switch (currentColor) {
              case WHITE:
                result = (isOrdered ? BLACKWHITE : GRAY_EXPECT_WHITE);
                break;

              default:
                return NOCOLOR;
            }
            break;

          default:
            return NOCOLOR;
        }
        next = node;
        currentNeighborIndex = 1 - nextNeighborIndex;
        node = node.GetNeighbor(currentNeighborIndex);
      }
      // In unordered chains the expected direction is left open, so the result is reported as
      // GRAY.
      if (result == GRAY_EXPECT_WHITE || result == GRAY_EXPECT_BLACK) {
        return GRAY;
      }
      return result;
    }

    private bool IsGroupComplete(HRPNode node) {
      return (node.GetNumberOfMarkedLeaves() == _numMarkedLeaves);
    }
  }
}

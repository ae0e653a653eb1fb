using System.Collections;

namespace ILOG.Diagrammer.SVG.Css {

  /// <summary>
  /// A representation of a CSS style rule.
  /// </summary>
  /// <remarks>
  /// Note that only selectors and declarations lists are managed by this
  /// class. No weight and order are managed at this level.
  /// </remarks>
  internal sealed class Rule
  {
        private ArrayList _selectors = new ArrayList();
    private ArrayList _declarations = new ArrayList();
    private int[] _weight = new int[3];

    /// <summary>
    /// Add the specified selector to this rule.
    /// </summary>
    public void AddSelector(Selector elem) {
      _selectors.Add(elem);
    }

    /// <summary>
    /// Add the specified declaration to this rule.
    /// </summary>
    public void AddDeclaration(Declaration declaration) {
      _declarations.Add(declaration);
    }

    /**
     * Return the declarations for this rule.
     */
    public ArrayList GetDeclarations() {
      return _declarations;
    }

    /// <summary>
    /// Return the selectors associated with the rule.
    /// </summary>
    public ArrayList GetSelectors() {
      return _selectors;
    }

    /// <summary>
    /// Reorganize the structure of the rules. This method must be called
    /// once after the rules are completed created.
    /// </summary>
    public void Cleanup() {
      // Weights are zeroed before counting so that calling Cleanup again gives the same result.
      System.Array.Clear(_weight, 0, _weight.Length);
      for (int i = 0; i < _selectors.Count; i++) {
        Selector elem = (Selector)_selectors[i];
        elem.Cleanup();
        // The three slots are IDs, then pseudo-classes, attributes and classes together, then
        // element names other than the "*" universal selector.
        if (elem._isID) _weight[0]++;
        if (!elem._root.Equals("*")) _weight[2]++;
        _weight[1] += elem._pseudo.Length;
        _weight[1] += elem._attributes.Length;
        _weight[1] += elem._classes.Count;
      }
    }

    /// <summary>
    /// Return an int representing the combined weight of the specificity
    /// of all of the selectors of this rule.
    /// </summary>
    public int GetSpecificity() {
      // The slots are combined as digits in base 10. For example, 1 ID, 2 classes and 3 elements
      // give 123. A slot count of 10 or more carries into the next slot.
      return _weight[0] * 100 + _weight[1] * 10 + _weight[2];
    }

  }
}

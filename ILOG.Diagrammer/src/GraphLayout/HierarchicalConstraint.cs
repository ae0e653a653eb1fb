namespace ILOG.Diagrammer.GraphLayout
{
  using System.ComponentModel;
  using System.ComponentModel.Design.Serialization;
  using ILOG.Diagrammer.Util;

  /// <summary>
  /// Internal base class for all hierarchical constraints.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Convenience methods are here to exist for all sub-classes calling the (package) methods Validate*, ValidateFor*, SetValidForLayout and IsValidForLayout based on the data provided.
  /// </para>
  /// </remarks>
  public abstract class HierarchicalConstraint : IGraphLayoutConstraint {

    private float    _priority;
    private bool     _validForLayout;

    private HierarchicalConstraint            _next;

    private Collection<GraphicObject> _firstSubject;
    private Collection<GraphicObject> _secondSubject;

    /// <summary>
    /// Encodes "no specified index".
    /// </summary>
    public const int Unspecificed          = -1 ;

    /// <summary>
    /// Creates a new HierarchicalConstraint object, with all the specified values.
    /// </summary>
    /// <param name="priority">Priority of the new constraint, from 0 (default, required) to 1.0 (optional).</param>
    public HierarchicalConstraint (float priority){
      _next           = null;
      _priority       = priority;
      // Constraints start valid; the ValidateXxxForLayout helpers can only clear this flag, never
      // set it back.
      _validForLayout = true;
    }

    /// <summary>
    /// Creates a copy of the specified constraint.
    /// </summary>
    /// <param name="source">The source of the copy.</param>
    public HierarchicalConstraint (HierarchicalConstraint source){
      _next           = null;
      // The copy leaves _validForLayout at false, its default, and does not copy the subject
      // collections.
      _priority       = source.Priority;
    }

    /// <summary>
    /// Makes a copy of this constraint.
    /// </summary>
    /// <returns>The copy of this object.</returns>
    public abstract HierarchicalConstraint Copy();

    [Localizable(false), Browsable(true), DefaultValue(1.0f), GraphLayoutDescription("HierarchicalConstraint_Priority_Description")]
    public float Priority {
      get{
        return _priority;
      }
      set{
        _priority = value;
      }
    }

    internal bool IsValidForLayout() {
      return _validForLayout;
    }

    internal void SetValidForLayout(bool flag) {
      _validForLayout=flag;
    }

    internal HierarchicalConstraint GetNext() {
      return _next;
    }

    internal void SetNext(HierarchicalConstraint next) {
      _next=next;
    }

    /// <summary>
    /// Returns the "first" subject, by default null.
    /// </summary>
    /// <remarks>Unusefull to client.</remarks>
    internal virtual object GetFirstSubject() { return null; }

    /// <summary>
    /// Sets the "first" subject, by default does nothing.
    /// </summary>
    /// <param name="subject">The new subject.</param>
    /// <remarks>Unusefull to client.</remarks>
    internal virtual void SetFirstSubject(object subject) { ; }

    /// <summary>
    /// Returns the "second" subject, by default null.
    /// </summary>
    /// <remarks>Unusefull to client.</remarks>
    internal virtual object GetSecondSubject() { return null; }

    /// <summary>
    /// Sets the "second" subject, by default does nothing.
    /// </summary>
    /// <param name="subject">The new subject.</param>
    /// <remarks>Unusefull to client.</remarks>
    internal virtual void SetSecondSubject(object subject) { ; }

    /// <summary>
    /// Returns whether the specified subject exists and is a node in the specified model.
    /// </summary>
    /// <param name="model">The model that will hold the subject.</param>
    /// <param name="subject">The subject for which to test the validity.</param>
    /// <returns>Whether this subject is valid for the given model.</returns>
    internal bool ValidateNode (IGraphModel model, object subject) {
      if (subject==null)
        return false;
      return model.IsNode(subject);
    }

    /// <summary>
    /// Returns whether the specified subject exists and is a group in the specified model.
    /// </summary>
    /// <param name="model">The model that will hold the subject.</param>
    /// <param name="subject">The subject for which to test the validity.</param>
    /// <returns>Whether this subject is valid for the given model.</returns>
    internal bool ValidateGroup (IGraphModel model, HierarchicalNodeGroup subject) {
      if (subject==null)
        return false;
      return subject.Validate(model);
    }

    /// <summary>
    /// Returns whether the specified subject exists and is either a node or a group in the specified model.
    /// </summary>
    /// <param name="model">The model that will hold the subject.</param>
    /// <param name="subject">The subject for which to test the validity.</param>
    /// <returns>Whether this subject is valid for the given model.</returns>
    internal bool ValidateNodeOrGroup (IGraphModel model, object subject) {
      if (subject==null) return false;
      if (subject is HierarchicalNodeGroup) {
        return ((HierarchicalNodeGroup)subject).Validate(model);
      }
      return model.IsNode(subject);
    }

    /// <summary>
    /// Checks that the subject is valid for layout.
    /// </summary>
    /// <param name="graph">The graph that will hold the subject.</param>
    /// <param name="subject">The subject for which to test the validity.</param>
    internal void ValidateNodeForLayout (Internal.HLayout.HGraph graph, object subject) {
      // These helpers only ever set the flag to false, so a single failing subject invalidates the
      // whole constraint until SetValidForLayout(true) is called.
      if (subject==null) {
        SetValidForLayout(false);
        return;
      }
      if (graph.GetNode(subject) == null) {
        SetValidForLayout(false);
        return;
      }
    }

    /// <summary>
    /// Checks that the subject is valid for layout.
    /// </summary>
    /// <param name="graph">The graph that will hold the subject.</param>
    /// <param name="subject">The subject for which to test the validity.</param>
    internal void ValidateGroupForLayout (Internal.HLayout.HGraph graph, HierarchicalNodeGroup subject) {
      if (subject==null) {
        SetValidForLayout(false);
        return;
      }
      if (!subject.IsValidForLayout()) {
        SetValidForLayout(false);
        return;
      }
    }

    /// <summary>
    /// Checks that the subject is valid for layout.
    /// </summary>
    /// <param name="graph">The graph that will hold the subject.</param>
    /// <param name="subject">The subject for which to test the validity.</param>
    internal void ValidateNodeOrGroupForLayout (Internal.HLayout.HGraph graph, object subject) {
      if (subject==null) {
        SetValidForLayout(false);
        return;
      }
      // Groups are checked by their own layout validity, while plain objects must map to a node of
      // the layout graph.
      if (subject is HierarchicalNodeGroup) {
        if (!((HierarchicalNodeGroup)subject).IsValidForLayout()) {
          SetValidForLayout(false);
          return;
        }
      } else
      if (graph.GetNode(subject) == null) {
        SetValidForLayout(false);
        return;
      }
    }

    /// <summary>
    /// Check whether the constraint is still valid given the graph.
    /// </summary>
    /// <remarks>
    /// This method needs to be defined by sub-classes.
    /// </remarks>
    /// <param name="graph">The graph that will use the constraint.</param>
    internal abstract void ValidateForLayout(Internal.HLayout.HGraph graph);

    /// <summary>
    /// Acts after being added to a constraint manager.
    /// </summary>
    /// <param name="manager">The constraint manager holding this constraint.</param>
    internal abstract void ActAfterAdd(Internal.HLayout.ConstraintManager manager);

    /// <summary>
    /// Check whether the constraint is still valid given the model.
    /// </summary>
    /// <remarks>
    /// This method needs to be defined by sub-classes.
    /// </remarks>
    /// <param name="model">The model of the current layout.</param>
    internal abstract bool Validate(IGraphModel model);

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(false)]
    public Collection<GraphicObject> FirstSubject {
      get {
        // Created lazily so the designer serializer can fill the collection through this getter.
        if (_firstSubject==null)
          _firstSubject = new Collection<GraphicObject>();
        return _firstSubject;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(false)]
    public Collection<GraphicObject> SecondSubject {
      get {
        if (_secondSubject==null)
          _secondSubject = new Collection<GraphicObject>();
        return _secondSubject;
      }
    }

    /// <summary>
    /// Adds this constraint into a constraint manager.
    /// </summary>
    /// <param name="layout">The diagram's layout.</param>
    void IGraphLayoutConstraint.Add(GraphLayout layout){
      // Empty or never-touched subject collections leave the current subject unchanged.
      if ((_firstSubject != null) && (_firstSubject.Count > 0)) {
        // Subclasses without group support receive only the first object and the rest are ignored.
        if (((IGraphLayoutConstraint)this).SupportsNodeGroups()) {
          HierarchicalNodeGroup group = new HierarchicalNodeGroup();
          foreach (GraphicObject o in _firstSubject)
            group.Add(o);
          // A new group is built on each Add, so the subject is replaced and not merged with an
          // earlier one.
          SetFirstSubject(group);
        } else
          SetFirstSubject(((GraphicObject)_firstSubject[0]));
      }
      if ((_secondSubject != null) && (_secondSubject.Count > 0)) {
        if (((IGraphLayoutConstraint)this).SupportsNodeGroups()) {
          HierarchicalNodeGroup group = new HierarchicalNodeGroup();
          foreach (GraphicObject o in _secondSubject)
            group.Add(o);
          SetSecondSubject(group);
        } else
          SetSecondSubject(((GraphicObject)_secondSubject[0]));
      }
    ((HierarchicalLayout)(layout)).AddConstraint(this);
    }

    /// <summary>
    /// Removes this constraint from a constraint manager.
    /// </summary>
    /// <param name="layout">The diagram's layout.</param>
    void IGraphLayoutConstraint.Remove(GraphLayout layout){
      ((HierarchicalLayout)(layout)).RemoveConstraint(this);
    }

    /// <summary>
    /// Determines whether this constraint supports node groups.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this constraint supports node groups; otherwise, <c>false</c>.
    /// </returns>
    bool IGraphLayoutConstraint.SupportsNodeGroups() {
      return true;
    }

    /// <summary>
    /// Gets the subject descriptions.
    /// </summary>
    /// <value>The subject descriptions.</value>
    string[] IGraphLayoutConstraint.SubjectDescriptions {
      get { return new string[0]; }
    }
  }
}

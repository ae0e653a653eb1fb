/*
 * Keeps per-model layout flags attached to an IGraphModel as a property under a fixed key, so all
 * callers of Get for the same model share one instance, which is created and attached the first
 * time it is requested.
 */
namespace ILOG.Diagrammer.GraphLayout.Internal {
  class GraphModelData {
    /// <summary>
    /// Registering itself on construction is what lets later Get calls find this instance instead
    /// of creating another.
    /// </summary>
    GraphModelData(IGraphModel model) {
      model.SetProperty(GraphModelDataKey, this);
    }

    public static GraphModelData Get(IGraphModel model) {
      object p = model.GetProperty(GraphModelDataKey);
      if (p == null)
        return new GraphModelData(model);
      return (GraphModelData) p;
    }

    public bool InternalGraphModelChecking {
      get { return _checkOriginatingLayout; }
      set { _checkOriginatingLayout = value; }
    }

    public static void SetInternalGraphModelChecking(IGraphModel model, bool flag) {
      Get(model).InternalGraphModelChecking = flag;
    }

    public bool DuringRecursiveLayout {
      get { return _duringRecursiveLayout; }
      set { _duringRecursiveLayout = value; }
    }

    const string GraphModelDataKey = "__GraphModelData";

    bool _duringRecursiveLayout;
    /// <summary>
    /// Internal model checking is on until switched off.
    /// </summary>
    bool _checkOriginatingLayout = true;
  }
}

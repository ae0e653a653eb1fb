using System;
using System.Drawing.Drawing2D;

namespace ILOG.Diagrammer.Graphic {
  using ILOG.Diagrammer.Design;

  /// <summary>
  /// Resize handles for user symbols that follow the symbol's aspect-ratio flag and its size
  /// limits.
  /// </summary>
  public class UserSymbolSelectionGraphic : ReshapeSelectionGraphic {
    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="ILOG.Diagrammer.Graphic.UserSymbolSelectionGraphic">UserSymbolSelectionGraphic</see>
    /// class.
    /// </summary>
    /// <param name="obj">The graphic object to control.</param>
    public UserSymbolSelectionGraphic(GraphicObject obj)
      : base(obj) {
    }

    UserSymbol UserSymbol {
      get {return this.EditedObject as UserSymbol;}
    }
    /// <summary>
    /// The aspect ratio is kept if either the base selection or the symbol itself asks for it.
    /// </summary>
    protected override bool KeepAspectRatio {
      /// <summary>
      /// Gets a value indicating whether the aspect ratio of the user symbol is
      /// maintained while resizing. This property is read-only.
      /// </summary>
      get {return base.KeepAspectRatio || this.UserSymbol.KeepAspectRatio;}
    }
    /// <summary>
    /// Middle handles would stretch one axis only, so they are hidden when the symbol keeps its
    /// aspect ratio.
    /// </summary>
    protected override bool ShowMiddleHandles {
      /// <summary>
      /// Gets a value indicating whether to show middle handles, when the aspect
      /// ratio of the user symbol is not fixed. This property is read-only.
      /// </summary>
      get {return !this.UserSymbol.KeepAspectRatio;}
    }
    protected override bool IsTypeSupported(Type type) {
      return typeof(UserSymbol).IsAssignableFrom(type);
    }

    protected override Size2D GetMinimumSize() {
      return this.UserSymbol.MinimumSize;
    }

    protected override Size2D GetMaximumSize() {
      return this.UserSymbol.MaximumSize;
    }
  }
}

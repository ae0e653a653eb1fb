/*
 * Event data carrying one read-only ValueChangedReason given at construction.
 */
using System;
using System.Windows.Forms;

namespace ILOG.Diagrammer.Windows.Forms {
  public class ValueChangedEventArgs : System.EventArgs {
    private ValueChangedReason _reason;

    public ValueChangedEventArgs (ValueChangedReason reason) {      
      _reason = reason;
    }

    public ValueChangedReason Reason {
      get {
        return _reason;
      }
    }
  }

}

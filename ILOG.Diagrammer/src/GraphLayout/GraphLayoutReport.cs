using System;
using System.ComponentModel; 

namespace ILOG.Diagrammer.GraphLayout {
  /// <summary>
  /// Makes a report about a run of the ILOG.Diagrammer.GraphLayout.  
  /// </summary>
  /// <remarks>
  /// <para>
  /// A report is made after a layout (automatic or manual)
  /// is done. There is an intrinsic list of possible return code.
  /// </para> 
  /// </remarks> 
  
  public class GraphLayoutReport  {
    
    GraphLayoutReportCode _code;
    long _startLayoutTime;
    long _endLayoutTime;
    int _percentageComplete = 0;

    internal protected GraphLayoutReport() : base() {}


    internal void SetStartLayoutTime(long time) {
      _startLayoutTime = time;
    }

    internal long GetStartLayoutTime() {
      return _startLayoutTime;
    }

    internal void SetEndLayoutTime(long time) {
      _endLayoutTime = time;
    }

    /// <summary>
    /// Gets the amount of time that was required to run the operation.
    /// </summary>
    [
      DefaultValue(0L),
      Localizable(false),
      Browsable(false)
    ]
    public virtual long LayoutTime {
      // Both times default to 0, so this is 0 until they are set; if only the start time is set,
      // the result is negative. No unit is fixed here; it is whatever the setters were given.
      get{ return _endLayoutTime - _startLayoutTime;}
    }


    /// <summary>
    /// Stored as given, with no clamping to the 0 to 100 range.
    /// </summary>
    internal void SetPercentageComplete(int percentage) {
      _percentageComplete = percentage ;
    }
 
    /// <summary>
    /// Gets the approximate amount of the layout that was completed prior to being interrupted.
    /// </summary>
    [
      DefaultValue(0),
      Localizable(false),
      Browsable(false)
    ]
    public virtual int PercentageComplete {
      get{ return _percentageComplete;}
    }

    
    /// <summary>
    /// Gets the type of event that happened.
    /// </summary>
    [
      DefaultValue(GraphLayoutReportCode.InitialCode),
      Localizable(false),
      Browsable(true)
    ]
    public virtual GraphLayoutReportCode Code {
      get { return _code;}
      set { _code = value; }
    }
        
    /// <summary>
    /// Returns a String describing the give report code.
    /// This string is for programmer use only and message the will not be displayed to the user.
    /// </summary>
    public virtual string CodeToString( GraphLayoutReportCode code){
      switch(code){
      case GraphLayoutReportCode.InitialCode:
        return "layout not yet called";
      case GraphLayoutReportCode.LayoutDone:
        return "layout done";
      case GraphLayoutReportCode.StoppedAndValid:
        return "layout stopped with valid result";
      case GraphLayoutReportCode.StoppedAndInvalid: 
        return "layout stopped with invalid result";
      case GraphLayoutReportCode.NotNeeded:
        return "layout not needed";
      case GraphLayoutReportCode.EmptyGraph:
        return "layout not done (empty graph)";
      case GraphLayoutReportCode.LayoutStarted :
        return "layout started";
      case GraphLayoutReportCode.LayoutFinished:
        return "layout finished";
      case GraphLayoutReportCode.ExceptionDuringLayout :
        return "exception during layout";
      // Gives the numeric value for any value outside the listed codes, e.g.
      // (GraphLayoutReportCode)42 yields "unknown code 42".
      default: 
        return "unknown code "+(int)code;
      }
    }
  }
}

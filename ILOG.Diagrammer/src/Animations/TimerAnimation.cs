/*
 * Raises a Tick event repeatedly while the animation runs. Each Animate call compares the elapsed
 * time with the time of the last tick and fires once the gap reaches Interval. IsOver always
 * returns false, so the animation runs until it is stopped.
 */
using System;

namespace ILOG.Diagrammer.Animations
{
public class TimerAnimation : Animation
{
  #region public

  public TimerAnimation()
    : this(TimeSpan.FromSeconds(1))
  {
  }
  public TimerAnimation(TimeSpan interval)
  {
    Interval = interval;
  }

  protected internal override void Animate(TimeSpan duration)
  {
    // Example: Interval 1s and last tick at 2.0s. A call at 2.4s does nothing; a call at 3.1s
    // fires and records 3.1s, so a late frame pushes later ticks back rather than catching up.
    if( duration.Subtract(_lastTick) >= _interval )
    {
      OnTick();
      _lastTick = duration;
    }
  }
  protected override void OnStarted()
  {
    base.OnStarted();
    // The reset makes the first tick come one Interval after start.
    _lastTick = TimeSpan.Zero;
  }
  protected internal override bool IsOver(TimeSpan duration)
  {
    return false;
  }
  public override TimeSpan GetActualDuration()
  {
    return TimeSpan.MaxValue;
  }

  public event EventHandler Tick;

  public TimeSpan Interval
  {
    get
    {
      return _interval;
    }
    set
    {
      if( _interval.Ticks < 0 )
      {
        throw new ArgumentException("Interval.Ticks must be positive.");
      }
      _interval = value;
    }
  }

  protected virtual void OnTick()
      {
            if (Tick != null)
      {
                  Tick(this, EventArgs.Empty);
      }
  }

  #endregion

  #region private

  TimeSpan _interval;
  TimeSpan _lastTick;

  #endregion
}
}

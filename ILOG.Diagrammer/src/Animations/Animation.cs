using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace ILOG.Diagrammer.Animations
{
	/// <summary>
	/// Something that changes with time while it runs: the <see cref="Animator"/> calls
	/// <see cref="Animate"/> with the time passed since <see cref="Start"/> until
	/// <see cref="IsOver"/> says it is done or it is stopped.
	/// </summary>
	public abstract class Animation
	{
		private bool _running;
		private Stopwatch _clock = new Stopwatch();

		/// <summary>
		/// True between <see cref="Start"/> and the end of the animation.
		/// </summary>
		public bool IsRunning
		{
			get { return _running; }
		}

		/// <summary>
		/// Starts the animation (from the beginning); a running animation goes on.
		/// </summary>
		public void Start()
		{
			if (_running)
				return;
			_running = true;
			_clock.Reset();
			_clock.Start();
			OnStarted();
			Animator.Add(this);
		}

		/// <summary>
		/// Stops the animation.
		/// </summary>
		public void Stop()
		{
			if (!_running)
				return;
			_running = false;
			_clock.Stop();
			Animator.Remove(this);
			OnStopped();
		}

		/// <summary>
		/// The time passed since the animation started.
		/// </summary>
		internal TimeSpan Elapsed
		{
			get { return _clock.Elapsed; }
		}

		protected virtual void OnStarted()
		{
		}

		protected virtual void OnStopped()
		{
		}

		/// <summary>
		/// Brings the animation to its state <paramref name="duration"/> after its start.
		/// </summary>
		protected internal abstract void Animate(TimeSpan duration);

		/// <summary>
		/// True when the animation is done <paramref name="duration"/> after its start.
		/// </summary>
		protected internal abstract bool IsOver(TimeSpan duration);

		/// <summary>
		/// How long the animation runs.
		/// </summary>
		public abstract TimeSpan GetActualDuration();
	}

	/// <summary>
	/// Runs the animations: every few milliseconds each running animation is animated, on the
	/// synchronization context given (the thread of the user interface) if there is one.
	/// </summary>
	public static class Animator
	{
		private static readonly object _lock = new object();
		private static List<Animation> _animations = new List<Animation>();
		private static SynchronizationContext _context;
		private static System.Threading.Timer _timer;
		private static bool _stepPending;
		private const int Period = 15;

		/// <summary>
		/// The context the animations are animated on (null: the thread of the timer).
		/// </summary>
		public static void SetSynchronizationContext(SynchronizationContext context)
		{
			_context = context;
		}

		internal static void Add(Animation animation)
		{
			lock (_lock)
			{
				if (!_animations.Contains(animation))
					_animations.Add(animation);
				if (_timer == null)
					_timer = new System.Threading.Timer(TimerTick, null, Period, Period);
			}
		}

		internal static void Remove(Animation animation)
		{
			lock (_lock)
			{
				_animations.Remove(animation);
				if (_animations.Count == 0 && _timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}
			}
		}

		private static void TimerTick(object state)
		{
			SynchronizationContext context = _context;
			if (context == null)
			{
				Step(null);
				return;
			}
			lock (_lock)
			{
				// One step at a time waits on the context.
				if (_stepPending)
					return;
				_stepPending = true;
			}
			context.Post(Step, null);
		}

		private static void Step(object state)
		{
			Animation[] animations;
			lock (_lock)
			{
				_stepPending = false;
				animations = _animations.ToArray();
			}
			foreach (Animation animation in animations)
			{
				if (!animation.IsRunning)
					continue;
				TimeSpan elapsed = animation.Elapsed;
				animation.Animate(elapsed);
				if (animation.IsOver(elapsed))
					animation.Stop();
			}
		}
	}
}

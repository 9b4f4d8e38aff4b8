// Stand-in for the outside Sanford C# MIDI Toolkit (Sanford.Multimedia.Timers.Timer), which no
// package registry here serves: only the members LimeLight calls, written from its callers
// (MultimediaClock). It ticks from a thread of its own, timed by a Stopwatch.
using System;
using System.Diagnostics;
using System.Threading;

namespace Sanford.Multimedia.Timers
{
	/// <summary>
	/// What the timer can do: the shortest period it accepts, in milliseconds.
	/// </summary>
	public struct TimerCaps
	{
		public int periodMin;
	}

	/// <summary>
	/// A periodic timer: once started it raises Tick every Period milliseconds, on its own thread,
	/// until it is stopped. The ticks keep to the schedule set at Start, so a late tick does not
	/// push the later ones back.
	/// </summary>
	public sealed class Timer : IDisposable
	{
		/// <summary> The capabilities of this timer. </summary>
		public static readonly TimerCaps Capabilities = MakeCapabilities();

		private readonly object syncRoot = new object();

		private int period = Capabilities.periodMin;

		private Thread thread;

		private ManualResetEvent stopSignal;

		private bool disposed;

		/// <summary> Raised once for each period that has passed, on the timer's thread. </summary>
		public event EventHandler Tick;

		public Timer()
		{
		}

		private static TimerCaps MakeCapabilities()
		{
			TimerCaps caps = new TimerCaps();
			caps.periodMin = 1;
			return caps;
		}

		/// <summary> The time between ticks, in milliseconds; a change applies from the next tick. </summary>
		public int Period
		{
			get
			{
				return period;
			}
			set
			{
				if (value < Capabilities.periodMin)
				{
					throw new ArgumentOutOfRangeException("Period", value, "Period is below the timer's minimum.");
				}
				period = value;
			}
		}

		public void Start()
		{
			lock (syncRoot)
			{
				if (disposed)
				{
					throw new ObjectDisposedException("Timer");
				}
				if (thread != null)
				{
					return;
				}
				stopSignal = new ManualResetEvent(false);
				thread = new Thread(Run);
				thread.IsBackground = true;
				thread.Name = "Sanford.Multimedia.Timers.Timer";
				thread.Start(stopSignal);
			}
		}

		/// <summary>
		/// Stops the ticks. Called from outside a Tick handler, it returns once the last tick has
		/// finished.
		/// </summary>
		public void Stop()
		{
			Thread stopped;
			lock (syncRoot)
			{
				if (thread == null)
				{
					return;
				}
				stopSignal.Set();
				stopped = thread;
				thread = null;
				stopSignal = null;
			}
			if (stopped != Thread.CurrentThread)
			{
				stopped.Join();
			}
		}

		public void Dispose()
		{
			if (disposed)
			{
				return;
			}
			Stop();
			disposed = true;
		}

		private void Run(object state)
		{
			ManualResetEvent stop = (ManualResetEvent)state;
			Stopwatch clock = Stopwatch.StartNew();
			long due = period;
			try
			{
				while (true)
				{
					long wait = due - clock.ElapsedMilliseconds;
					if (wait > 0)
					{
						if (stop.WaitOne((int)wait))
						{
							return;
						}
					}
					else if (stop.WaitOne(0))
					{
						return;
					}
					EventHandler handler = Tick;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					}
					due += period;
				}
			}
			finally
			{
				stop.Close();
			}
		}
	}
}

/*
 * Drives a TickSource from a multimedia timer. On each timer tick it takes the whole units the
 * base class has gathered and, for each one, raises OnStarted and advances the tick count that
 * GetPriority reports. Start resets the count and remainder, Continue resumes without resetting,
 * and Seek moves to a position, stopping first when IsReady is true. After Dispose, the start,
 * stop and limit methods throw ObjectDisposedException.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// A tick source driven by a multimedia timer.
/// </summary>
public sealed class MultimediaClock : TickSource, IComponent, IDisposable
{
	#region Variables
	private int _ticks;
	private bool _disposed;
	private ISite _site;
	private EventHandler _disposedHandler;
	private Sanford.Multimedia.Timers.Timer _timer = new Sanford.Multimedia.Timers.Timer();
	#endregion

	#region Constructors
	public MultimediaClock()
		: base(Sanford.Multimedia.Timers.Timer.Capabilities.periodMin)
	{
		_timer.Period = Sanford.Multimedia.Timers.Timer.Capabilities.periodMin;
		_timer.Tick += new EventHandler(OnTimerTick);
	}

	public MultimediaClock(int period)
		: base(period)
	{
		_timer.Period = period;
		_timer.Tick += new EventHandler(OnTimerTick);
	}

	public MultimediaClock(IContainer container)
		: base(Sanford.Multimedia.Timers.Timer.Capabilities.periodMin)
	{
		// Adding to the container lets the container dispose this clock when it is itself
		// disposed.
		container.Add(this);
		_timer.Period = Sanford.Multimedia.Timers.Timer.Capabilities.periodMin;
		_timer.Tick += new EventHandler(OnTimerTick);
	}
	#endregion

	#region Controlling
	public void Start()
	{
		if (_disposed)
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580204932));
		if (isRunning)
			return;

		// Start discards the position and the base remainder, so it always begins at tick zero,
		// unlike Continue.
		_ticks = 0;
		ResetRemainder();
		OnStopped(EventArgs.Empty);
		_timer.Start();
		isRunning = true;
	}

	public void Continue()
	{
		if (_disposed)
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580204932));
		if (isRunning)
			return;

		OnUpdated(EventArgs.Empty);
		_timer.Start();
		isRunning = true;
	}

	public void Stop()
	{
		if (_disposed)
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580204932));
		if (!isRunning)
			return;

		_timer.Stop();
		isRunning = false;
		OnSelectionChanged(EventArgs.Empty);
	}

	public void Seek(int position)
	{
		if (position < 0)
			throw new ArgumentOutOfRangeException();

		if (IsReady())
			Stop();

		// A negative position was rejected above; the base remainder is reset here as in Start.
		_ticks = position;
		ResetRemainder();
	}

	public void ProcessMessage(ByteMessage message)
	{
		if (message == null)
			throw new ArgumentNullException(StringDecoder.DecryptString(-580206148));

		// Messages of any other kind are ignored; a record-limit message sets the buffer limit.
		if (message.Type() != BlockKind.RecordLimit)
			return;

		RecordLimitSetting setting = new RecordLimitSetting(message);
		SetLimit(setting.GetRecordLimit());
	}
	#endregion

	#region Ticking
	private void OnDisposed(EventArgs e)
	{
		EventHandler handler = _disposedHandler;
		if (handler != null)
			handler(this, e);
	}

	private void OnTimerTick(object sender, EventArgs e)
	{
		// The tick count rises by the number of whole units taken, one OnStarted per unit, so a
		// count of zero changes nothing.
		for (int count = TakeWholeUnits(), i = 0; i < count; i++)
		{
			OnStarted(EventArgs.Empty);
			_ticks++;
		}
	}
	#endregion

	#region Properties
	public int GetLimit()
	{
		if (_disposed)
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580204932));
		return GetBufferLimit();
	}

	public void SetLimit(int limit)
	{
		if (_disposed)
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580204932));
		SetBufferLimit(limit);
	}

	public override int GetPriority()
	{
		return _ticks;
	}
	#endregion

	#region IComponent
	public event EventHandler Disposed
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			_disposedHandler += value;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			_disposedHandler -= value;
		}
	}

	public ISite Site
	{
		get
		{
			return _site;
		}
		set
		{
			_site = value;
		}
	}

	public void Dispose()
	{
		if (_disposed)
			return;

		// The timer is stopped before it is disposed, and Disposed listeners run last, after the
		// clock is marked disposed.
		if (isRunning)
			_timer.Stop();

		_disposed = true;
		_timer.Dispose();
		GC.SuppressFinalize(this);
		OnDisposed(EventArgs.Empty);
	}
	#endregion
}

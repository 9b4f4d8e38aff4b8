/*
 * Abstract base that converts a frame rate into whole tick units through a fixed-point accumulator
 * and holds four listener lists for subclasses to raise. The increment is resolution × frameRate ×
 * 1000. TakeWholeUnits divides it by bufferLimit and carries the remainder, so fractions add up
 * across calls instead of being lost. Changing the resolution recomputes the increment and frame
 * size, while changing bufferLimit leaves the carried remainder as it is.
 */
using System;

/// <summary>
/// tick という形で時間単位を抽象化した抽象クラスです。
/// </summary>
public abstract class TickSource : IStatusNotifier
{
	#region finals

	/// <summary>
	/// アプリケーション分解度（ development resolution )
	/// </summary>
	private int resolution = 24;

	/// 分解度 (developmentResolution) /1 秒に生じる分割数
	private int bufferLimit = 500000;

	protected bool isRunning;

	private int increment;

	private int frameSize;

	private int remainder;

	private readonly int frameRate;

	private EventHandler statusHandlers;

	private EventHandler modeHandlers;

	private EventHandler levelHandlers;

	private EventHandler selectionHandlers;

	#endregion

	protected TickSource(int fr)
	{
		if (fr < 1)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580205073), fr, StringDecoder.DecryptString(-580205059));
		}

		frameRate = fr;
		UpdateIncrement();
		UpdateFrameSize();
	}

	protected int GetBufferLimit()
	{
		return bufferLimit;
	}

	protected void SetBufferLimit(int value)
	{
		// bufferLimit is the divisor in TakeWholeUnits, so it must be at least 1.
		if (value < 1)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580205111));
		}

		bufferLimit = value;
	}

	protected void ResetRemainder()
	{
		// Tick 計算の端数をリセットします
		remainder = 0;
	}

	protected int TakeWholeUnits()
	{
		// Example: resolution 24 and frame rate 30 give an increment of 720000, with bufferLimit
		// 500000. The first call returns 1 and keeps 220000, the second returns 1 and keeps
		// 440000, and the third returns 2 (1160000/500000) and keeps 160000.
		int result = (remainder + increment) / bufferLimit;
		remainder += increment - result * bufferLimit;
		return result;
	}

	private void UpdateIncrement()
	{
		increment = resolution * (frameRate * 1000);
	}

	private void UpdateFrameSize()
	{
		// SetDivisions accepts only multiples of 24, so this is exact; for example, 96 gives 4.
		frameSize = resolution / 24;
	}

	protected virtual void OnStarted(EventArgs e)
	{
		// Copying the delegate to a local keeps a concurrent removal from nulling it between check
		// and call; this raiser passes EventArgs.Empty rather than e.
		EventHandler handler = statusHandlers;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	protected virtual void OnStopped(EventArgs e)
	{
		EventHandler handler = modeHandlers;
		if (handler != null)
		{
			handler(this, e);
		}
	}

	protected virtual void OnSelectionChanged(EventArgs e)
	{
		EventHandler handler = selectionHandlers;
		if (handler != null)
		{
			handler(this, e);
		}
	}

	protected virtual void OnUpdated(EventArgs e)
	{
		EventHandler handler = levelHandlers;
		if (handler != null)
		{
			handler(this, e);
		}
	}

	/// <summary>
	/// 分解度を取得します。
	/// </summary>
	public int GetDivisions()
	{
		return resolution;
	}

	/// <summary>
	/// 分解度を設定します。
	/// </summary>
	public void SetDivisions(int value)
	{
		if (value < 24)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580205151), value, StringDecoder.DecryptString(-580205130));
		}

		if (value % 24 != 0)
		{
			throw new ArgumentException(StringDecoder.DecryptString(-580205222));
		}

		this.resolution = value;
		UpdateIncrement();
		UpdateFrameSize();
	}

	public int GetFrameSize()
	{
		return frameSize;
	}

	public void AddStatusListener(EventHandler value)
	{
		statusHandlers += value;
	}

	public void RemoveStatusListener(EventHandler value)
	{
		statusHandlers -= value;
	}

	public void AddModeListener(EventHandler value)
	{
		modeHandlers += value;
	}

	public void RemoveModeListener(EventHandler value)
	{
		modeHandlers -= value;
	}

	public void AddLevelListener(EventHandler value)
	{
		levelHandlers += value;
	}

	public void RemoveLevelListener(EventHandler value)
	{
		levelHandlers -= value;
	}

	public void AddSelectionListener(EventHandler value)
	{
		selectionHandlers += value;
	}

	public void RemoveSelectionListener(EventHandler value)
	{
		selectionHandlers -= value;
	}

	public abstract int GetPriority();

	public bool IsReady()
	{
		return isRunning;
	}
}

/*
 * A ring of 600 float samples that callers step through with cursors they own. WriteAndAdvance
 * stores a value clamped to 0..1 and ReadAndAdvance returns one; each moves the cursor by one slot
 * and wraps from 599 to 0. ReadAt moves the cursor by any offset, and when the bound source is in
 * Shape mode it computes the value from shape steps instead of reading the array. A read that
 * lands on a slot at or below ScaleSettings.FallbackValue raises the changed event, and
 * ClearBuffer and ResetBuffer fill every slot with that value.
 */
using LimeLight;
using LimeLight.LLShapeGen;
using System;
using System.Runtime.CompilerServices;
using System.Threading;

public sealed class WaveformBuffer
{
	/// <summary>
	/// The array also serves as the lock for every cursor read and write.
	/// </summary>
	private float[] samples;

	private EventHandler changed;

	public ChannelBinder source;

	public bool isFilled;

	private WaveformBuffer nextBuffer;

	/// <summary>
	/// Checked before any lock is taken, so reads fail fast once another thread sets it.
	/// </summary>
	public volatile bool isClosed;

	public WaveformBuffer(int b)
	{
		this.samples = new float[600];
		for (int i = 0; i < 600; i++)
		{
			this.samples[i] = 0f;
		}
		this.isFilled = false;
	}

	/// <summary>
	/// Synchronized locks the instance itself, which is a different lock from the samples array
	/// used by reads.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChangedListener(EventHandler b)
	{
		this.changed += b;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChangedListener(EventHandler b)
	{
		this.changed -= b;
	}

	public void ClearBuffer()
	{
		for (int i = 599; i > -1; i--)
		{
			this.samples[i] = ScaleSettings.FallbackValue;
		}
		this.isFilled = true;
	}

	public int Capacity()
	{
		return 600;
	}

	public void ResetBuffer(int b)
	{
		for (int i = 0; i < 600; i++)
		{
			this.samples[i] = ScaleSettings.FallbackValue;
		}
		this.isFilled = true;
	}

	public WaveformBuffer GetNextBuffer()
	{
		if (this.nextBuffer != null)
		{
			return this.nextBuffer;
		}
		throw new LightingException("[f120]");
	}

	public void SetNextBuffer(WaveformBuffer b)
	{
		this.nextBuffer = b;
	}

	public float ReadAt(int b, ref int c, ref SlotInfo e, ShapeStep[] f, WaveformBuffer.ReadMode g)
	{
		if (this.isClosed)
		{
			throw new PluginException2("[f125]");
		}
		Monitor.Enter(this.samples);
		float item;
		try
		{
			// A missing handle is created first, because the handle is locked next, nested inside
			// the samples lock.
			if (e.Handle == null)
			{
				e.Reset();
			}
			object handle = e.Handle;
			Monitor.Enter(handle);
			try
			{
				// Wrapping handles offsets larger than the ring. For example, cursor 595 plus 10
				// gives 605 and then 5, while cursor 3 minus 10 gives -7 and then 593.
				c += b;
				while (c >= 600)
				{
					c -= 600;
				}
				while (c < 0)
				{
					c += 600;
				}
				if (this.source.Source != EffectMode.Shape)
				{
					if (c >= 0 && c <= 600 && this.samples[c] <= ScaleSettings.FallbackValue && this.changed != null)
					{
						this.changed(this, new ItemEventArgs(e));
					}
                    int num = c;
                    int length = this.samples.Length;
                    try
                    {
                        item = this.samples[c];
                    }
                    catch (IndexOutOfRangeException indexOutOfRangeException1)
                    {
                        IndexOutOfRangeException indexOutOfRangeException = indexOutOfRangeException1;
                        AppController.TryLog(this, string.Concat("[f128]", num.ToString(), "[f12f]", length.ToString()), indexOutOfRangeException.StackTrace);
                        item = 0f;
                    }
				}
				else
				{
					// In Shape mode the wrapped cursor is placed in Stage, Tier and Rank,
					// InterpolateSteps fills in the settings, and g selects which fraction is
					// returned. Any other mode yields 0.
					ScaleSettings _nb = new ScaleSettings();
					_nb.Stage = c;
					_nb.Tier = c;
					_nb.Rank = c;
					if (_nb.Rank < 0)
					{
						throw new LightingException(string.Concat(new object[] { "[f12e]", _nb.Rank, "[f136]", c }));
					}
					WaveEffects.InterpolateSteps(this.source.Target, ref _nb, this.source.GetLevel(), f);
					switch (g)
					{
						case WaveformBuffer.ReadMode.FractionOne: {
							item = _nb.GetFractionOne();
							break;
						}
						case WaveformBuffer.ReadMode.FractionTwo: {
							item = _nb.GetFractionTwo();
							break;
						}
						case WaveformBuffer.ReadMode.FractionThree: {
							item = _nb.GetFractionThree();
							break;
						}
						default: {
							item = 0f;
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(handle);
			}
		}
		finally
		{
			Monitor.Exit(this.samples);
		}
		return item;
	}

	public float ReadAndAdvance(ref int b, ref SlotInfo c)
	{
		if (this.isClosed)
		{
			throw new PluginException2("[f125]");
		}
		float item;
		Monitor.Enter(this.samples);
		try
		{
			// The incoming cursor is not normalised here, so it must already lie in the range
			// 0..599.
			if (this.samples[b] <= ScaleSettings.FallbackValue && this.changed != null)
			{
				this.changed(this, new ItemEventArgs(c));
			}
			item = this.samples[b];
			if ((b = b + 1) == 600)
			{
				b = 0;
			}
		}
		finally
		{
			Monitor.Exit(this.samples);
		}
		return item;
	}

	public void WriteAndAdvance(ref int b, float c)
	{
		Monitor.Enter(this.samples);
		try
		{
			float single = c;
			// Out-of-range input is clamped, so 1.4 is stored as 1 and -0.2 as 0.
			single = (single > 1f ? 1f : single);
			single = (single < 0f ? 0f : single);
			this.samples[b] = single;
			if ((b = b + 1) == 600)
			{
				b = 0;
			}
		}
		finally
		{
			Monitor.Exit(this.samples);
		}
	}

	/// <summary>
	/// Direct access takes no lock and applies no clamp.
	/// </summary>
	public float GetSample(int b)
	{
		return this.samples[b];
	}

	public void SetSample(int b, float c)
	{
		this.samples[b] = c;
	}

	public float[] GetSamples()
	{
		// Returns the live array, not a copy, so writes made through it bypass the lock and the
		// clamp.
		return this.samples;
	}

	public enum ReadMode
	{
		FractionOne,
		FractionTwo,
		FractionThree
	}
}

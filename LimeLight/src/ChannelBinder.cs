using System;
using System.Threading;

/// <summary>
/// The sample engine of a SyncHub: three 600-sample buffers (X, Y and Z) holding one period of the
/// effect, computed by WaveEffects from the effect mode (Source), the shape settings (Target) and
/// the period length in samples (the level). In Shape mode the buffers read the shape steps
/// directly, so nothing is computed here.
/// </summary>
public sealed class ChannelBinder
{
	public EffectMode Source;
	public ShapeSettings Target;

	private int level;
	private WaveformBuffer xChannel;
	private WaveformBuffer yChannel;
	private WaveformBuffer zChannel;

	public ChannelBinder(EffectMode source, ShapeSettings target, int level)
	{
		this.Source = source;
		this.Target = target;
		this.level = level;
	}

	/// <summary>
	/// Makes the three sample buffers, each bound to this engine.
	/// </summary>
	public void CreateChannels()
	{
		this.xChannel = CreateChannel();
		this.yChannel = CreateChannel();
		this.zChannel = CreateChannel();
	}

	private WaveformBuffer CreateChannel()
	{
		WaveformBuffer buffer = new WaveformBuffer(this.level);
		buffer.source = this;
		buffer.ClearBuffer();
		return buffer;
	}

	/// <summary>
	/// The period length, in samples, the effect is computed over.
	/// </summary>
	public int GetLevel()
	{
		return this.level;
	}

	/// <summary>
	/// Sets the period length and computes the samples again.
	/// </summary>
	public void SetLevel(int level)
	{
		Monitor.Enter(this);
		try
		{
			this.level = level;
			RefreshAll();
		}
		finally
		{
			Monitor.Exit(this);
		}
	}

	/// <summary>
	/// Computes every sample of the three buffers for the current mode, settings and period.
	/// </summary>
	public void RefreshAll()
	{
		Monitor.Enter(this);
		try
		{
			if (this.xChannel == null)
			{
				CreateChannels();
			}
			if (this.Source == EffectMode.Shape)
			{
				return;
			}
			int count = this.xChannel.Capacity();
			float[] xs = this.xChannel.GetSamples();
			float[] ys = this.yChannel.GetSamples();
			float[] zs = this.zChannel.GetSamples();
			lock (xs)
			{
				lock (ys)
				{
					lock (zs)
					{
						for (int i = 0; i < count; i++)
						{
							ScaleSettings xyz = new ScaleSettings(ScaleSettings.FallbackValue, ScaleSettings.FallbackValue, ScaleSettings.FallbackValue);
							xyz.Stage = i;
							xyz.Tier = i;
							xyz.Rank = i;
							WaveEffects.ApplyEffectMode(this.Source, this.Target, ref xyz, this.level);
							xs[i] = xyz.GetFractionOne();
							ys[i] = xyz.GetFractionTwo();
							zs[i] = xyz.GetFractionThree();
						}
					}
				}
			}
			this.xChannel.isFilled = true;
			this.yChannel.isFilled = true;
			this.zChannel.isFilled = true;
		}
		finally
		{
			Monitor.Exit(this);
		}
	}

	public WaveformBuffer GetXChannel()
	{
		return this.xChannel;
	}

	public WaveformBuffer GetYChannel()
	{
		return this.yChannel;
	}

	public WaveformBuffer GetZChannel()
	{
		return this.zChannel;
	}
}

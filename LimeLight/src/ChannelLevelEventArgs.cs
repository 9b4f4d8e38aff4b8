/*
 * Event data carrying a channel number and a float level; the constructor passes both through the
 * setters, which store them unchanged.
 */
using System;

public sealed class ChannelLevelEventArgs : EventArgs
{
	private int channel;

	private float level;

	public ChannelLevelEventArgs(int channel, float level)
	{
		SetChannel(channel);
		SetLevel(level);
	}

	public void SetChannel(int value)
	{
		channel = value;
	}

	public int GetChannel()
	{
		return channel;
	}

	public void SetLevel(float value)
	{
		level = value;
	}

	public float GetLevel()
	{
		return level;
	}
}

/*
 * Wraps one MIDI channel message as a packed int whose command, channel and two data fields are
 * read and written through ChannelMessageValue and ChannelValueBase helpers. Setters only change
 * the packed value, and Refresh must run afterwards for GetMessage to return a matching
 * ChannelMessageValue. That object comes from a process-wide cache, so events with equal values
 * share one instance.
 */
using System.Windows.Forms;
using System.Collections;
using Sanford.Multimedia.Midi;

public sealed class MidiChannelEvent : IRefreshable
{
	/// <summary>
	/// Keyed by packed value and never pruned except by ClearCache.
	/// </summary>
	private static readonly Hashtable cache= Hashtable.Synchronized(new Hashtable());

	private int data;

	/// <summary>
	/// Null until the first Refresh, and out of step after any setter until the next one.
	/// </summary>
	private ChannelMessageValue message;

	public MidiChannelEvent()
	{
		// Builds the default from zero by layering each field into data.
		SetCommand(ChannelCommand.Controller);
		SetChannel(0);
		SetFirstData(120);
		SetSecondData(0);
	}

	public MidiChannelEvent(ChannelMessageValue value)
	{
		LoadFrom(value);
	}
	
	/// <summary>
	/// Copies only the packed value; the message is set on the next Refresh.
	/// </summary>
	public void LoadFrom(ChannelMessageValue value)
	{
		this.data = value.GetValue();
	}
	
	public static void ClearCache()
	{
		MidiChannelEvent.cache.Clear();
	}

	public static int CacheCount()
	{
		return MidiChannelEvent.cache.Count;
	}
	
	public ChannelMessageValue GetMessage()
	{
		return this.message;
	}
	
	internal int GetData()
	{
		return this.data;
	}
	
	internal void SetData(int value)
	{
		this.data = value;
	}
	
	public ChannelCommand GetCommand()
	{
		return ChannelMessageValue.CommandFromData(this.data);
	}
	
	public void SetCommand(ChannelCommand command)
	{
		this.data = ChannelMessageValue.WithCommand(this.data, command);
	}
	
	public int GetChannel()
	{
		return ChannelMessageValue.ClearChannel(this.data);
	}
	
	public void SetChannel(int channel)
	{
		this.data = ChannelMessageValue.WithChannel(this.data, channel);
	}
	
	public int GetFirstData()
	{
		return ChannelValueBase.GetHighByte(this.data);
	}
	
	public void SetFirstData(int value)
	{
		this.data = ChannelValueBase.SetHighByte(this.data, value);
	}
	
	public int GetSecondData()
	{
		return ChannelValueBase.GetHighWord(this.data);
	}
	
	public void SetSecondData(int value)
	{
		this.data = ChannelValueBase.SetThirdByte(this.data, value);
	}

	public void Refresh()
	{
		// The lock covers both lookup and insert, so two threads with the same value cannot both
		// Add it, which Hashtable would reject as a duplicate key.
		lock (MidiChannelEvent.cache.SyncRoot)
		{
			this.message = (ChannelMessageValue) MidiChannelEvent.cache[this.data];
			if (this.message == null)
			{
				this.message = new ChannelMessageValue(this.data);
				MidiChannelEvent.cache.Add(this.data, this.message);
			}
		}
	}
}

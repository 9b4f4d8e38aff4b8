using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Sanford.Multimedia.Midi;

/// <summary>
/// Keeps the latest channel message of each kind per channel until they are flushed.
/// </summary>
public sealed class ChannelMessageCache
{
	#region Fields
	private ChannelMessageValue[,] controllers;
	private ChannelMessageValue[] programChanges;
	private ChannelMessageValue[] pitchWheels;
	private ChannelMessageValue[] channelPressures;
	private ChannelMessageValue[] polyPressures;
	private EventHandler<CollectionEventArgs2> flushed;
	#endregion

	#region Initializer
	/// <summary>Initializes a new instance of ChannelMessageCache.</summary>
	public ChannelMessageCache()
	{
		// 16 MIDI channels, each with 128 controller numbers.
		int channelCount = 16;
		int controllerCount = 128;

		controllers      = new ChannelMessageValue[channelCount, controllerCount];
		programChanges   = new ChannelMessageValue[channelCount];
		pitchWheels      = new ChannelMessageValue[channelCount];
		channelPressures = new ChannelMessageValue[channelCount];
		polyPressures    = new ChannelMessageValue[channelCount];
	}
	#endregion

	#region Methods
	/// <summary>Adds a handler that is called with the messages of a flush.</summary>
	/// <param name="handler">The handler.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddFlushHandler(EventHandler<CollectionEventArgs2> handler)
	{
		flushed += handler;
	}
	/// <summary>Removes a handler that is called with the messages of a flush.</summary>
	/// <param name="handler">The handler.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveFlushHandler(EventHandler<CollectionEventArgs2> handler)
	{
		flushed -= handler;
	}
	/// <summary>Stores a message, replacing the previous one of the same kind.</summary>
	/// <param name="message">The message.</param>
	public void Store(ChannelMessageValue message)
	{
		// Kinds other than these five are dropped and never flushed.
		switch (message.GetChannelCommand())
		{
			case ChannelCommand.Controller:
				// GetData gives the channel row and GetData1 the controller number, so a newer
				// value for the same controller on the same channel replaces the older one.
				controllers[message.GetData(), message.GetData1()] = message;
				break;

			case ChannelCommand.ChannelPressure:
				channelPressures[message.GetData()] = message;
				break;

			case ChannelCommand.PitchWheel:
				pitchWheels[message.GetData()] = message;
				break;

			case ChannelCommand.PolyPressure:
				polyPressures[message.GetData()] = message;
				break;

			case ChannelCommand.ProgramChange:
				programChanges[message.GetData()] = message;
				break;
		}
	}
	/// <summary>Passes all stored messages to the flush handlers and empties the cache.</summary>
	public void Flush()
	{
		// Messages come out channel by channel: controllers in ascending number, then program
		// change, pitch wheel, channel pressure and poly pressure.
		ArrayList messages = new ArrayList();

		for (int channel = 0; channel <= 15; channel++)
		{
			for (int controller = 0; controller <= 127; controller++)
			{
				if (controllers[channel, controller] != null)
				{
					messages.Add(controllers[channel, controller]);
					// Each slot is cleared as it is read, so a flush empties the cache.
					controllers[channel, controller] = null;
				}
			}

			if (programChanges[channel] != null)
			{
				messages.Add(programChanges[channel]);
				programChanges[channel] = null;
			}

			if (pitchWheels[channel] != null)
			{
				messages.Add(pitchWheels[channel]);
				pitchWheels[channel] = null;
			}

			if (channelPressures[channel] != null)
			{
				messages.Add(channelPressures[channel]);
				channelPressures[channel] = null;
			}

			if (polyPressures[channel] != null)
			{
				messages.Add(polyPressures[channel]);
				polyPressures[channel] = null;
			}
		}

		// Handlers are called even when nothing was stored, with an empty list.
		OnFlushed(new CollectionEventArgs2(messages));
	}
	/// <summary>Empties the cache.</summary>
	public void Clear()
	{
		// Clears without raising the flush event, so stored messages are discarded.
		for (int channel = 0; channel <= 15; channel++)
		{
			for (int controller = 0; controller <= 127; controller++)
				controllers[channel, controller] = null;

			programChanges[channel]   = null;
			pitchWheels[channel]      = null;
			channelPressures[channel] = null;
			polyPressures[channel]    = null;
		}
	}
	/// <summary>Raises the flush event.</summary>
	/// <param name="e">The flushed messages.</param>
	private void OnFlushed(CollectionEventArgs2 e)
	{
		// The delegate is copied first so a handler removed on another thread cannot turn it null
		// between the check and the call.
		EventHandler<CollectionEventArgs2> handler = flushed;

		if (handler != null)
			handler(this, e);
	}
	#endregion
}

/*
 * Remembers which notes are sounding and which of three pedal controllers are down on each of 16
 * MIDI channels, so they can all be released at once. ProcessMessage updates that state from
 * incoming channel messages; FlushNotes builds a release message for every held note and every
 * down pedal, clears the state, and hands the list to the registered listeners. Reset clears the
 * state without sending anything.
 */
using System;
using Sanford.Multimedia.Midi;

public sealed class MidiNoteTracker
{
	/// <summary>
	/// Held note-on messages indexed by channel and note number; null means the note is not
	/// sounding.
	/// </summary>
	ChannelMessageValue[,] note_stack;
	bool[] pedal_stack;
	bool[] capital_stack;
	bool[] metal_stack;

	System.EventHandler<CollectionEventArgs> messagesReady;
	/// <summary>
	/// One message builder reused for every message FlushNotes creates.
	/// </summary>
	MidiChannelEvent cmb = new MidiChannelEvent();

	public MidiNoteTracker()
	{
		//init our stacks
		int c = 16; //channels
		int n = 128; //notes
		note_stack = new ChannelMessageValue[c, n];
		pedal_stack = new bool[c];
		capital_stack = new bool[c];
		metal_stack = new bool[c];
	}

	/// <summary>
	/// Synchronized locks the instance, so adding and removing listeners do not race.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddMessagesListener(System.EventHandler<CollectionEventArgs> handler)
	{
		messagesReady += handler;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveMessagesListener(System.EventHandler<CollectionEventArgs> handler)
	{
		messagesReady -= handler;
	}

	public void ProcessMessage(ChannelMessageValue message)
	{
		switch (message.GetChannelCommand())
		{
			case ChannelCommand.NoteOn:
				// A note-on with velocity 0 counts as a note-off, as in MIDI.
				if (message.GetData2() > 0)
					note_stack[message.GetData(), message.GetData1()] = message;
				else
					note_stack[message.GetData(), message.GetData1()] = null;
				break;
			case ChannelCommand.NoteOff:
				note_stack[message.GetData(), message.GetData1()] = null;
				break;
			case ChannelCommand.Controller:
				switch (message.GetData1())
				{
					case 64: // hold pedal 1
						// Controller values 64–127 mean down and 0–63 mean up.
						if (message.GetData2() > 63)
							pedal_stack[message.GetData()] = true;
						else
							pedal_stack[message.GetData()] = false;
						break;
					case 69: // hold pedal 2
						if (message.GetData2() > 63)
							capital_stack[message.GetData()] = true;
						else
							capital_stack[message.GetData()] = false;
						break;
					case 66: // sostenuto pedal
						if (message.GetData2() > 63)
							metal_stack[message.GetData()] = true;
						else
							metal_stack[message.GetData()] = false;
						break;
				}
				break;
		}
	}

	public void FlushNotes()
	{
		System.Collections.ArrayList messages = new System.Collections.ArrayList();
		// Channels are walked in order: each channel's note-offs come before its pedal releases.
		for (int c = 0; c <= 15; c++)
		{
			for (int n = 0; n <= 127; n++)
			{
				if (note_stack[c, n] != null)
				{
					cmb.SetChannel(c);
					cmb.SetCommand(ChannelCommand.NoteOff);
					cmb.SetFirstData(note_stack[c, n].GetData1());
					cmb.Refresh();
					// The message is taken from the builder right after Refresh, before the next
					// message changes the builder.
					messages.Add(cmb.GetMessage());
					note_stack[c, n] = null;
				}
			}

			if (pedal_stack[c])
			{
				cmb.SetChannel(c);
				cmb.SetCommand(ChannelCommand.Controller);
				cmb.SetFirstData(64);
				cmb.Refresh();
				messages.Add(cmb.GetMessage());
				pedal_stack[c] = false;
			}

			if (capital_stack[c])
			{
				cmb.SetChannel(c);
				cmb.SetCommand(ChannelCommand.Controller);
				cmb.SetFirstData(69);
				cmb.Refresh();
				messages.Add(cmb.GetMessage());
				capital_stack[c] = false;
			}

			if (metal_stack[c])
			{
				cmb.SetChannel(c);
				cmb.SetCommand(ChannelCommand.Controller);
				cmb.SetFirstData(66);
				cmb.Refresh();
				messages.Add(cmb.GetMessage());
				metal_stack[c] = false;
			}
		}
		// Listeners are notified even when the list is empty.
		OnMessagesReady(new CollectionEventArgs(messages));
	}

	public void Reset()
	{
		for (int c = 0; c <= 15; c++)
		{
			for (int n = 0; n <= 127; n++)
			{
				note_stack[c, n] = null;
			}
			pedal_stack[c] = false;
			capital_stack[c] = false;
			metal_stack[c] = false;
		}
	}

	protected void OnMessagesReady(CollectionEventArgs e)
	{
		// Copying the delegate first means a listener removed on another thread cannot null it
		// between the check and the call.
		System.EventHandler<CollectionEventArgs> handler = messagesReady;
		if (handler != null)
		{
			handler(this, e);
		}
	}
}

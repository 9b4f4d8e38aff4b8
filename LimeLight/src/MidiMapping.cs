/*
 * Holder pairing a Sanford.Multimedia.Midi ChannelCommand with a name, short name, description,
 * toggle flag and enabled flag. ToString returns the name so lists display it.
 */
using Sanford.Multimedia.Midi;

internal sealed class MidiMapping
{
	public MidiMapping(string name, string shortName, bool isToggle, string description, bool enabled, ChannelCommand command)
	{
		this.name = name;
		this.shortName = shortName;
		this.isToggle = isToggle;
		this.description = description;
		this.enabled = enabled;
		this.command = command;
	}

	public override string ToString()
	{
		return this.name;
	}

	public bool enabled;

	public string description;

	public bool isToggle;

	public string shortName;

	public string name;

	public ChannelCommand command;
}

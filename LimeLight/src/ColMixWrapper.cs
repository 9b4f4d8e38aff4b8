using System;
using LimeLight.LLDataStructure;

/// <summary>
/// A cue entry together with the colour mixing mode of its channel
/// </summary>
public sealed class ColMixWrapper
{
	public __colMixPart ColMix;
	public CueEntry Target;

	/// <summary>
	/// Entries whose channel is not found get NotColMix.
	/// </summary>
	public ColMixWrapper(CueEntry entry)
	{
		Channel channel = AppController.ActiveProject().GetChannelAttribute(entry.GetCueIndex());
		if (channel != null)
			ColMix = channel.GetColourMix();
		else
			ColMix = __colMixPart.NotColMix;

		Target = entry;
	}

	public override string ToString()
	{
		if (Target != null)
			return Enum.GetName(typeof(__colMixPart), ColMix) + ": " + Target.ToString();

		return "(none)";
	}

	/// <summary>
	/// Copy this wrapper with a fresh copy of its entry
	/// </summary>
	public ColMixWrapper Clone()
	{
		// The constructor looks the mode up again, so the copied mode is set afterwards to keep
		// this wrapper's value.
		ColMixWrapper copy = new ColMixWrapper(Target.CloneWithSubscription());
		copy.ColMix = ColMix;
		return copy;
	}
}

/*
 * Static entry points that address universes by a 1-based number, subtracting one before looking
 * them up in the active project. Setters apply to every universe GetUniversesById returns, while
 * getters read only the first one. When no universe is found, setters do nothing and getters
 * return Internal or 0.
 */
using System;
using LimeLight.LLDataStructure;

public sealed partial class UniverseControl
{
	public UniverseControl()
	{
	}

	public static void SetChannelMode(int universe, int channel, UniverseControl.ChannelMode mode)
	{
		Universe[] universes = AppController.ActiveProject().GetUniversesById(universe - 1);
		if (universes == null)
		{
			return;
		}
		foreach (Universe item in universes)
		{
			// Only External maps to an external control source. Any other mode value maps to
			// Internal.
			item.SetChannelController(channel, mode == UniverseControl.ChannelMode.External ? Universe.ControlSource.External : Universe.ControlSource.Internal);
		}
	}

	public static UniverseControl.ChannelMode GetChannelMode(int universe, int channel)
	{
		Universe item = AppController.ActiveProject().GetFirstUniverse(universe - 1);
		if (item != null)
		{
			// Any control source other than External is reported as Internal.
			if (item.GetChannelController(channel) != Universe.ControlSource.External)
			{
				return UniverseControl.ChannelMode.Internal;
			}
			return UniverseControl.ChannelMode.External;
		}
		return UniverseControl.ChannelMode.Internal;
	}

	public static void SetChannelLevel(int universe, int channel, byte level)
	{
		Universe[] universes = AppController.ActiveProject().GetUniversesById(universe - 1);
		if (universes == null)
		{
			return;
		}
		foreach (Universe item in universes)
		{
			// Levels set here are tagged as external control.
			item.SetLevel(channel, level, Universe.ControlSource.External);
		}
	}

	public static byte GetChannelLevel(int universe, int channel)
	{
		Universe item = AppController.ActiveProject().GetFirstUniverse(universe - 1);
		if (item == null)
		{
			return 0;
		}
		return item.GetLevelExternal(channel);
	}

	/// <summary>
	/// Reads count bytes from the pointer into consecutive channels, so the caller must supply at
	/// least count readable bytes. Each universe restarts at byte 0, so all of them receive the
	/// same levels. Example: startChannel 5 and count 3 write bytes 0 to 2 into channels 5, 6 and
	/// 7. A count of zero or less writes nothing.
	/// </summary>
	public static unsafe void SetChannelLevels(int universe, int startChannel, int count, IntPtr levels)
	{
		Universe[] universes = AppController.ActiveProject().GetUniversesById(universe - 1);
		if (universes == null)
		{
			return;
		}
		byte* source = (byte*)levels.ToPointer();
		foreach (Universe item in universes)
		{
			int index = 0;
			for (int channel = startChannel; channel < startChannel + count; channel++)
			{
				item.SetLevel(channel, source[index++], Universe.ControlSource.External);
			}
		}
	}
}

using System;

public sealed partial class LevelChangedEventArgs
{
	/// <summary>
	/// Which colour components changed. Each CMY flag sits three bits (x8) above its RGB flag, so
	/// Red x 8 is Cyan; Palette marks a change picked from the palette.
	/// </summary>
	[Flags]
	public enum StatusFlags
	{
		Red = 1,
		Green = 2,
		Blue = 4,
		Cyan = 8,
		Magenta = 16,
		Yellow = 32,
		Hue = 64,
		Saturation = 128,
		Value = 256,
		Palette = 512
	}
}

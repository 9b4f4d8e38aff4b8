public partial class StateIndicator
{
	/// <summary>
	/// How the indicator is coloured: the plain default colour (Default), the normal colour while
	/// highlighted (Highlight), or the normal colour, or the accent colours while alternate
	/// (Toggle). The controls name each of the three under several names.
	/// </summary>
	public enum ColorScheme
	{
		Default = 0,
		Plain = Default,
		Off = Default,
		Inactive = Default,
		Digital = Default,
		Secondary = Default,
		SubtractBGM = Default,
		Highlight = 1,
		Highlighted = Highlight,
		Toggle = 2,
		Normal = Toggle,
		On = Toggle,
		Active = Toggle,
		Analog = Toggle,
		Custom = Toggle,
		MouseOver = Toggle,
		ChangeBGM = Toggle
	}
}

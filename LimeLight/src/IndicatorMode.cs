/// <summary>
/// How an <see cref="IndicatorButton"/> picks its back colour: Off is always inactive (a new
/// button's mode), Toggle follows the lit flag, On always shows the on colour.
/// </summary>
public enum IndicatorMode
{
	Off = 0,
	Toggle = 1,
	On = 2
}

/// <summary>
/// Side of its parent control on which a native hint window is placed.
/// </summary>
public enum TooltipPlacement
{
	Right
}

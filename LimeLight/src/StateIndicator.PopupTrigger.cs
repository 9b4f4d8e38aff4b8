public partial class StateIndicator
{
	/// <summary>
	/// When the indicator shows its tooltip: on every hover (Always), on hover only while it is
	/// forced (OnDemand), or never on hover (RightClick, where the owner shows it on a right click).
	/// </summary>
	public enum PopupTrigger
	{
		Always = 0,
		OnDemand = 1,
		RightClick = 2
	}
}

public sealed partial class ComboTextBoxCell
{
	/// <summary>
	/// Which editor the cell opens: a text box, a drop-down that only lists its items
	/// (DropDownList), an editable drop-down (DropDown), or the selector box.
	/// </summary>
	public enum CellEditKind
	{
		TextBox = 0,
		DropDownList = 1,
		DropDown = 2,
		Selector = 3
	}
}

using System.Windows.Forms.Design;

/// <summary>
/// Designer for the fixed-size controls (<see cref="HintIcon"/>, <see cref="HelpButton2"/>), which
/// reset their own size on every resize: it offers no sizing handles, only moving.
/// </summary>
public sealed class ControlDesigner2 : ControlDesigner
{
	public override SelectionRules SelectionRules
	{
		get
		{
			return base.SelectionRules & ~SelectionRules.AllSizeable;
		}
	}
}

/*
 * Pairs a control with a name; the constructor leaves Index at zero.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// A named control.
/// </summary>
internal sealed class ControlEntry
{
	public string Name;
	public Control Control;
	public int Index;

	public ControlEntry(string name, Control control)
	{
		Name = name;
		Control = control;
	}
}

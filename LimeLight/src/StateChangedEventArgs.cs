using System;
using System.Windows.Forms;
using System.Xml.Serialization;

/// <summary>
/// Event data holding an enabled flag, a binding target and an optional range.
/// </summary>
public sealed class StateChangedEventArgs : EventArgs
{
	public bool Enabled;
	public FixtureAttribApplier.BindingTarget Mode;
	public int Offset;
	public int Length;
	/// <summary>
	/// Offset and Length default to 0 when no range is given.
	/// </summary>
	public StateChangedEventArgs( bool b, FixtureAttribApplier.BindingTarget c ) {
		Enabled = b;
		Mode = c;
		Offset = 0;
		Length = 0;
	}
	public StateChangedEventArgs( bool b, FixtureAttribApplier.BindingTarget c, int e, int f ) {
		Enabled = b;
		Mode = c;
		Offset = e;
		Length = f;
	}
}

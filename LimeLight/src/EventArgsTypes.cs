/*
 * Event argument types that each carry one payload fixed at construction: a colour, an index, a
 * control message, or a control identifier with its value and a device-specific object.
 */
using System;
using System.Drawing;

public sealed class ColourChangedEventArgs : EventArgs {
	public Color Colour;

	public ColourChangedEventArgs(Color colour) {
		Colour = colour;
	}
}

public sealed class IndexEventArgs : EventArgs {
	public int Index;

	public IndexEventArgs(int index) {
		Index = index;
	}
}

public sealed class StateEventArgs : EventArgs {
	/// <summary>
	/// Exposed only through GetStateValue, so it cannot change after construction.
	/// </summary>
	private ControlMessage stateValue;

	public StateEventArgs(ControlMessage value) {
		stateValue = value;
	}

	public ControlMessage GetStateValue() {
		return stateValue;
	}
}

[InternalMarker]
public sealed class ControlChangedEventArgs : EventArgs {
	public string ControlIdentifier;
	public int ControlValue;
	public object DeviceSpecificObject;

	public ControlChangedEventArgs(string controlIdentifier, int controlValue, object deviceSpecificObject) {
		ControlIdentifier = controlIdentifier;
		ControlValue = controlValue;
		DeviceSpecificObject = deviceSpecificObject;
	}
}

using System;

/// <summary>
/// How a choice of the state dialog (ChannelInfo.Kind) sets the state number: CreateNew takes the
/// show's next state number instead of the preset one, LockNumber keeps the number box from being
/// edited, and Preselected makes the choice the one picked when the dialog opens. The other names
/// are the choices the dialogs offer: replacing the state(s) of a cue or merging into the current
/// state keeps the number, a state at a time is a new state, and a new state is also the
/// preselected choice.
/// </summary>
[Flags]
public enum ChannelType
{
	None = 0,
	Preselected = 1,
	CreateNew = 2,
	LockNumber = 4,

	Single = LockNumber,
	Multiple = LockNumber,
	Merge = LockNumber,
	Value = CreateNew,
	State = CreateNew | Preselected,
}

using System;

/// <summary>
/// The show's mode (picked at New through ModePrompt, kept in the show file) and the hardware mode
/// flags of AppController.LicenseGate. Dmx, Usb and Outsourced are the three modes: a network
/// device raises Dmx and Usb, a USB DMX device all three, and a show in Outsourced format counts as
/// having every mode (LicenseGate.HasMode). The other names are the same modes as the features and
/// cards that need them name them: Full, Limited and Expired are the cards of the three modes
/// (InfoCard shows each mode's name); Basic and Standard are the two modes a network interface
/// serves (MainForm).
/// </summary>
[Flags]
public enum AccessLevel2
{
	None = 0,
	Dmx = 1,
	Usb = 2,
	Outsourced = 4,

	Full = Dmx,
	Limited = Usb,
	Expired = Outsourced,

	Basic = Dmx,
	Standard = Usb,
	Advanced = Usb,
	StandAlone = Usb,
	Pro = Outsourced,
	Professional = Outsourced,
	SelectMode = Outsourced,
	PAGE_TALKBACK = Outsourced,
	OnEqual = Outsourced,
	Hidden = Outsourced,

	/// <summary>A file without the system-info attribute has no licence-specific mode.</summary>
	Setup = None,
	/// <summary>The level of enum values without an EnumStatus attribute: always enabled.</summary>
	Unrestricted = Dmx | Usb | Outsourced,
}

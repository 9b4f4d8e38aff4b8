/// <summary>
/// The choice made in OptionsDialog for a flash binding: the first option (Fixtures, read by
/// MidiHotkeyForm as Joystick) takes the slider's button number, the second (Channels, Keyboard)
/// the key string, the third (Fixture, XBOX) the typed text.
/// </summary>
public enum KeyResult
{
	Fixtures = 0,
	Joystick = Fixtures,
	Channels = 1,
	Keyboard = Channels,
	Fixture = 2,
	XBOX = Fixture
}

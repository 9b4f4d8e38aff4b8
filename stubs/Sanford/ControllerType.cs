// Stand-in for the outside Sanford C# MIDI Toolkit (Sanford.Multimedia.Midi.ControllerType), which
// no package registry here serves. LimeLight lists every member by name and number (CommandEditor,
// MidiManagerForm), so the members are the controller numbers of the MIDI 1.0 specification.
using System.ComponentModel;

namespace Sanford.Multimedia.Midi
{
	/// <summary>
	/// MIDI controller numbers (the first data byte of a control change message).
	/// </summary>
	public enum ControllerType
	{
		[Description("Bank Select")]
		BankSelect = 0,
		[Description("Modulation Wheel")]
		ModulationWheel = 1,
		[Description("Breath Control")]
		BreathControl = 2,
		[Description("Foot Pedal")]
		FootPedal = 4,
		[Description("Portamento Time")]
		PortamentoTime = 5,
		[Description("Data Entry Slider")]
		DataEntrySlider = 6,
		[Description("Volume")]
		Volume = 7,
		[Description("Balance")]
		Balance = 8,
		[Description("Pan")]
		Pan = 10,
		[Description("Expression")]
		Expression = 11,
		[Description("Effect Control 1")]
		EffectControl1 = 12,
		[Description("Effect Control 2")]
		EffectControl2 = 13,
		[Description("General Purpose Slider 1")]
		GeneralPurposeSlider1 = 16,
		[Description("General Purpose Slider 2")]
		GeneralPurposeSlider2 = 17,
		[Description("General Purpose Slider 3")]
		GeneralPurposeSlider3 = 18,
		[Description("General Purpose Slider 4")]
		GeneralPurposeSlider4 = 19,
		[Description("Bank Select Fine")]
		BankSelectFine = 32,
		[Description("Modulation Wheel Fine")]
		ModulationWheelFine = 33,
		[Description("Breath Control Fine")]
		BreathControlFine = 34,
		[Description("Foot Pedal Fine")]
		FootPedalFine = 36,
		[Description("Portamento Time Fine")]
		PortamentoTimeFine = 37,
		[Description("Data Entry Slider Fine")]
		DataEntrySliderFine = 38,
		[Description("Volume Fine")]
		VolumeFine = 39,
		[Description("Balance Fine")]
		BalanceFine = 40,
		[Description("Pan Fine")]
		PanFine = 42,
		[Description("Expression Fine")]
		ExpressionFine = 43,
		[Description("Effect Control 1 Fine")]
		EffectControl1Fine = 44,
		[Description("Effect Control 2 Fine")]
		EffectControl2Fine = 45,
		[Description("Hold Pedal")]
		HoldPedal1 = 64,
		[Description("Portamento")]
		Portamento = 65,
		[Description("Sostenuto Pedal")]
		SostenutoPedal = 66,
		[Description("Soft Pedal")]
		SoftPedal = 67,
		[Description("Legato Pedal")]
		LegatoPedal = 68,
		[Description("Hold Pedal 2")]
		HoldPedal2 = 69,
		[Description("Sound Variation")]
		SoundVariation = 70,
		[Description("Sound Timbre")]
		SoundTimbre = 71,
		[Description("Sound Release Time")]
		SoundReleaseTime = 72,
		[Description("Sound Attack Time")]
		SoundAttackTime = 73,
		[Description("Sound Brightness")]
		SoundBrightness = 74,
		[Description("Sound Control 6")]
		SoundControl6 = 75,
		[Description("Sound Control 7")]
		SoundControl7 = 76,
		[Description("Sound Control 8")]
		SoundControl8 = 77,
		[Description("Sound Control 9")]
		SoundControl9 = 78,
		[Description("Sound Control 10")]
		SoundControl10 = 79,
		[Description("General Purpose Button 1")]
		GeneralPurposeButton1 = 80,
		[Description("General Purpose Button 2")]
		GeneralPurposeButton2 = 81,
		[Description("General Purpose Button 3")]
		GeneralPurposeButton3 = 82,
		[Description("General Purpose Button 4")]
		GeneralPurposeButton4 = 83,
		[Description("Effects Level")]
		EffectsLevel = 91,
		[Description("Tremelo Level")]
		TremeloLevel = 92,
		[Description("Chorus Level")]
		ChorusLevel = 93,
		[Description("Celeste Level")]
		CelesteLevel = 94,
		[Description("Phaser Level")]
		PhaserLevel = 95,
		[Description("Data Button Increment")]
		DataButtonIncrement = 96,
		[Description("Data Button Decrement")]
		DataButtonDecrement = 97,
		[Description("Non-Registered Parameter Fine")]
		NonRegisteredParameterFine = 98,
		[Description("Non-Registered Parameter")]
		NonRegisteredParameter = 99,
		[Description("Registered Parameter Fine")]
		RegisteredParameterFine = 100,
		[Description("Registered Parameter")]
		RegisteredParameter = 101,
		[Description("All Sound Off")]
		AllSoundOff = 120,
		[Description("All Controllers Off")]
		AllControllersOff = 121,
		[Description("Local Keyboard")]
		LocalKeyboard = 122,
		[Description("All Notes Off")]
		AllNotesOff = 123,
		[Description("Omni Mode Off")]
		OmniModeOff = 124,
		[Description("Omni Mode On")]
		OmniModeOn = 125,
		[Description("Mono Operation")]
		MonoOperation = 126,
		[Description("Poly Operation")]
		PolyOperation = 127
	}
}

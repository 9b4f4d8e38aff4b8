using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using LimeLight.LLDataStructure;
using LimeLight.LLOutputManager;

namespace Sanford.Multimedia.Midi
{
	#region Enums

	/// <summary>
	/// Commands that can be send from a MIDI controller
	/// </summary>
	public enum ChannelCommand
	{
		/// <summary> The level of MIDI pad/Key has dropped below required level</summary>
		[Description( "Note Off" )]
		NoteOff = 0x80,
		/// <summary> The level of MIDI pad/Key has gone above required level</summary>
		[Description( "Note On" )]
		NoteOn = 0x90,
		/// <summary> How hard each key is pressed(Not a single pad/key )</summary>
		[Description( "Poly Pressure" )]
		PolyPressure = 0xA0,
		/// <summary> A knob/slider has been altered </summary>
		[Description( "Controller" )]
		Controller = 0xB0,
		/// <summary>Advises the system that there is a new TimeCode Message Number</summary>
		[Description( "Program Change" )]
		ProgramChange = 0xC0,
		/// <summary> The pressure applied across the whole channel</summary>
		[Description( "Channel Pressure" )]
		ChannelPressure = 0xD0,
		/// <summary>A pitch wheel has been moved</summary>
		[Description( "Pitch Bend" )]
		PitchWheel = 0xE0,
	}
	#endregion
}

using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Timers;
using System.Windows.Forms.Design;
using Sanford.Threading;
using Microsoft.Win32;
using System.Management;

using LLPluginBase;


namespace LimeLight.GUI
{
	/// <summary>
	/// An enum of the different forms that can be seen in the user interface. The values of this are the index of these forms
	/// </summary>
	/// <remarks>
	/// <para>It is essential that the numbering is kept the same. This means that this that there is no renumbering when a new form is added or a form is changed from browsable:false to browseable:true</para>
	/// </remarks>
	public enum __FormTypes
	{
		/// <summary>
		/// The form containing the current level of each atribute of the fixture
		/// </summary>
		[Description( "Intensity Attributes" )]
		Intensity = 0,
		/// <summary>
		/// The form containing the pan and tilt control of the fixture
		/// </summary>
		[Description( "Position Attributes" )]
		Movement = 1,
		/// <summary>
		/// The form containing the cyan, magenta, yellow and correlated color temperature controls of the fixture
		/// </summary>
		[Description( "Colour Attributes" )]
		Col = 2,
		/// <summary>
		/// The form containing the gobos and the gobo rotation controls of the fixture
		/// </summary>
		[Description( "Gobo Attributes" )]
		Gobo = 3,
		/// <summary>
		/// The form containing the prism, focus, zoom and iris controls of the fixture
		/// </summary>
		[Description( "Beam Attributes" )]
		Beam = 4,
		/// <summary>
		/// The form containing all the attributes that do not fit in any of the pevious groups of the fixture
		/// </summary>
		[Description( "Other Attributes" )]
		Other = 5,
		/// <summary>
		/// The form containing the color(lamp) control of the fixture
		/// </summary>
		[Description( "Lamp Attributes" )]
		Lamp = 6,
		/// <summary>
		/// The form for the shape genorators
		/// </summary>
		[Description( "Shape Generators" )]
		ShapeGen = 7,
		/// <summary>
		/// The form for the base fixture management form
		/// </summary>
		[Description( "Fixture Manager" )]
		FixtManager = 8,
		/// <summary>
		/// The form on which the keyboard buttons are bound to different functions
		/// </summary>
		[Description( "Key Bindings" )]
		KeyBindings = 9,
		/// <summary>
		/// The form on which the physical light actions are bound to different functions
		/// </summary>
		[Description( "Input Bindings" )]
		InputBindings = 10,
		/// <summary>
		/// The form on which the <see cref="FixturePanel"/> is located, this is the form with the fixture window
		/// </summary>
		[Description( "Fixtures Panel" )]
		Fixtures = 11,
		/// <summary>
		/// The form on which all the groups are defined and the groups can be managed, this form is not the fixtures window
		/// </summary>
		[Description( "Fixture Groups" )]
		FixtGroups = 12,
		/// <summary>
		/// The form that shows the fixture intensities
		/// </summary>
		[Description( "Fixture Intensities" )]
		Generics = 13,
		/// <summary>
		/// The form on which the intenisity mastering is handled
		/// </summary>
		[Description( "Intensity Masters" )]
		Masters = 14,
		/// <summary>
		/// The form on which one may enter commands to LimeLight
		/// </summary>
		[EnumStatus( AccessLevel2.Hidden )]
		[Description( "Command Line" )]
		CommandLine = 15,
		/// <summary>
		/// The form on which the base timing source is bound and meanaged
		/// </summary>
		[EnumStatus( AccessLevel2.Hidden )]
		[Description( "Timing Sources" )]
		Timing = 16,
		/// <summary>
		/// The form on which the contents of the current <see cref="LiveStack"/> are displayed, and a master may be graver.
		/// </summary>
		[Description( "Live Stack" )]
		LiveStack = 17,
		/// <summary>
		/// The form that displays the channel outputs
		/// </summary>
		[EnumStatus( AccessLevel2.Hidden )]
		[Description( "Channel Outputs" )]
		CustomPals = 18,
		/// <summary>
		/// The form that contains the property grid that displays fixture attributes
		/// </summary>
		OutputView = 19,
		/// <summary> 
		/// The form that contains the state library page, and allows graves of any state
		/// </summary>
		[Description( "State Library" )]
		StateLibrary = 20,
		/// <summary> The form that contains the Cue library page, and allows graves of any cue </summary>
		[EnumStatus( AccessLevel2.Hidden )]
		[Description( "Cue Library" )]
		CueLibrary = 21,
		/// <summary> The form that contains the CueList library page, and allows graves of any cuelist </summary>
		[Description( "CueList Library" )]
		CueListLibrary = 22,
		/// <summary> The form that contains the tree viewing a cuelist and allowing editiing of that cuelist</summary>
		[Description( "Cue Editor" )]
		[EnumStatus( AccessLevel2.Hidden )]
		CueEdit = 23,
		/// <summary> The form that contains the tree viewing a cuelists and allowing editiing of those cuelists</summary>
		[Description( "CueList Editor" )]
		[EnumStatus( AccessLevel2.Hidden )]
		CueListEdit = 24,
		/// <summary> The form that contains the wizard for mannual cuelist creation</summary>
		[Description( "Manual Chase Wizard" )]
		ManualChase = 25,
		/// <summary> The form that contains the wizard for automatic cuelist creation</summary>
		[Description( "Auto Chase Wizard" )]
		AutoChase = 26,
		/// <summary> The form that allows for intensity controls to be attached to horizontal or vertical sliders</summary>
		[Description( "Submasters" )]
		Submasters = 27,
		/// <summary> The form that allows for keys to be attached to push buttons on the screen</summary>
		[Description( "Subkeys" )]
		Subkeys = 28,
		/// <summary> The form that allows for Attached inptus to channels, and DMX outputs to be attached to Universe in LImeLight</summary>
		[Description( "Universe Patching" )]
		UnivManager = 29,
		/// <summary> The form that allows for midi inputs to be attached to midi channels inside LimeLight</summary>
		[Description( "MIDI Inputs" )]
		MidiManager = 30,
		/// <summary> The form that allows for midi channels to be attahced to submasters</summary>
		[Description( "MIDI Submaster patching" )]
		MidiSubmasters = 31,
		/// <summary> The form that allows for the editing of all the systems options</summary>
		[Description( "Options" )]
		Options = 32,
		/// <summary> The form that allows for controling and enabling of the lock/unlock feature of LimeLight</summary>
		[Description( "Lock/Unlock System" )]
		LockControl = 33,
		/// <summary> The form that allows for management of the options used when re-focuing a fixture</summary>
		[Description( "Locate Options" )]
		OverideControl = 34,
		/// <summary> The form that allows for the control of the graphing form</summary>
		[Browsable( false )]
		[Description( "Graph Control" )]
		GraphControlFrm = 35,
	}
	#region Enums
	/// <summary>
	/// The possible diplay modes for channel intensity controls
	/// </summary>
	public enum __GenDispMode{ 
		/// <summary>
		/// Show the function numner: "0x010c FixtName"
		/// </summary>
		FixtNumAndName=0, 
		/// <summary>
		/// Show the DMX address and name: "261 FixtName"
		/// </summary>
		DMXAndName=1,
		/// <summary>
		/// Only show the name: "FixtName"
		/// </summary>
		JustName=2
	}

	#endregion
}

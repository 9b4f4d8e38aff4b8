using System.ComponentModel;
namespace LimeLight.LLDataStructure
{
	#region ListStates


	/// <summary>
	/// Handles a change of state of a list
	/// </summary>
	public delegate void ListStateEventHandler( object sender, StateChangedEventArgs2 e );

	#endregion

	#region Misc Enums

	/// <summary>
	/// Types of things that can be controled by the virtual control surfaces
	/// </summary>
	public enum __ControledItemType
	{
		/// <summary>
		/// A <see cref="StaticState"/>
		/// </summary>
		[Description( "State" )]
		StaticState=0,
		/// <summary>
		/// A <see cref="LLPluginBase.Cue"/>
		/// </summary>
		Cue,
		/// <summary>
		/// A <see cref="LiveCueList"/> or <see cref="CueList"/> (does the same thing)
		/// </summary>
		CueList,
		/// <summary>
		/// A <see cref="ColourMix"/> (a colour palette)
		/// </summary>
		Palette,
		/// <summary>
		/// A <see cref="BaseFixture"/>
		/// </summary>
		Fixture,
		/// <summary>
		/// A <see cref="FixtureGroup"/>
		/// </summary>
		[Description( "Fixture Group" )]
		FixtureGroup,
		/// <summary>
		/// A <see cref="SubmasterControl"/>
		/// </summary>
		Submaster,
		/// <summary>
		/// The master fader thats fixed on the right
		/// </summary>
		Master,
	}

	/// <summary>
	/// Everything that can be bound to HotKeys
	/// </summary>
	public enum __HotKeyAction
	{
		/// <summary>
		/// Shows the help entry of the page displayed
		/// </summary>
		Help=0,
		/// <summary>
		/// Sends a global MIDI tap
		/// </summary>
		[EnumStatus(AccessLevel2.Hidden)]
		Tap,
		/// <summary>
		/// Send the form currently to the back
		/// </summary>
		[Description("Send Window to Back")]
		SendBackWindow,
		/// <summary>
		/// Opens a specified form
		/// </summary>
		[Description("Open Window")]
		OpenWindow,
		/// <summary>
		/// Brings a specified form to the front
		/// </summary>
		[Description("Bring Window to Front")]
		BringToFrontWindow,
		/// <summary>
		/// Pauses DAS
		/// </summary>
		[Description("Freeze All")]
		FreezeAll,
		/// <summary>
		/// Pauses DAS inc. shapegens
		/// </summary>
		[Description("Freeze All (Including Shapegens)")]
		FreezeIncShapes,
		/// <summary>
		/// A page tab forward
		/// </summary>
		[Description("Next Page")]
		PageAdvance,
		/// <summary>
		/// A page tab backwards
		/// </summary>
		[Description("Previous Page")]
		PagePrevious,
		/// <summary>
		/// Does the go live command
		/// </summary>
		[Description("Go Live")]
		GoLive,
		/// <summary>
		/// Send a cuelist back one step
		/// </summary>
		[EnumStatus(AccessLevel2.Hidden)]
		[Description("CueList: Step Back")]
		CueListStepBack,
		/// <summary>
		/// Send a cuelist back one fade
		/// </summary>
		[EnumStatus(AccessLevel2.Hidden)]
		[Description("CueList: Fade Back")]
		CueListFadeBack,
		/// <summary>
		/// Send a cuelist forward to the end of the step
		/// </summary>
		[EnumStatus(AccessLevel2.Hidden)]
		[Description("CueList: Step Forward")]
		CueListFastFoward,
		/// <summary>
		/// Pause a cuelist
		/// </summary>
		[EnumStatus(AccessLevel2.Hidden)]
		[Description("CueList: Pause")]
		CueListPause,
		/// <summary>
		/// Stops a cuelist
		/// </summary>
		[Description("CueList: Stop")]
		[EnumStatus(AccessLevel2.Hidden)]
		CueListStop,
		/// <summary>
		/// Advance a cuelist one fade
		/// </summary>
		[Description("CueList: Fade Forward")]
		[EnumStatus(AccessLevel2.Hidden)]
		CueListStep,
		/// <summary>
		/// Advance a cuelist one step
		/// </summary>
		[Description("CueList: Go")]
		[EnumStatus(AccessLevel2.Hidden)]
		CueListGo,
		/// <summary>
		/// Send an item into flash mode
		/// </summary>
		Flash,
		/// <summary>
		/// Toggles an item
		/// </summary>
		Toggle,
		/// <summary>
		/// Sets an future time where an item will to into flash mode
		/// </summary>
		[Description("Timed Flash")]
		TimedFlash,
		/// <summary>
		/// Send all graves into release mode
		/// </summary>
		[Description("Clear All Flashed/Toggled")]
		ClearAllFlash,
		/// <summary>
		/// Selects an item on the stack
		/// </summary>
		Select,
		/// <summary>
		/// Sets blackout mode on and off
		/// </summary>
		[Description("Toggle Blackout")]
		BlackoutToggle,
		/// <summary>
		/// Sets blackout mode on
		/// </summary>
		Blackout,
		/// <summary>
		/// Restores system to normal (after a go live or a blackout)
		/// </summary>
		[Description("Restore from Blackout")]
		BlackoutRestore,
	}

	/// <summary>
	/// The parts of a colour mix
	/// </summary>
	public enum __colMixPart
	{
		/// <summary> Red component </summary>
		Red=0,
		/// <summary> Green component </summary>
		Green,
		/// <summary> Blue component </summary>
		Blue,
		/// <summary> Cyan component </summary>
		Cyan,
		/// <summary> Magenta component </summary>
		Magenta,
		/// <summary> Yellow component </summary>
		Yellow,
		/// <summary> Hue component </summary>
		Hue,
		/// <summary> Saturation component </summary>
		Saturation,
		/// <summary> Lightness component </summary>
		Lightness,
		/// <summary> Not part of a colour mix </summary>
		NotColMix,
	}

	/// <summary>
	/// The ways in which a palette can be applied
	/// </summary>
	public enum __palType
	{
		/// <summary> The palette is scrolled to </summary>
		scroll=0,
		/// <summary> The palette is snapped to </summary>
		snap,
	}

	#endregion

}

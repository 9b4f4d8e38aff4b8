/// <summary>
/// The effect a fixture group drives its shape generators with. One value flows from the group
/// (FixtureGroup2.Mode, stored as an integer under ProjectionType) into the shape settings
/// (EffectPreset.CreateProfile), the effect engine (WaveEffects.ApplyEffectMode, WaveformBuffer)
/// and the mode list of the group editor, which offers the values 0 to 19 that have an output
/// and a label.
/// </summary>
public enum EffectMode : int
{
	/// <summary> No effect; also the mode of a group whose file holds none. </summary>
	None = 0,
	Default = None,

	// The effects with a preset, a label and an output come first, so the editor's 0 to 19 scan
	// finds them.
	Fade = 1,
	Strobe = 2,
	Wave = 3,
	Pulse = 4,
	Chase = 5,
	Static = 6,
	Flicker = 7,
	Circle = 8,
	Fire = 9,
	Rainbow = 10,
	Breathe = 11,
	Manual = 12,
	Step = 13,
	Random = 14,
	Sparkle = 15,
	Bounce = 16,
	Sweep = 17,
	Hold = 18,
	ColorCycle = 19,
	Custom = 20,
	Plugin = 21,

	// The waveforms of WaveEffects.
	/// <summary> Steps built from the group's shape records (AdjustGroupIntervals, ApplyStepShape). </summary>
	Steps = 22,
	/// <summary> The shape generator's preview group: its records are steps (PreviewJobRunner). </summary>
	fzg = Steps,
	Sine = 23,
	LogarithmicFadeOffset = 24,
	HalfSine = 25,
	CenteredSine = 26,
	ThresholdRamp = 27,
	TriangleSine = 28,
	SquaredSine = 29,
	ArctanWave = 30,
	SineCosineProduct = 31,
	Log10Mirror = 32,
	LogarithmicFade = 33,
	LogSymmetric = 34,
	CosineSineMix = 35,
	CosineProduct = 36,
	DoubleCosine = 37,
	SquaredSineOffset = 38,
	TriangleOffset = 39,
	/// <summary> Samples the anchor's curves instead of a waveform. </summary>
	Shape = 40,

	// Group kinds and behaviours.
	VsProjection = 41,
	PixelProjection = 42,
	Intensity = 43,
	ReadOnly = 44,
	Basic = 45,
	MultiFixture = 46,
}

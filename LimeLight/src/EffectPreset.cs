/*
 * Builds the parameter layout for each EffectMode and answers static questions about modes.
 * CreateProfile starts every preset from the same eight ParameterRange slots, then the mode's case
 * sets labels, input and output ranges, steps and starting values on the slots that mode uses. A
 * slot whose ShortLabel is left empty is skipped by CountActiveParams, so a case decides how many
 * parameters are active by which short labels it fills. GetParameter gives index access to the
 * slots. GetDescription, GetLabel and HasOutput are plain per-mode lookups, and ToSignedScale is a
 * standalone numeric mapping.
 */
using System;

public sealed class EffectPreset
{
	/// <summary>
	/// The eight parameter slots. GetParameter maps them to indexes 0 to 7 in declaration order,
	/// and CountActiveParams checks each one's ShortLabel.
	/// </summary>
	public ParameterRange FirstParam;
	public ParameterRange SecondParam;
	public ParameterRange ThirdParam;
	public ParameterRange FourthParam;
	public ParameterRange FifthParam;
	public ParameterRange SixthParam;
	public ParameterRange SeventhParam;
	public ParameterRange EighthParam;

	/// <summary>
	/// Sets none of the slots itself. CreateProfile builds the first four and the eighth and fills
	/// the rest according to the mode.
	/// </summary>
	public EffectPreset()
	{
	}

	/// <summary>
	/// Returns a preset for the given mode, or null for any mode without a case, such as None or
	/// Plugin. The long-label keys given to the fifth, sixth and seventh slots are the same decoder
	/// keys that FixtureMatcher.SetFilterFromKey compares against for its Zoom, Focus and Shutter
	/// filters.
	/// </summary>
	public static EffectPreset CreateProfile(EffectMode mode)
	{
		var preset = new EffectPreset();
		// The first four slots come from factories: two bipolar and two unipolar, each pair called
		// once with false and once with true.
		preset.FirstParam = ParameterRange.CreateBipolar(false);
		preset.SecondParam = ParameterRange.CreateBipolar(true);
		preset.ThirdParam = ParameterRange.CreateUnipolar(false);
		preset.FourthParam = ParameterRange.CreateUnipolar(true);
		// Slots five to seven are not built by a factory. Here only their IsBipolar flag is
		// cleared, and the switch below sets their labels and ranges.
		preset.FifthParam.IsBipolar = false;
		preset.SixthParam.IsBipolar = false;
		preset.SeventhParam.IsBipolar = false;
		// Every mode starts with a default eighth slot. Only Manual and Custom touch it again.
		preset.EighthParam = ParameterRange.CreateDefault();
		switch (mode)
		{
		// Fade: the fifth and sixth slots run from 0 to 2 in steps of 0.1, start at 1, and have
		// the same output span. The seventh runs from 0 to 1 in steps of 0.05 but is paired with
		// an output of 0 to 100.
		case EffectMode.Fade:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580191966);
			preset.FifthParam.InputMin = 0f;
			preset.FifthParam.InputMax = 2f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 0f;
			preset.FifthParam.OutputMax = 2f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580191943);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580192049);
			preset.SixthParam.InputMin = 0f;
			preset.SixthParam.InputMax = 2f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 0f;
			preset.SixthParam.OutputMax = 2f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580191943);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580192026);
			preset.SeventhParam.InputMin = 0f;
			preset.SeventhParam.InputMax = 1f;
			preset.SeventhParam.Current = 1f;
			preset.SeventhParam.Increment = 0.05f;
			preset.SeventhParam.OutputMin = 0f;
			preset.SeventhParam.OutputMax = 100f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580175285);
			return preset;
		// Wave: only the fifth slot gets a range, from -1 to 1, which is the only signed range a
		// fifth slot receives. Sixth and seventh get long labels with empty short labels, so they
		// do not count as active.
		case EffectMode.Wave:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192014);
			preset.FifthParam.InputMin = -1f;
			preset.FifthParam.InputMax = 1f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.05f;
			preset.FifthParam.OutputMin = -1f;
			preset.FifthParam.OutputMax = 1f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Strobe: the fifth slot spans 1 to 10 with an increment of 1, giving ten whole-number
		// positions.
		case EffectMode.Strobe:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192126);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Random: all three of slots five to seven span 1 to 10 in steps of 0.1, start at 1, and
		// have matching output spans.
		case EffectMode.Random:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192109);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580192086);
			preset.SixthParam.InputMin = 1f;
			preset.SixthParam.InputMax = 10f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 10f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580192191);
			preset.SeventhParam.InputMin = 1f;
			preset.SeventhParam.InputMax = 10f;
			preset.SeventhParam.Current = 1f;
			preset.SeventhParam.Increment = 0.1f;
			preset.SeventhParam.OutputMin = 1f;
			preset.SeventhParam.OutputMax = 10f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580240301);
			return preset;
		// Breathe: two active slots spanning 1 to 10. Their short-label keys are the reverse of
		// Random's first two, and the seventh slot is inactive.
		case EffectMode.Breathe:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192086);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580192109);
			preset.SixthParam.InputMin = 1f;
			preset.SixthParam.InputMax = 10f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 10f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Flicker: only the fifth slot is active, spanning 1 to 10 in steps of 0.1.
		case EffectMode.Flicker:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192086);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Sparkle sets every field to the same values and keys as Random.
		case EffectMode.Sparkle:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192109);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580192086);
			preset.SixthParam.InputMin = 1f;
			preset.SixthParam.InputMax = 10f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 10f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580192191);
			preset.SeventhParam.InputMin = 1f;
			preset.SeventhParam.InputMax = 10f;
			preset.SeventhParam.Current = 1f;
			preset.SeventhParam.Increment = 0.1f;
			preset.SeventhParam.OutputMin = 1f;
			preset.SeventhParam.OutputMax = 10f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580240301);
			return preset;
		// Static: all three of slots five to seven get only long labels with empty short labels,
		// so they add nothing to CountActiveParams.
		case EffectMode.Static:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = string.Empty;
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Pulse: the fifth and sixth slots match Fade's exactly. Unlike Fade, the seventh slot is
		// left inactive with an empty short label.
		case EffectMode.Pulse:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580191966);
			preset.FifthParam.InputMin = 0f;
			preset.FifthParam.InputMax = 2f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 0f;
			preset.FifthParam.OutputMax = 2f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580191943);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580192049);
			preset.SixthParam.InputMin = 0f;
			preset.SixthParam.InputMax = 2f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 0f;
			preset.SixthParam.OutputMax = 2f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580191943);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Bounce: only the fifth slot is active. The sixth slot receives the long-label key that
		// the other cases give the seventh.
		case EffectMode.Bounce:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192174);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Sweep: the sixth slot's input runs from 0.1 to 1 in steps of 0.01 and starts at 0.15,
		// but its output span is 1 to 1000.
		case EffectMode.Sweep:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192174);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580192153);
			preset.SixthParam.InputMin = 0.1f;
			preset.SixthParam.InputMax = 1f;
			preset.SixthParam.Current = 0.15f;
			preset.SixthParam.Increment = 0.01f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 1000f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580175285);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Chase: all three slots span 1 to 1000 in whole steps, start at 150, and have identical
		// input and output spans.
		case EffectMode.Chase:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192135);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 1000f;
			preset.FifthParam.Current = 150f;
			preset.FifthParam.Increment = 1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 1000f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580175285);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580192218);
			preset.SixthParam.InputMin = 1f;
			preset.SixthParam.InputMax = 1000f;
			preset.SixthParam.Current = 150f;
			preset.SixthParam.Increment = 1f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 1000f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580175285);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580190268);
			preset.SeventhParam.InputMin = 1f;
			preset.SeventhParam.InputMax = 1000f;
			preset.SeventhParam.Current = 150f;
			preset.SeventhParam.Increment = 1f;
			preset.SeventhParam.OutputMin = 1f;
			preset.SeventhParam.OutputMax = 1000f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580175285);
			return preset;
		// Hold sets the same labels as Static: only long labels, so slots five to seven stay
		// inactive.
		case EffectMode.Hold:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = string.Empty;
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Fire: the fifth slot spans 1 to 10. The sixth and seventh both use Sweep's sixth-slot
		// shape: input 0.1 to 1, step 0.01, start 0.15, output 1 to 1000.
		case EffectMode.Fire:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580192174);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580190240);
			preset.SixthParam.InputMin = 0.1f;
			preset.SixthParam.InputMax = 1f;
			preset.SixthParam.Current = 0.15f;
			preset.SixthParam.Increment = 0.01f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 1000f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580175285);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580190333);
			preset.SeventhParam.InputMin = 0.1f;
			preset.SeventhParam.InputMax = 1f;
			preset.SeventhParam.Current = 0.15f;
			preset.SeventhParam.Increment = 0.01f;
			preset.SeventhParam.OutputMin = 1f;
			preset.SeventhParam.OutputMax = 1000f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580175285);
			return preset;
		// Circle: three slots spanning 1 to 10. The first two step by 0.1 and the seventh by 1, so
		// it takes only whole values.
		case EffectMode.Circle:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580190306);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580190295);
			preset.SixthParam.InputMin = 1f;
			preset.SixthParam.InputMax = 10f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 10f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580190278);
			preset.SeventhParam.InputMin = 1f;
			preset.SeventhParam.InputMax = 10f;
			preset.SeventhParam.Current = 1f;
			preset.SeventhParam.Increment = 1f;
			preset.SeventhParam.OutputMin = 1f;
			preset.SeventhParam.OutputMax = 10f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580240301);
			return preset;
		// Rainbow: the same ranges as Circle. The fifth slot shares Circle's short-label key,
		// while the sixth and seventh use their own keys.
		case EffectMode.Rainbow:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580190306);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580190391);
			preset.SixthParam.InputMin = 1f;
			preset.SixthParam.InputMax = 10f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 10f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580190366);
			preset.SeventhParam.InputMin = 1f;
			preset.SeventhParam.InputMax = 10f;
			preset.SeventhParam.Current = 1f;
			preset.SeventhParam.Increment = 1f;
			preset.SeventhParam.OutputMin = 1f;
			preset.SeventhParam.OutputMax = 10f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580240301);
			return preset;
		// ColorCycle matches Rainbow field for field, including every short-label key.
		case EffectMode.ColorCycle:
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = StringDecoder.DecryptString(-580190306);
			preset.FifthParam.InputMin = 1f;
			preset.FifthParam.InputMax = 10f;
			preset.FifthParam.Current = 1f;
			preset.FifthParam.Increment = 0.1f;
			preset.FifthParam.OutputMin = 1f;
			preset.FifthParam.OutputMax = 10f;
			preset.FifthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153515);
			preset.SixthParam.ShortLabel = StringDecoder.DecryptString(-580190391);
			preset.SixthParam.InputMin = 1f;
			preset.SixthParam.InputMax = 10f;
			preset.SixthParam.Current = 1f;
			preset.SixthParam.Increment = 0.1f;
			preset.SixthParam.OutputMin = 1f;
			preset.SixthParam.OutputMax = 10f;
			preset.SixthParam.Unit = StringDecoder.DecryptString(-580240301);
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = StringDecoder.DecryptString(-580190366);
			preset.SeventhParam.InputMin = 1f;
			preset.SeventhParam.InputMax = 10f;
			preset.SeventhParam.Current = 1f;
			preset.SeventhParam.Increment = 1f;
			preset.SeventhParam.OutputMin = 1f;
			preset.SeventhParam.OutputMax = 10f;
			preset.SeventhParam.Unit = StringDecoder.DecryptString(-580240301);
			return preset;
		// Manual: mainly adjusts short labels. First and third get text and the other slots are
		// blanked, so at most those two add to the count. The third's output maximum is raised to
		// 100, and the eighth slot is rebuilt with another CreateDefault call, replacing the one
		// made earlier.
		case EffectMode.Manual:
			preset.FirstParam.ShortLabel = StringDecoder.DecryptString(-580190338);
			preset.SecondParam.ShortLabel = string.Empty;
			preset.ThirdParam.ShortLabel = StringDecoder.DecryptString(-580190453);
			preset.ThirdParam.OutputMax = 100f;
			preset.FourthParam.ShortLabel = string.Empty;
			preset.FifthParam.ShortLabel = string.Empty;
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.ShortLabel = string.Empty;
			preset.EighthParam = ParameterRange.CreateDefault();
			return preset;
		// Step: the third and fourth slots start at 0.5. The sixth and seventh slots both receive
		// the same long-label key.
		case EffectMode.Step:
			preset.ThirdParam.Current = 0.5f;
			preset.FourthParam.Current = 0.5f;
			preset.FifthParam.LongLabel = StringDecoder.DecryptString(-580153414);
			preset.FifthParam.ShortLabel = string.Empty;
			preset.SixthParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.LongLabel = StringDecoder.DecryptString(-580153504);
			preset.SeventhParam.ShortLabel = string.Empty;
			return preset;
		// Custom: the first two slots get input 0 to 2, a negative span of 0 to -2, steps of 0.01,
		// a start of 1 and an output of 0 to 200. The third and fourth start at 1 with output 0 to
		// 100. The eighth slot gets a short label and a start of 1.
		case EffectMode.Custom:
			preset.FirstParam.ShortLabel = StringDecoder.DecryptString(-580190427);
			preset.FirstParam.InputMin = 0f;
			preset.FirstParam.InputMax = 2f;
			preset.FirstParam.NegativeMin = 0f;
			preset.FirstParam.NegativeMax = -2f;
			preset.FirstParam.Current = 1f;
			preset.FirstParam.Increment = 0.01f;
			preset.FirstParam.OutputMin = 0f;
			preset.FirstParam.OutputMax = 200f;
			preset.FirstParam.Unit = StringDecoder.DecryptString(-580175285);
			preset.SecondParam.ShortLabel = StringDecoder.DecryptString(-580190416);
			preset.SecondParam.InputMin = 0f;
			preset.SecondParam.InputMax = 2f;
			preset.SecondParam.NegativeMin = 0f;
			preset.SecondParam.NegativeMax = -2f;
			preset.SecondParam.Current = 1f;
			preset.SecondParam.Increment = 0.01f;
			preset.SecondParam.OutputMin = 0f;
			preset.SecondParam.OutputMax = 200f;
			preset.SecondParam.Unit = StringDecoder.DecryptString(-580175285);
			preset.ThirdParam.ShortLabel = StringDecoder.DecryptString(-580190517);
			preset.ThirdParam.Current = 1f;
			preset.ThirdParam.OutputMin = 0f;
			preset.ThirdParam.OutputMax = 100f;
			preset.FourthParam.ShortLabel = StringDecoder.DecryptString(-580190494);
			preset.FourthParam.Current = 1f;
			preset.FourthParam.OutputMin = 0f;
			preset.FourthParam.OutputMax = 100f;
			preset.FifthParam.ShortLabel = string.Empty;
			preset.SixthParam.ShortLabel = string.Empty;
			preset.SeventhParam.ShortLabel = string.Empty;
			preset.EighthParam.ShortLabel = StringDecoder.DecryptString(-580190471);
			preset.EighthParam.Current = 1f;
			return preset;
		// Reached by None, Plugin and any value without a case, so callers must handle a null
		// preset.
		default:
			return null;
		}
	}

	/// <summary>
	/// Returns decoded help text for a mode. Wave, Pulse, Chase and Circle join two pieces with
	/// Environment.NewLine, and Fire joins three. Rainbow and Breathe share one text. Modes without
	/// a case, such as Random, Sparkle, Bounce, Sweep, Hold, ColorCycle and Custom, get an empty
	/// string, the same as None.
	/// </summary>
	public static string GetDescription(EffectMode mode)
	{
		switch (mode)
		{
		case EffectMode.None:
			return string.Empty;
		case EffectMode.Fade:
			return StringDecoder.DecryptString(-580190576);
		case EffectMode.Strobe:
			return StringDecoder.DecryptString(-580190538);
		case EffectMode.Wave:
			return StringDecoder.DecryptString(-580190654) + Environment.NewLine + StringDecoder.DecryptString(-580190612);
		case EffectMode.Pulse:
			return StringDecoder.DecryptString(-580190702) + Environment.NewLine + StringDecoder.DecryptString(-580190674);
		case EffectMode.Chase:
			return StringDecoder.DecryptString(-580190743) + Environment.NewLine + StringDecoder.DecryptString(-580190906);
		case EffectMode.Static:
			return StringDecoder.DecryptString(-580190970);
		case EffectMode.Flicker:
			return StringDecoder.DecryptString(-580190930);
		case EffectMode.Circle:
			return StringDecoder.DecryptString(-580191007) + Environment.NewLine + StringDecoder.DecryptString(-580191066);
		case EffectMode.Fire:
			return StringDecoder.DecryptString(-580191150) + Environment.NewLine + StringDecoder.DecryptString(-580191203) + Environment.NewLine + StringDecoder.DecryptString(-580197427);
		case EffectMode.Rainbow:
		case EffectMode.Breathe:
			return StringDecoder.DecryptString(-580197494);
		case EffectMode.Manual:
			return StringDecoder.DecryptString(-580197467);
		case EffectMode.Step:
			return StringDecoder.DecryptString(-580197567);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Returns a decoded display name for each of the fourteen listed modes and an empty string for
	/// every other mode. Pulse and Static pass the same decoder key, so they show the same name.
	/// </summary>
	public static string GetLabel(EffectMode mode)
	{
		switch (mode)
		{
		case EffectMode.None:
			return StringDecoder.DecryptString(-580197626);
		case EffectMode.Fade:
			return StringDecoder.DecryptString(-580197609);
		case EffectMode.Strobe:
			return StringDecoder.DecryptString(-580197606);
		case EffectMode.Wave:
			return StringDecoder.DecryptString(-580197592);
		case EffectMode.Pulse:
			return StringDecoder.DecryptString(-580197690);
		case EffectMode.Chase:
			return StringDecoder.DecryptString(-580197685);
		case EffectMode.Static:
			return StringDecoder.DecryptString(-580197690);
		case EffectMode.Flicker:
			return StringDecoder.DecryptString(-580197669);
		case EffectMode.Circle:
			return StringDecoder.DecryptString(-580197656);
		case EffectMode.Fire:
			return StringDecoder.DecryptString(-580197758);
		case EffectMode.Rainbow:
			return StringDecoder.DecryptString(-580197742);
		case EffectMode.Breathe:
			return StringDecoder.DecryptString(-580197713);
		case EffectMode.Manual:
			return StringDecoder.DecryptString(-580197821);
		case EffectMode.Step:
			return StringDecoder.DecryptString(-580197808);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// True for every mode except None, Manual, Custom and Plugin.
	/// </summary>
	public static bool HasOutput(EffectMode mode)
	{
		switch (mode)
		{
		case EffectMode.None:
		case EffectMode.Manual:
		case EffectMode.Custom:
		case EffectMode.Plugin:
			return false;
		default:
			return true;
		}
	}

	/// <summary>
	/// Maps a value around a midpoint of 0.5 to a signed magnitude: below 0.5 the result is
	/// negative, above 0.5 it is positive. Example: 0 gives -500, 0.25 gives -15487.5, 0.75 gives
	/// 15487.5 and 1 gives 500. The magnitude rises toward 30475 as the value approaches 0.5 from
	/// either side.
	/// </summary>
	public static float ToSignedScale(float value)
	{
		float offset = value - 0.5f;
		if (offset < 0f)
		{
			return -((0.5f + offset) * 59950f) - 500f;
		}
		if (offset > 0f)
		{
			return (0.5f - offset) * 59950f + 500f;
		}
		// Reached only when the value is exactly 0.5, or NaN, since both comparisons are false for
		// NaN.
		return float.PositiveInfinity;
	}

	/// <summary>
	/// Counts one plus each slot whose ShortLabel differs from the empty string, so the result is
	/// between 1 and 9. The comparison uses string value equality, so a null label counts as
	/// active.
	/// </summary>
	public int CountActiveParams()
	{
		int count = 1;
		if (FirstParam.ShortLabel != string.Empty)
		{
			count++;
		}
		if (SecondParam.ShortLabel != string.Empty)
		{
			count++;
		}
		if (ThirdParam.ShortLabel != string.Empty)
		{
			count++;
		}
		if (FourthParam.ShortLabel != string.Empty)
		{
			count++;
		}
		if (FifthParam.ShortLabel != string.Empty)
		{
			count++;
		}
		if (SixthParam.ShortLabel != string.Empty)
		{
			count++;
		}
		if (SeventhParam.ShortLabel != string.Empty)
		{
			count++;
		}
		if (EighthParam.ShortLabel != string.Empty)
		{
			count++;
		}
		return count;
	}

	/// <summary>
	/// Indexes follow declaration order: 0 is FirstParam and 7 is EighthParam. The returned slot is
	/// the preset's own field value.
	/// </summary>
	public ParameterRange GetParameter(int index)
	{
		switch (index)
		{
		case 0:
			return FirstParam;
		case 1:
			return SecondParam;
		case 2:
			return ThirdParam;
		case 3:
			return FourthParam;
		case 4:
			return FifthParam;
		case 5:
			return SixthParam;
		case 6:
			return SeventhParam;
		case 7:
			return EighthParam;
		default:
			// Any index outside 0 to 7, including negative ones, raises a LightingException.
			throw new LightingException(StringDecoder.DecryptString(-580197779));
		}
	}
}

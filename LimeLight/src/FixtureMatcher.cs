/*
 * Holds five filters for one Fixture and tests ShapeSettings against them. SetFilterFromKey picks
 * which filter to set from a key. Matches requires each of five ShapeSettings values to equal its
 * filter unless that filter is still the wildcard -3. SameFilterAs compares two matchers filter by
 * filter, so only matchers with identical values, wildcards included, are treated as the same.
 */
using LimeLight.LLDataStructure;

public sealed class FixtureMatcher
{
	public Fixture Fixture;

	public SyncHub Context;

	/// <summary>
	/// -3 is the wildcard: while a filter holds it, Matches accepts any value for that position.
	/// </summary>
	public float PanFilter = -3f;

	public float TiltFilter = -3f;

	public float ZoomFilter = -3f;

	public float FocusFilter = -3f;

	public float ShutterFilter = -3f;

	public FixtureMatcher(Fixture fixture)
	{
		Fixture = fixture;
	}

	public void SetFilterFromKey(string filter, float value)
	{
		// A null result from StripPrefix leaves every filter unchanged, and so does a key that
		// matches none of the five.
		string key = Channel.StripPrefix(filter);
		if (key == null)
		{
			return;
		}
		if (key == StringDecoder.DecryptString(-580153438))
		{
			PanFilter = value;
		}
		else if (key == StringDecoder.DecryptString(-580153418))
		{
			TiltFilter = value;
		}
		else if (key == StringDecoder.DecryptString(-580153414))
		{
			ZoomFilter = value;
		}
		else if (key == StringDecoder.DecryptString(-580153515))
		{
			FocusFilter = value;
		}
		else if (key == StringDecoder.DecryptString(-580153504))
		{
			ShutterFilter = value;
		}
	}

	/// <summary>
	/// Pairs first weight with Pan, second weight with Tilt, OffsetX with Zoom, OffsetY with Focus
	/// and Scale with Shutter. Comparisons are exact float equality, so 0.5 does not match a filter
	/// of 0.50001.
	/// </summary>
	public bool Matches(FixtureGroup2 group, ShapeSettings value)
	{
		if (value.GetFirstWeight() == PanFilter || PanFilter == -3f)
		{
			if (value.GetSecondWeight() == TiltFilter || TiltFilter == -3f)
			{
				if (value.GetOffsetX() == ZoomFilter || ZoomFilter == -3f)
				{
					if (value.GetOffsetY() == FocusFilter || FocusFilter == -3f)
					{
						return value.GetScale() == ShutterFilter || ShutterFilter == -3f;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Uses exact equality on all five filters, so a wildcard only equals another wildcard.
	/// </summary>
	public bool SameFilterAs(FixtureMatcher value)
	{
		return value.PanFilter == PanFilter && value.TiltFilter == TiltFilter && value.ZoomFilter == ZoomFilter && value.FocusFilter == FocusFilter && value.ShutterFilter == ShutterFilter;
	}
}

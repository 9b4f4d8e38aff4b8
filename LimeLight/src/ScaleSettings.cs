/*
 * Holds three float fractions alongside flags and integer counters. Both constructors route their
 * values through the setters, so each fraction is at most 1.0 and anything below -5.0 becomes 0.0.
 */
using Sanford.Multimedia;
using System.Windows.Forms;
using System.Media;
using Sanford.Multimedia.Timers;
using Sanford.Threading;

public sealed class ScaleSettings
{
    public bool IsEnabled;
    public bool IsVisible;
    public bool IsLocked;
    private float fractionOne;
    private float fractionTwo;
    private float fractionThree;
    public int Stage;
    public int Tier;
    public int Rank;
    /// <summary>
    /// The parameterless constructor passes this value, and -3 lies inside the accepted range, so
    /// each fraction starts at -3.0.
    /// </summary>
    public static readonly int DefaultValue = -3;
    public static readonly int FallbackValue = -2;

    public ScaleSettings()
    {
        this.SetFractionOne(DefaultValue);
        this.SetFractionTwo(DefaultValue);
        this.SetFractionThree(DefaultValue);
    }

    public ScaleSettings(float b, float c, float e)
    {
        this.SetFractionOne(b);
        this.SetFractionTwo(c);
        this.SetFractionThree(e);
    }

    public float GetFractionOne()
    {
        return fractionOne;
    }

    public void SetFractionOne(float b)
    {
        // Values below -5.0 reset to 0.0 instead of clamping to -5.0. For example, -6 gives 0, -5
        // stays -5, and 1.5 gives 1.
        if (b < -5.0f)
        {
            fractionOne = 0.0f;
            return;
        }
        fractionOne = b > 1.0f ? 1.0f : b;
    }
  
    public float GetFractionTwo()
    {
        return fractionTwo;
    }

    public void SetFractionTwo(float b)
    {
        if (b < -5.0f)
        {
            fractionTwo = 0.0f;
            return;
        }
        fractionTwo = b > 1.0f ? 1.0f : b;
    }

    public float GetFractionThree()
    {
        return fractionThree;
    }

    public void SetFractionThree(float b)
    {
        if (b < -5.0f)
        {
            fractionThree = 0.0f;
            return;
        }
        fractionThree = b > 1.0f ? 1.0f : b;
    }
}

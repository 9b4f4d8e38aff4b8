using System;
using System.Windows.Forms;

using LimeLight.LLDataStructure;

/// <summary>
/// Holds three channel slots; SetChannel puts r/c/h in slot 0, g/m/s in slot 1 and b/y/l in slot 2,
/// and the colour space follows the last channel that was set.
/// </summary>
public sealed class ColourMixer {
	#region Variables
public LimeLight.LLDataStructure.ColourStack.__ColSpace ColourSpace;
public ColourMixer(LimeLight.LLDataStructure.ColourStack.__ColSpace b) : this() {
    ColourSpace = b;
}
public ColourMixer() {
    for (int b = 0; b < 3; b++) {
        // Each slot starts as a placeholder entry with index -1 and scale 1, so a new mixer
        // reports itself fully on and the Scale methods find a Target in every slot.
        Channels[b] = new ColMixWrapper(new CueEntry(-1, new Span(0f, 0f), 0f, 0f, 1f, 0f, 0f, 0f, 0f));
    }
}
	///<summary> 
///The red or cyan channel. If these are null, None is chosen. 
///</summary> 
public int ChannelIndex0() {
    if (Channels[0] == null) {
        return -1;
    }
    return Channels[0].Target.GetCueIndex();
}
	///<summary> 
///The green or magenta channel. 
///</summary> 
public int ChannelIndex1() {
    if (Channels[1] == null) {
        return -1;
    }
    return Channels[1].Target.GetCueIndex();
}
	///<summary> 
///The blue or yellow channel. 
///</summary> 
public int ChannelIndex2() {
    if (Channels[2] == null) {
        return -1;
    }
    return Channels[2].Target.GetCueIndex();
}
	///<summary>  
///The multipler on red or cyan. 
///</summary>
public float ChannelLevel0() {
    if (Channels[0] == null) {
        return 0;
    }
    return Channels[0].Target.scale;
}
	///<summary> 
///The multipler on green or magenta. 
///</summary> 
public float ChannelLevel1() {
    if (Channels[1] == null) {
        return 0;
    }
    return Channels[1].Target.scale;
}
	///<summary> 
///The multipler on blue or yellow. 
///</summary> 
public float ChannelLevel2() {
    if (Channels[2] == null) {
        return 0;
    }
    return Channels[2].Target.scale;
}
	/// <summary> 
/// True if the multipliers are all one 
/// </summary> 
public bool IsFullyOn() {
    return ChannelLevel0() == 1 && ChannelLevel1() == 1 && ChannelLevel2() == 1;
}
	///<summary> 
///Adds a row in to a livelight colourstack. 
///Based on the active part of that row, this function will place 
///that particular channel at the right place in the stack. 
///R, C, or H -> Channels[0] 
///G, M, or S -> Channels[1] 
///B, Y, or L -> Channels[2] 
///</summary> 
public void SetChannel(ColMixWrapper b) {
    // A channel whose fixture Start is -2 is ignored entirely, and neither the colour space nor
    // any slot changes.
    if (b.Target.GetFixture().Start != -2) {
        LimeLight.LLDataStructure.__colMixPart c = b.ColMix;
        switch (c) {
        case LimeLight.LLDataStructure.__colMixPart.Red:
        case LimeLight.LLDataStructure.__colMixPart.Green:
        case LimeLight.LLDataStructure.__colMixPart.Blue:
            this.ColourSpace = LimeLight.LLDataStructure.ColourStack.__ColSpace.rgb;
            break;
        case LimeLight.LLDataStructure.__colMixPart.Cyan:
        case LimeLight.LLDataStructure.__colMixPart.Magenta:
        case LimeLight.LLDataStructure.__colMixPart.Yellow:
            this.ColourSpace = LimeLight.LLDataStructure.ColourStack.__ColSpace.Cmy;
            break;
        case LimeLight.LLDataStructure.__colMixPart.Hue:
        case LimeLight.LLDataStructure.__colMixPart.Saturation:
        case LimeLight.LLDataStructure.__colMixPart.Lightness:
            this.ColourSpace = LimeLight.LLDataStructure.ColourStack.__ColSpace.Hsl;
            break;
        }
        // Any part outside the nine listed values falls through the default and leaves the slots
        // as they were.
        switch (b.ColMix) {
        default:
            break;
        case LimeLight.LLDataStructure.__colMixPart.Red:
        case LimeLight.LLDataStructure.__colMixPart.Cyan:
        case LimeLight.LLDataStructure.__colMixPart.Hue:
            Channels[0] = b;
            break;
        case LimeLight.LLDataStructure.__colMixPart.Green:
        case LimeLight.LLDataStructure.__colMixPart.Magenta:
        case LimeLight.LLDataStructure.__colMixPart.Saturation:
            Channels[1] = b;
            break;
        case LimeLight.LLDataStructure.__colMixPart.Blue:
        case LimeLight.LLDataStructure.__colMixPart.Yellow:
        case LimeLight.LLDataStructure.__colMixPart.Lightness:
            Channels[2] = b;
            break;
        }
    }
}
	/// <summary> 
/// Increments the given channel of the colourstack by this amount × mult × pct 
/// </summary> 
public void AdvanceChannel(float b, float c, float e, int f) {
    if (Channels[f] == null) {
        return;
    }
    CueEntry g = Channels[f].Target;
    Span h = g.GetFixture();
    h.SetLength(h.GetLength() + (c * e));
    // A negative position overwrites the start outright and sets scale to pct.
    if (b >= 0) {
        // For scale below 1, pct of the unfilled share is blended in; e.g. scale 0.5, pct 0.5
        // gives l = 0.25, Start becomes 0.5×Start + 0.25×pos and scale becomes 0.75.
        if (g.scale < 1) {
            float i = 1 - g.scale;
            float l = i * e;
            h.Start = (g.scale * h.Start) + (l * b);
            g.scale += l;
        } else if (h.Start == -1) {
            h.Start = e * b;
            g.scale = e;
        }
    } else {
        h.Start = b;
        g.scale = e;
    }
    // The span is written back, so a copy returned by GetFixture would otherwise leave the fixture
    // unchanged.
    g.SetFixture(h);
}
	/// <summary>  
/// a is the position of the raw base color, Channels[stack] the  
/// LimeLight color, i.e. 
/// f(t) = a + (Channels[stack]-a) * pct 
/// </summary> 
private float BlendChannel(float b, float c, int e) {
    // A zero pct or an empty slot returns the base value unchanged.
    if (c == 0) {
        return b;
    }
    if (Channels[e] == null) {
        return b;
    }
    CueEntry f = Channels[e].Target;
    // The effective weight is pct × channel scale; e.g. pct 0.5 on scale 0.8 gives 0.4.
    float g = c == 1 ? f.scale : (c * f.scale);
    // With a set start, the result is interpolated toward the span end; e.g. base 0.2, end 0.6,
    // weight 0.5 gives 0.4.
    if (f.GetFixture().Start != -1) {
        if (g == 1) {
            Span h = f.GetFixture();
            return h.GetEnd();
        }
        if (g == 0) {
            return b;
        }
        Span i = f.GetFixture();
        return i.GetEnd() * g + (b * (1 - g));
    }
    // With a start of -1 the span length is added as an offset to the base instead of being used
    // as a target.
    if (g == 1) {
        return b + f.GetFixture().GetLength();
    }
    if (g == 0) {
        return b;
    }
    return f.GetFixture().GetLength() * g + b;
}
	/// <summary>  
/// a is the position of the raw base color, Channels[stack] the  
/// LimeLight color, i.e. 
/// f(t) = a + (Channels[stack]-a) * pct 
/// </summary> 
public float ComputeChannel(float b, float c, int e) {
    if (c == 0) {
        return b;
    }
    if (Channels[e] == null) {
        return b;
    }
    CueEntry f = Channels[e].Target;
    float g = c == 1 ? f.scale : (c * f.scale);
    if (f.GetFixture().Start != -1) {
        if (g == 1) {
            Span m = f.GetFixture();
            return m.GetEnd();
        }
        if (g == 0) {
            return b;
        }
        float h, i;
        // When ComputeDirection returns nonzero, the fade moves by its distance output and wraps
        // into 0..1; e.g. 0.9 + 0.2 gives 0.1.
        if (FadeTransition.ComputeDirection(b, f.GetFixture().GetEnd(), f.isAvailable, out h, out i) == 0) {
            Span p = f.GetFixture();
            return p.GetEnd() * g + (b * (1 - g));
        }
        float l = b + (i * g);
        // Only one wrap is applied, so a step larger than one whole turn can still leave the
        // result outside 0..1.
        if (l > 1) {
            l = l - 1;
        } else if (l < 0) {
            l = l + 1;
        }
        return l;
    }
    if (g == 1) {
        return b + f.GetFixture().GetLength();
    }
    if (g == 0) {
        return b;
    }
    return f.GetFixture().GetLength() * g + b;
}
/// <summary>
/// The MixChannel methods use the plain linear blend, without the direction-and-wrap step of
/// ComputeChannel.
/// </summary>
public float MixChannel0(float b, float c) {
    return BlendChannel(b, c, 0);
}
public float MixChannel1(float b, float c) {
    return BlendChannel(b, c, 1);
}
public float MixChannel2(float b, float c) {
    return BlendChannel(b, c, 2);
}
	#endregion
	#region Functions
public override string ToString() {
    string b = System.Enum.GetName(typeof(LimeLight.LLDataStructure.ColourStack.__ColSpace), ColourSpace);
    // The full per-channel detail is written only when all three slots are filled.
    if (Channels[0] != null && Channels[1] != null && Channels[2] != null) {
        b += StringDecoder.DecryptString(-580239464) + Channels[0].Target.GetFixture().Start + StringDecoder.DecryptString(-580157839) + Channels[0].Target.GetFixture().GetLength() + StringDecoder.DecryptString(-580239442) + Channels[1].Target.GetFixture().Start + StringDecoder.DecryptString(-580157839) + Channels[1].Target.GetFixture().GetLength() + StringDecoder.DecryptString(-580239442) + Channels[2].Target.GetFixture().Start + StringDecoder.DecryptString(-580157839) + Channels[2].Target.GetFixture().GetLength() + StringDecoder.DecryptString(-580167771);
    } else {
        b += StringDecoder.DecryptString(-580239435);
    }
    return b;
}
	/// <summary>  
/// Copies the mixer and its channels. 
/// </summary> 
public ColourMixer Clone() {
    ColourMixer b = new ColourMixer();
    b.ColourSpace = ColourSpace;
    for (int c = 0; c < 3; c++) {
        // An empty slot stays empty in the copy; the filled slots are copied through
        // ColMixWrapper.Clone.
        b.Channels[c] = Channels[c] != null ? Channels[c].Clone() : null;
    }
    return b;
}
	/// <summary> 
/// Multiples all of the multiplier values by a given value and returns the result 
/// </summary> 
public ColourMixer Scale(float b) {
    ColourMixer c = Clone();
    for (int e = 0; e < 3; e++) {
        c.Channels[e].Target.scale *= b;
    }
    return c;
}
	/// <summary> 
/// Multiples each of the multiplier values by its value and returns the result 
/// </summary> 
public ColourMixer ScaleEach(float b, float c, float e) {
    ColourMixer f = Clone();
    f.Channels[0].Target.scale *= b;
    f.Channels[1].Target.scale *= c;
    f.Channels[2].Target.scale *= e;
    return f;
}
	#endregion
public ColMixWrapper[] Channels = new ColMixWrapper[3];
}

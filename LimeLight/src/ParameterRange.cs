/// <summary>
/// Describes a parameter by labels, unit, step and current input position, and converts between its
/// input range and displayed output values. ToOutput clamps and scales linearly; when bipolar it
/// leaves values unclamped, negates the scaled result for values inside the negative range, and
/// returns OutputMin outside both ranges. ToInput reverses this, and in bipolar mode it sends
/// negative outputs to the negative range. ToFraction and FromFraction map input to 0–1 and back,
/// flipped when OutputMax is below OutputMin. The unipolar preset, for instance, turns input 0.25
/// into 0.25 × 200 = 50.
/// </summary>
public struct ParameterRange
{
	public string LongLabel;
	public string ShortLabel;
	public float InputMin;
	public float InputMax;
	public float NegativeMin;
	public float NegativeMax;
	public bool IsBipolar;
	public float Current;
	public float Increment;
	public float OutputMin;
	public float OutputMax;
	public string Unit;
	public float GetCurrentValue()
	{
		return this.ToOutput(this.Current);
	}
	public float ToOutput(float value)
	{
		float min = (this.InputMax < this.InputMin) ? this.InputMax : this.InputMin;
		float max = (this.InputMax < this.InputMin) ? this.InputMin : this.InputMax;
		if (!this.IsBipolar)
		{
			if (value >= max)
			{
				value = max;
			}
			else if (value <= min)
			{
				value = min;
			}
			return (value - this.InputMin) / (this.InputMax - this.InputMin) * (this.OutputMax - this.OutputMin) + this.OutputMin;
		}
		float negMin = (this.NegativeMax < this.NegativeMin) ? this.NegativeMax : this.NegativeMin;
		float negMax = (this.NegativeMax < this.NegativeMin) ? this.NegativeMin : this.NegativeMax;
		if (value <= max && value >= min)
		{
			return (value - this.InputMin) / (this.InputMax - this.InputMin) * (this.OutputMax - this.OutputMin) + this.OutputMin;
		}
		if (value <= negMax && value >= negMin)
		{
			return -((value - this.NegativeMin) / (this.NegativeMax - this.NegativeMin) * (this.OutputMax - this.OutputMin) + this.OutputMin);
		}
		return this.OutputMin;
	}
	public float ToInput(float value)
	{
		float min = (this.OutputMax < this.OutputMin) ? this.OutputMax : this.OutputMin;
		float max = (this.OutputMax < this.OutputMin) ? this.OutputMin : this.OutputMax;
		if (this.IsBipolar && value < 0f)
		{
			value = -value;
			if (value >= max)
			{
				value = max;
			}
			else if (value <= min)
			{
				value = min;
			}
			return (value - this.OutputMin) / (this.OutputMax - this.OutputMin) * (this.NegativeMax - this.NegativeMin) + this.NegativeMin;
		}
		if (value >= max)
		{
			value = max;
		}
		else if (value <= min)
		{
			value = min;
		}
		return (value - this.OutputMin) / (this.OutputMax - this.OutputMin) * (this.InputMax - this.InputMin) + this.InputMin;
	}
	public float ToFraction(float value)
	{
		if (value >= ((this.InputMax < this.InputMin) ? this.InputMin : this.InputMax))
		{
			value = this.InputMax;
		}
		else if (value <= ((this.InputMax < this.InputMin) ? this.InputMax : this.InputMin))
		{
			value = this.InputMin;
		}
		float fraction = (value - this.InputMin) / (this.InputMax - this.InputMin);
		if (this.OutputMax < this.OutputMin)
		{
			fraction = 1f - fraction;
		}
		return fraction;
	}
	public float FromFraction(float fraction)
	{
		if (this.OutputMax < this.OutputMin)
		{
			fraction = 1f - fraction;
		}
		if (fraction > 1f)
		{
			fraction = 1f;
		}
		else if (fraction < 0f)
		{
			fraction = 0f;
		}
		float value = fraction * (this.InputMax - this.InputMin) + this.InputMin;
		return value;
	}

	public static ParameterRange CreateBipolar(bool primary)
	{
		return new ParameterRange
		{
			LongLabel = (primary ? StringDecoder.DecryptString(-580147063) : StringDecoder.DecryptString(-580179046)) + StringDecoder.DecryptString(-580191910),
			ShortLabel = (primary ? StringDecoder.DecryptString(-580157869) : StringDecoder.DecryptString(-580157877)) + StringDecoder.DecryptString(-580191891),
			InputMin = 0.5f,
			InputMax = 1f,
			NegativeMin = 0.5f,
			NegativeMax = 0f,
			IsBipolar = true,
			Current = 0.5f,
			Increment = 0.01f,
			OutputMin = 60f,
			OutputMax = 0.5f,
			Unit = StringDecoder.DecryptString(-580176618)
		};
	}
	public static ParameterRange CreateUnipolar(bool primary)
	{
		return new ParameterRange
		{
			LongLabel = (primary ? StringDecoder.DecryptString(-580147063) : StringDecoder.DecryptString(-580179046)) + StringDecoder.DecryptString(-580191888),
			ShortLabel = (primary ? StringDecoder.DecryptString(-580157869) : StringDecoder.DecryptString(-580157877)) + StringDecoder.DecryptString(-580191995),
			InputMin = 0f,
			InputMax = 1f,
			NegativeMin = -1f,
			NegativeMax = -1f,
			IsBipolar = false,
			Current = 0f,
			Increment = 0.01f,
			OutputMin = 0f,
			OutputMax = 200f,
			Unit = StringDecoder.DecryptString(-580175285)
		};
	}
	public static ParameterRange CreateDefault()
	{
		return new ParameterRange
		{
			LongLabel = StringDecoder.DecryptString(-580153477),
			ShortLabel = StringDecoder.DecryptString(-580191980),
			InputMin = 0f,
			InputMax = 1f,
			NegativeMin = -1f,
			NegativeMax = -1f,
			IsBipolar = false,
			Current = 0f,
			Increment = 0.01f,
			OutputMin = 0f,
			OutputMax = 100f,
			Unit = StringDecoder.DecryptString(-580175285)
		};
	}
}

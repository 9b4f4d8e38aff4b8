using System;
using System.Drawing;

/// <summary>
/// A HSB color object.
/// </summary>
public sealed class HsvColor
{
	///////////////////////
	// MEMBER VARIABLES: //
	///////////////////////

	/// <summary>
	/// Red channel value.
	/// </summary>
	private int red;
	/// <summary>
	/// Green channel value.
	/// </summary>
	private int green;
	/// <summary>
	/// Blue channel value.
	/// </summary>
	private int blue;
	/// <summary>
	/// Hue channel value.
	/// </summary>
	private int hue;
	/// <summary>
	/// Saturation channel value.
	/// </summary>
	private int saturation;
	/// <summary>
	/// Brightness channel value.
	/// </summary>
	private int value;
	/// <summary>
	/// Inverse red channel value.
	/// </summary>
	private int inverseRed;
	/// <summary>
	/// Inverse green channel value.
	/// </summary>
	private int inverseGreen;
	/// <summary>
	/// Inverse blue channel value.
	/// </summary>
	private int inverseBlue;
	/// <summary>
	/// Alpha channel value.
	/// </summary>
	private int alpha;

	///////////////////////////////
	// Constructors for HsvColor //
	///////////////////////////////

	/// <summary>
	/// Initializes a new instance of the <see cref="HsvColor"/> class.
	/// </summary>
	public HsvColor()
	{
		// A new colour is opaque black, so every inverse channel starts at 255.
		red = green = blue = hue = saturation = value = 0;
		inverseRed = inverseGreen = inverseBlue = alpha = 255;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="HsvColor"/> class based upon the specified RGB values.
	/// </summary>
	/// <param name="red">The red channel value.</param>
	/// <param name="green">The green channel value.</param>
	/// <param name="blue">The blue channel value.</param>
	public HsvColor(int red, int green, int blue)
		: this(red, green, blue, 255)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="HsvColor"/> class based upon the specified RGB values.
	/// </summary>
	/// <param name="red">The red channel value.</param>
	/// <param name="green">The green channel value.</param>
	/// <param name="blue">The blue channel value.</param>
	/// <param name="alpha">The alpha channel value.</param>
	public HsvColor(int red, int green, int blue, int alpha)
	{
		// These constructors do not clamp, so values outside 0-255 pass straight into the
		// conversions.
		this.red = red;
		this.green = green;
		this.blue = blue;
		this.alpha = alpha;

		// The HSV and inverse fields are derived from RGB, so both must be refreshed whenever RGB
		// changes.
		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="HsvColor"/> class based upon a standard color object.
	/// </summary>
	/// <param name="from">The color object to convert.</param>
	public HsvColor(Color from)
	{
		red = from.R;
		green = from.G;
		blue = from.B;
		alpha = from.A;

		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="HsvColor"/> class based upon another color.
	/// </summary>
	/// <param name="_from">The color to copy the color-space values from.</param>
	public HsvColor(HsvColor _from)
	{
		red = _from.GetRed();
		green = _from.GetGreen();
		blue = _from.GetBlue();
		alpha = _from.GetAlpha();

		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}

	//////////////////////
	// PRIVATE METHODS: //
	//////////////////////

	/// <summary>
	/// Converts the RGB colorspace values to HSB channel values.
	/// </summary>
	private void UpdateHsvFromRgb()
	{
		// A sixth of the full channel range.
		double _totalMax = 42.5;	// ((double)255 / (double)3) / 2.0;

		// Get the maximum RGB value.
		int _maxRGB = Math.Max(red, Math.Max(green, blue));

		// Get the minimum RGB value.
		int _minRGB = Math.Min(red, Math.Min(green, blue));

		// Calculate the hue.
		if (_maxRGB == _minRGB)
		{
			// Gray has no defined hue, so it is reported as 0.
			hue = 0;
		}
		else if (_maxRGB == red)
		{
			hue = (int)(_totalMax * (double)((double)(green - blue) / (double)(_maxRGB - _minRGB)));

			// Fix the hue since we don't want a negative hue value.
			if (green < blue)
			{
				// A red-dominant colour with blue above green would give a negative hue, so it
				// wraps to the top of the 0-255 range; e.g. (255, 0, 128) gives -21, shifted to
				// 234.
				hue += 255;
			}
		}
		else if (_maxRGB == green)
		{
			hue = (int)(_totalMax * (double)((double)(blue - red) / (double)(_maxRGB - _minRGB)) + _totalMax * 2.0);
		}
		else if (_maxRGB == blue)
		{
			hue = (int)(_totalMax * (double)((double)(red - green) / (double)(_maxRGB - _minRGB)) + _totalMax * 4.0);
		}

		// Calculate the saturation.
		if (_maxRGB == 0)
		{
			saturation = 0;
		}
		else
		{
			// Saturation is the max-min spread as a share of max on a 0-255 scale; for example
			// (200, 100, 100) gives 100/200*255 = 127.
			saturation = (int)((double)(_maxRGB - _minRGB) / (double)_maxRGB * 255.0);
		}

		// Calculate the brightness.
		value = _maxRGB;
	}

	/// <summary>
	/// Converts the HSB colorspace values to RGB channel values.
	/// </summary>
	private void UpdateRgbFromHsv()
	{
		int _hi;
		int _op1;
		int _op2;
		int _op3;
		double _diff;
		double _tmp;
		// Uses 255/6 here while the forward conversion uses 42.5, so a round trip can shift hue by
		// a step.
		double _hp = 42.666666666666664; // 255.0 / 6.0;

		if (saturation == 0)
		{
			// With no saturation every channel equals the brightness, and hue is ignored.
			red = green = blue = value;
			return;
		}

		_tmp = ((double)hue / _hp);
		_hi = (int)Math.Floor(_tmp);
		// A hue of 255 gives floor(5.98) = 5, but this guards the sector index from reaching 6.
		if (_hi > 5)
		{
			_hi = 5;
		}

		// The fraction of the way through the sector decides how far the rising or falling channel
		// has moved.
		_diff = (_tmp - _hi);

		// The weakest channel in every sector; for example value 200 and saturation 255 give 0.
		_op1 = (int)((double)value / 255.0 * (255.0 - saturation));
		_op2 = (int)((double)value / 255.0 * (255.0 - (saturation * _diff)));
		_op3 = (int)((double)value / 255.0 * (255.0 - ((saturation) * (1.0 - _diff))));

		switch (_hi)
		{
			case 0:
				{
					red = value;
					green = _op3;
					blue = _op1;
					break;
				}

			case 1:
				{
					red = _op2;
					green = value;
					blue = _op1;
					break;
				}

			case 2:
				{
					red = _op1;
					green = value;
					blue = _op3;
					break;
				}

			case 3:
				{
					red = _op1;
					green = _op2;
					blue = value;
					break;
				}

			case 4:
				{
					red = _op3;
					green = _op1;
					blue = value;
					break;
				}

			default:
				{
					red = value;
					green = _op1;
					blue = _op2;
					break;
				}
		}
	}

	/// <summary>
	/// Converts RGB channel values to inverse channel values.
	/// </summary>
	private void UpdateInverseFromRgb()
	{
		// Inverse channels mirror RGB, so red 55 gives inverse 200.
		inverseRed = 255 - red;
		inverseGreen = 255 - green;
		inverseBlue = 255 - blue;
	}

	/// <summary>
	/// Converts inverse channel values to RGB channel values.
	/// </summary>
	private void UpdateRgbFromInverse()
	{
		red = 255 - inverseRed;
		green = 255 - inverseGreen;
		blue = 255 - inverseBlue;
	}

	/// <summary>
	/// Sets the red channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetRed(int value)
	{
		red = Clamp(value);
		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the red channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetRed()
	{
		return red;
	}

	/// <summary>
	/// Sets the green channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetGreen(int value)
	{
		green = Clamp(value);
		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the green channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetGreen()
	{
		return green;
	}

	/// <summary>
	/// Sets the blue channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetBlue(int value)
	{
		blue = Clamp(value);
		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the blue channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetBlue()
	{
		return blue;
	}

	/// <summary>
	/// Sets the hue channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetHue(int value)
	{
		// Setting any HSV channel recomputes RGB from all three stored HSV values, then the
		// inverse.
		hue = Clamp(value);
		UpdateRgbFromHsv();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the hue channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetHue()
	{
		return hue;
	}

	/// <summary>
	/// Sets the saturation channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetSaturation(int value)
	{
		saturation = Clamp(value);
		UpdateRgbFromHsv();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the saturation channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetSaturation()
	{
		return saturation;
	}

	/// <summary>
	/// Sets the brightness channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetValue(int value)
	{
		this.value = Clamp(value);
		UpdateRgbFromHsv();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the brightness channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetValue()
	{
		return value;
	}

	/// <summary>
	/// Sets the inverse red channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetInverseRed(int value)
	{
		inverseRed = Clamp(value);
		// Inverse setters rebuild RGB first, since HSV is derived from RGB and not from the
		// inverse values.
		UpdateRgbFromInverse();
		UpdateHsvFromRgb();
	}
	/// <summary>
	/// Gets the inverse red channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetInverseRed()
	{
		return inverseRed;
	}

	/// <summary>
	/// Sets the inverse green channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetInverseGreen(int value)
	{
		inverseGreen = Clamp(value);
		UpdateRgbFromInverse();
		UpdateHsvFromRgb();
	}
	/// <summary>
	/// Gets the inverse green channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetInverseGreen()
	{
		return inverseGreen;
	}

	/// <summary>
	/// Sets the inverse blue channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetInverseBlue(int value)
	{
		inverseBlue = Clamp(value);
		UpdateRgbFromInverse();
		UpdateHsvFromRgb();
	}
	/// <summary>
	/// Gets the inverse blue channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetInverseBlue()
	{
		return inverseBlue;
	}

	/// <summary>
	/// Sets the alpha channel value.
	/// </summary>
	/// <param name="value">The new value between 0-255.</param>
	/// <returns>void</returns>
	public void SetAlpha(int value)
	{
		// Alpha is independent of every other channel, so nothing else is recomputed.
		alpha = Clamp(value);
	}

	/// <summary>
	/// Gets the alpha channel value.
	/// </summary>
	/// <returns>int</returns>
	public int GetAlpha()
	{
		return alpha;
	}

	/// <summary>
	/// Sets the red channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetRedFraction(float value)
	{
		// The fraction is scaled then truncated, so 0.5 gives 127, and values outside 0-1 clamp to
		// 0 or 255.
		red = Clamp((int)(value * 255.0));
		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the red channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetRedFraction()
	{
		return (float)(red / 255.0);
	}

	/// <summary>
	/// Sets the green channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetGreenFraction(float value)
	{
		green = Clamp((int)(value * 255.0));
		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the green channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetGreenFraction()
	{
		return (float)(green / 255.0);
	}

	/// <summary>
	/// Sets the blue channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetBlueFraction(float value)
	{
		blue = Clamp((int)(value * 255.0));
		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the blue channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetBlueFraction()
	{
		return (float)(blue / 255.0);
	}

	/// <summary>
	/// Sets the hue channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetHueFraction(float value)
	{
		hue = Clamp((int)(value * 255.0));
		UpdateRgbFromHsv();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the hue channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetHueFraction()
	{
		return (float)(hue / 255.0);
	}

	/// <summary>
	/// Sets the saturation channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetSaturationFraction(float value)
	{
		saturation = Clamp((int)(value * 255.0));
		UpdateRgbFromHsv();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the saturation channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetSaturationFraction()
	{
		return (float)(saturation / 255.0);
	}

	/// <summary>
	/// Sets the brightness channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetValueFraction(float value)
	{
		this.value = Clamp((int)(value * 255.0));
		UpdateRgbFromHsv();
		UpdateInverseFromRgb();
	}
	/// <summary>
	/// Gets the brightness channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetValueFraction()
	{
		return (float)(value / 255.0);
	}

	/// <summary>
	/// Sets the inverse red channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetInverseRedFraction(float value)
	{
		inverseRed = Clamp((int)(value * 255.0));
		UpdateRgbFromInverse();
		UpdateHsvFromRgb();
	}
	/// <summary>
	/// Gets the inverse red channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetInverseRedFraction()
	{
		return (float)(inverseRed / 255.0);
	}

	/// <summary>
	/// Sets the inverse green channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetInverseGreenFraction(float value)
	{
		inverseGreen = Clamp((int)(value * 255.0));
		UpdateRgbFromInverse();
		UpdateHsvFromRgb();
	}
	/// <summary>
	/// Gets the inverse green channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetInverseGreenFraction()
	{
		return (float)(inverseGreen / 255.0);
	}

	/// <summary>
	/// Sets the inverse blue channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetInverseBlueFraction(float value)
	{
		inverseBlue = Clamp((int)(value * 255.0));
		UpdateRgbFromInverse();
		UpdateHsvFromRgb();
	}
	/// <summary>
	/// Gets the inverse blue channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetInverseBlueFraction()
	{
		return (float)(inverseBlue / 255.0);
	}

	/// <summary>
	/// Sets the alpha channel value.
	/// </summary>
	/// <param name="value">The new value between 0.0-1.0.</param>
	/// <returns>void</returns>
	public void SetAlphaFraction(float value)
	{
		alpha = Clamp((int)(value * 255.0));
	}

	/// <summary>
	/// Gets the alpha channel value.
	/// </summary>
	/// <returns>float</returns>
	public float GetAlphaFraction()
	{
		return (float)(alpha / 255.0);
	}

	/// <summary>
	/// Determines a possible value based upon range.
	/// </summary>
	/// <param name="value">The value to check for range issues.</param>
	/// <returns>A value corrected for range issues.</returns>
	private int Clamp(int value)
	{
		if (value < 0)
		{
			return 0;
		}
		else if (value > 255.0)
		{
			return 255;
		}

		// Else
		return value;
	}

	/// <summary>
	/// Determines a possible value based upon range - used for float colors.
	/// </summary>
	/// <param name="value">The value to check for range issues.</param>
	/// <returns>A value corrected for range issues.</returns>
	private float ClampFraction(float value)
	{
		if (value < 0.0)
		{
			return 0.0f;
		}
		else if (value > 1.0)
		{
			return 1.0f;
		}

		// Else
		return value;
	}

	/// <summary>
	/// Determines the number of shades between the two colors.
	/// </summary>
	/// <param name="other">The color to check difference against.</param>
	/// <returns>The sum of the differences of the red, green and blue channels.</returns>
	public float DistanceTo(Color other)
	{
		float _diff = 0.0f;

		// RGB tests seem to be very, very effective.
		_diff += Math.Abs(other.R - red);
		_diff += Math.Abs(other.G - green);
		_diff += Math.Abs(other.B - blue);

		return _diff;
	}

	/// <summary>
	/// This method will blend the current color with the color passed in.
	/// </summary>
	/// <param name="with">The color to blend with.</param>
	public void Modulate(Color with)
	{
		// Multiplies channel by channel, so white leaves the colour unchanged and black gives
		// black; e.g. red 200 with 128 gives 100.
		red = Clamp((int)(GetRedFraction() * ((double)with.R / 255.0) * 255.0));
		green = Clamp((int)(GetGreenFraction() * ((double)with.G / 255.0) * 255.0));
		blue = Clamp((int)(GetBlueFraction() * ((double)with.B / 255.0) * 255.0));

		UpdateHsvFromRgb();
		UpdateInverseFromRgb();
	}

	/// <summary>
	/// Converts the color to an RGB color object.
	/// </summary>
	/// <returns>Color</returns>
	public Color ToColor()
	{
		return Color.FromArgb(alpha, red, green, blue);
	}

	/// <summary>
	/// Gets a copy of the color value stored internally.
	/// </summary>
	/// <returns>HsvColor</returns>
	public HsvColor Clone()
	{
		return new HsvColor(this);
	}

	/// <summary>
	/// This method converts the current color to a string representation.
	/// </summary>
	/// <returns>A string representing this color.</returns>
	public override String ToString()
	{
		return Format(true);
	}

	/// <summary>
	/// This method converts the current color to a string representation.
	/// </summary>
	/// <param name="hash">Whether or not to add the # character.</param>
	/// <returns>A string representing this color.</returns>
	public String Format(bool hash)
	{
		// The prefix comes from resources and is added only when asked for.
		return (hash ? LimeLight.Properties.Resources.h_intToHex : String.Empty) + FormatHex(this);
	}

	/// <summary>
	/// Converts values to RGB code.
	/// </summary>
	/// <param name="value">Color input.</param>
	/// <returns>String code of RGB.</returns>
	public static String FormatHex(HsvColor value)
	{
		return FormatColorHex(value.ToColor());
	}

	/// <summary>
	/// Converts values to RGB code.
	/// </summary>
	/// <param name="value">Color input.</param>
	/// <returns>String code of RGB.</returns>
	public static String FormatColorHex(Color value)
	{
		return value.R.ToString(LimeLight.Properties.Resources.h_intStringHexOX) + value.G.ToString(LimeLight.Properties.Resources.h_intStringHexOX) + value.B.ToString(LimeLight.Properties.Resources.h_intStringHexOX);
	}

	/// <summary>
	/// Converts hex to a color.
	/// </summary>
	/// <param name="convert">Hex code input.</param>
	/// <param name="color">The resulting color.</param>
	/// <returns>Whether the conversion succeeded.</returns>
	public static Boolean TryParse(String convert, out HsvColor color)
	{
		Color _temp;

		Boolean _ret = TryParseColor(convert, out _temp);

		// A colour is always produced, black when parsing failed, so callers must check the return
		// value.
		color = new HsvColor(_temp);

		return _ret;
	}

	/// <summary>
	/// Converts hex to a color.
	/// </summary>
	/// <param name="convert">Hex code input.</param>
	/// <param name="color">The resulting color.</param>
	/// <returns>Whether the conversion succeeded.</returns>
	public static Boolean TryParseColor(String convert, out Color color)
	{
		color = Color.Black;

		// If the string is not exactly six characters long, fail it.
		if (convert.Length != 6)
		{
			return false;
		}

		// We want to determine what the single color bytes are
		String r = convert.Substring(0, 2);
		String g = convert.Substring(2, 2);
		String b = convert.Substring(4, 2);

		int _r;
		int _g;
		int _b;

		try
		{
			// Each pair parses to 0-255, so FromArgb cannot reject it; a non-hex pair fails
			// through the catch.
			_r = Int32.Parse(r, System.Globalization.NumberStyles.AllowHexSpecifier);
			_g = Int32.Parse(g, System.Globalization.NumberStyles.AllowHexSpecifier);
			_b = Int32.Parse(b, System.Globalization.NumberStyles.AllowHexSpecifier);
		}
		catch
		{
			return false;
		}

		color = Color.FromArgb(_r, _g, _b);

		return true;
	}
}

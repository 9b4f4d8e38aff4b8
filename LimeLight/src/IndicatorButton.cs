/*
 * A button whose back colour reflects a mode and a lit flag; each setter stores its value and
 * recomputes the colour, so BackColor always matches the state. Toggle mode shows the on colour
 * only while lit, On mode shows it regardless, and any other mode shows the inactive grey. Colours
 * and Sizes hold shared defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A button that shows its state by its back colour.
/// </summary>
public sealed partial class IndicatorButton : Button
{
	#region Variables
	private IndicatorMode _mode;
	private bool _lit;
	private Color _onColour = Colours.Lime;
	#endregion

	#region Constructor
	public IndicatorButton()
	{
		this.Size = Sizes.Large;
		this.Font = new Font(StringDecoder.DecryptString(-580160540), 6.5f);
		UpdateColour();
	}
	#endregion

	#region Drawing
	private void UpdateColour()
	{
		// In Toggle mode the lit flag decides; in every other mode it is ignored.
		if (this._mode == IndicatorMode.Toggle)
		{
			if (this._lit)
			{
				this.BackColor = this._onColour;
				return;
			}
			this.BackColor = Colours.Inactive;
			return;
		}
		if (this._mode == IndicatorMode.On)
		{
			this.BackColor = this._onColour;
			return;
		}
		this.BackColor = Colours.Inactive;
	}
	#endregion

	#region Accessors
	public void SetOnColour(Color colour)
	{
		this._onColour = colour;
		UpdateColour();
	}
	public Color GetOnColour()
	{
		return this._onColour;
	}

	public void SetMode(IndicatorMode mode)
	{
		this._mode = mode;
		UpdateColour();
	}
	public IndicatorMode GetMode()
	{
		return this._mode;
	}

	public void SetLit(bool lit)
	{
		this._lit = lit;
		UpdateColour();
	}
	public bool IsLit()
	{
		return this._lit;
	}
	#endregion

	#region Defaults
	public sealed class Colours
	{
		public Colours()
		{
		}
		public static Color Inactive = Color.Gray;
		public static Color Red = Color.Red;
		public static Color Yellow = Color.Yellow;
		public static Color Lime = Color.Lime;
		public static Color Blue = Color.CornflowerBlue;
	}

	public sealed class Sizes
	{
		public Sizes()
		{
		}
		/// <summary>
		/// Half keeps the Large width at half its height.
		/// </summary>
		public static Size Large = new Size(48, 38);
		public static Size Half = new Size(48, 19);
		public static Size Standard = new Size(75, 23);
	}
	#endregion
}

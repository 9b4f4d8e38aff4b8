using System;
using System.Drawing;

/// <summary>
/// Multi-state indicator button. Its state is a binding target: Off, or one of the first
/// StateCount targets after it. A click moves it on (Normal style: through every state in turn,
/// back to Off after the last; Toggle style: between Off and the last state that was not Off)
/// before the click handlers run. A state change by click is reported to the state-changed
/// handlers; one made in code (SetState) is not. A state other than Off shows the button active,
/// in the lit colour of its colour scheme, and with ShowStateText the button's text is the
/// state's name.
/// </summary>
public partial class StateButton : StateIndicator
{
	/// <summary>How a click moves the state on.</summary>
	public enum ButtonStyle
	{
		Normal = 0,
		Square = Normal,
		Small = Normal,
		Toggle = 1
	}

	/// <summary>
	/// Colour a lit state is shown in: the accent colour (Default, also named None and OnOff), or
	/// the accent colour at half brightness (Darkish).
	/// </summary>
	public new enum ColorScheme
	{
		Default = 0,
		None = Default,
		OnOff = Default,
		Darkish = 1
	}

	private FixtureAttribApplier.BindingTarget state;
	private FixtureAttribApplier.BindingTarget lastOnState = (FixtureAttribApplier.BindingTarget)1;
	private int stateCount = 1;
	private bool showStateText;
	private bool cycleStates = true;
	private ButtonStyle buttonStyle;
	private StateButton.ColorScheme theme;
	private Size imageSize = Size.Empty;
	private Color accentColor;
	private StateChangedEventHandler stateChanged;

	public StateButton()
	{
		this.accentColor = base.GetAccentColor();
	}

	/// <summary>Sets the accent colour the lit colour is made from.</summary>
	public new void SetAccentColor(Color color)
	{
		this.accentColor = color;
		this.RefreshState();
	}

	public void AddStateChanged(StateChangedEventHandler handler)
	{
		lock (this)
		{
			this.stateChanged += handler;
		}
	}

	public FixtureAttribApplier.BindingTarget GetState()
	{
		return this.state;
	}

	/// <summary>Sets the state and shows it.</summary>
	public void SetState(FixtureAttribApplier.BindingTarget value)
	{
		this.state = value;
		if (value != FixtureAttribApplier.BindingTarget.Off)
		{
			this.lastOnState = value;
		}
		this.RefreshState();
	}

	/// <summary>Shows the current state: active or not, the lit colour and the state's name.</summary>
	public void RefreshState()
	{
		Color color = this.accentColor;
		if (this.theme == StateButton.ColorScheme.Darkish)
		{
			color = Color.FromArgb(color.A, color.R / 2, color.G / 2, color.B / 2);
		}
		if (base.GetAccentColor() != color)
		{
			base.SetAccentColor(color);
		}
		if (this.showStateText)
		{
			this.Text = this.state.ToString();
		}
		base.SetActiveState(this.state != FixtureAttribApplier.BindingTarget.Off);
	}

	/// <summary>Number of states after Off that a click moves through.</summary>
	public void SetStateCount(int count)
	{
		this.stateCount = count;
	}

	public void SetShowStateText(bool value)
	{
		this.showStateText = value;
		this.RefreshState();
	}

	/// <summary>Whether a click moves the state on.</summary>
	public void SetCycleStates(bool value)
	{
		this.cycleStates = value;
	}

	public void SetButtonStyle(ButtonStyle style)
	{
		this.buttonStyle = style;
	}

	public void SetTheme(StateButton.ColorScheme value)
	{
		this.theme = value;
		this.RefreshState();
	}

	/// <summary>Width of the border between the control's edge and its content.</summary>
	public void SetBorderWidth(int width)
	{
		this.PaddingLeft = width;
		this.PaddingRight = width;
		this.PaddingTop = width;
		this.PaddingBottom = width;
		this.OnResize(EventArgs.Empty);
	}

	/// <summary>Size of the state tiles; they never grow past the control.</summary>
	public void SetImageSize(Size size)
	{
		this.imageSize = size;
		this.OnResize(EventArgs.Empty);
	}

	protected override Size GetContentSize()
	{
		if (this.imageSize.IsEmpty)
		{
			return base.GetContentSize();
		}
		return new Size(Math.Min(this.imageSize.Width, base.Width), Math.Min(this.imageSize.Height, base.Height));
	}

	/// <summary>The state moves on before the click handlers run, so they see the new state.</summary>
	protected override void OnClick(EventArgs e)
	{
		if (this.cycleStates)
		{
			FixtureAttribApplier.BindingTarget next;
			if (this.buttonStyle == ButtonStyle.Toggle)
			{
				next = this.state == FixtureAttribApplier.BindingTarget.Off ? this.lastOnState : FixtureAttribApplier.BindingTarget.Off;
			}
			else
			{
				int value = (int)this.state + 1;
				next = value > this.stateCount ? FixtureAttribApplier.BindingTarget.Off : (FixtureAttribApplier.BindingTarget)value;
			}
			this.SetState(next);
			StateChangedEventHandler handler = this.stateChanged;
			if (handler != null)
			{
				handler(this, new StateChangedEventArgs(next != FixtureAttribApplier.BindingTarget.Off, next));
			}
		}
		base.OnClick(e);
	}
}

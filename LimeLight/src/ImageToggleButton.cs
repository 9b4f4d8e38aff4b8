using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// ImageToggleButton displays an image label that can be pressed and switched into an active state.
/// </summary>
public partial class ImageToggleButton : ImageLabel, HostBase, INamed
{
	#region Fields and Initializer
	#region State
	/// <summary>Handlers called when the button is clicked.</summary>
	private EventHandler clicked;
	/// <summary>Tile drawn while the button is pressed and not active.</summary>
	protected TileRenderer idleState;
	/// <summary>Tile drawn while the button is pressed and active.</summary>
	protected TileRenderer pressedState;
	/// <summary>Tile drawn while the button is active.</summary>
	protected TileRenderer activeState;
	/// <summary>Specifies whether the button is currently held down.</summary>
	private bool pressed;
	/// <summary>Specifies which mark is drawn over the button.</summary>
	private DisplayStyle displayStyle;
	/// <summary>Specifies whether the active tiles still have to be rendered.</summary>
	private bool renderPending;
	/// <summary>Specifies the accent color of the active tiles.</summary>
	private Color accentColor;
	/// <summary>Specifies whether the button is active.</summary>
	private bool active;
	/// <summary>Points to the Refresh method.</summary>
	private RefreshAction refreshAction;
	#endregion

	/// <summary>Initializes a new instance of ImageToggleButton.</summary>
	public ImageToggleButton() : this(true)
	{
	}

	/// <summary>Specifies whether the button takes the focus when clicked.</summary>
	private bool focusOnClick = true;

	/// <summary>Initializes a new instance of ImageToggleButton.</summary>
	/// <param name="doubleBuffered">Specifies whether this control should be double buffered.</param>
	public ImageToggleButton(bool doubleBuffered) : base(doubleBuffered)
	{
		ThemeMode = ButtonPainter.StateKind.Toggle;
		refreshAction = new RefreshAction(Refresh);
		Click += new EventHandler(OnClicked);

		accentColor = ButtonPainter.GetLimeColor();

		idleState.Shape     = FrameStyle.Outline;
		idleState.FillColor = Color.Transparent;
		activeState.Shape     = FrameStyle.Filled;
		activeState.FillColor = accentColor;
		pressedState.Shape     = FrameStyle.Outline;
		pressedState.FillColor = accentColor;
	}
	#endregion

	#region Methods
	#region Click Handlers
	/// <summary>Adds a handler that is called when the button is clicked.</summary>
	/// <param name="handler">The handler.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddClickHandler(EventHandler handler)
	{
		clicked += handler;
	}
	/// <summary>Removes a handler that is called when the button is clicked.</summary>
	/// <param name="handler">The handler.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveClickHandler(EventHandler handler)
	{
		clicked -= handler;
	}
	private void OnClicked(object sender, EventArgs e)
	{
		if (clicked != null)
			clicked(sender, e);
	}
	#endregion

	#region General
	/// <summary>Handles the Paint event.</summary>
	/// <param name="e">A PaintEventArgs that contains the event data.</param>
	protected override void OnPaint(PaintEventArgs e)
	{
		//We need this Graphics instance for drawing.
		Graphics g = e.Graphics;

		if (!active)
		{
			if (pressed)
			{
				DrawSkin = false;
				idleState.Draw(g);
			}
			else DrawSkin = true;
		}
		else
		{
			// The active tiles are rendered lazily on the first paint while active; renderPending
			// stops a nested paint from starting a second render.
			if (activeState.PrimaryBrush == null && !renderPending)
			{
				renderPending = true;
				RenderActiveStates();
			}

			if (pressed)
			{
				DrawSkin = false;
				pressedState.Draw(g);
			}
			else
			{
				DrawSkin = false;
				activeState.Draw(g);
			}
		}

		//Now call the base OnPaint method to handle any event attached to it
		base.OnPaint(e);

		// The mark is drawn after base.OnPaint so it lands on top of the tile or skin just
		// painted.
		switch (displayStyle)
		{
			case DisplayStyle.Cross:
				ButtonPainter.DrawCrossMark(ref Skin, g);
				break;

			case DisplayStyle.Minus:
				ButtonPainter.DrawMinusMark(ref Skin, g);
				break;

			case DisplayStyle.Icon:
				ButtonPainter.DrawIconImage(ref Skin, g);
				break;
		}
	}
	/// <summary>Renders the active and pressed tiles if they are pending.</summary>
	private void RenderActiveStates()
	{
		// Does nothing unless a caller first set renderPending, so resize and accent changes only
		// re-render tiles already requested.
		if (renderPending)
		{
			activeState.TileSize  = GetContentSize();
			pressedState.TileSize = GetContentSize();

			// A cached state image is used when ButtonPainter has one for this mode; Render runs
			// only when it does not.
			if (!ButtonPainter.TryGetStateImage(ref activeState, ThemeMode))
				activeState.Render();

			if (!ButtonPainter.TryGetStateImage(ref pressedState, ThemeMode))
				pressedState.Render();

			renderPending = false;
		}
	}
	/// <summary>Handles the Resize event.</summary>
	/// <param name="e">An EventArgs that contains the event data.</param>
	protected override void OnResize(EventArgs e)
	{
		idleState.TileSize = GetContentSize();

		if (!ButtonPainter.TryGetStateImage(ref idleState, ThemeMode))
			idleState.Render();

		// Active tiles must follow the new content size too, or they would keep the old TileSize.
		if (activeState.PrimaryBrush != null)
			renderPending = true;
		RenderActiveStates();
		Invalidate(Bounds);

		base.OnResize(e);
	}
	#endregion

	#region Mouse and Keyboard
	protected override void OnMouseDown(MouseEventArgs e)
	{
		SetPressed(true);
		// The second argument is 1 while active and 0 otherwise, so handlers can tell which state
		// the click happened in.
		base.OnMouseDown(new ScaledMouseEventArgs(e, GetActiveState() ? 1 : 0));
	}
	protected override void OnMouseUp(MouseEventArgs e)
	{
		SetPressed(false);
		base.OnMouseUp(new ScaledMouseEventArgs(e, GetActiveState() ? 1 : 0));
	}
	protected override void OnMouseLeave(EventArgs e)
	{
		SetPressed(false);
		base.OnMouseLeave(e);
	}
	protected override void OnMouseClick(MouseEventArgs e)
	{
		if (focusOnClick)
			Focus();

		base.OnMouseClick(new ScaledMouseEventArgs(e, GetActiveState() ? 1 : 0));
	}
	protected override void OnKeyDown(KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Space)
			SetPressed(true);

		base.OnKeyDown(e);
	}
	protected override void OnKeyUp(KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Space)
			SetPressed(false);

		base.OnKeyUp(e);
	}
	/// <summary>
	/// Space raises the click handlers directly and is marked handled; the base handler runs first.
	/// </summary>
	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress(e);

		if (e.KeyChar == ' ')
		{
			if (clicked != null)
				clicked(this, new EventArgs());

			e.Handled = true;
		}
	}
	/// <summary>
	/// Repaints only on a real change, so repeated mouse-up or leave events cost nothing.
	/// </summary>
	private void SetPressed(bool value)
	{
		if (value != pressed)
		{
			pressed = value;
			UpdateView();
		}
	}
	#endregion
	#endregion

	#region Accessors
	/// <summary>Gets the tile drawn for the given pressed and active state.</summary>
	/// <param name="isPressed">Whether the button is pressed.</param>
	/// <param name="isActive">Whether the button is active.</param>
	/// <returns></returns>
	public TileRenderer GetStateImage(bool isPressed, bool isActive)
	{
		// Unpressed and inactive falls back to Skin, the plain base look.
		if (isPressed)
		{
			if (isActive)
				return pressedState;

			return idleState;
		}

		if (isActive)
			return activeState;

		return Skin;
	}
	public void SetFocusOnClick(bool value)
	{
		focusOnClick = value;
	}
	public bool GetFocusOnClick()
	{
		return focusOnClick;
	}
	public void SetDisplayStyle(DisplayStyle style)
	{
		displayStyle = style;
		UpdateView();
	}
	public DisplayStyle GetDisplayStyle()
	{
		return displayStyle;
	}
	/// <summary>
	/// Changing the back colour re-renders the idle tile through OnResize so the new fill is drawn
	/// at the current size.
	/// </summary>
	public override Color BackColor
	{
		get { return base.BackColor; }
		set
		{
			Skin.FillColor      = value;
			idleState.FillColor = value;

			OnResize(new EventArgs());
			UpdateView();
		}
	}
	/// <summary>Gets the accent color of the active tiles</summary>
	/// <returns></returns>
	public Color GetAccentColor()
	{
		return accentColor;
	}
	/// <summary>Sets the accent color of the active tiles</summary>
	/// <param name="color"></param>
	public void SetAccentColor(Color color)
	{
		accentColor = color;
		activeState.FillColor  = accentColor;
		pressedState.FillColor = accentColor;

		if (activeState.PrimaryBrush != null)
			renderPending = true;
		RenderActiveStates();

		if (active)
			UpdateView();
	}
	public bool GetActiveState()
	{
		return active;
	}
	public void SetActiveState(bool value)
	{
		active = value;

		// Rendering is forced here only when not already pending, so turning on twice renders
		// once.
		if (active && !renderPending)
		{
			renderPending = true;
			RenderActiveStates();
		}

		UpdateView();
	}
	/// <summary>Refreshes the control on its own thread.</summary>
	private void UpdateView()
	{
		// Skipped while disposing so no refresh is posted to a handle being torn down.
		if (Disposing)
			return;

		if (InvokeRequired)
		{
			BeginInvoke(refreshAction);
			return;
		}

		Refresh();
	}
	#endregion

	private delegate void RefreshAction();
}

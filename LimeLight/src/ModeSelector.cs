using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Channel panel with the buttons for switching between lock modes.
/// </summary>
public sealed class ModeSelector : ChannelPanelControl
{
	private EventHandler _eventSelectionChanged;
	public int Revision;
	private bool initialized = false;
	private FixtureChannelsForm application;
	private CurveEditor.LockMode _DrawMode;
	private ChannelPanelControl.DataSource2 _LayerEditMode = ChannelPanelControl.DataSource2.Normal;
	private IContainer components;
	private StateIndicator layerOptions;
	private StateButton terrain;
	private ImageToggleButton selectionButton;
	private ImageToggleButton obstructionButton;
	private ImageToggleButton sniperLaneButton;
	private Label baseLayerLabel;
	private Label objectLayerLabel;
	private ImageList toolPaletteImages;
	private ImageToggleButton brightnessButton;

	private bool ToolSelectInterceptEnable = true;

	/// <summary>
	/// Subscribes to view changes and settings changes here. The constructor is the only place the
	/// application field is set, and it is set last.
	/// </summary>
	public ModeSelector(FixtureChannelsForm application)
	{
		initialized = true;
		SetupComponent();
		terrain.AddStateChanged(new StateChangedEventHandler(OnTerrainChanged));

		fixtureList.AddSelectionChanged(new ChangeEventHandler(delegate(object sender, ChangeEventArgs args)
		{
			// While interception is enabled, the panel follows the active view's lock mode. While
			// it is disabled, only the stored mode is cleared to None; the buttons and images keep
			// their old state until the next SetMode.
			if (ToolSelectInterceptEnable)
			{
				CurveAxisItem os = args.Change as CurveAxisItem;
				// Changes of any other type, and views that are not a CurveEditor, leave the mode
				// untouched.
				if (os != null)
				{
					CurveEditor map = os.GetView() as CurveEditor;
					// SetMode does not raise the mode-changed event, so following the view never
					// notifies subscribers.
					if (map != null) SetMode(map.GetLockMode());
				}
			}
			else
			{
				_DrawMode = CurveEditor.LockMode.None;
			}
		}
		));
		SettingsStore.AddSourceOneChanged(new FilterCallback(onPluginOptionsChange));
		// The stored flag is inverted: a true setting turns interception off. The default of true
		// means interception starts disabled when nothing is stored.
		ToolSelectInterceptEnable = ! SettingsStore.GetBool(StringDecoder.DecryptString(-580177016), true, StoreScope.User);
		this.application = application;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddModeChangedHandler(EventHandler value)
	{
		_eventSelectionChanged += value;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveModeChangedHandler(EventHandler value)
	{
		_eventSelectionChanged -= value;
	}

	void onPluginOptionsChange(FilterEventArgs value)
	{
		// Only a change to this one key re-reads the flag. Other settings changes are ignored.
		if (value.Matches(StringDecoder.DecryptString(-580177016)))
		{
			ToolSelectInterceptEnable = ! SettingsStore.GetBool(StringDecoder.DecryptString(-580177016), true, StoreScope.User);
		}
	}

	public void SubscribeSettings()
	{
		SettingsStore.RemoveSourceOneChanged(new FilterCallback(onPluginOptionsChange));
	}

	/// <summary>
	/// Tags the event with offset 1 before forwarding it through the base panel's selector-changed
	/// path.
	/// </summary>
	private void OnTerrainChanged(object sender, StateChangedEventArgs eventargs)
	{
		eventargs.Offset = 1;
		base.OnSelectorChanged(this, eventargs);
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// Syncs the button states and images with None once the handles exist, since nothing else
		// sets them before the first view change.
		SetMode(CurveEditor.LockMode.None);						 // Initial button states
	}

	/// <summary>
	/// Resizes and moves all visual elements correctly.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);

		// Protect against Resizes before full initialization
		if (!initialized) return;

		if (!fixtureList.GetAutoSize())
		{
			fixtureList.Size = new Size(Width - sidebar.Width, Height);
		}

		// Labels and the power controls stack downward from the top. The three mode buttons stack
		// upward from the bottom with a 5 px margin, so they stay pinned to the bottom edge as the
		// panel grows.
		baseLayerLabel.Top = 5;
		selectorButton.Top = baseLayerLabel.Bottom;
		titleLabel.Top = selectorButton.Bottom;
		objectLayerLabel.Top = titleLabel.Bottom + 2;
		terrain.Top = objectLayerLabel.Bottom;
		layerOptions.Top = terrain.Bottom;
		sniperLaneButton.Top = ClientSize.Height - sniperLaneButton.Height - 5;
		obstructionButton.Top = sniperLaneButton.Top - obstructionButton.Height;
		selectionButton.Top = obstructionButton.Top - selectionButton.Height;
		// The brightness button sits 3 px above the selection button; that gap is one
		// selection-button height.
		brightnessButton.Top = selectionButton.Top - selectionButton.Height - 3;
	}

	/// <summary>
	/// Clicking the active mode's button toggles back to None, and clicking another button switches
	/// to its mode. Buttons are matched by Name, so their names must stay equal to the strings
	/// assigned in SetupComponent.
	/// </summary>
	private void Button_Changed(object sender, EventArgs e)
	{
		string name = ((ImageToggleButton) sender).Name;
		if (name == StringDecoder.DecryptString(-580176969))
		{
			if (GetMode() != CurveEditor.LockMode.ModeOne)
				SetMode(CurveEditor.LockMode.ModeOne);
			else SetMode(CurveEditor.LockMode.None);
		}
		else if (name == StringDecoder.DecryptString(-580177082))
		{
			if (GetMode() != CurveEditor.LockMode.ModeTwo)
				SetMode(CurveEditor.LockMode.ModeTwo);
			else SetMode(CurveEditor.LockMode.None);
		}
		else if (name == StringDecoder.DecryptString(-580177068))
		{
			if (GetMode() != CurveEditor.LockMode.ModeThree)
			{
				SetMode(CurveEditor.LockMode.ModeThree);
			}
			else
			{
				SetMode(CurveEditor.LockMode.None);
			}
		}

		// This is the only place the mode-changed event fires, so it reflects user clicks only. It
		// also fires when the clicked name matches no mode.
		if (_eventSelectionChanged != null)
			_eventSelectionChanged(this, new EventArgs());
	}

	/// <summary>
	/// Set what mode the panel is in.
	/// </summary>
	/// <param name="value">The mode that the panel will be set to.</param>
	public void SetMode(CurveEditor.LockMode value)
	{
		_DrawMode = value;
		switch (_DrawMode)
		{
			case CurveEditor.LockMode.None:
				selectionButton.SetActiveState(false);							// Set all the buttons
				obstructionButton.SetActiveState(false);						// to be Up
				sniperLaneButton.SetActiveState(false);
				break;

			case CurveEditor.LockMode.ModeOne:
				selectionButton.SetActiveState(true);							// Set selectionButton DOWN
				obstructionButton.SetActiveState(false);						// Set all the others UP
				sniperLaneButton.SetActiveState(false);
				break;

			case CurveEditor.LockMode.ModeTwo:
				selectionButton.SetActiveState(false);							// Set obstructionButton DOWN
				obstructionButton.SetActiveState(true);						// Set all the others UP
				sniperLaneButton.SetActiveState(false);
				break;

			case CurveEditor.LockMode.ModeThree:
				selectionButton.SetActiveState(false);							// Set sniperLaneButton DOWN
				obstructionButton.SetActiveState(false);						// Set all the others UP
				sniperLaneButton.SetActiveState(true);
				break;
		}

		// change the button images depending on the state
		selectionButton.SetImage(toolPaletteImages.Images[_DrawMode == CurveEditor.LockMode.ModeOne ? 1 : 0]);
		obstructionButton.SetImage(toolPaletteImages.Images[_DrawMode == CurveEditor.LockMode.ModeTwo ? 3 : 2]);
		sniperLaneButton.SetImage(toolPaletteImages.Images[_DrawMode == CurveEditor.LockMode.ModeThree ? 5 : 4]);
	}

	/// <summary>
	/// Get what mode the panel is in.
	/// </summary>
	/// <returns>The mode that the panel is set to.</returns>
	public CurveEditor.LockMode GetMode()
	{
		return _DrawMode;
	}

	public void SetModeOne(bool value)
	{
		if (value)
		{
			SetMode(CurveEditor.LockMode.ModeOne);
		}
		else
		{
			SetMode(CurveEditor.LockMode.None);
		}
	}

	public bool IsModeOne()
	{ return (GetMode() == CurveEditor.LockMode.ModeOne); }

	public void SetModeTwo(bool value)
	{
		if (value)
		{
			SetMode(CurveEditor.LockMode.ModeTwo);
		}
		else
		{
			SetMode(CurveEditor.LockMode.None);
		}
	}

	public bool IsModeTwo()
	{ return (GetMode() == CurveEditor.LockMode.ModeTwo); }

	public void SetModeThree(bool value)
	{
		if (value)
		{
			SetMode(CurveEditor.LockMode.ModeThree);
		}
		else
		{
			SetMode(CurveEditor.LockMode.None);
		}
	}

	public bool IsModeThree()
	{ return (GetMode() == CurveEditor.LockMode.ModeThree); }

	/// <summary>
	/// The state shown by the power button.
	/// </summary>
	public void SetPowerState(FixtureAttribApplier.BindingTarget value)
	{
		// Writes only on a real change, so re-setting the same state does not re-trigger the
		// button's own update.
		if (terrain.GetState() != value)
		{
			terrain.SetState(value);
		}
	}

	public FixtureAttribApplier.BindingTarget GetPowerState()
	{ return terrain.GetState(); }

	/// <summary>
	/// The indicator is redrawn only when the value actually changes. Any value besides the three
	/// handled ones is stored, but the text and color scheme it had before stay on screen.
	/// </summary>
	public void SetStatus(ChannelPanelControl.DataSource2 value)
	{
		if (_LayerEditMode != value)
		{
			_LayerEditMode = value;
			switch (_LayerEditMode)
			{
				case ChannelPanelControl.DataSource2.Normal:
					// Normal shows no text. The two mirror states each show their own label, and
					// only MirrorY switches the color scheme.
					layerOptions.Text = string.Empty;
					layerOptions.SetColorScheme(StateIndicator.ColorScheme.Default);
					break;

				case ChannelPanelControl.DataSource2.MirrorX:
					layerOptions.Text = StringDecoder.DecryptString(-580170051);
					layerOptions.SetColorScheme(StateIndicator.ColorScheme.Default);
					break;

				case ChannelPanelControl.DataSource2.MirrorY:
					layerOptions.Text = StringDecoder.DecryptString(-580170176);
					layerOptions.SetColorScheme(StateIndicator.ColorScheme.MouseOver);
					break;

				default:
					break;
			}
		}
	}

	public ChannelPanelControl.DataSource2 GetStatus()
	{ return _LayerEditMode; }

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
				components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds every child control. It runs before any handlers are attached in the constructor, so
	/// the fields used there are already non-null.
	/// </summary>
	private void SetupComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ModeSelector));
		sniperLaneButton = new ImageToggleButton();
		obstructionButton = new ImageToggleButton();
		selectionButton = new ImageToggleButton();
		layerOptions = new StateIndicator();
		terrain = new StateButton();
		baseLayerLabel = new Label();
		objectLayerLabel = new Label();
		toolPaletteImages = new ImageList(components);
		brightnessButton = new ImageToggleButton();
		SuspendLayout();
		// The sidebar is fixed at 60×280, and the list starts at 0×0. OnResize later gives the
		// list the remaining width whenever its ay call returns false.
		sidebar.SetContentBounds(new Rectangle(3, 2, 54, 276));
		sidebar.Size = new Size(60, 280);
		fixtureList.Size = new Size(0, 0);
		sniperLaneButton.BackColor = Color.Transparent;
		sniperLaneButton.SetContentBounds(new Rectangle(3, 2, 44, 23));
		sniperLaneButton.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580177169)));
		sniperLaneButton.SetFocusOnClick(true);
		sniperLaneButton.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
		sniperLaneButton.ForeColor = Color.Transparent;
		sniperLaneButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Image);
		sniperLaneButton.SetSourceName(string.Empty);
		sniperLaneButton.SetTransparencyKey(Color.Transparent);
		sniperLaneButton.Location = new Point(5, 246);
		sniperLaneButton.Name = StringDecoder.DecryptString(-580177068);
		sniperLaneButton.SetExternalToolTip(null);
		sniperLaneButton.Size = new Size(50, 27);
		sniperLaneButton.TabIndex = 8;
		sniperLaneButton.Text = StringDecoder.DecryptString(-580177269);
		sniperLaneButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		sniperLaneButton.AddClickHandler(Button_Changed);
		obstructionButton.BackColor = Color.Transparent;
		obstructionButton.SetContentBounds(new Rectangle(3, 2, 44, 23));
		obstructionButton.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580177243)));
		obstructionButton.SetFocusOnClick(true);
		obstructionButton.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
		obstructionButton.ForeColor = Color.Transparent;
		obstructionButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Image);
		obstructionButton.SetSourceName(string.Empty);
		obstructionButton.SetTransparencyKey(Color.Transparent);
		obstructionButton.Location = new Point(5, 212);
		obstructionButton.Name = StringDecoder.DecryptString(-580177082);
		obstructionButton.SetExternalToolTip(null);
		obstructionButton.Size = new Size(50, 27);
		obstructionButton.TabIndex = 7;
		obstructionButton.Text = StringDecoder.DecryptString(-580177344);
		obstructionButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		obstructionButton.AddClickHandler(Button_Changed);
		selectionButton.BackColor = Color.Transparent;
		selectionButton.SetContentBounds(new Rectangle(3, 2, 44, 23));
		selectionButton.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580177328)));
		selectionButton.SetFocusOnClick(true);
		selectionButton.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
		selectionButton.ForeColor = Color.Transparent;
		selectionButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Image);
		selectionButton.SetSourceName(string.Empty);
		selectionButton.SetTransparencyKey(Color.Transparent);
		selectionButton.Location = new Point(5, 177);
		selectionButton.Name = StringDecoder.DecryptString(-580176969);
		selectionButton.SetExternalToolTip(null);
		selectionButton.Size = new Size(50, 27);
		selectionButton.TabIndex = 6;
		selectionButton.Text = StringDecoder.DecryptString(-580177284);
		selectionButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		selectionButton.AddClickHandler(Button_Changed);
		layerOptions.BackColor = Color.FromArgb(((int) (((byte) (112)))), ((int) (((byte) (112)))), ((int) (((byte) (112)))));
		layerOptions.SetNormalColor(Color.Lime);
		layerOptions.SetColorScheme(StateIndicator.ColorScheme.Default);
		layerOptions.SetContentBounds(new Rectangle(4, 4, 42, 12));
		layerOptions.Enabled = false;
		layerOptions.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580177395)));
		layerOptions.SetFocusOnClick(true);
		layerOptions.Font = new Font(StringDecoder.DecryptString(-580160540), 6.5F);
		layerOptions.ForeColor = Color.Transparent;
		layerOptions.SetDisplayStyle(ImageToggleButton.DisplayStyle.Image);
		layerOptions.SetSourceName(string.Empty);
		layerOptions.SetTransparencyKey(Color.Transparent);
		// Starts disabled, so it only displays status and takes no clicks.
		layerOptions.Location = new Point(5, 119);
		layerOptions.Name = StringDecoder.DecryptString(-580177364);
		layerOptions.SetAccentColor2(Color.Empty);
		layerOptions.SetExternalToolTip(null);
		layerOptions.Size = new Size(50, 20);
		layerOptions.TabIndex = 5;
		layerOptions.SetAlternate(false);
		terrain.BackColor = Color.FromArgb(((int) (((byte) (112)))), ((int) (((byte) (112)))), ((int) (((byte) (112)))));
		terrain.SetNormalColor(Color.Lime);
		terrain.SetColorScheme(StateIndicator.ColorScheme.Default);
		terrain.SetContentBounds(new Rectangle(4, 4, 42, 32));
		terrain.SetBorderWidth(1);
		terrain.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580177346)));
		terrain.SetFocusOnClick(true);
		terrain.Font = new Font(StringDecoder.DecryptString(-580160540), 6.5F);
		terrain.ForeColor = Color.Transparent;
		terrain.SetDisplayStyle(ImageToggleButton.DisplayStyle.Image);
		terrain.SetSourceName(string.Empty);
		terrain.SetTransparencyKey(Color.Transparent);
		terrain.SetTheme(StateButton.ColorScheme.Darkish);
		terrain.Location = new Point(5, 75);
		terrain.SetImageSize(new Size(48, 38));
		// The power button always starts Off. Callers change it through SetPowerState.
		terrain.SetState(FixtureAttribApplier.BindingTarget.Off);
		terrain.Name = StringDecoder.DecryptString(-580170157);
		terrain.SetAccentColor2(Color.Empty);
		terrain.SetExternalToolTip(null);
		terrain.SetStateCount(1);
		terrain.SetShowStateText(true);
		terrain.Size = new Size(50, 40);
		terrain.TabIndex = 4;
		terrain.Text = StringDecoder.DecryptString(-580170089);
		terrain.SetButtonStyle(StateButton.ButtonStyle.Small);
		terrain.SetAlternate(false);
		baseLayerLabel.AutoSize = true;
		baseLayerLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
		baseLayerLabel.Location = new Point(2, 5);
		baseLayerLabel.Name = StringDecoder.DecryptString(-580177444);
		baseLayerLabel.Size = new Size(29, 13);
		baseLayerLabel.TabIndex = 9;
		baseLayerLabel.Text = StringDecoder.DecryptString(-580177425);
		objectLayerLabel.AutoSize = true;
		objectLayerLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
		objectLayerLabel.Location = new Point(2, 72);
		objectLayerLabel.Name = StringDecoder.DecryptString(-580177420);
		objectLayerLabel.Size = new Size(25, 13);
		objectLayerLabel.TabIndex = 10;
		objectLayerLabel.Text = StringDecoder.DecryptString(-580177530);
		// The key names set here are not used for lookup. SetMode indexes this list by position
		// only.
		toolPaletteImages.ImageStream = (ImageListStreamer) resources.GetObject(StringDecoder.DecryptString(-580170140));
		toolPaletteImages.TransparentColor = Color.Transparent;
		toolPaletteImages.Images.SetKeyName(0, StringDecoder.DecryptString(-580170120));
		toolPaletteImages.Images.SetKeyName(1, StringDecoder.DecryptString(-580170230));
		toolPaletteImages.Images.SetKeyName(2, StringDecoder.DecryptString(-580170216));
		toolPaletteImages.Images.SetKeyName(3, StringDecoder.DecryptString(-580170199));
		toolPaletteImages.Images.SetKeyName(4, StringDecoder.DecryptString(-580170298));
		toolPaletteImages.Images.SetKeyName(5, StringDecoder.DecryptString(-580170296));
		brightnessButton.BackColor = Color.Transparent;
		brightnessButton.SetContentBounds(new Rectangle(3, 2, 44, 23));
		brightnessButton.SetRelativeTextArea((RectangleF) resources.GetObject(StringDecoder.DecryptString(-580177526)));
		brightnessButton.SetFocusOnClick(true);
		brightnessButton.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
		brightnessButton.ForeColor = Color.Transparent;
		brightnessButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Image);
		brightnessButton.SetSourceName(string.Empty);
		brightnessButton.SetTransparencyKey(Color.Transparent);
		brightnessButton.Location = new Point(5, 143);
		brightnessButton.Name = StringDecoder.DecryptString(-580177496);
		brightnessButton.SetExternalToolTip(null);
		brightnessButton.Size = new Size(50, 27);
		brightnessButton.TabIndex = 11;
		brightnessButton.Text = StringDecoder.DecryptString(-580177479);
		brightnessButton.SetImageLayout(ImageLabel.ImageLayout2.Stretch);
		// Opens the brightness dialog for the first list entry's CurveEditor and passes that
		// editor's SetNudgeStep as the callback. A missing entry or a view that is not a
		// CurveEditor is logged and the click is ignored.
		brightnessButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			CurveAxisItem board_file = (CurveAxisItem) GetFixtureList().GetItem(0x0);
			if (board_file == null)
			{
				AppController.LogMessage(LimeLight.LogDetail.Normal, this, StringDecoder.DecryptString(-580177053));
				return;
			}

			CurveEditor board = board_file.GetView() as CurveEditor;
			if (board == null)
			{
				AppController.LogMessage(LimeLight.LogDetail.Normal, this, StringDecoder.DecryptString(-580177106));
				return;
			}

			// The location is relative to this panel, not to the screen.
			Point palette_pos = brightnessButton.Location;
			BrightnessDialog.Show(application, board.NudgeStep, new BrightnessDialog.BrightnessChangedHandler(board.SetNudgeStep), palette_pos);
			return;
		}
		);
		Controls.Add(brightnessButton);
		Controls.Add(objectLayerLabel);
		Controls.Add(baseLayerLabel);
		Controls.Add(sniperLaneButton);
		Controls.Add(obstructionButton);
		Controls.Add(selectionButton);
		Controls.Add(layerOptions);
		Controls.Add(terrain);
		AutoScaleMode = AutoScaleMode.None;
		Name = StringDecoder.DecryptString(-580177574);
		Size = new Size(552, 280);
		// Each call moves the control to index 0, the front of the z-order. The last call, for
		// brightnessButton, ends up frontmost, and the inherited list and sidebar end up behind
		// all new controls.
		Controls.SetChildIndex(fixtureList, 0);
		Controls.SetChildIndex(sidebar, 0);
		Controls.SetChildIndex(selectorButton, 0);
		Controls.SetChildIndex(titleLabel, 0);
		Controls.SetChildIndex(terrain, 0);
		Controls.SetChildIndex(layerOptions, 0);
		Controls.SetChildIndex(selectionButton, 0);
		Controls.SetChildIndex(obstructionButton, 0);
		Controls.SetChildIndex(sniperLaneButton, 0);
		Controls.SetChildIndex(baseLayerLabel, 0);
		Controls.SetChildIndex(objectLayerLabel, 0);
		Controls.SetChildIndex(brightnessButton, 0);
		ResumeLayout(false);
		PerformLayout();
	}
}

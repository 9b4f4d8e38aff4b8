/*
 * Drives a twenty-track control surface window and holds several smaller editor, list, helper and
 * MIDI output types beside it. MainForm3 builds a left tool panel of buttons, an info label and a
 * pager, creates twenty LevelTrackControl instances, lays them out in a grid to the right of the
 * panel, and rebinds them each time the page changes. The exclusive flag of each page lives in the
 * active project's ConfigFlags at index page minus one, and the exclusive button is reloaded from
 * it on page changes and host messages. MidiWriter buffers the whole track body so its byte length
 * can be written ahead of it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public sealed class MainForm3 : ControlSurfaceBase {
  private string title;
  private LevelTrackControl[] tracks;
  
  private ToolTip toolTip = new ToolTip();
  /// <summary>
  /// Stays -1 until a track is right-clicked, then holds that track's priority minus one;
  /// InitTracks gives track e priority e + 1, so this is the track's array index. The release and
  /// remove-colour handlers do nothing while it is negative.
  /// </summary>
  private int menuTrackIndex = -1;
  private System.ComponentModel.IContainer components = null;
  private ImageToggleButton exclusiveButton;
  private FlowLayoutPanel toolPanel;
  private ContextMenuStrip trackMenu;
  private ToolStripMenuItem releaseMenuItem;
  private ImageToggleButton setupButton;
  private ToolStripSeparator trackMenuSeparator;
  private ToolStripMenuItem removeColourMenuItem;
  private ImageToggleButton actionButton;
  private ContextMenuStrip selectMenu;

  /// <summary>
  /// The order matters: InitializeComponent creates toolPanel and the buttons that the later steps
  /// use, SetClientSize reads toolPanel.Width, and the tracks must exist before LayoutTracks and
  /// InitTracks run.
  /// </summary>
  public MainForm3() : base(3) {
    InitializeComponent();

    AddBaseControls();

    toolPanel.BackColor = ButtonPainter.GetBorderMidColor();

    exclusiveButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580228171)));
    exclusiveButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);

    setupButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162407)));

    LoadAppearance();

    SettingsStore.AddSettingChanged(new FilterCallback(OnSettingChanged));

    // The margin is 6 and the size fits four columns by five rows, enough for the twenty tracks.
    // With toolPanel 32 wide the width is 62 + 4 × button width and the height is 36 + 5 × button
    // height.
    SetClientSize(new Size(toolPanel.Width + 1 * (6) + 4 * (ButtonSize().Width + 1 * (6)) - 1 * (6) + 1 * (6), 1 * (6) + 5 * (ButtonSize().Height + 1 * (6)) - 1 * (6) + 1 * (6)));
    tracks = new LevelTrackControl[20];
    for (var b = 0; b < tracks.Length; b++) {
      tracks[b] = new LevelTrackControl();
      tracks[b].AddChangedListener(OnTrackChanged);
      Listeners.Add(tracks[b]);
    }

    LayoutTracks();
    InitTracks();

    actionButton.AddClickHandler(ShowActionDialog);
  }

  /// <summary>
  /// InfoLabel and Pager belong to the base class. After the two SetChildIndex calls, Pager is at
  /// index 0 and InfoLabel at index 1, ahead of the buttons in the panel's top-down flow.
  /// </summary>
  void AddBaseControls() {
    toolPanel.Controls.Add(InfoLabel);
    toolPanel.Controls.Add(Pager);

    toolPanel.Controls.SetChildIndex(InfoLabel, 0);
    toolPanel.Controls.SetChildIndex(Pager, 0);
  }

  /// <summary>
  /// A change on any track clears the current selection.
  /// </summary>
  private void OnTrackChanged(object b, EventArgs c) {
    SelectControl(null);
  }

  /// <summary>
  /// Runs from the constructor and again on every setting change. The title falls back to a
  /// built-in default when its setting is empty, and the icon comes from the configured image file,
  /// or from a resource when no path is set.
  /// </summary>
  private void LoadAppearance() {
    title = SettingsStore.GetString(StringDecoder.DecryptString(-580157245), "", StoreScope.Application);
    if (title == "") {
      title = StringDecoder.DecryptString(-580170947);
    }

    Text = title;

    var c = SettingsStore.GetString(StringDecoder.DecryptString(-580157196), "", StoreScope.Application);
    if (c != "") {
      var d = (Bitmap)Bitmap.FromFile(c);
      Icon = Icon.FromHandle(d.GetHicon());
    }
    else {
      Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580138504));
    }
  }

  /// <summary>
  /// Only a change to the one matching key recomputes toolbar visibility, and a true value hides
  /// the panel. LoadAppearance runs for every change and sets Text back to the bare title, which
  /// drops any page label suffix.
  /// </summary>
  private void OnSettingChanged(FilterEventArgs b) {
    if (b.Matches(StringDecoder.DecryptString(-580132188))) {
      toolPanel.Visible = !((bool)SettingsStore.GetBool(StringDecoder.DecryptString(-580132188), false, StoreScope.Application));
    }

    LoadAppearance();
  }

  private Size ButtonSize() {
    return ButtonPainter.GetLargeButtonSize();
  }

  /// <summary>
  /// Places tracks left to right, then top to bottom. Example: toolPanel.Right 32, button width 60,
  /// client width 300. The columns sit at x = 38, 104 and 170; x = 236 fails the limit of 300 − 60
  /// − 6 = 234. That gives three per row, so the twenty tracks fill seven rows.
  /// </summary>
  private void LayoutTracks() {
    if (tracks != null) {
      var b = 0;
      // Rows have no upper bound; the loop ends only once all twenty tracks are placed. If the
      // client area is too narrow for even one column, layout is skipped until a later resize.
      if (1 * (6) + toolPanel.Right > GetClientSize().Width - ButtonSize().Width - 1 * (6)) {
        return;
      }
      for (var c = 1 * (6); ; c += 1 * (6) + ButtonSize().Height) {
        for (var e = 1 * (6) + toolPanel.Right; e <= GetClientSize().Width - ButtonSize().Width - 1 * (6); e += 1 * (6) + ButtonSize().Width) {
          tracks[b].Location = new Point(e, c);
          b++;
          if (b >= tracks.Length) {
            break;
          }
        }
        if (b >= tracks.Length) {
          return;
        }
      }
    }
  }

  /// <summary>
  /// Every track starts on channel 1 and hears mouse-downs. A left click while exclusive is active
  /// sets every other track's level to zero. A right click records the track's index, enables the
  /// remove-colour item only for an alternate track, and opens the track menu at the cursor.
  /// </summary>
  private void InitTracks() {
    for (var e = 0; e < tracks.Length; e++) {
      tracks[e].parentPanel = this;
      tracks[e].SetChannel(1);
      tracks[e].SetPriority(e + 1);
      tracks[e].AddMouseDown(new MouseEventHandler((b, c) => {
        if (c.Button == MouseButtons.Left) {
          if (exclusiveButton.GetActiveState()) {
            var f = b as LevelTrackControl;
            foreach (var g in tracks) {
              if (g != f) {
                g.SetTrackLevel(0f);
              }
            }
          }
        }
        else if (c.Button == MouseButtons.Right) {
          menuTrackIndex = ((LevelTrackControl)b).GetPriority() - 1;
          // The lookup key is the same encoded id that InitializeComponent uses as
          // removeColourMenuItem's Name, so this line toggles that item.
          trackMenu.Items[StringDecoder.DecryptString(-580228165)].Enabled = ((LevelTrackControl)b).IsAlternate();

          trackMenu.Show(Cursor.Position);
        }
      }));
      tracks[e].SetExternalToolTip(toolTip);
      Controls.Add(tracks[e]);
    }
  }

  public void ResetPageLevels() {
    foreach (var b in tracks) {
      b.SetTrackLevel(0f);
    }
  }

  /// <summary>
  /// The layout runs before the base handler, so the tracks are positioned for the new client size.
  /// </summary>
  protected override void OnResize(EventArgs b) {
    LayoutTracks();
    base.OnResize(b);
  }

  public override void OnPageChanged(int b) {
    UpdatePageDisplay(b, true);
  }

  /// <summary>
  /// The exclusive flag is read at the pager's value minus one, so page 1 uses ConfigFlags[0].
  /// Every track moves to channel b, is reset, and has its track object pointed back to this
  /// surface. When c is set, the selected control, cast to SubPageControl, is told the page. The
  /// title gets the page's alternate label when it has one. The page is reported zero-based through
  /// value kind 0.
  /// </summary>
  public override void UpdatePageDisplay(int b, bool c) {
    exclusiveButton.SetActiveState(AppController.ActiveProject().ConfigFlags[(int)(Pager.GetValue() - 1 * (1))]);
    int e;
    for (e = 0; e < tracks.Length; e++) {
      tracks[e].SetChannel(b);
      tracks[e].Reset();
      var f = tracks[e].GetTrack();
      if (f != null) {
        f.controlSurface = this;
      }
    }

    if (c && SelectedControl != null) {
      var g = SelectedControl as LimeLight.LLDataStructure.SubPageControl;
      g.SetCurrentPageWithTalkback = b;
    }

    var h = AppController.ActiveProject().GetSlotLabelAlt(b);
    if (h != null && h != string.Empty) {
      Text = title + StringDecoder.DecryptString(-580228255) + h;
    }
    else {
      Text = title;
    }

    RaiseValueChanged(0, b - 1);
  }

  /// <summary>
  /// Toggles the button, stores its new state for the current page, and reports it as value kind 2
  /// with 1 for on and 0 for off.
  /// </summary>
  private void OnExclusiveClick(object b, EventArgs c) {
    exclusiveButton.SetActiveState(!exclusiveButton.GetActiveState());

    AppController.ActiveProject().ConfigFlags[(int)(Pager.GetValue() - 1 * (1))] = exclusiveButton.GetActiveState();

    RaiseValueChanged(2, exclusiveButton.GetActiveState() ? 1 : 0);
  }

  /// <summary>
  /// After the base handling, the exclusive button is resynced with the stored flag of the current
  /// page.
  /// </summary>
  public override void HandleHostMessage(object[] b) {
    base.HandleHostMessage(b);

    exclusiveButton.SetActiveState(AppController.ActiveProject().ConfigFlags[(int)(Pager.GetValue() - 1 * (1))]);
  }

  public bool IsFlagOn() {
    return exclusiveButton.GetActiveState();
  }

  /// <summary>
  /// Dispatches on the item's Tag. A DeviceControl tag selects that control, and the reload tag
  /// reloads mappings. The untagged first item of the select menu falls through and clears the
  /// selection.
  /// </summary>
  private void OnSelectMenuItemClick(object b, EventArgs c) {
    var d = b as ToolStripItem;

    var e = d.Tag;
    if (e is DeviceControl) {
      SelectControl(e as DeviceControl);
      return;
    }

    if (d.Tag != null && d.Tag.ToString() == StringDecoder.DecryptString(-580153616)) {
      AppController.ReloadMappings();
      return;
    }

    SelectControl(null);
  }

  /// <summary>
  /// Zeroes the menu's track, removes its timed event from the project, then resets the track.
  /// </summary>
  private void OnReleaseClick(object b, EventArgs c) {
    if (menuTrackIndex >= 0) {
      tracks[menuTrackIndex].SetTrackLevel(0f);
      AppController.ActiveProject().RemoveTimedEvent(tracks[menuTrackIndex].GetTrack());
      tracks[menuTrackIndex].Reset();
    }
  }

  private void OnRemoveColourClick(object b, EventArgs c) {
    if (menuTrackIndex >= 0) {
      if (tracks[menuTrackIndex].GetSource() != null) {
        tracks[menuTrackIndex].GetSource().SetHasColour(false);
      }
      tracks[menuTrackIndex].Reset();
    }
  }

  public void SetItem(ColoredItem b) {
    TryLoadProject(b);
  }

  /// <summary>
  /// Detaches the change listeners added in the constructor before the base closing logic runs.
  /// </summary>
  protected override void OnClosing(System.ComponentModel.CancelEventArgs b) {
    foreach (var c in tracks) {
      c.RemoveChangedListener(OnTrackChanged);
    }

    base.OnClosing(b);
  }

  /// <summary>
  /// Hands the same item to every track and reports success.
  /// </summary>
  public override bool TryLoadProject(Fixture2 b) {
    var c = false;
    foreach (var d in tracks) {
      d.AssignItem(b);
    }
    c = true;
    
    return c;
  }

  /// <summary>
  /// Clears every track. On activation it also deactivates each other ControlSurfaceBase among the
  /// dynamic forms, and only then clears the presentation.
  /// </summary>
  public override void OnActiveChanged(bool b) {
    foreach (var c in tracks) {
      c.Clear();
    }

    if (b) {
      foreach (FormHost e in FormManager.dynamicForms) {
        var f = e.GetForm() as ControlSurfaceBase;
        if (f != null && f != this) {
          f.OnActiveChanged(false);
        }
      }
    }

    AppController.ClearPresentation();
  }

  /// <summary>
  /// The label is stored under the 1-based page number, unlike ConfigFlags, which is indexed from
  /// 0. The title uses the same separator as UpdatePageDisplay.
  /// </summary>
  protected override void OnActionInvoked(ActionArgs b, string c) {
    if (b == ActionArgs.Rename) {
      AppController.ActiveProject().SetSlotLabelAlt((int)Pager.GetValue(), c);

      Text = title + StringDecoder.DecryptString(-580228255) + c;
    }
  }

  protected override void Dispose(bool b) {
    if (b && components != null) {
      components.Dispose();
    }

    base.Dispose(b);
  }

  #region Windows Form Designer generated code

  /// <summary>
  /// The InfoLabel click rebuilds selectMenu each time: an untagged item, a tagged reload item,
  /// then, if the project has control groups, a header plus one item per SubPageControl, tagged
  /// with that control. The pager reacts only to values 1 to 20. The setup button opens a non-modal
  /// ValueInputDialog centred on screen.
  /// </summary>
  void InitializeComponent() {
    components = new System.ComponentModel.Container();
    var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm3));
    exclusiveButton = new ImageToggleButton();
    toolPanel = new FlowLayoutPanel();
    actionButton = new ImageToggleButton();
    setupButton = new ImageToggleButton();
    trackMenu = new ContextMenuStrip(components);
    releaseMenuItem = new ToolStripMenuItem();
    trackMenuSeparator = new ToolStripSeparator();
    removeColourMenuItem = new ToolStripMenuItem();
    selectMenu = new ContextMenuStrip(components);
    
    toolPanel.SuspendLayout();
    trackMenu.SuspendLayout();
    SuspendLayout();
    
    InfoLabel.SetContentBounds(new Rectangle(3, 2, 24, 34));
    InfoLabel.Location = new Point(1, 118);
    InfoLabel.Margin = new Padding(1, 0, 1, 1);
    InfoLabel.Size = new Size(30, 38);
    InfoLabel.TabIndex = 6;
    
    InfoLabel.AddClickHandler((o, p) => {
      EventHandler q = OnSelectMenuItemClick;

      selectMenu.Items.Clear();

      selectMenu.Items.Add(StringDecoder.DecryptString(-580153726), null, q);
      var f = selectMenu.Items.Add(StringDecoder.DecryptString(-580153616), null, q);
      f.Tag = StringDecoder.DecryptString(-580153616);
      selectMenu.Items.Add(f);

      var g = AppController.ActiveProject().GetControlGroups();

      if (g.Count > 0) {
        selectMenu.Items.Add(StringDecoder.DecryptString(-580178652));

        foreach (ControlGroup h in g) {
          foreach (DeviceControl i in h.MappableControls) {
            if (i is LimeLight.LLDataStructure.SubPageControl) {
              var j = selectMenu.Items.Add(i.ToString(), null, q);
              j.Tag = i;
            }
          }
        }
      }

      selectMenu.Show(this, InfoLabel.Right, InfoLabel.Top);
    });

    Pager.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
    Pager.SetOrientation(Orientation.Vertical);
    Pager.Location = new Point(1, 157);
    Pager.Margin = new Padding(1, 0, 1, 6);
    Pager.Size = new Size(30, 89);
    Pager.TabIndex = 2;
    Pager.AddScrollHandler(new ScrollEventHandler((b, c) => {
      if (Pager.GetValue() >= 1 * (1) && Pager.GetValue() <= 20 * (1)) {
        OnPageChanged((int)Pager.GetValue());
      }
    }));

    exclusiveButton.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
    exclusiveButton.BackColor = Color.Transparent;
    exclusiveButton.SetContentBounds(new Rectangle(3, 2, 24, 34));
    exclusiveButton.SetRelativeTextArea(((RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580228233)))));
    exclusiveButton.SetFocusOnClick(true);
    exclusiveButton.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)(((byte)(0))));
    exclusiveButton.ForeColor = Color.Transparent;
    exclusiveButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
    exclusiveButton.SetSourceName(string.Empty);
    exclusiveButton.SetTransparencyKey(Color.Transparent);
    exclusiveButton.Location = new Point(1, 40);
    exclusiveButton.Margin = new Padding(1, 0, 1, 1);
    exclusiveButton.Name = StringDecoder.DecryptString(-580228331);
    exclusiveButton.SetExternalToolTip(null);
    exclusiveButton.Size = new Size(30, 38);
    exclusiveButton.TabIndex = 3;
    exclusiveButton.Text = StringDecoder.DecryptString(-580228314);

    exclusiveButton.AddClickHandler(OnExclusiveClick);

    toolPanel.AutoSize = true;
    toolPanel.BackColor = SystemColors.ControlDark;
    toolPanel.Controls.Add(actionButton);
    toolPanel.Controls.Add(exclusiveButton);
    toolPanel.Controls.Add(setupButton);
    toolPanel.Controls.Add(InfoLabel);
    toolPanel.Controls.Add(Pager);
    toolPanel.Dock = DockStyle.Left;
    toolPanel.FlowDirection = FlowDirection.TopDown;
    toolPanel.Location = new Point(0, 0);
    toolPanel.Name = StringDecoder.DecryptString(-580128288);
    toolPanel.Padding = new Padding(0, 1, 0, 1);
    toolPanel.Size = new Size(32, 431);
    toolPanel.TabIndex = 11;
    toolPanel.Controls.SetChildIndex(setupButton, 0);
    toolPanel.Controls.SetChildIndex(exclusiveButton, 0);
    toolPanel.Controls.SetChildIndex(actionButton, 0);

    actionButton.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
    actionButton.BackColor = Color.Transparent;
    actionButton.SetContentBounds(new Rectangle(3, 2, 24, 34));
    actionButton.SetRelativeTextArea(((RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580229738)))));
    actionButton.SetFocusOnClick(true);
    actionButton.Font = new Font(StringDecoder.DecryptString(-580160540), 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)(((byte)(0))));
    actionButton.ForeColor = Color.Transparent;
    actionButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
    actionButton.SetSourceName(string.Empty);
    actionButton.SetTransparencyKey(Color.Transparent);
    actionButton.Location = new Point(1, 1);
    actionButton.Margin = new Padding(1, 0, 1, 1);
    actionButton.Name = StringDecoder.DecryptString(-580229711);
    actionButton.SetExternalToolTip(null);
    actionButton.Size = new Size(30, 38);
    actionButton.TabIndex = 5;
    actionButton.Text = StringDecoder.DecryptString(-580229809);

    setupButton.Anchor = (((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left)));
    setupButton.BackColor = Color.Transparent;
    setupButton.SetContentBounds(new Rectangle(3, 2, 24, 34));
    setupButton.SetRelativeTextArea(((RectangleF)(resources.GetObject(StringDecoder.DecryptString(-580228303)))));
    setupButton.SetFocusOnClick(true);
    setupButton.Font = new Font(StringDecoder.DecryptString(-580160540), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)(((byte)(0))));
    setupButton.ForeColor = Color.Transparent;
    setupButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
    setupButton.SetSourceName(string.Empty);
    setupButton.SetTransparencyKey(Color.Transparent);
    setupButton.Location = new Point(1, 79);
    setupButton.Margin = new Padding(1, 0, 1, 1);
    setupButton.Name = StringDecoder.DecryptString(-580228389);
    setupButton.SetExternalToolTip(null);
    setupButton.Size = new Size(30, 38);
    setupButton.TabIndex = 4;
    setupButton.Text = StringDecoder.DecryptString(-580228376);
    setupButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);

    setupButton.AddClickHandler((o, p) => {
      var q = new ValueInputDialog(this);
      q.SetParentForm(FormManager.GetMainWindow());
      q.StartPosition = FormStartPosition.CenterScreen;
      q.Show();
    });

    trackMenu.Items.AddRange(new ToolStripItem[] {
      releaseMenuItem,
      trackMenuSeparator,
      removeColourMenuItem});
    trackMenu.Name = StringDecoder.DecryptString(-580128626);
    trackMenu.Size = new Size(198, 54);

    releaseMenuItem.Name = StringDecoder.DecryptString(-580229521);
    releaseMenuItem.Size = new Size(197, 22);
    releaseMenuItem.Text = StringDecoder.DecryptString(-580228477);

    releaseMenuItem.Click += new EventHandler(OnReleaseClick);

    trackMenuSeparator.Name = StringDecoder.DecryptString(-580126771);
    trackMenuSeparator.Size = new Size(194, 6);

    removeColourMenuItem.Enabled = false;
    removeColourMenuItem.Name = StringDecoder.DecryptString(-580228165);
    removeColourMenuItem.Size = new Size(197, 22);
    removeColourMenuItem.Text = StringDecoder.DecryptString(-580228449);

    removeColourMenuItem.Click += new EventHandler(OnRemoveColourClick);

    selectMenu.Name = StringDecoder.DecryptString(-580229639);
    selectMenu.Size = new Size(61, 4);

    
    AutoScaleMode = AutoScaleMode.None;
    SetClientSize(new Size(487, 431));
    Controls.Add(toolPanel);
    Name = StringDecoder.DecryptString(-580228429);
    MinimumSize = new Size(491, 455);
    Text = StringDecoder.DecryptString(-580170947);

    toolPanel.ResumeLayout(false);
    trackMenu.ResumeLayout(false);
    ResumeLayout(false);
    PerformLayout();
  }
  #endregion
}

/// <summary>
/// Opens the fixture channels form for the lamp palette frame kind with a fixed title.
/// </summary>
internal sealed class LampDialog : FixtureChannelsForm {
  public LampDialog() : base(AttributeGroup.PaletteFrameKind.Lamp, StringDecoder.DecryptString(-580162575)) {}
}

public sealed class ImageStripPanel : SequenceStrip {
  System.ComponentModel.IContainer components = null;
	
  public ImageStripPanel() {
    InitializeComponent();
  }

  protected override void Dispose(bool b) {
    if (b && components != null) {
      components.Dispose();
    }

    base.Dispose(b);
  }

  void InitializeComponent() {
    SuspendLayout();
		
    Name = StringDecoder.DecryptString(-580135234);
    Size = new Size(453, 99);
    
    ResumeLayout(false);
  }

  /// <summary>
  /// Nothing is drawn without a sequence. Swatches sit side by side as squares of ItemSize. For
  /// example, with a left padding of 2 and ItemSize 32, the third swatch is drawn at x = 66. Each
  /// bitmap is locked while drawn, so other code locking the same bitmap waits. The cursor is drawn
  /// last, on top.
  /// </summary>
  protected override void OnPaint(PaintEventArgs b) {
    if (GetSequence() == null) {
      return;
    }

    var c = b.Graphics;

    base.DrawAtOrigin(c);

    var e = 0;
    DrawnCount = 0;
    foreach (ImageSwatch f in GetSequence()) {
      DrawnCount++;
      lock (f.GetBitmap()) {
        c.DrawImage((Image)f.GetBitmap(), GetContentPadding().Left + (e++ * ItemSize()), GetContentPadding().Top, ItemSize(), ItemSize());
      }
    }

    DrawCursorImage(c);
  }
}

public sealed partial class PageEventArgs : EventArgs {
  public PageEventArgs.PageTarget Page;

  public PageEventArgs(PageEventArgs.PageTarget b) {
    Page = b;
  }
}

/// <summary>
/// Maps a signed scroll position onto two value ranges: the first segment for positions at or above
/// zero and the second, mirrored, for negative positions.
/// </summary>
public sealed class SliderControl : AttributeEditorBase {
  ScrollControl scroller;

  public SliderControl() {
    label = DefaultTitle;
    SetSize(new Size(150, 25));
  }

  public static string DefaultTitle = StringDecoder.DecryptString(-580159978);

  /// <summary>
  /// Builds a fresh scroller whose scroll events report the scaled value. RefreshView drops it
  /// again, after which GetView returns null and GetValue returns 0.
  /// </summary>
  public override void ResetView() {
    scroller = new ScrollControl();
    scroller.Text = GetCaption();
    scroller.AddScrollListener(new ScrollEventHandler((b, c) => {
      RaiseValueChanged(ScaleToFloat(((PositionedScrollEventArgs)(object)c).Position));
    }));
    RefreshIfNeeded();
  }

  public override void RefreshView() {
    scroller = null;
  }

  public override Control GetView() {
    return scroller;
  }

  /// <summary>
  /// Example: position 0.5 with a first segment of 10 to 30 gives (int)(0.5 × 20) + 10 = 20.
  /// Position −0.25 with a second segment of 0 to 100 gives 25. With no matching segment the result
  /// is 0.
  /// </summary>
  public override int GetChannelCount() {
    float b = 0;

    if (scroller != null) {
      b = scroller.GetPosition();
    }

    ValueRange c;
    if (b >= 0.0f) {
      c = PositiveBound();
      if (c != null) {
        return (int)(b * (c.EndValue - c.StartValue)) + c.StartValue;
      }
    }

    if (b < 0.0f) {
      c = NegativeBound();
      if (c != null) {
        return (int)(-b * (c.EndValue - c.StartValue)) + c.StartValue;
      }
    }

    return 0;
  }

  public override float GetValue() {
    if (scroller != null) {
      return ScaleToFloat(scroller.GetPosition());
    }

    return 0.0f;
  }

  /// <summary>
  /// The float form of GetChannelCount's mapping. Position −0.25 on a second segment of 0 to 100
  /// gives 25.
  /// </summary>
  float ScaleToFloat(float b) {
    ValueRange c;
    if (b >= 0.0f) {
      c = PositiveBound();
      if (c != null) {
        return (b * (c.EndFloat - c.StartFloat) + c.StartFloat);
      }
    }

    if (b < 0.0f) {
      c = NegativeBound();
      if (c != null) {
        return (-b * (c.EndFloat - c.StartFloat) + c.StartFloat);
      }
    }

    return 0.0f;
  }

  /// <summary>
  /// Inverts ScaleToFloat. A level of 25 in a second segment of 0 to 100 gives position (0 − 25) /
  /// 100 = −0.25, which maps back to 25. A level in no known segment leaves only ResetIfPressed.
  /// </summary>
  public override void OnRefreshRequired() {
    if (!ResolveTarget().HasValue()) {
      return;
    }

    var b = ResolveTarget().GetLevel();
    var c = FindSegmentAt(b);
    if (c != null) {
      if (c == PositiveBound()) {
        scroller.SetPosition((b - c.StartFloat) / (c.EndFloat - c.StartFloat));
        return;
      }
      if (c == NegativeBound()) {
        scroller.SetPosition((c.StartFloat - b) / (c.EndFloat - c.StartFloat));
        return;
      }
      scroller.ResetIfPressed();
    }
    else {
      scroller.ResetIfPressed();
    }
  }

  /// <summary>
  /// The first segment, or null when there are none. NegativeBound likewise returns the second
  /// segment.
  /// </summary>
  public ValueRange PositiveBound() {
    if (segments.Count > (0 * (1))) {
      return (ValueRange)segments[0 * (1)];
    }
    return null;
  }

  public ValueRange NegativeBound() {
    if (segments.Count > (1)) {
      return (ValueRange)segments[1];
    }
    return null;
  }
}

/// <summary>
/// Abstract class to allow for objects of unknown type on both sides of
/// a compare
/// </summary>
public abstract class SortableItem3 : AttributeEditorBase, System.IComparable {
  public ControlEntry2 Key;

  protected SortableItem3() {
  }

  /// <summary>
  /// Orders by Key alone. Any other kind of object throws LightingException.
  /// </summary>
  public int CompareTo(object b) {
    if (b is SortableItem3) {
      return Key.CompareTo(((SortableItem3)b).Key);
    }
    throw new LightingException(StringDecoder.DecryptString(-580169929));
  }
}

internal sealed class GrayBoxControl : Control {
  private int numericValue = 0;
  private string caption = StringDecoder.DecryptString(-580165035);
		
  public GrayBoxControl() {
    SetStyle(ControlStyles.AllPaintingInWmPaint, true);
  }

  public void SetNumericValue(int b) {
    numericValue = b;
  }

  public int GetNumericValue() {
    return numericValue;
  }

  public void SetCaption(string b) {
    caption = b;
  }

  public string GetCaption() {
    return caption;
  }

  /// <summary>
  /// The border is drawn one pixel in from the width and height, so its right and bottom edges stay
  /// inside the control. The text is centred using its measured size.
  /// </summary>
  protected override void OnPaint(PaintEventArgs b) {
    base.OnPaint(b);

    var c = b.Graphics;

    c.Clear(Color.White);
    c.DrawRectangle(Pens.Gray, 0, 0, Width - (1), Height - (1));

    var e = StringDecoder.DecryptString(-580164063);
    var f = c.MeasureString(e, Font);
    c.DrawString(e, Font, Brushes.Gray, Width / 2.0f - f.Width / 2.0f, Height / 2.0f - f.Height / 2.0f);
  }
}

internal sealed class FixtureTreeView : ColumnTreeView {
  LimeLight.LLDataStructure.fixtureGroup group = null;
  private System.Collections.ArrayList palettes = new System.Collections.ArrayList();

  public FixtureTreeView() {
    Columns.Add(new LabelItem(StringDecoder.DecryptString(-580159948), 0xC8));
  }

  public FixtureTreeView(LimeLight.LLDataStructure.fixtureGroup b) : this() {
    group = b;
    RebuildPalettes();
  }

  public void SetGroup(LimeLight.LLDataStructure.fixtureGroup b) {
    group = b;
    RebuildPalettes();
  }

  public LimeLight.LLDataStructure.fixtureGroup GetGroup() {
    return group;
  }

  /// <summary>
  /// Keeps palettes sorted and unique: BinarySearch returns the complement of the insertion point
  /// when no match exists. An entry that compares equal to one already present is skipped even if
  /// it is a different object. The rows are then added in list order inside a bulk update. A null
  /// group leaves both lists empty.
  /// </summary>
  void RebuildPalettes() {
    palettes.Clear();
    Items.Clear();

    if (group != null) {
      foreach (FixtureItem e in group) {
        var f = e.Fixture.GetAllCustomPalettesForType(AttributeKeys.GetDefaultCategory());

        foreach (ChannelGroup g in f) {
          var h = palettes.BinarySearch(g);
          if (h < 0) {
            palettes.Insert(~h, g);
          }
        }
      }

      Items.BeginBulkUpdate();

      foreach (ChannelGroup palette in palettes) {
        var i = new ImageOrText(palette.ToString());
        var j = new TreeGridRow(i);
        j.SetDataItem(palette);

        Items.AddItem(j);
      }

      Items.EndBulkUpdate();
    }
  }

  public ChannelGroup GetSelectedPalette() {
    if (GetSelectedItem() != null && GetSelectedItem().GetDataItem() is ChannelGroup) {
      return (ChannelGroup)GetSelectedItem().GetDataItem();
    }

    return null;
  }

  /// <summary>
  /// Uses reference equality. The row index matches the list index because RebuildPalettes adds the
  /// rows in list order.
  /// </summary>
  public void SelectPalette(ChannelGroup b) {
    var c = 0;

    foreach (ChannelGroup obj in palettes) {
      if (b == obj) {
        SelectIndex(c);
      }
      c++;
    }
  }
}

public static class EnumHelper {
  /// <summary>
  /// Returns the DescriptionAttribute text, else the enum member's name.
  /// </summary>
  public static string GetDescription(Enum b) {
    var c = GetAttribute(b, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
    if (c != null) {
      return c.Description;
    }

    return b.ToString();
  }

  /// <summary>
  /// A member without a BrowsableAttribute counts as browsable.
  /// </summary>
  public static bool IsBrowsable(Enum b) {
    var c = GetAttribute(b, typeof(System.ComponentModel.BrowsableAttribute)) as System.ComponentModel.BrowsableAttribute;
    if (c == null) {
      return (true);
    }
    
    return c.Browsable;
  }

  /// <summary>
  /// Finds the member by the value's ToString name. A combined flags value such as "A, B" matches
  /// no member and yields null.
  /// </summary>
  private static Attribute GetAttribute(Enum b, Type c) {
    var e = b.GetType();
    var f = e.GetMember(b.ToString());
    if (f != null && f.Length > 0) {
      var g = f[0].GetCustomAttributes(c, false);
      if (g != null && g.Length > 0) {
        return ((Attribute)g[0]);
      }
    }

    return null;
  }

  public static ListItem ToItem(Enum b) {
    return (new ListItem(GetDescription(b), b));
  }

  public static ListItem ToBrowsableItem(Enum b) {
    return (new ListItem(GetDescription(b), b, !EnumStatusAttribute.IsEnabledStatus(b)));
  }

  /// <summary>
  /// Empty text returns 0 without cancelling. Text that does not parse, or parses to a negative
  /// value, sets Cancel, colours the box red and yellow, and returns −1. A Cancel already set by
  /// the caller also returns −1.
  /// </summary>
  public static long ParseLong(ref System.ComponentModel.CancelEventArgs b, ref TextBox c) {
    if (c.Text.Length < 1) {
      return (0);
    }
    var e = -1L;
    if (!long.TryParse(c.Text, out e)) {
      b.Cancel = true;
    }
    
    if (e < 0) {
      b.Cancel = true;
    }

    if (b.Cancel) {
      c.BackColor = Color.Red;
      c.ForeColor = Color.Yellow;
      
      return (-1);
    }

    c.BackColor = Color.White;
    c.ForeColor = Color.Black;
    return e;
  }

  /// <summary>
  /// Empty or non-numeric text sets Cancel and returns 0, so a valid "0" is told apart only through
  /// b.Cancel.
  /// </summary>
  public static byte ParseByte(ref System.ComponentModel.CancelEventArgs b, ref TextBox c) {
    if (c.Text.Length < 1) {
      b.Cancel = true;
    }
    byte e = 0;
    
    if (!b.Cancel && !byte.TryParse(c.Text, out e)) {
      b.Cancel = true;
    }
    
    if (e < 0) {
      b.Cancel = true;
    }

    if (b.Cancel) {
      c.BackColor = Color.Red;
      c.ForeColor = Color.Yellow;
      
      return 0;
    }

    c.BackColor = Color.White;
    c.ForeColor = Color.Black;
    return e;
  }
}

/// <summary>
/// Class that translates an abstract throughput sequence object into a real MIDI file format
/// </summary>
internal sealed class MidiWriter {
  /// <summary>
  /// This four-byte chunk id is written before the length and body.
  /// </summary>
  byte[] trackHeader = { 0x4D, 0x54, 0x72, 0x6B };
		
  Stream output = null;
  Record events = new Record();
  /// <summary>
  /// Holds the last status byte written for a channel message; 0 means none. System exclusive,
  /// common and realtime writes reset it, so the next channel message writes its status again.
  /// </summary>
  int runningStatus = 0;

  /// <summary>
  /// The body is buffered here because its length has to precede it in the output.
  /// </summary>
  System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();

  public MidiWriter() {}

  /// <summary>
  /// Each event is written as a variable-length delta followed by its message. The body length is
  /// then written big-endian: BitConverter yields host order, so it is reversed on little-endian
  /// machines. For example, 300 becomes 00 00 01 2C.
  /// </summary>
  public void WriteTo(System.IO.Stream b) {
    output = b;
    data.Clear();

    output.Write(trackHeader, 0, trackHeader.Length);
			
    foreach (HierarchyNode c in events.Nodes()) {
      WriteVariableLength(c.GetRelativeIndex());
      switch (c.GetSource().GetHeader()) {
        case MessageKind.Channel:
          WriteChannelMessage((ChannelMessageValue)c.GetSource());
          break;
        case MessageKind.SystemExclusive:
          WriteSysEx((TransferMessage)c.GetSource());
          break;
        case MessageKind.Meta:
          WriteMeta((ByteMessage)c.GetSource());
          break;
        case MessageKind.SystemCommon:
          WriteSysCommon((ControlMessage)c.GetSource());
          break;
        case MessageKind.SystemRealtime:
          WriteSysRealtime((StatusCode)c.GetSource());
          break;
      }
    }

    var e = BitConverter.GetBytes(data.Count);
				
    if (BitConverter.IsLittleEndian) {
      System.Array.Reverse(e);
    }
				
    output.Write(e, 0, e.Length);
    foreach (var f in data) {
      output.WriteByte(f);
    }
  }

  /// <summary>
  /// Writes seven bits per byte, most significant group first, with the high bit set on every byte
  /// except the last. For example, 200 gives bytes[0] = 0x48 and bytes[1] = 0x81 and is emitted as
  /// 0x81 0x48. The four-byte buffer holds values up to 0x0FFFFFFF.
  /// </summary>
  void WriteVariableLength(int b) {
    int c = b;
    byte[] bytes = new byte[4];
    int e = 0;

    bytes[0] = (byte)(c & 0x7F);
    c = c >> 7;
    
    while (c > 0) {
      e++;
      bytes[e] = (byte)((c & 0x7F) | 0x80);
      c = c >> 7;
    }

    while (e >= 0) {
      data.Add(bytes[e]);
      e--;
    }
  }

  /// <summary>
  /// The status byte is left out when it equals the running status. The second data byte is written
  /// only for commands whose length is 2.
  /// </summary>
  void WriteChannelMessage(ChannelMessageValue b) {
    if (runningStatus != b.GetCount()) {
      data.Add((byte)b.GetCount());
      runningStatus = b.GetCount();
    }

    data.Add((byte)b.GetData1());
    if (ChannelMessageValue.GetChannelCommandLength(b.GetChannelCommand()) == 2) {
      data.Add((byte)b.GetData2());
    }
  }

  /// <summary>
  /// The status byte is written on its own, so the length covers the remaining bytes: a message of
  /// length 5 writes length 4, then bytes 1 to 4.
  /// </summary>
  void WriteSysEx(TransferMessage b) {
    runningStatus = 0;
    data.Add((byte)b.GetCount());
    WriteVariableLength(b.Length() - 1);
    
    for (var c = 1; c < b.Length(); c++) {
      data.Add(b.GetByte(c));
    }
  }

  void WriteMeta(ByteMessage b) {
    data.Add((byte)b.GetCount());
    data.Add((byte)b.Type());
    
    WriteVariableLength(b.Length());
    data.AddRange(b.GetBytes());
  }

  /// <summary>
  /// Writes 0xF7 before the status byte, then one data byte for time code and song select and two
  /// for song position. Other commands get no data bytes.
  /// </summary>
  void WriteSysCommon(ControlMessage b) {
    runningStatus = 0;
    data.Add(0xF7);
    data.Add((byte)b.GetCount());
    switch (b.GetCommand()) {
      case PrimaryKind.MidiTimeCode:
        data.Add((byte)b.GetData1());
        break;
      case PrimaryKind.SongPositionPointer:
        data.Add((byte)b.GetData1());
        data.Add((byte)b.GetData2());
        break;
      case PrimaryKind.SongSelect:
        data.Add((byte)b.GetData1());
        break;
    }
  }

  void WriteSysRealtime(StatusCode b) {
    runningStatus = 0;
    data.Add(0xF7);
    data.Add((byte)b.GetCount());
  }

  public Record GetEvents() {
    return events;
  }

  /// <summary>
  /// Rejects null, and clears the running status and the buffer so the next WriteTo starts fresh.
  /// </summary>
  public void SetEvents(Record b) {
    if (b == null) {
      throw new System.ArgumentNullException(StringDecoder.DecryptString(-580204359));
    }

    runningStatus = 0;
    data.Clear();
    events = b;
  }
}

/*
 * Supplies several Windows Forms parts: a label that toggles on click, a cue editing panel, a tree
 * view that paints and scrolls its own nodes, drag event arguments that carry an item index, and a
 * level control tied to a fader. The cue panel binds the attached cue's data table to its grid and
 * keeps the show's entry for that cue in step as cues are swapped. The tree view buffers its
 * painting and switches to a scrolled layout with arrow bars above ten nodes. While the mouse
 * rests on a bar, a timer scrolls in steps that grow faster. The level control builds a lookup key
 * from channel and priority, finds its fader in the active project, and mirrors the fader's level
 * and caption through listeners.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Label whose on/off state flips on every click and shows in its background colour.
/// </summary>
public sealed class ToggleLabel : System.Windows.Forms.Label
{

  /// <summary>
  /// Starts false, but the background is only set once SetOn first runs, so a new label keeps its
  /// default colour until then.
  /// </summary>
  private bool isOn;

  public ToggleLabel()
  {
  }

  public bool IsOn()
  {
      return isOn;
  }

  public void SetOn(bool on)
  {
      this.isOn = on;
      // Green marks on and the separator colour marks off; the colour is set on every call, even
      // when the state is unchanged.
      if (this.isOn)
      {
          this.BackColor = ButtonPainter.GetGreenColor();
      }
      else
      {
          this.BackColor = ButtonPainter.GetSeparatorColor();
      }
      return;
  }

  /// <summary>
  /// Base handlers run before the flip, so Click subscribers still read the old state through IsOn.
  /// </summary>
  protected override void OnClick(System.EventArgs e)
  {
      base.OnClick(e);
      this.SetOn(!this.IsOn());
      return;
  }
}
internal sealed class CuePanel : ManagedPageForm
{

  /// <summary>
  /// OnRowHeaderImageNeeded uses index 0 of this list for live rows and index 1 for all others.
  /// </summary>
  private System.Windows.Forms.ImageList imageList;

  private System.Windows.Forms.ContextMenuStrip contextMenu;

  private System.Windows.Forms.ToolStripMenuItem removeMenuItem;

  private ImageToggleButton stopButton;

  public CuePanel()
    : this(StringDecoder.DecryptString(-580178350))
  {
  }

  /// <summary>
  /// True while the next stop-button click should stop all slots, false while it should reset them;
  /// each handled click flips it.
  /// </summary>
  private bool stopPending = true;

  /// <summary>
  /// InitializeComponent must run first, because it creates imageList and contextMenu before they
  /// are handed to the grid. The stop button made there is replaced here by a new one, which gets
  /// the click handler and goes into the footer.
  /// </summary>
  public CuePanel(string title)
    : base(title)
  {
      this.InitializeComponent();
      this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580178335));
      this.stopButton = new ImageToggleButton();
      this.stopButton.Text = StringDecoder.DecryptString(-580178315);
      this.stopButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580180394)));
      this.stopButton.Click += new EventHandler(this.OnStopButtonClick);
      this.AddFooterControl(this.stopButton, true);
      this.PageGrid.ContextMenuStrip = this.contextMenu;
      this.PageGrid.SetImageList(this.imageList);
      this.PageGrid.AddImageRequestHandler(new ImageEventHandler(this.OnRowHeaderImageNeeded));
      this.SetSelectorItems(AppController.ActiveProject().GetCueCollection());
      return;
  }

  private void SetCue(LimeLight.LLDataStructure.Cue cue)
  {
      this.Document = cue;
      return;
  }

  /// <summary>
  /// Returns null both when no document is set and when the document is of another type.
  /// </summary>
  private LimeLight.LLDataStructure.Cue GetCue()
  {
      if (this.Document is LimeLight.LLDataStructure.Cue)
      {
          return (LimeLight.LLDataStructure.Cue)this.Document;
      }
      return null;
  }

  /// <summary>
  /// Swaps the panel's cue. The old cue is detached first: its show entry is removed, its event is
  /// unsubscribed and its table management is stopped. Then the new cue is bound. With a null
  /// binding, a new show entry is created from the cue; otherwise the given binding becomes
  /// DocumentHolder, so no second entry is made. Nothing happens while AppController.Show is null.
  /// </summary>
  private void AttachCue(LimeLight.LLDataStructure.Cue cue, CueBinding binding)
  {
      if (AppController.Show == null)
      {
          return;
      }
      // Without this detach, the old cue would keep raising ItemLiveStateChanged into this panel
      // and would keep its show entry.
      if (this.GetCue() != null)
      {
          AppController.Show.RemoveCueEntry(this.DocumentHolder);
          this.GetCue().ItemLiveStateChanged -= new EventHandler(this.OnItemLiveStateChanged);
          this.GetCue().StopDataTableManagement();
      }
      // A null cue leaves the panel with no document after the old cue has been detached; the grid
      // keeps its previous data source.
      this.SetCue(cue);
      if (this.GetCue() != null)
      {
          this.PageTable = this.GetCue().GetDataTable();
          this.PageGrid.DataSource = this.PageTable;
          // Hides three bookkeeping columns. The third holds the per-row visibility flag read
          // below, and the second holds the live flag that OnRowHeaderImageNeeded and
          // OnRowHeaderClicked use.
          this.PageGrid.Columns[StringDecoder.DecryptString(-580178418)].Visible = false;
          this.PageGrid.Columns[StringDecoder.DecryptString(-580178414)].Visible = false;
          this.PageGrid.Columns[StringDecoder.DecryptString(-580178393)].Visible = false;
          foreach (DataGridViewRow row in this.PageGrid.Rows)
          {
              // Row visibility comes from a per-row boolean column that is itself hidden. Mono's
              // grid refuses to hide the row at its binding's position (the live stack's first
              // row, the empty overlay); that row stays shown, as ImageGridView.OnRowPrePaint
              // leaves it.
              try
              {
                  row.Visible = (bool)row.Cells[StringDecoder.DecryptString(-580178393)].Value;
              }
              catch (System.InvalidOperationException)
              {
              }
          }
          // Applies the current lock state again to the newly bound grid.
          this.SetLocked(this.Locked);
          this.SetSelectorDocument(this.GetCue());
          if (this.GetCue() != null)
          {
              this.GetCue().ItemLiveStateChanged += new EventHandler(this.OnItemLiveStateChanged);
          }
          if (binding == null)
          {
              this.DocumentHolder = AppController.Show.AddCueFromCue(this.GetCue());
              return;
          }
          this.DocumentHolder = binding;
      }
      return;
  }

  /// <summary>
  /// Always creates a new show entry for the cue, because no binding is passed.
  /// </summary>
  public void LoadCue(LimeLight.LLDataStructure.Cue cue)
  {
      this.AttachCue(cue, null);
      return;
  }

  public LimeLight.LLDataStructure.Cue CurrentCue()
  {
      return this.GetCue();
  }

  public override Fixture2 GetDocument()
  {
      return base.GetDocument();
  }

  /// <summary>
  /// Only a Cue or null reaches LoadCue, and other document types are ignored. A null document
  /// detaches the current cue.
  /// </summary>
  public override void SetDocument(Fixture2 document)
  {
      if (document is LimeLight.LLDataStructure.Cue || document == null)
      {
          this.LoadCue((LimeLight.LLDataStructure.Cue)document);
      }
      return;
  }

  public override CueBinding GetSource()
  {
      return base.GetSource();
  }

  /// <summary>
  /// Attaches only when the binding resolves to a Cue, and reuses that binding as the show entry
  /// instead of creating one.
  /// </summary>
  public override void SetSource(CueBinding source)
  {
      if (source.GetResolvedSource() is LimeLight.LLDataStructure.Cue)
      {
          this.AttachCue((LimeLight.LLDataStructure.Cue)source.GetResolvedSource(), source);
      }
      return;
  }

  /// <summary>
  /// Stores the inverse of the argument in Dirty. It then replaces the panel's cue with a new empty
  /// cue at level 0.0 and shows a message in the main window.
  /// </summary>
  protected override void SetDirtyState(bool state)
  {
      this.Dirty = !state;
      this.LoadCue(new LimeLight.LLDataStructure.Cue(0.0, StringDecoder.DecryptString(-580178391)));
      FormManager.GetMainWindow().ShowMessage(StringDecoder.DecryptString(-580178375), StringDecoder.DecryptString(-580172388));
      return;
  }

  /// <summary>
  /// Commit order: the backup is added to the project as a cue and its show entry is removed before
  /// base.ApplyChanges runs. The panel then loads a new empty cue at level 0.0 and merges into it
  /// the project cue at the backup's level. For example, a backup at level 5.0 leaves the panel
  /// with a new cue merged from project cue 5.0.
  /// </summary>
  protected override void ApplyChanges()
  {
      if (this.GetCue() != null)
      {
          AppController.ActiveProject().AddCue((LimeLight.LLDataStructure.Cue)this.BackupDocument);
          AppController.Show.RemoveCueEntry(this.DocumentHolder);
      }
      base.ApplyChanges();
      // The level is read after base.ApplyChanges, so it reflects whatever that call leaves in
      // BackupDocument.
      double level = this.BackupDocument.GetLevel();
      this.LoadCue(new LimeLight.LLDataStructure.Cue(0.0, StringDecoder.DecryptString(-580178391)));
      this.CurrentCue().MergeCue(AppController.ActiveProject().GetCue(level));
      return;
  }

  /// <summary>
  /// Header images depend on the live flag, so the headers are invalidated and their images are
  /// requested again through OnRowHeaderImageNeeded.
  /// </summary>
  private void OnItemLiveStateChanged(object sender, System.EventArgs e)
  {
      this.PageGrid.InvalidateRowHeaders();
      return;
  }

  /// <summary>
  /// e.Index is used directly as a PageTable row index, so grid rows and table rows are assumed to
  /// line up. Any failure, such as a bad index or a non-boolean cell, is logged with its message
  /// and stack trace and leaves e.Image unset.
  /// </summary>
  private void OnRowHeaderImageNeeded(object sender, ImageEventArgs e)
  {
      if (this.PageGrid.GetImageList() != null)
      {
          try
          {
              bool live = (bool)this.PageTable.Rows[e.Index][StringDecoder.DecryptString(-580178414)];
              if (live)
              {
                  e.Image = this.PageGrid.GetImageList().Images[0];
              }
              else
              {
                  e.Image = this.PageGrid.GetImageList().Images[1];
              }
          }
          catch (System.Exception ex)
          {
              AppController.Log(LimeLight.LogDetail.Important, this, ex.Message + StringDecoder.DecryptString(-580178477) + ex.StackTrace, StringDecoder.DecryptString(-580178450));
          }
      }
      return;
  }

  /// <summary>
  /// Flips the live flag of the clicked row. AcceptChanges commits the edit in the DataTable, so
  /// the row is not left marked as modified. Errors, such as an index outside the table, are
  /// swallowed.
  /// </summary>
  protected override void OnRowHeaderClicked(int rowIndex)
  {
      try
      {
          this.PageTable.Rows[rowIndex][StringDecoder.DecryptString(-580178414)] = !(bool)this.PageTable.Rows[rowIndex][StringDecoder.DecryptString(-580178414)];
          this.PageTable.AcceptChanges();
      }
      catch
      {
      }
      return;
  }

  /// <summary>
  /// Passes the item to the current cue, so a cue must be attached first.
  /// </summary>
  public override void InsertDocument(Fixture2 item, int index)
  {
      this.GetCue().AddItem(item, index);
      return;
  }

  /// <summary>
  /// Designer-style setup. The remove item, bound to the Delete key, walks the grid rows from last
  /// to first and removes each selected row by index. Going backwards means each removal only
  /// shifts rows that have already been visited.
  /// </summary>
  private void InitializeComponent()
  {
      this.Components = new global::System.ComponentModel.Container();
      global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(CuePanel));
      this.imageList = new global::System.Windows.Forms.ImageList(this.Components);
      this.contextMenu = new global::System.Windows.Forms.ContextMenuStrip(this.Components);
      this.removeMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
      this.stopButton = new ImageToggleButton();
      this.contextMenu.SuspendLayout();
      base.SuspendLayout();
      this.imageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList.ImageSize = new global::System.Drawing.Size(16, 16);
      this.imageList.TransparentColor = global::System.Drawing.Color.Transparent;
      this.contextMenu.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
      {
        this.removeMenuItem
      });
      this.contextMenu.Name = StringDecoder.DecryptString(-580178550);
      this.contextMenu.RenderMode = global::System.Windows.Forms.ToolStripRenderMode.System;
      this.contextMenu.Size = new global::System.Drawing.Size(147, 26);
      this.removeMenuItem.Name = StringDecoder.DecryptString(-580178521);
      this.removeMenuItem.ShortcutKeys = global::System.Windows.Forms.Keys.Delete;
      this.removeMenuItem.Size = new global::System.Drawing.Size(146, 22);
      this.removeMenuItem.Text = StringDecoder.DecryptString(-580178503);
      this.removeMenuItem.Click += delegate(object sender, global::System.EventArgs e)
      {
          for (int i = this.PageGrid.Rows.Count - 1; i >= 0; i--)
          {
              DataGridViewRow row = this.PageGrid.Rows[i];
              if ((row.State & global::System.Windows.Forms.DataGridViewElementStates.Selected) != global::System.Windows.Forms.DataGridViewElementStates.None)
              {
                  this.RemoveRowAt(row.Index);
              }
          }
          return;
      };
      this.stopButton.BackColor = global::System.Drawing.Color.Transparent;
      this.stopButton.SetContentBounds(new global::System.Drawing.Rectangle(3, 2, 92, 26));
      this.stopButton.SetFocusOnClick(true);
      this.stopButton.ForeColor = global::System.Drawing.Color.Transparent;
      this.stopButton.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
      this.stopButton.SetSourceName(string.Empty);
      this.stopButton.SetTransparencyKey(global::System.Drawing.Color.Transparent);
      this.stopButton.Location = new global::System.Drawing.Point(209, 0);
      this.stopButton.Name = StringDecoder.DecryptString(-580178613);
      this.stopButton.SetExternalToolTip(null);
      this.stopButton.Size = new global::System.Drawing.Size(98, 30);
      this.stopButton.TabIndex = 17;
      this.stopButton.Text = StringDecoder.DecryptString(-580178315);
      this.SetClientSize(new global::System.Drawing.Size(608, 685));
      this.Name = StringDecoder.DecryptString(-580178599);
      this.contextMenu.ResumeLayout(false);
      base.ResumeLayout(false);
      base.PerformLayout();
      return;
  }

  /// <summary>
  /// Alternates between stopping and resetting all slots of the cue, and swaps the button's image
  /// and text to show the next action. With no cue the click is ignored and stopPending is left as
  /// it is, so the sequence resumes where it stopped.
  /// </summary>
  private void OnStopButtonClick(object sender, System.EventArgs e)
  {
      if (this.GetCue() == null)
      {
          return;
      }
      if (this.stopPending)
      {
          this.stopButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580178584)));
          this.stopButton.Text = StringDecoder.DecryptString(-580178563);
          this.GetCue().StopAllSlots();
      }
      else
      {
          this.stopButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580180394)));
          this.stopButton.Text = StringDecoder.DecryptString(-580178315);
          this.GetCue().ResetAllSlots();
      }
      this.stopPending = !this.stopPending;
      return;
  }
}
public sealed partial class TreeViewScroller : CheckableTreeView
{

  /// <summary>
  /// Raised ahead of the base OnKeyPress; handlers are managed through AddKeyPress and
  /// RemoveKeyPress.
  /// </summary>
  private KeyPressEventHandler keyPressHandlers;

  private TreeViewScroller.ScrollArrowPainter presenter;

  private EventHandler selectHandlers;

  /// <summary>
  /// When set, this control passes focus to the target when it is entered and after every
  /// selection.
  /// </summary>
  private Control scrollTarget;

  /// <summary>
  /// Direction the timer scrolls in; OnMouseMove sets it from the bar the mouse is over.
  /// </summary>
  private bool scrollUp = true;

  /// <summary>
  /// True when the last paint used the scrolled layout with arrow bars (more than ten nodes);
  /// clicks and hit-tests use it to allow for the bars.
  /// </summary>
  private bool arrowsShown;

  /// <summary>
  /// Milliseconds before the first automatic scroll step; later steps shrink toward minimumDelay.
  /// </summary>
  private int initialDelay = 700;

  private int minimumDelay = 100;

  /// <summary>
  /// A System.Timers.Timer elapses off the UI thread, so its handler sends each scroll step back
  /// through Invoke.
  /// </summary>
  private System.Timers.Timer scrollTimer;

  /// <summary>
  /// Off-screen bitmap the size of the control; each custom paint draws here first and then copies
  /// the whole image to the screen with one DrawImage.
  /// </summary>
  private Bitmap buffer;

  private Graphics bufferGraphics;

  /// <summary>
  /// Top edge of the bottom bar (Height - 10), recorded by the last scrolled paint. Node drawing,
  /// auto scroll and TryScrollDown use it as the lower edge of the node area.
  /// </summary>
  private int bottomBarTop;

  /// <summary>
  /// Vertical shift in pixels applied to nodes in the scrolled layout; negative values move the
  /// content up. It returns to zero whenever visibility changes.
  /// </summary>
  private int scrollOffset;

  public TreeViewScroller()
  {
      // The control scrolls itself, so the native scroll bars are turned off.
      base.Scrollable = false;
      base.VisibleChanged += delegate(object sender, System.EventArgs e)
      {
          this.scrollOffset = 0;
          return;
      };
      this.scrollTimer = new System.Timers.Timer((double)this.initialDelay);
      // AutoReset is false, so each step fires once; the handler restarts the timer with a shorter
      // interval.
      this.scrollTimer.AutoReset = false;
      this.scrollTimer.Enabled = false;
      this.scrollTimer.Elapsed += delegate(object sender, System.Timers.ElapsedEventArgs e)
      {
          TreeViewScroller.ScrollAction action = this.scrollUp ? new TreeViewScroller.ScrollAction(this.ScrollUpOneItem) : new TreeViewScroller.ScrollAction(this.ScrollDownOneItem);
          base.Invoke(action);
          // Each wait is a third of the last one, with minimumDelay as the floor. The sequence is
          // 700 ms, then about 233 ms, then 77.8 ms raised to 100 ms, and 100 ms from then on.
          double interval = (double)this.scrollTimer.Interval / 3.0;
          if (interval < (double)this.minimumDelay)
          {
              interval = (double)this.minimumDelay;
          }
          this.scrollTimer.Interval = interval;
          this.scrollTimer.Start();
          return;
      };
      return;
  }

  public void SetScrollTarget(Control target)
  {
      this.scrollTarget = target;
      return;
  }

  public Control GetScrollTarget()
  {
      return this.scrollTarget;
  }

  /// <summary>
  /// TreeNode items are added as they are and strings become new nodes with that text; anything
  /// else is skipped.
  /// </summary>
  public void AddNodes(global::System.Collections.ArrayList items)
  {
      foreach (object current in items)
      {
          if (current is TreeNode)
          {
              base.Nodes.Add((TreeNode)current);
          }
          else
          {
              if (current is string)
              {
                  base.Nodes.Add((string)current);
              }
          }
      }
      return;
  }

  /// <summary>
  /// Scrolls up one item only when the selected node's Y, plus scrollOffset and minus 11 pixels,
  /// comes out below 10. For example, Y 15 with offset 0 gives 4, so it scrolls; Y 30 gives 19, so
  /// it does not.
  /// </summary>
  public void TryScrollUp()
  {
      if (base.SelectedNode == null)
      {
          return;
      }
      int num = base.SelectedNode.Bounds.Y + this.scrollOffset - 1 - 10;
      if (num >= 10)
      {
          return;
      }
      TreeViewScroller.ScrollAction action = new TreeViewScroller.ScrollAction(this.ScrollUpOneItem);
      base.Invoke(action);
      return;
  }

  /// <summary>
  /// Scrolls down one item when the selected node's bottom, plus scrollOffset and 11 pixels, passes
  /// bottomBarTop.
  /// </summary>
  public void TryScrollDown()
  {
      if (base.SelectedNode == null)
      {
          return;
      }
      if (base.SelectedNode.Bounds.Bottom + this.scrollOffset + 1 + 10 <= this.bottomBarTop)
      {
          return;
      }
      TreeViewScroller.ScrollAction action = new TreeViewScroller.ScrollAction(this.ScrollDownOneItem);
      base.Invoke(action);
      return;
  }

  public bool ProcessKey(Keys keyData)
  {
      return this.ProcessDialogKey(keyData);
  }

  protected override void OnKeyPress(KeyPressEventArgs e)
  {
      if (this.keyPressHandlers != null)
      {
          this.keyPressHandlers(this, e);
      }
      base.OnKeyPress(e);
      return;
  }

  /// <summary>
  /// Return counts as handled whenever the tree has nodes, so it never reaches the base dialog-key
  /// handling; with no nodes it goes to the base.
  /// </summary>
  protected override bool ProcessDialogKey(Keys keyData)
  {
      return (keyData == Keys.Return && base.Nodes.Count > 0) || base.ProcessDialogKey(keyData);
  }

  /// <summary>
  /// Focus moves on to the scroll target, so keyboard input lands there rather than in the tree.
  /// </summary>
  protected override void OnEnter(System.EventArgs e)
  {
      base.OnEnter(e);
      if (this.scrollTarget != null)
      {
          this.scrollTarget.Focus();
      }
      return;
  }

  protected override void OnAfterSelect(TreeViewEventArgs e)
  {
      // The Refresh before the event is raised repaints the selection highlight through the custom
      // paint path.
      base.Refresh();
      base.OnAfterSelect(e);
      if (this.scrollTarget != null)
      {
          this.scrollTarget.Focus();
      }
      return;
  }

  /// <summary>
  /// The top 10 pixels and the area below bottomBarTop are hot zones. Moving inside one resets the
  /// interval to initialDelay, sets the direction and starts the timer if it is idle; moving
  /// anywhere else stops the timer.
  /// </summary>
  protected override void OnMouseMove(MouseEventArgs e)
  {
      if (e.Y < 10)
      {
          this.scrollTimer.Interval = (double)this.initialDelay;
          this.scrollUp = true;
          if (!this.scrollTimer.Enabled)
          {
              this.scrollTimer.Start();
          }
      }
      else
      {
          if (e.Y > this.bottomBarTop)
          {
              this.scrollTimer.Interval = (double)this.initialDelay;
              this.scrollUp = false;
              if (!this.scrollTimer.Enabled)
              {
                  this.scrollTimer.Start();
              }
          }
          else
          {
              this.scrollTimer.Enabled = false;
          }
      }
      base.OnMouseMove(e);
      return;
  }

  /// <summary>
  /// Leaving the control stops automatic scrolling.
  /// </summary>
  protected override void OnMouseLeave(System.EventArgs e)
  {
      this.scrollTimer.Enabled = false;
      base.OnMouseLeave(e);
      return;
  }

  /// <summary>
  /// With arrows shown, a click on the top or bottom 10-pixel bar scrolls one item and is consumed:
  /// nothing is selected and the base OnMouseClick does not run. Any other click selects the node
  /// under the mouse.
  /// </summary>
  protected override void OnMouseClick(MouseEventArgs e)
  {
      if (this.arrowsShown)
      {
          if (e.Y < 10)
          {
              this.ScrollUpOneItem();
              return;
          }
          if (e.Y > base.Height - 10)
          {
              this.ScrollDownOneItem();
              return;
          }
      }
      this.SelectNodeAt(e);
      this.Refresh();
      base.OnMouseClick(e);
      return;
  }

  /// <summary>
  /// When arrows are shown, the click's Y is mapped to node coordinates by undoing the drawing
  /// shift (scrollOffset plus 11). Only top-level nodes are hit-tested. A click on the node that is
  /// already selected raises the select handlers instead of setting SelectedNode again.
  /// </summary>
  private void SelectNodeAt(MouseEventArgs e)
  {
      int num = e.Y;
      if (this.arrowsShown)
      {
          num = num - this.scrollOffset - 10 - 1;
      }
      foreach (TreeNode treeNode in base.Nodes)
      {
          Rectangle bounds = treeNode.Bounds;
          if (bounds.Top <= num && treeNode.Bounds.Bottom > num)
          {
              if (base.SelectedNode == treeNode)
              {
                  if (this.selectHandlers != null)
                  {
                      this.selectHandlers(this, System.EventArgs.Empty);
                  }
                  break;
              }
              base.SelectedNode = treeNode;
              break;
          }
      }
      return;
  }

  /// <summary>
  /// Moves the content up by one item height and stops once scrollOffset reaches minus the height
  /// of all nodes. For example, 20 nodes of 16 px stop at -320.
  /// </summary>
  private void ScrollDownOneItem()
  {
      if (this.scrollOffset > -1 * base.Nodes.Count * base.ItemHeight)
      {
          this.scrollOffset -= base.ItemHeight;
          this.Refresh();
      }
      return;
  }

  /// <summary>
  /// Moves the content down one item height while scrollOffset is zero or less, and repaints in
  /// both cases.
  /// </summary>
  private void ScrollUpOneItem()
  {
      if (this.scrollOffset <= 0)
      {
          this.scrollOffset += base.ItemHeight;
      }
      this.Refresh();
      return;
  }

  /// <summary>
  /// The buffer is rebuilt only when the size changes and neither side is zero. ReleaseResources
  /// first frees the old bitmap and its graphics, and it also stops the scroll timer.
  /// </summary>
  protected override void OnResize(System.EventArgs e)
  {
      if (this.buffer == null || this.buffer.Width != base.Width || this.buffer.Height != base.Height)
      {
          if (base.Width != 0 && base.Height != 0)
          {
              this.ReleaseResources();
              this.buffer = new Bitmap(base.Width, base.Height);
              this.bufferGraphics = Graphics.FromImage(this.buffer);
          }
      }
      return;
  }

  /// <summary>
  /// Message 20 is returned without handling. For message 15 with a pending update region, the
  /// control paints between BeginPaint and EndPaint: ten or fewer nodes use the default tree
  /// drawing rendered into the buffer, and more nodes use PaintScrolled. Other messages, and paint
  /// messages with nothing to update, go to the base WndProc.
  /// </summary>
  protected override void WndProc(ref global::System.Windows.Forms.Message m)
  {
      int num = m.Msg;
      if (num != 15)
      {
          if (num == 20)
          {
              return;
          }
      }
      else
      {
          // The buffer does not exist until a resize with a non-zero size has happened, so
          // OnResize is called here to create it.
          if (this.bufferGraphics == null)
          {
              this.OnResize(System.EventArgs.Empty);
          }
          NativeMethods2.NativeRect updateRect = default(NativeMethods2.NativeRect);
          if (NativeMethods2.GetUpdateRect(m.HWnd, ref updateRect, false) != 0)
          {
              NativeMethods2.PaintStruct paintStruct = default(NativeMethods2.PaintStruct);
              System.IntPtr intPtr = NativeMethods2.BeginPaint(m.HWnd, ref paintStruct);
              Graphics graphics = Graphics.FromHdc(intPtr);
              try
              {
                  // Ten nodes is the threshold for the scrolled layout; arrowsShown records which
                  // layout was used so later clicks are mapped to match.
                  if (base.Nodes.Count <= 10)
                  {
                      this.arrowsShown = false;
                      System.IntPtr hdc = this.bufferGraphics.GetHdc();
                      // The buffer's device context goes in as the message's first parameter, so
                      // the default tree procedure draws into the bitmap instead of onto the
                      // screen.
                      Message message = Message.Create(base.Handle, 792, hdc, System.IntPtr.Zero);
                      base.DefWndProc(ref message);
                      this.bufferGraphics.ReleaseHdc(hdc);
                  }
                  else
                  {
                      this.arrowsShown = true;
                      this.PaintScrolled(this.bufferGraphics);
                  }
                  graphics.DrawImage(this.buffer, 0, 0);
              }
              finally
              {
                  if (graphics != null)
                  {
                      ((System.IDisposable)graphics).Dispose();
                  }
              }
              NativeMethods2.EndPaint(m.HWnd, ref paintStruct);
              return;
          }
      }
      base.WndProc(ref m);
      return;
  }

  /// <summary>
  /// Clears the buffer, draws both bars and then draws the nodes above the bottom bar; bottomBarTop
  /// is refreshed on every scrolled paint.
  /// </summary>
  private void PaintScrolled(Graphics g)
  {
      g.Clear(base.BackColor);
      this.bottomBarTop = this.DrawScrollBars(g);
      this.DrawVisibleNodes(g, this.bottomBarTop + 1);
      return;
  }

  /// <summary>
  /// Each top-level node is drawn through OnDrawNode, moved down by 11 pixels plus scrollOffset,
  /// and only when it fits between the top bar (Y above 10) and limit. For example, a node at Y 32
  /// lands at 11 with offset -32 and is drawn; with offset -48 it lands at -5 and is skipped.
  /// </summary>
  private void DrawVisibleNodes(Graphics g, int limit)
  {
      foreach (TreeNode treeNode in base.Nodes)
      {
          int num = treeNode.Bounds.Y + 1 + this.scrollOffset + 10;
          Rectangle bounds = treeNode.Bounds;
          bounds.Y = num;
          if (bounds.Bottom < limit && bounds.Y > 10)
          {
              TreeNodeStates state = (treeNode == base.SelectedNode) ? TreeNodeStates.Selected : TreeNodeStates.Default;
              DrawTreeNodeEventArgs e = new DrawTreeNodeEventArgs(g, treeNode, bounds, state);
              this.OnDrawNode(e);
          }
      }
      return;
  }

  /// <summary>
  /// Draws two 10-pixel bars, each with a dividing line and a small green triangle at its centre:
  /// the top one points up (tip at y 2, base at y 7) and the bottom one points down. For a width of
  /// 100, the top triangle is (50,2), (45,7), (55,7). Returns Height - 10, the bottom bar's top
  /// edge.
  /// </summary>
  private int DrawScrollBars(Graphics g)
  {
      int num = base.Width / 2;
      int num2 = num + 5;
      int num3 = num - 5;
      Pen black = Pens.Black;
      Brush brush = new SolidBrush(ButtonPainter.GetBorderLightColor());
      Brush brush2 = new SolidBrush(ButtonPainter.GetGreenColor());
      Point point = new Point(0, 10);
      Point point2 = new Point(base.Width, 10);
      g.FillRectangle(brush, 0, 0, base.Width, 10);
      g.DrawLine(black, point, point2);
      Point[] points = new Point[]
      {
        new Point(num, 2),
        new Point(num3, 7),
        new Point(num2, 7)
      };
      g.FillPolygon(brush2, points);
      int num4 = base.Height - 10;
      point = new Point(0, num4);
      point2 = new Point(base.Width, num4);
      g.FillRectangle(brush, 0, num4, base.Width, 10);
      g.DrawLine(black, point, point2);
      int num5 = base.Height - 7;
      points[0] = new Point(num, base.Height - 2);
      points[1] = new Point(num3, num5);
      points[2] = new Point(num2, num5);
      g.FillPolygon(brush2, points);
      return num4;
  }

  /// <summary>
  /// Shared by OnResize and Dispose; it stops the timer before disposing the bitmap and its
  /// graphics.
  /// </summary>
  private void ReleaseResources()
  {
      if (this.scrollTimer != null)
      {
          this.scrollTimer.Enabled = false;
      }
      if (this.bufferGraphics != null)
      {
          this.bufferGraphics.Dispose();
      }
      if (this.buffer != null)
      {
          this.buffer.Dispose();
      }
      return;
  }

  protected override void Dispose(bool disposing)
  {
      if (disposing)
      {
          this.ReleaseResources();
      }
      base.Dispose(disposing);
      return;
  }

  /// <summary>
  /// Synchronized locks on the instance, so concurrent add and remove calls cannot lose a handler
  /// when combining delegates.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void AddKeyPress(KeyPressEventHandler handler)
  {
      this.keyPressHandlers = (KeyPressEventHandler)global::System.Delegate.Combine(this.keyPressHandlers, handler);
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void RemoveKeyPress(KeyPressEventHandler handler)
  {
      this.keyPressHandlers = (KeyPressEventHandler)global::System.Delegate.Remove(this.keyPressHandlers, handler);
      return;
  }

  public TreeViewScroller.ScrollArrowPainter GetPresenter()
  {
      return this.presenter;
  }

  public void SetPresenter(TreeViewScroller.ScrollArrowPainter value)
  {
      this.presenter = value;
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void AddSelect(EventHandler handler)
  {
      this.selectHandlers = (EventHandler)global::System.Delegate.Combine(this.selectHandlers, handler);
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void RemoveSelect(EventHandler handler)
  {
      this.selectHandlers = (EventHandler)global::System.Delegate.Remove(this.selectHandlers, handler);
      return;
  }

  /// <summary>
  /// Signature used to pass scroll steps to Invoke.
  /// </summary>
  private delegate void ScrollAction();
}
/// <summary>
/// Drag event copy that adds an item index and a flag that receivers can set once they have handled
/// the drop.
/// </summary>
public sealed class IndexedDragEventArgs : System.Windows.Forms.DragEventArgs
{

  public int ItemIndex;

  public bool IsDropHandled;

  /// <summary>
  /// Copies the data, key state, position and both effects from the source event.
  /// </summary>
  public IndexedDragEventArgs(DragEventArgs source, int itemIndex) : base(source.Data, (int)source.KeyState, source.X, source.Y, source.AllowedEffect, source.Effect)
  {
      this.ItemIndex = itemIndex;
  }
}
internal sealed partial class LevelTrackControl : StateIndicator, IChannelControl
{

  private EventHandler contentChanged;

  private MouseEventHandler mouseDownHandlers;

  private EventHandler changedListeners;

  /// <summary>
  /// Together with channel, forms the key that GetValueDouble uses to find the fader; changing
  /// either one calls Reset.
  /// </summary>
  private int priority;

  private int channel;

  private string caption = string.Empty;

  /// <summary>
  /// The bound fader, or null when none exists for the key or the one found has no source.
  /// </summary>
  private Fader fader;

  private ItemBinder.CellState mode;

  public MainForm3 parentPanel;

  /// <summary>
  /// Item waiting to be placed; the next mouse down on this control assigns it instead of toggling
  /// the level.
  /// </summary>
  private Fixture2 pendingItem;

  /// <summary>
  /// Set when a Ctrl+left press toggles the level, so that the release toggles it back.
  /// </summary>
  private bool toggleOnRelease;

  private ItemBinder.CellState cellState;

  private LimeLight.LLDataStructure.SubPageControl subPage;

  /// <summary>
  /// SetLevel keeps this value within 0 to 1.
  /// </summary>
  private float level;

  /// <summary>
  /// Reset runs during construction, so the control first looks up its fader with channel 0 and
  /// priority 0.
  /// </summary>
  public LevelTrackControl()
  {
      base.AllowDrop = true;
      base.Text = StringDecoder.DecryptString(-580229232);
      this.SetPopupTrigger(StateIndicator.PopupTrigger.RightClick);
      this.Reset();
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void AddContentChanged(EventHandler handler)
  {
      this.contentChanged = (EventHandler)global::System.Delegate.Combine(this.contentChanged, handler);
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void RemoveContentChanged(EventHandler handler)
  {
      this.contentChanged = (EventHandler)global::System.Delegate.Remove(this.contentChanged, handler);
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void AddMouseDown(MouseEventHandler handler)
  {
      this.mouseDownHandlers = (MouseEventHandler)global::System.Delegate.Combine(this.mouseDownHandlers, handler);
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void RemoveMouseDown(MouseEventHandler handler)
  {
      this.mouseDownHandlers = (MouseEventHandler)global::System.Delegate.Remove(this.mouseDownHandlers, handler);
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void AddChangedListener(EventHandler handler)
  {
      this.changedListeners = (EventHandler)global::System.Delegate.Combine(this.changedListeners, handler);
      return;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
  public void RemoveChangedListener(EventHandler handler)
  {
      this.changedListeners = (EventHandler)global::System.Delegate.Remove(this.changedListeners, handler);
      return;
  }

  public Fader GetSource()
  {
      return this.fader;
  }

  public ItemBinder.CellState GetCellState()
  {
      return this.cellState;
  }

  /// <summary>
  /// Ignored when there is no parent panel. A ColoredItem puts the control in Highlighted mode and
  /// any other item puts it in Learning mode.
  /// </summary>
  public void AssignItem(Fixture2 item)
  {
      if (this.parentPanel == null)
      {
          return;
      }
      this.pendingItem = item;
      if (item is ColoredItem)
      {
          this.SetMode(ItemBinder.CellState.Highlighted);
      }
      else
      {
          this.SetMode(ItemBinder.CellState.Learning);
      }
      return;
  }

  public void SetCellState(ItemBinder.CellState state)
  {
      this.cellState = state;
      this.Rebind();
      return;
  }

  private void Rebind()
  {
      ItemBinder.Bind(this, this);
      return;
  }

  public void Clear()
  {
      this.pendingItem = null;
      this.SetMode(default(ItemBinder.CellState));
      return;
  }

  /// <summary>
  /// A pending item takes priority: ItemBinder assigns it and the parent panel is told through
  /// OnActiveChanged(true). Otherwise a left press with a fader toggles the level. Mouse-down
  /// handlers run in both cases.
  /// </summary>
  protected override void OnMouseDown(MouseEventArgs e)
  {
      if (this.pendingItem != null)
      {
          ItemBinder.AssignDropped(this, ref this.pendingItem);
          this.parentPanel.OnActiveChanged(true);
      }
      else
      {
          if (this.fader != null && e.Button == MouseButtons.Left)
          {
              // Ctrl must be the only modifier, so Ctrl+Shift counts as a plain press. With Ctrl,
              // both press and release toggle: a level of 0 goes to 1 on press and back to 0 on
              // release.
              if (Control.ModifierKeys == Keys.Control)
              {
                  this.toggleOnRelease = true;
              }
              else
              {
                  this.toggleOnRelease = false;
              }
              this.ToggleLevel();
          }
      }
      if (this.mouseDownHandlers != null)
      {
          this.mouseDownHandlers(this, e);
      }
      base.OnMouseDown(e);
      return;
  }

  /// <summary>
  /// Any level above 0 becomes 0, and 0 becomes 1. The fader is sent to the new level, the display
  /// is rebound, and the sub page, if set, receives the fader for talkback.
  /// </summary>
  private void ToggleLevel()
  {
      this.SetLevel((this.GetLevel() <= 0f) ? 1 : 0);
      this.fader.Go(this.GetLevel(), default(Fader.FadeCommand));
      this.Rebind();
      if (this.subPage != null)
      {
          this.subPage.SendTalkbackLevel(this.fader);
      }
      return;
  }

  protected override void OnMouseUp(MouseEventArgs e)
  {
      if (this.toggleOnRelease)
      {
          this.ToggleLevel();
          this.toggleOnRelease = false;
      }
      base.OnMouseUp(e);
      return;
  }

  public void SetCaption(string text)
  {
      this.caption = text;
      this.Rebind();
      return;
  }

  public void ResetLevel()
  {
      this.Rebind();
      this.SetAlternate(false);
      return;
  }

  public void SetMode(ItemBinder.CellState value)
  {
      this.mode = value;
      this.Rebind();
      return;
  }

  public ItemBinder.CellState GetMode()
  {
      return this.mode;
  }

  /// <summary>
  /// Every drag is accepted as a move without its data being checked, and the base handler is not
  /// called.
  /// </summary>
  protected override void OnDragEnter(global::System.Windows.Forms.DragEventArgs e)
  {
      e.Effect = DragDropEffects.Move;
      return;
  }

  /// <summary>
  /// ItemBinder extracts the dropped object and assigns it.
  /// </summary>
  protected override void OnDragDrop(global::System.Windows.Forms.DragEventArgs e)
  {
      Fixture2 item = ItemBinder.ExtractDragObject(e);
      ItemBinder.AssignDropped(this, ref item);
      return;
  }

  public void SetPriority(int value)
  {
      this.priority = value;
      this.Reset();
      return;
  }

  public int GetPriority()
  {
      return this.priority;
  }

  public void SetChannel(int value)
  {
      this.channel = value;
      this.Reset();
      return;
  }

  public int GetChannel()
  {
      return this.channel;
  }

  /// <summary>
  /// Binds the control to the fader for its current key. Listeners are removed from the old fader
  /// first, so two faders never feed this control. Removal works with new delegate instances
  /// because delegates compare equal by target and method. A fader without a source is dropped and
  /// the level cleared, and contentChanged is raised on every call.
  /// </summary>
  public void Reset()
  {
      if (this.fader != null)
      {
          this.fader.RemoveLevelListener(new PayloadEventHandler(this.OnFaderLevelChanged));
          this.fader.RemoveOutputChanged(new System.EventHandler(this.OnFaderOutputChanged));
      }
      this.fader = AppController.ActiveProject().GetTimedEvent(this.GetValueDouble());
      if (this.fader != null && this.fader.GetSource() != null)
      {
          this.SetCaption(this.fader.GetSource().GetDisplayName());
          this.fader.AddLevelListener(new PayloadEventHandler(this.OnFaderLevelChanged));
          this.fader.AddOutputChanged(new System.EventHandler(this.OnFaderOutputChanged));
          this.SetLevel(this.fader.GetCurrentLevel());
      }
      else
      {
          this.ResetLevel();
          this.SetLevel(0f);
          this.fader = null;
      }
      if (this.contentChanged != null)
      {
          this.contentChanged(this, new System.EventArgs());
      }
      return;
  }

  public void SetSubPage(LimeLight.LLDataStructure.SubPageControl value)
  {
      this.subPage = value;
      return;
  }

  public LimeLight.LLDataStructure.SubPageControl GetSubPage()
  {
      return this.subPage;
  }

  /// <summary>
  /// When the fader loses its source, the caption is left as it was, the level is cleared and the
  /// alternate state is switched off, but the fader stays bound.
  /// </summary>
  private void OnFaderOutputChanged(object sender, System.EventArgs e)
  {
      if (this.fader != null && this.fader.GetSource() != null)
      {
          this.SetCaption(this.fader.GetSource().GetDisplayName());
          return;
      }
      this.ResetLevel();
      this.SetLevel(0f);
      return;
  }

  private void OnFaderLevelChanged(object sender, System.EventArgs e)
  {
      if (this.fader != null)
      {
          this.SetLevel(this.fader.GetCurrentLevel());
      }
      return;
  }

  /// <summary>
  /// The key is minus (channel + priority / 100), rounded to two decimal places; for example,
  /// channel 3 with priority 25 gives -3.25.
  /// </summary>
  public double GetValueDouble()
  {
      return global::System.Math.Round(-((double)this.channel + (double)this.priority / 100.0), 2);
  }

  /// <summary>
  /// Looks the fader up again instead of returning the bound one, so the result can differ from
  /// GetSource until Reset runs.
  /// </summary>
  public Fader GetTrack()
  {
      return AppController.ActiveProject().GetTimedEvent(this.GetValueDouble());
  }

  /// <summary>
  /// Clamps the value to 0 to 1 (1.4 becomes 1, -0.2 becomes 0) and rebinds the display; it does
  /// not drive the fader.
  /// </summary>
  public void SetLevel(float value)
  {
      if (value > 1f)
      {
          this.level = 1f;
      }
      else
      {
          if (value < 0f)
          {
              this.level = 0f;
          }
          else
          {
              this.level = value;
          }
      }
      this.Rebind();
      return;
  }

  public float GetLevel()
  {
      return this.level;
  }

  /// <summary>
  /// Drives the fader and raises its level change, which reaches this control through
  /// OnFaderLevelChanged while it is bound. Without a fader nothing happens.
  /// </summary>
  public void SetTrackLevel(float value)
  {
      if (this.fader != null)
      {
          this.fader.Go(value, default(Fader.FadeCommand));
          this.fader.RaiseLevelChanged(default(PayloadEventArgs.ChangeMode));
      }
      return;
  }

  /// <summary>
  /// Returns -1 when no fader is bound.
  /// </summary>
  public float GetTrackLevel()
  {
      if (this.fader != null)
      {
          return this.fader.GetCurrentLevel();
      }
      return -1f;
  }

  protected void RaiseValueChanged()
  {
      if (this.changedListeners != null)
      {
          this.changedListeners(this, new System.EventArgs());
      }
      return;
  }

  /// <summary>
  /// Hides Control.Update: instead of forcing a repaint, it flips the highlighted state.
  /// </summary>
  public new void Update()
  {
      this.SetHighlighted(!this.IsHighlighted());
      return;
  }

  public global::System.Drawing.Color GetColour()
  {
      return this.GetAccentColor2();
  }

  /// <summary>
  /// The colour is stored on the control and copied to the fader when one is bound.
  /// </summary>
  public void SetColour(Color colour)
  {
      this.SetAccentColor2(colour);
      if (this.fader != null)
      {
          this.fader.SetColour(colour);
      }
      return;
  }

  /// <summary>
  /// The enabled state is held in the alternate state; SetEnabled also copies it to the fader's
  /// has-colour flag.
  /// </summary>
  public bool IsEnabled()
  {
      return this.IsAlternate();
  }

  public void SetEnabled(bool value)
  {
      this.SetAlternate(value);
      if (this.fader != null)
      {
          this.fader.SetHasColour(value);
      }
      return;
  }
}

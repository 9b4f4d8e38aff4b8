/*
 * Renders one page of lighting fixtures onto a scrollable, double-buffered canvas and lets the
 * user rubber-band select them with the left mouse button, drag them with the right button, nudge
 * them with the arrow keys and reorganise them through a context menu. Pages live in the project's
 * DisplayGroup array, where page p sits in slot p + 1, and each group also stores that page's
 * layout size, grid, snap and lock settings, which this control mirrors into its menu checks. All
 * drawing goes into an off-screen bitmap guarded by bufferLock: RedrawAll repaints everything,
 * RedrawFixtures and RedrawFixture repaint single fixtures plus whatever overlaps them, and
 * FlushDirtyArea repaints the union of rectangles gathered by AddDirtyArea while fixtures move.
 * OnPaint only copies the visible part of that bitmap, shifted by scrollX and scrollY, so any
 * change must first be drawn into the buffer and then invalidated. Entry points that check
 * InvokeRequired marshal onto the UI thread through cached delegates.
 */
using LimeLight;
using LimeLight.GUI;
using LimeLight.LLDataStructure;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// The two scroll bars are the only child controls; fixtures, grid and rubber band are all painted
/// by the control itself from its back buffer.
/// </summary>
public sealed class FixtureDisplayState : UserControl
{
	/// <summary>
	/// One trace message for selectionLog, stamped with the local time at construction;
	/// UpdateSelection writes these to record each selection pass.
	/// </summary>
	private struct LogEntry
	{
		public DateTime Timestamp;
		public string Message;
		public LogEntry(string b)
		{
			this.Message = b;
			this.Timestamp = DateTime.Now;
		}
	}
	/// <summary>
	/// Delegate shapes used to marshal RebuildFixtures, Refresh, ApplyLayout and RedrawFixtures
	/// onto the UI thread; the first three are created once in the constructor and reused for every
	/// Invoke or BeginInvoke.
	/// </summary>
	private delegate void UpdateHandler();
	private delegate void LayoutHandler(fixtureDisplay.__FixtDispLayout p0);
	private delegate void RedrawHandler(ArrayList p0);
	private IContainer components;
	internal ContextMenuStrip contextMenu;
	private ToolStripMenuItem alignToGridMenuItem;
	private ToolStripMenuItem layoutMenuItem;
	private ToolStripMenuItem smallLayoutMenuItem;
	private ToolStripMenuItem mediumLayoutMenuItem;
	private ToolStripMenuItem bigLayoutMenuItem;
	private ToolStripSeparator separator1;
	private ToolStripMenuItem lockMenuItem;
	private ToolStripMenuItem moveToPageMenuItem;
	private ToolStripSeparator separator5;
	private ToolStripMenuItem optionMenuItem;
	private ToolStripMenuItem showGridMenuItem;
	private ToolStripSeparator separator2;
	private ToolStripSeparator separator4;
	private ToolStripMenuItem renameMenuItem;
	private ToolStripMenuItem arrangeMenuItem;
	private ToolStripMenuItem autoArrangeMenuItem;
	private ToolStripMenuItem layoutDialogMenuItem;
	private ToolStripMenuItem snapToGridMenuItem;
	private ToolStripSeparator separator3;
	private ToolStripMenuItem bringToFrontMenuItem;
	private ToolStripMenuItem sendToBackMenuItem;
	/// <summary>
	/// Listeners added through AddPageChangedHandler; raised at the end of SetCurrentPage, after
	/// the new page has already been rebuilt.
	/// </summary>
	private EventHandler pageChanged;
	private FixtureDisplayState.UpdateHandler refreshHandler;
	/// <summary>
	/// When true, a right-button release does not open the context menu; UpdateSelection sets it
	/// back to false at the end of every pass.
	/// </summary>
	public bool skipContextMenu;
	public bool isDirty;
	/// <summary>Whether the page form pages automatically (FixturePageForm's Auto Page button).</summary>
	public bool AutoPageActive;
	/// <summary>
	/// Receives refresh requests through NotifyRefresh after a finished rubber-band selection and
	/// from RefreshFromController.
	/// </summary>
	private FixtureRefreshWorker refreshWorker;
	/// <summary>
	/// Running count of displays registered by the last CreateFixtureDisplays run; its value before
	/// each increment is passed to RegisterFixtureDisplay for naming.
	/// </summary>
	private int displayCount;
	/// <summary>
	/// Zero-based page on show; every lookup into the page array adds one, so page 0 uses slot 1.
	/// </summary>
	private int currentPage;
	private bool suspended;
	/// <summary>
	/// One grid cell repeated by DrawBackground; null when the grid is hidden, which turns the
	/// background into a plain fill.
	/// </summary>
	private Bitmap gridTile;
	/// <summary>
	/// Fixture captured when the rename prompt opens; OnRenameResult applies the entered name to
	/// it.
	/// </summary>
	private Fixture renameTarget;
	/// <summary>
	/// Incremented on each UpdateSelection call; the value before the increment tags the start and
	/// end log entries of that pass.
	/// </summary>
	private int selectionPass;
	/// <summary>
	/// Snapshot of RootGroup taken on the left-button press, so UpdateSelection can restore or flip
	/// fixtures relative to their state before the band was dragged.
	/// </summary>
	private FixtureSet savedSelection;
	/// <summary>
	/// Held by every method that draws into backBuffer or paints from it, so a redraw from another
	/// thread cannot overlap OnPaint's copy.
	/// </summary>
	private object bufferLock = new object();
	/// <summary>
	/// Off-screen image the size of canvasBounds, in canvas coordinates; OnPaint copies from it
	/// with the scroll offset applied.
	/// </summary>
	private Bitmap backBuffer;
	/// <summary>
	/// Rubber band in canvas coordinates (mouse point plus scroll offset); Rectangle.Empty while no
	/// band is shown.
	/// </summary>
	private Rectangle selectionRect;
	/// <summary>
	/// Band drawn before the latest change, kept so InvalidateSelectionRect can erase where the old
	/// outline was.
	/// </summary>
	private Rectangle lastSelectionRect = Rectangle.Empty;
	/// <summary>
	/// Scale handed to fixture displays when converting stored fixture coordinates to screen
	/// positions; ApplyLayout sets it to 0.25, 0.5 or 1.
	/// </summary>
	public float zoomFactor = 1f;
	private Point selectionStart;
	private bool selecting;
	private bool dragging;
	/// <summary>
	/// True after an Alt+left press hit a fixture, so the following move and release skip the
	/// rubber-band handling.
	/// </summary>
	private bool altClick;
	/// <summary>
	/// Fixture under the last right-button press on an unlocked page, against which the drag offset
	/// is measured; null when that press missed every fixture.
	/// </summary>
	private Fixture dragFixture;
	/// <summary>
	/// Canvas point of that press; DragSelection subtracts it from the current point to get the
	/// total drag offset.
	/// </summary>
	private Point dragOrigin;
	private __GenDispMode displayMode;
	/// <summary>
	/// Drawable area: the client rectangle widened by the current scroll offsets, then grown to
	/// enclose every fixture on the page.
	/// </summary>
	private Rectangle canvasBounds;
	private ThumbScrollBar horizontalScroll;
	private ThumbScrollBar verticalScroll;
	/// <summary>
	/// Strips along the bottom and right edges reserved for the scroll bars, recomputed in
	/// OnResize.
	/// </summary>
	private Rectangle horizontalScrollArea;
	private Rectangle verticalScrollArea;
	/// <summary>
	/// Scroll offsets in pixels: added to mouse points to get canvas coordinates and subtracted
	/// from canvas rectangles before invalidating. A hidden bar forces its offset to zero.
	/// </summary>
	private int scrollX;
	private int scrollY;
	/// <summary>
	/// Ticks every 75 ms while a dragged fixture lies partly outside the visible area, pushing the
	/// drag one grid step further toward that edge.
	/// </summary>
	private System.Windows.Forms.Timer autoScrollTimer;
	private FixtureDisplayState.UpdateHandler rebuildHandler;
	private FixtureDisplayState.LayoutHandler layoutHandler;
	/// <summary>
	/// Guards dirtyArea; FlushDirtyArea takes it before bufferLock.
	/// </summary>
	private object dirtyLock = new object();
	/// <summary>
	/// Canvas-coordinate union of areas waiting to be repainted; Rectangle.Empty means nothing is
	/// pending.
	/// </summary>
	private Rectangle dirtyArea = Rectangle.Empty;
	/// <summary>
	/// Canvas point where the context menu was opened by a right-button release; (-1, -1)
	/// otherwise, which the bring-to-front and send-to-back handlers test through X &gt;= 0.
	/// </summary>
	private Point contextMenuPoint = new Point(-1, -1);
	/// <summary>
	/// Re-entry guard so a left release that arrives while the previous one is still finalising the
	/// selection is ignored.
	/// </summary>
	private bool mouseUpBusy;
	/// <summary>
	/// Latest canvas point of the right-button drag; each auto-scroll tick offsets it and replays
	/// the drag.
	/// </summary>
	private Point dragPoint;
	/// <summary>
	/// Edges the dragged fixture touched as reported by ScrollToFixture on the last mouse move;
	/// picks the auto-scroll direction.
	/// </summary>
	private EdgeFlags edgeFlags;
	/// <summary>
	/// Trace entries for the current rubber-band gesture, cleared on each left-button press.
	/// </summary>
	private ArrayList selectionLog = new ArrayList();
	/// <summary>
	/// Turns on user-painted double buffering so OnPaint owns all drawing, caches the delegates
	/// used for cross-thread calls, and builds the menu before RefreshFixtures because rebuilding
	/// sets the menu items' Checked states. The project's GUI-update, fixture-added and
	/// fixture-removed notifications are then wired so each triggers a redraw or a rebuild.
	/// </summary>
	public FixtureDisplayState()
	{
		this.SetStyle(ControlStyles.DoubleBuffer, true);
		this.SetStyle(ControlStyles.UserPaint, true);
		this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		this.BackColor = ButtonPainter.GetSeparatorColor();
		this.rebuildHandler = new FixtureDisplayState.UpdateHandler(this.RebuildFixtures);
		this.layoutHandler = new FixtureDisplayState.LayoutHandler(this.ApplyLayout);
		this.refreshHandler = new FixtureDisplayState.UpdateHandler(this.Refresh);
		this.refreshWorker = new FixtureRefreshWorker(this);
		this.InitializeComponent();
		AppController.ActiveProject().RootGroup.GuiUpdateRequired += delegate(object b, EventArgs c)
		{
			this.OnGuiUpdateRequired();
		};
		this.RefreshFixtures();
		this.CreateScrollBars();
		this.UpdateCanvasBounds();
		AppController.ActiveProject().AddFixtureAdded(new FixtureCallback(this.OnParameterChanged));
		AppController.ActiveProject().AddFixtureRemoved(new FixtureCallback(this.OnParameterChanged));
	}
	protected override void Dispose(bool b)
	{
		if (b && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(b);
	}
	/// <summary>
	/// Builds the context menu. Its handlers act on the current page's slot (currentPage + 1): the
	/// layout items store the size in the DisplayGroup before applying it, snap to grid toggles
	/// alignment and, when turning it on, moves every fixture on the page onto the grid step,
	/// auto-arrange asks for confirmation before ArrangePage, and bring to front raises every
	/// RootGroup fixture on this page plus the one under contextMenuPoint before recomputing status
	/// regions and redrawing them. Several handlers call AutoSaveIfNeeded after a change.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		this.contextMenu = new ContextMenuStrip(this.components);
		this.layoutMenuItem = new ToolStripMenuItem();
		this.smallLayoutMenuItem = new ToolStripMenuItem();
		this.mediumLayoutMenuItem = new ToolStripMenuItem();
		this.bigLayoutMenuItem = new ToolStripMenuItem();
		this.separator1 = new ToolStripSeparator();
		this.showGridMenuItem = new ToolStripMenuItem();
		this.alignToGridMenuItem = new ToolStripMenuItem();
		this.lockMenuItem = new ToolStripMenuItem();
		this.separator2 = new ToolStripSeparator();
		this.arrangeMenuItem = new ToolStripMenuItem();
		this.autoArrangeMenuItem = new ToolStripMenuItem();
		this.layoutDialogMenuItem = new ToolStripMenuItem();
		this.snapToGridMenuItem = new ToolStripMenuItem();
		this.separator3 = new ToolStripSeparator();
		this.bringToFrontMenuItem = new ToolStripMenuItem();
		this.sendToBackMenuItem = new ToolStripMenuItem();
		this.separator4 = new ToolStripSeparator();
		this.renameMenuItem = new ToolStripMenuItem();
		this.moveToPageMenuItem = new ToolStripMenuItem();
		this.separator5 = new ToolStripSeparator();
		this.optionMenuItem = new ToolStripMenuItem();
		this.contextMenu.SuspendLayout();
		base.SuspendLayout();
		this.contextMenu.Items.AddRange(new ToolStripItem[]
		{
			this.layoutMenuItem,
			this.separator1,
			this.showGridMenuItem,
			this.alignToGridMenuItem,
			this.lockMenuItem,
			this.separator2,
			this.arrangeMenuItem,
			this.separator4,
			this.renameMenuItem,
			this.moveToPageMenuItem,
			this.separator5,
			this.optionMenuItem
		});
		this.contextMenu.Name = StringDecoder.DecryptString(-580128626);
		this.contextMenu.RenderMode = ToolStripRenderMode.System;
		this.contextMenu.Size = new Size(223, 226);
		this.layoutMenuItem.DropDownItems.AddRange(new ToolStripItem[]
		{
			this.smallLayoutMenuItem,
			this.mediumLayoutMenuItem,
			this.bigLayoutMenuItem
		});
		this.layoutMenuItem.Name = StringDecoder.DecryptString(-580128610);
		this.layoutMenuItem.Size = new Size(222, 22);
		this.layoutMenuItem.Text = StringDecoder.DecryptString(-580128578);
		this.smallLayoutMenuItem.Name = StringDecoder.DecryptString(-580128691);
		this.smallLayoutMenuItem.Size = new Size(121, 22);
		this.smallLayoutMenuItem.Text = StringDecoder.DecryptString(-580128672);
		this.smallLayoutMenuItem.Click += new EventHandler(this.OnSmallLayoutClick);
		this.mediumLayoutMenuItem.Name = StringDecoder.DecryptString(-580128653);
		this.mediumLayoutMenuItem.Size = new Size(121, 22);
		this.mediumLayoutMenuItem.Text = StringDecoder.DecryptString(-580128747);
		this.mediumLayoutMenuItem.Click += delegate(object b, EventArgs c)
		{
			this.GetPages()[this.currentPage + 1].Layout = fixtureDisplay.__FixtDispLayout.Medium;
			this.SetLayout(fixtureDisplay.__FixtDispLayout.Medium);
			AppController.AutoSaveIfNeeded();
		};
		this.bigLayoutMenuItem.Checked = true;
		this.bigLayoutMenuItem.CheckState = CheckState.Checked;
		this.bigLayoutMenuItem.Name = StringDecoder.DecryptString(-580128729);
		this.bigLayoutMenuItem.Size = new Size(121, 22);
		this.bigLayoutMenuItem.Text = StringDecoder.DecryptString(-580128710);
		this.bigLayoutMenuItem.Click += delegate(object b, EventArgs c)
		{
			this.GetPages()[this.currentPage + 1].Layout = fixtureDisplay.__FixtDispLayout.Big;
			this.SetLayout(fixtureDisplay.__FixtDispLayout.Big);
			AppController.AutoSaveIfNeeded();
		};
		this.separator1.Name = StringDecoder.DecryptString(-580126771);
		this.separator1.Size = new Size(219, 6);
		this.showGridMenuItem.Name = StringDecoder.DecryptString(-580126748);
		this.showGridMenuItem.Size = new Size(222, 22);
		this.showGridMenuItem.Text = StringDecoder.DecryptString(-580126844);
		this.showGridMenuItem.Click += delegate(object b, EventArgs c)
		{
			this.SetShowGrid(!this.showGridMenuItem.Checked);
			AppController.AutoSaveIfNeeded();
		};
		this.alignToGridMenuItem.Name = StringDecoder.DecryptString(-580126829);
		this.alignToGridMenuItem.Size = new Size(222, 22);
		this.alignToGridMenuItem.Text = StringDecoder.DecryptString(-580126810);
		this.alignToGridMenuItem.Click += new EventHandler(this.OnAlignToGridClick);
		this.lockMenuItem.Name = StringDecoder.DecryptString(-580126798);
		this.lockMenuItem.Size = new Size(222, 22);
		this.lockMenuItem.Text = StringDecoder.DecryptString(-580126883);
		this.lockMenuItem.Click += new EventHandler(this.OnLockClick);
		this.separator2.Name = StringDecoder.DecryptString(-580126857);
		this.separator2.Size = new Size(219, 6);
		this.arrangeMenuItem.DropDownItems.AddRange(new ToolStripItem[]
		{
			this.autoArrangeMenuItem,
			this.layoutDialogMenuItem,
			this.snapToGridMenuItem,
			this.separator3,
			this.bringToFrontMenuItem,
			this.sendToBackMenuItem
		});
		this.arrangeMenuItem.Name = StringDecoder.DecryptString(-580126962);
		this.arrangeMenuItem.Size = new Size(222, 22);
		this.arrangeMenuItem.Text = StringDecoder.DecryptString(-580126929);
		this.autoArrangeMenuItem.Name = StringDecoder.DecryptString(-580126928);
		this.autoArrangeMenuItem.Size = new Size(227, 22);
		this.autoArrangeMenuItem.Text = StringDecoder.DecryptString(-580127012);
		this.autoArrangeMenuItem.Click += delegate(object b, EventArgs c)
		{
			DialogResult dialogResult = MessageBox.Show(StringDecoder.DecryptString(-580126505), StringDecoder.DecryptString(-580158364), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
			if (dialogResult == DialogResult.Yes)
			{
				this.ArrangePage(this.currentPage + 1);
				this.RedrawAll();
				this.Refresh();
			}
		};
		this.layoutDialogMenuItem.Name = StringDecoder.DecryptString(-580126987);
		this.layoutDialogMenuItem.Size = new Size(227, 22);
		this.layoutDialogMenuItem.Text = StringDecoder.DecryptString(-580127074);
		this.layoutDialogMenuItem.Click += delegate(object b, EventArgs c)
		{
			FixtureLayoutDialog fixtureLayoutDialog = new FixtureLayoutDialog();
			fixtureLayoutDialog.SetParentForm(FormManager.GetMainWindow());
			fixtureLayoutDialog.Show();
		};
		this.snapToGridMenuItem.Name = StringDecoder.DecryptString(-580127049);
		this.snapToGridMenuItem.Size = new Size(227, 22);
		this.snapToGridMenuItem.Text = StringDecoder.DecryptString(-580127144);
		this.snapToGridMenuItem.Click += delegate(object b, EventArgs c)
		{
			this.SetAlignToGrid(!this.alignToGridMenuItem.Checked);
			if (this.IsAlignToGrid())
			{
				for (int k = 0; k < this.GetPages()[this.currentPage + 1].GetFixtureCount(); k++)
				{
					Fixture fixture = this.GetPages()[this.currentPage + 1].GetFixture(k);
					fixture.disp.ToGrid(this.GetGridStep());
				}
			}
			this.RedrawAll();
			this.Refresh();
		};
		this.separator3.Name = StringDecoder.DecryptString(-580127230);
		this.separator3.Size = new Size(224, 6);
		this.bringToFrontMenuItem.Name = StringDecoder.DecryptString(-580127207);
		this.bringToFrontMenuItem.Size = new Size(227, 22);
		this.bringToFrontMenuItem.Text = StringDecoder.DecryptString(-580127291);
		this.bringToFrontMenuItem.Click += delegate(object b, EventArgs c)
		{
			ArrayList arrayList = new ArrayList();
			foreach (FixtureItem fixtureItem in AppController.ActiveProject().RootGroup)
			{
				if (fixtureItem.Fixture.Page == this.currentPage)
				{
					fixtureItem.Fixture.BringToFront();
					arrayList.Add(fixtureItem.Fixture.disp);
				}
			}
			if (this.contextMenuPoint.X >= 0)
			{
				Fixture fixture = this.GetFixtureAt(this.contextMenuPoint);
				if (fixture != null)
				{
					fixture.BringToFront();
					arrayList.Add(fixture.disp);
				}
			}
			this.UpdateAllStatusRegions();
			this.RedrawFixtures(arrayList);
			this.Refresh();
		};
		this.sendToBackMenuItem.Name = StringDecoder.DecryptString(-580127265);
		this.sendToBackMenuItem.Size = new Size(227, 22);
		this.sendToBackMenuItem.Text = StringDecoder.DecryptString(-580127235);
		this.sendToBackMenuItem.Click += new EventHandler(this.OnSendToBackClick);
		this.separator4.Name = StringDecoder.DecryptString(-580185766);
		this.separator4.Size = new Size(219, 6);
		this.renameMenuItem.AccessibleDescription = StringDecoder.DecryptString(-580127351);
		this.renameMenuItem.Name = StringDecoder.DecryptString(-580127320);
		this.renameMenuItem.Size = new Size(222, 22);
		this.renameMenuItem.Text = StringDecoder.DecryptString(-580127405);
		this.renameMenuItem.Click += new EventHandler(this.OnRenameClick);
		this.moveToPageMenuItem.Name = StringDecoder.DecryptString(-580127375);
		this.moveToPageMenuItem.Size = new Size(222, 22);
		this.moveToPageMenuItem.Text = StringDecoder.DecryptString(-580127453);
		this.moveToPageMenuItem.Click += new EventHandler(this.OnMoveToPageClick);
		this.separator5.Name = StringDecoder.DecryptString(-580127537);
		this.separator5.Size = new Size(219, 6);
		this.optionMenuItem.Name = StringDecoder.DecryptString(-580127514);
		this.optionMenuItem.Size = new Size(222, 22);
		this.optionMenuItem.Text = StringDecoder.DecryptString(-580127593);
		this.optionMenuItem.Click += new EventHandler(this.OnOptionClick);
		base.AutoScaleMode = AutoScaleMode.None;
		base.AutoScroll = true;
		base.DoubleBuffered = true;
		base.Name = StringDecoder.DecryptString(-580127562);
		base.Size = new Size(636, 315);
		this.contextMenu.ResumeLayout(false);
		base.ResumeLayout(false);
	}
	/// <summary>
	/// Synchronized on the instance, so adding and removing listeners cannot interleave and lose a
	/// combined delegate.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPageChangedHandler(EventHandler b)
	{
		this.pageChanged = (EventHandler)Delegate.Combine(this.pageChanged, b);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePageChangedHandler(EventHandler b)
	{
		this.pageChanged = (EventHandler)Delegate.Remove(this.pageChanged, b);
	}
	/// <summary>
	/// Only stores the value; displays are not repositioned until a caller such as ApplyLayout
	/// pushes the new zoom into them.
	/// </summary>
	public void SetZoom(float b)
	{
		this.zoomFactor = b;
	}
	public float GetZoom()
	{
		return this.zoomFactor;
	}
	public bool IsHorizontalScrollVisible()
	{
		return this.horizontalScroll != null && this.horizontalScroll.Visible;
	}
	/// <summary>
	/// Hiding the bar also resets its offset to zero and repaints, so the content is not left
	/// shifted with no bar to scroll it back.
	/// </summary>
	public void SetHorizontalScrollVisible(bool b)
	{
		if (this.horizontalScroll != null)
		{
			this.horizontalScroll.Visible = b;
			if (!b)
			{
				this.scrollX = 0;
				base.Invalidate();
			}
		}
	}
	public bool IsVerticalScrollVisible()
	{
		return this.verticalScroll != null && this.verticalScroll.Visible;
	}
	public void SetVerticalScrollVisible(bool b)
	{
		if (this.verticalScroll != null)
		{
			this.verticalScroll.Visible = b;
			if (!b)
			{
				this.scrollY = 0;
				base.Invalidate();
			}
		}
	}
	public Rectangle GetCanvasBounds()
	{
		return this.canvasBounds;
	}
	public void SetCanvasBounds(Rectangle b)
	{
		this.canvasBounds = b;
	}
	/// <summary>
	/// Starts the application's fixture thread before the base class raises Load.
	/// </summary>
	protected override void OnLoad(EventArgs b)
	{
		AppController.StartFixtureThread();
		base.OnLoad(b);
	}
	/// <summary>
	/// Any fixture added to or removed from the project rebuilds the display set of the current
	/// page.
	/// </summary>
	private void OnParameterChanged(FixtureEventArgs b)
	{
		this.RefreshFixtures();
	}
	/// <summary>
	/// Creates both bars 16 pixels thick, docked bottom and right, with maximums taken from the
	/// current canvas size; both report to OnScrollChanged and recompute their ranges on mouse
	/// release. The auto-scroll timer is created here but only started during a right-button drag.
	/// </summary>
	private void CreateScrollBars()
	{
		base.SuspendLayout();
		this.horizontalScroll = new ThumbScrollBar();
		this.horizontalScroll.Dock = DockStyle.Bottom;
		this.horizontalScroll.Height = 16;
		this.horizontalScroll.SetThickness(base.Width);
		this.horizontalScroll.SetOrientation(Orientation.Horizontal);
		this.horizontalScroll.SetMaximum(this.canvasBounds.Width);
		this.horizontalScroll.SetValue(0);
		this.horizontalScroll.SetMinimum(0);
		this.horizontalScroll.Location = new Point(0, base.Height - 16);
		this.horizontalScroll.AddScrollListener(new ScrollEventHandler(this.OnScrollChanged));
		this.horizontalScroll.MouseUp += new MouseEventHandler(this.OnScrollMouseUp);
		base.Controls.Add(this.horizontalScroll);
		this.verticalScroll = new ThumbScrollBar();
		this.verticalScroll.Dock = DockStyle.Right;
		this.verticalScroll.SetThickness(base.ClientRectangle.Height);
		this.verticalScroll.Width = 16;
		this.verticalScroll.SetOrientation(Orientation.Vertical);
		this.verticalScroll.SetMaximum(this.canvasBounds.Height);
		this.verticalScroll.SetValue(0);
		this.verticalScroll.SetMinimum(0);
		this.verticalScroll.Location = new Point(base.Width - 16, 0);
		base.Controls.Add(this.verticalScroll);
		this.verticalScroll.AddScrollListener(new ScrollEventHandler(this.OnScrollChanged));
		this.verticalScroll.MouseUp += new MouseEventHandler(this.OnScrollMouseUp);
		base.ResumeLayout();
		this.autoScrollTimer = new System.Windows.Forms.Timer();
		this.autoScrollTimer.Interval = 75;
		this.autoScrollTimer.Tick += new EventHandler(this.OnAutoScrollTick);
	}
	/// <summary>
	/// Each tick shifts the drag point by one grid step toward the edge the dragged fixture
	/// touches; right wins over left and bottom over top if both flags are set. The drag is
	/// replayed with c true, so the fixtures are not held inside the visible area and the canvas
	/// can grow.
	/// </summary>
	private void OnAutoScrollTick(object b, EventArgs c)
	{
		int num = 0;
		int num2 = 0;
		if ((this.edgeFlags & EdgeFlags.RIGHT_ON) != EdgeFlags.NONE)
		{
			num = fixtureDisplay.GridSize;
		}
		else if ((this.edgeFlags & EdgeFlags.LEFT_ON) != EdgeFlags.NONE)
		{
			num = -fixtureDisplay.GridSize;
		}
		if ((this.edgeFlags & EdgeFlags.BOTTOM_ON) != EdgeFlags.NONE)
		{
			num2 = fixtureDisplay.GridSize;
		}
		else if ((this.edgeFlags & EdgeFlags.TOP_ON) != EdgeFlags.NONE)
		{
			num2 = -fixtureDisplay.GridSize;
		}
		if (this.dragFixture != null && !this.IsLocked())
		{
			this.dragPoint.Offset(num, num2);
			this.DragSelection(this.dragPoint, true);
		}
	}
	/// <summary>
	/// Reads both bars, counting a hidden bar as zero, and repaints only when an offset actually
	/// changed.
	/// </summary>
	private void OnScrollChanged(object b, ScrollEventArgs c)
	{
		int num = this.horizontalScroll.Visible ? this.horizontalScroll.GetValue() : 0;
		int num2 = this.verticalScroll.Visible ? this.verticalScroll.GetValue() : 0;
		if (num != this.scrollX || num2 != this.scrollY)
		{
			this.scrollX = num;
			this.scrollY = num2;
			base.Invalidate();
		}
	}
	/// <summary>
	/// After the user releases a bar, the ranges are recomputed from the canvas so a maximum can
	/// shrink back.
	/// </summary>
	private void OnScrollMouseUp(object b, MouseEventArgs c)
	{
		this.UpdateScrollBars();
	}
	/// <summary>
	/// Uses Invoke, so a caller on another thread blocks until RebuildFixtures has finished on the
	/// UI thread.
	/// </summary>
	public void RefreshFixtures()
	{
		if (base.InvokeRequired)
		{
			base.Invoke(this.rebuildHandler);
		}
		else
		{
			this.RebuildFixtures();
		}
	}
	/// <summary>
	/// Makes sure all 21 page slots hold a DisplayGroup, builds displays for the current page,
	/// registers this control as the project's TargetSelector, then reapplies the page's stored
	/// layout, grid alignment, lock and grid visibility (kept in the group's Layout, Enabled,
	/// ShowNames and ShowValues) before a full redraw and synchronous repaint.
	/// </summary>
	private void RebuildFixtures()
	{
		for (int i = 0; i < 21; i++)
		{
			if (this.GetPages()[i] == null)
			{
				this.GetPages()[i] = new DisplayGroup(i);
			}
		}
		this.CreateFixtureDisplays();
		AppController.ActiveProject().TargetSelector = this;
		this.SetLayout(this.GetPages()[this.currentPage + 1].Layout);
		this.SetAlignToGrid(this.GetPages()[this.currentPage + 1].Enabled);
		this.SetLocked(this.GetPages()[this.currentPage + 1].ShowNames);
		this.SetShowGrid(this.GetPages()[this.currentPage + 1].ShowValues);
		this.RedrawAll();
		base.Refresh();
	}
	/// <summary>
	/// Recomputes the scroll-bar strips and moves the bars, then rebuilds the back buffer (which
	/// recomputes the canvas) and redraws it completely, since the new bitmap starts blank.
	/// </summary>
	protected override void OnResize(EventArgs b)
	{
		base.OnResize(b);
		this.horizontalScrollArea = new Rectangle(0, base.ClientRectangle.Height - 16, base.Width - 16, 16);
		if (this.horizontalScroll != null)
		{
			this.horizontalScroll.Location = new Point(0, base.Height - 16);
			this.horizontalScroll.SetThickness(base.Width - 16);
		}
		this.verticalScrollArea = new Rectangle(base.Width - 16, 0, 16, base.Height - 16);
		if (this.verticalScroll != null)
		{
			this.verticalScroll.Location = new Point(base.Width - 16, 0);
			this.verticalScroll.SetThickness(base.Height - 16);
		}
		this.RebuildBackBuffer();
		this.RedrawAll();
	}
	/// <summary>
	/// Redraws one fixture and those stacked above it when its graphics change, except for
	/// notifications aimed at the graphics cache.
	/// </summary>
	private void OnFixtureGfxChanged(object b, PageEventArgs c)
	{
		if (!(b is fixtureDisplay))
		{
			return;
		}
		if (c.Page != PageEventArgs.PageTarget.GFX_CACHE)
		{
			this.RedrawFixture((fixtureDisplay)b);
		}
	}
	/// <summary>
	/// F2 opens the rename prompt, but only while AppController.Tasks reports suspended.
	/// </summary>
	protected override void OnKeyDown(KeyEventArgs b)
	{
		if (b.KeyCode == Keys.F2 && AppController.Tasks.IsSuspended())
		{
			this.OnRenameClick(this, new EventArgs());
		}
		base.OnKeyDown(b);
	}
	/// <summary>
	/// Adds one pixel to width and height because DrawRectangle paints the right and bottom edge at
	/// X + Width and Y + Height; invalidating the plain rectangle would leave that edge of the
	/// outline unrepainted.
	/// </summary>
	private Rectangle Grow(Rectangle b)
	{
		return new Rectangle(b.X, b.Y, b.Width + 1, b.Height + 1);
	}
	/// <summary>
	/// Same one-pixel growth for a control's bounds, used when invalidating a redrawn display.
	/// </summary>
	private Rectangle GetControlBounds(Control b)
	{
		return new Rectangle(b.Left, b.Top, b.Width + 1, b.Height + 1);
	}
	/// <summary>
	/// Slot p + 1 holds page p; RebuildFixtures fills slots 0 through 20.
	/// </summary>
	private DisplayGroup[] GetPages()
	{
		return AppController.ActiveProject().GetMacros();
	}
	/// <summary>
	/// Step for snapping moves: the grid size when the page aligns to grid, otherwise 1 pixel,
	/// which leaves positions as they are.
	/// </summary>
	private int GetGridStep()
	{
		if (!this.IsAlignToGrid())
		{
			return 1;
		}
		return fixtureDisplay.GridSize;
	}
	/// <summary>
	/// Walks the current page in drawing order and collects b itself plus every other fixture on
	/// this page whose area intersects b. With c true only fixtures after b qualify, the ones
	/// painted over it, so redrawing the list in order restores the stacking. Example: order A, B,
	/// C with A and C overlapping B; for b = B, c false gives [A, B, C] and c true gives [B, C].
	/// </summary>
	private List<Fixture> GetOverlappingFixtures(Fixture b, bool c)
	{
		List<Fixture> list = new List<Fixture>(AppController.ActiveProject().FixtureCount() - 1);
		bool flag = false;
		foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
		{
			if (fixture == b)
			{
				flag = true;
			}
			if (fixture != b)
			{
				if (fixture == null || b == null || (!flag && c) || fixture.Page != this.currentPage)
				{
					continue;
				}
				if (!fixture.disp.Area.IntersectsWith(b.disp.Area))
				{
					continue;
				}
			}
			list.Add(fixture);
		}
		return list;
	}
	private void AddLogEntry(string b)
	{
		this.selectionLog.Add(new FixtureDisplayState.LogEntry(b));
	}
	/// <summary>
	/// Searches every page slot and returns right after the first removal, so the group is not
	/// enumerated further once it has changed.
	/// </summary>
	public void RemoveFixture(Fixture b)
	{
		try
		{
			DisplayGroup[] array = this.GetPages();
			for (int i = 0; i < array.Length; i++)
			{
				DisplayGroup displayGroup = array[i];
				foreach (Fixture fixture in displayGroup)
				{
					if (fixture == b)
					{
						displayGroup.RemoveFixture(b);
						return;
					}
				}
			}
		}
		catch (NullReferenceException)
		{
			AppController.LogMessage(LogDetail.Important, this, StringDecoder.DecryptString(-580127678));
		}
	}
	/// <summary>
	/// Reuses a fixture's existing display or creates one, only for fixtures on the current page,
	/// and registers each with a 0-based running index. When the project flags layoutChanged, all
	/// 21 slots are auto-arranged, the medium layout is applied and the flag is cleared, so this
	/// happens once per change. Status regions are computed last because they depend on the final
	/// positions.
	/// </summary>
	private void CreateFixtureDisplays()
	{
		this.displayCount = 0;
		for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
		{
			Fixture fixture = AppController.ActiveProject().GetFixtureByIndex(i);
			if (fixture.Page == this.currentPage)
			{
				fixtureDisplay fixtureDisplay = (fixture.disp != null) ? fixture.disp : new fixtureDisplay(fixture, this);
				int num;
				this.displayCount = (num = this.displayCount) + 1;
				this.RegisterFixtureDisplay(fixtureDisplay, num);
			}
		}
		if (AppController.ActiveProject().layoutChanged)
		{
			for (int j = 0; j < 21; j++)
			{
				this.ArrangePage(j);
			}
			this.SetLayout(fixtureDisplay.__FixtDispLayout.Medium);
			AppController.ActiveProject().layoutChanged = false;
		}
		this.UpdateAllStatusRegions();
	}
	/// <summary>
	/// Adds the fixture to its page group if missing, then names the display with a 1-based suffix
	/// and uses the same number as TabIndex (index 0 becomes 1), and subscribes to its graphics
	/// changes.
	/// </summary>
	private void RegisterFixtureDisplay(fixtureDisplay b, int c)
	{
		if (!this.GetPages()[b.Represents.Page + 1].ContainsFixture(b.Represents))
		{
			this.GetPages()[b.Represents.Page + 1].AddFixture(b.Represents);
		}
		int num = c + 1;
		b.Name = StringDecoder.DecryptString(-580127627) + num;
		b.TabIndex = num;
		b.GfxChanged += new PageEventHandler(this.OnFixtureGfxChanged);
	}
	/// <summary>
	/// Copies each display's on-screen Location into its Fixture's X and Y, so the stored model
	/// matches what was dragged.
	/// </summary>
	public void SyncFixturePositions()
	{
		for (int i = 0; i < this.GetPages().GetUpperBound(0); i++)
		{
			foreach (Fixture fixture in this.GetPages()[i])
			{
				fixture.X = fixture.disp.Location.X;
				fixture.Y = fixture.disp.Location.Y;
			}
		}
	}
	/// <summary>
	/// Unlike RefreshFixtures this uses BeginInvoke, so a caller on another thread returns before
	/// the layout has been applied.
	/// </summary>
	public void SetLayout(fixtureDisplay.__FixtDispLayout b)
	{
		if (base.InvokeRequired)
		{
			base.BeginInvoke(this.layoutHandler, new object[]
			{
				b
			});
			return;
		}
		this.ApplyLayout(b);
	}
	/// <summary>
	/// Maps the layout to a zoom (Big 0.25, Medium 0.5, Small 1), checks the matching menu item and
	/// pushes layout and zoom into every display on the page, which recomputes its position from
	/// the fixture's stored X and Y. A display that throws NullReferenceException is logged and an
	/// entry is removed from the group. Fixtures whose X or Y is still -1 are then placed.
	/// </summary>
	private void ApplyLayout(fixtureDisplay.__FixtDispLayout b)
	{
		switch (b)
		{
		case fixtureDisplay.__FixtDispLayout.Big:
			this.bigLayoutMenuItem.Checked = true;
			this.mediumLayoutMenuItem.Checked = false;
			this.smallLayoutMenuItem.Checked = false;
			this.SetZoom(0.25f);
			break;
		case fixtureDisplay.__FixtDispLayout.Medium:
			this.bigLayoutMenuItem.Checked = false;
			this.mediumLayoutMenuItem.Checked = true;
			this.smallLayoutMenuItem.Checked = false;
			this.SetZoom(0.5f);
			break;
		case fixtureDisplay.__FixtDispLayout.Small:
			this.bigLayoutMenuItem.Checked = false;
			this.mediumLayoutMenuItem.Checked = false;
			this.smallLayoutMenuItem.Checked = true;
			this.SetZoom(1f);
			break;
		}
		int num = 1;
		try
		{
			foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
			{
				try
				{
					fixtureDisplay disp = fixture.disp;
					disp.DisplayLayout = b;
					disp.UpdatePositionFromFixture(this.GetZoom());
					num++;
				}
				catch (NullReferenceException ex)
				{
					AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580127744), ex.Message);
					try
					{
						if (this.GetPages()[this.currentPage + 1].GetFixtureCount() >= num)
						{
							this.GetPages()[this.currentPage + 1].RemoveFixtureAt(num);
						}
					}
					catch (Exception ex2)
					{
						AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580125747), ex2.Message);
					}
				}
			}
		}
		catch (InvalidOperationException)
		{
			AppController.LogMessage(LogDetail.Important, this, StringDecoder.DecryptString(-580125728));
		}
		// Only the first non-null fixture gets the fixed corner slot one scaled grid step from the
		// origin; every later one goes through PlaceFixture's overlap search.
		bool flag = true;
		foreach (Fixture fixture2 in this.GetPages()[this.currentPage + 1])
		{
			if (fixture2 != null)
			{
				if (flag)
				{
					flag = false;
					if (fixture2.X == -1 || fixture2.Y == -1)
					{
						fixture2.X = (int)((float)fixtureDisplay.GridSize * this.GetZoom());
						fixture2.Y = (int)((float)fixtureDisplay.GridSize * this.GetZoom());
						fixture2.disp.UpdatePositionFromFixture(this.GetZoom());
					}
				}
				else
				{
					this.PlaceFixture(fixture2.disp);
				}
			}
		}
		this.RedrawAll();
		base.Refresh();
	}
	/// <summary>
	/// Does nothing unless X or Y is -1. Otherwise scans grid cells row by row, num4 apart and
	/// starting one scaled grid step from the corner; a row continues while the unscaled column
	/// plus one tile fits the client width. The first cell whose num-sized square overlaps no
	/// fixture's stored X/Y on the page is taken. Example: GridSize 10, SizeSmall.Width 40, zoom
	/// 0.5 give num2 80, num3 90, num4 45, num5 5, so candidate columns are 5, 50, 95 and so on.
	/// </summary>
	private void PlaceFixture(fixtureDisplay b)
	{
		Fixture represents = b.Represents;
		if (represents.X == -1 || represents.Y == -1)
		{
			int num = fixtureDisplay.SizeSmall.Width;
			int num2 = (int)((float)fixtureDisplay.SizeSmall.Width / this.GetZoom());
			int num3 = (num2 / fixtureDisplay.GridSize + 1) * fixtureDisplay.GridSize;
			int num4 = (int)((float)num3 * this.GetZoom());
			int num5 = (int)((float)fixtureDisplay.GridSize * this.GetZoom());
			bool flag = false;
			int i = num5;
			int j;
			while (true)
			{
				j = num5;
				while ((float)j / this.GetZoom() + (float)num2 < (float)base.ClientSize.Width)
				{
					flag = false;
					foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
					{
						// Two spans of length num overlap when their starts are equal or either
						// start lies strictly inside the other span; the cell is rejected only
						// when both rows and columns overlap.
						if (i == fixture.Y || (i < fixture.Y && i + num > fixture.Y) || (i > fixture.Y && i < fixture.Y + num))
						{
							if (j == fixture.X || (j < fixture.X && j + num > fixture.X) || (j > fixture.X && j < fixture.X + num))
							{
								flag = true;
								break;
							}
						}
					}
					if (!flag)
					{
						break;
					}
					j += num4;
				}
				// A row with no free cell moves the scan down one cell; if not even the first
				// column fits the width, the loop ends at the row's starting column.
				if (!flag)
				{
					break;
				}
				i += num4;
			}
			represents.X = j;
			represents.Y = i;
			b.UpdatePositionFromFixture(this.GetZoom());
		}
	}
	/// <summary>
	/// Nudges every RootGroup fixture on the current page by (b, c) units, which OffsetFixture
	/// turns into 5 pixels each, then repaints the combined old and new areas in one flush.
	/// </summary>
	private void MoveSelection(int b, int c)
	{
		for (int i = 0; i < AppController.ActiveProject().RootGroup.fixtureCount; i++)
		{
			Fixture fixtureAt = AppController.ActiveProject().RootGroup.getFixtureAt(i);
			this.OffsetFixture(new Point(b, c), fixtureAt);
		}
		this.FlushDirtyArea(true);
	}
	/// <summary>
	/// Overload for callers that do not need the applied offset.
	/// </summary>
	private EdgeFlags DragSelection(Point b, bool c)
	{
		Point point;
		return this.DragSelection(b, c, out point);
	}
	/// <summary>
	/// Turns the point into a total offset from dragOrigin and lets the dragged fixture adjust it
	/// (grid snapping, and unless c is true, staying inside the visible area). The adjusted offset
	/// is then applied to every other RootGroup fixture with a 1-pixel step and no bound, so the
	/// group moves together. If the canvas grew, the buffer is rebuilt larger and fully redrawn;
	/// otherwise only the dirty area is repainted. Returns the touched edges and sets e to the
	/// adjusted offset.
	/// </summary>
	private EdgeFlags DragSelection(Point b, bool c, out Point e)
	{
		EdgeFlags result = EdgeFlags.NONE;
		e = new Point(0, 0);
		if (this.dragFixture == null)
		{
			return result;
		}
		Point pos = new Point(b.X - this.dragOrigin.X, b.Y - this.dragOrigin.Y);
		pos = this.MoveFixtureRelative(pos, this.dragFixture, true, c);
		e = pos;
		for (int i = 0; i < AppController.ActiveProject().RootGroup.fixtureCount; i++)
		{
			Fixture fixtureAt = AppController.ActiveProject().RootGroup.getFixtureAt(i);
			if (fixtureAt != this.dragFixture)
			{
				this.MoveFixtureRelative(pos, fixtureAt, false, true);
			}
		}
		CanvasGrowth canvasGrowth = this.UpdateCanvasBounds();
		if (canvasGrowth != CanvasGrowth.None)
		{
			this.RebuildBackBuffer();
			this.RedrawAll();
		}
		else
		{
			this.FlushDirtyArea(true);
		}
		result = this.ScrollToFixture(this.dragFixture);
		return result;
	}
	/// <summary>
	/// Public entry that recomputes the canvas and scroll ranges without redrawing.
	/// </summary>
	public void RecalculateCanvas()
	{
		this.UpdateCanvasBounds();
	}
	/// <summary>
	/// Starts from the client rectangle widened by the scroll offsets, then grows it to the right
	/// and bottom edge of any display reaching beyond, reporting which axes grew. Example: client
	/// 600 wide and scrollX 40 give 640; a display at X 620 that is 50 wide raises it to 670 and
	/// sets X. A missing page or a fixture without display returns early, skipping the scroll-bar
	/// update.
	/// </summary>
	private CanvasGrowth UpdateCanvasBounds()
	{
		CanvasGrowth canvasGrowth = CanvasGrowth.None;
		try
		{
			this.SetCanvasBounds(base.ClientRectangle);
			this.canvasBounds.Width += this.scrollX;
			this.canvasBounds.Height += this.scrollY;
			if (this.GetCurrentPageList() == null)
			{
				return canvasGrowth;
			}
			foreach (Fixture fixture in this.GetCurrentPageList())
			{
				if (fixture.disp == null)
				{
					return canvasGrowth;
				}
				int x = fixture.disp.Location.X;
				if (x + fixture.disp.Width > this.GetCanvasBounds().Width)
				{
					Rectangle rectangle = default(Rectangle);
					rectangle.Width = x + fixture.disp.Width;
					rectangle.Height = this.GetCanvasBounds().Height;
					this.SetCanvasBounds(rectangle);
					canvasGrowth |= CanvasGrowth.X;
				}
				int y = fixture.disp.Location.Y;
				if (y + fixture.disp.Height > this.GetCanvasBounds().Height)
				{
					Rectangle rectangle2 = default(Rectangle);
					rectangle2.Height = y + fixture.disp.Height;
					rectangle2.Width = this.GetCanvasBounds().Width;
					this.SetCanvasBounds(rectangle2);
					canvasGrowth |= CanvasGrowth.Y;
				}
			}
		}
		catch (Exception ex)
		{
			// A NullReferenceException returns Error without logging; any other exception is
			// logged first and also returns Error.
			if (!(ex is NullReferenceException))
			{
				AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580125784));
			}
			return CanvasGrowth.Error;
		}
		this.UpdateScrollBars();
		return canvasGrowth;
	}
	/// <summary>
	/// Acts only on current-page fixtures whose display is in moving state, set by StartMove on the
	/// right-button press. Marking the area before and after the move makes the dirty rectangle
	/// cover both old and new positions. e selects grid snapping, f removes the visible-area bound;
	/// the possibly adjusted position is returned so the others follow the same offset.
	/// </summary>
	private Point MoveFixtureRelative(Point b, Fixture c, bool e, bool f)
	{
		if (c.Page == this.currentPage)
		{
			if (c.disp.Moving)
			{
				this.AddDirtyArea(c.disp.Area);
				Rectangle showArea = base.ClientRectangle;
				showArea.Offset(this.scrollX, this.scrollY);
				c.disp.SetRelativePos(ref b, e ? this.GetGridStep() : 1, f ? Rectangle.Empty : showArea);
				this.AddDirtyArea(c.disp.Area);
				this.UpdateStatusRegion(c, true);
			}
		}
		return b;
	}
	/// <summary>
	/// Moves the display five pixels per unit of offset, writes the new location back to the
	/// fixture and marks old and new areas dirty; fixtures on other pages are ignored.
	/// </summary>
	private void OffsetFixture(Point offset, Fixture e)
	{
		if (e.Page == this.currentPage)
		{
			this.AddDirtyArea(e.disp.Area);
			e.disp.Location = new Point(e.disp.Left + offset.X * 5, e.disp.Top + offset.Y * 5);
			e.disp.UpdateFixturePosition();
			this.AddDirtyArea(e.disp.Area);
			this.UpdateStatusRegion(e, true);
		}
	}
	/// <summary>
	/// Rebuilds where a's status display may draw: its full status area minus the areas of
	/// overlapping fixtures that come after it in drawing order, since those cover it. When b is
	/// true, the overlapping fixtures before it are recomputed too, with b false so the recursion
	/// stops after one level.
	/// </summary>
	private void UpdateStatusRegion(Fixture a, bool b)
	{
		if (a == null)
		{
			return;
		}
		List<Fixture> list = this.GetOverlappingFixtures(a, false);
		a.disp.StatusDisplayDrawRegion = new Region(a.disp.StatusDisplayArea);
		if (list.Count > 1)
		{
			bool flag = false;
			foreach (Fixture fixture in list)
			{
				if (fixture == a)
				{
					flag = true;
				}
				if (!flag)
				{
					if (b)
					{
						this.UpdateStatusRegion(fixture, false);
					}
				}
				try
				{
					if (fixture != a && flag)
					{
						a.disp.StatusDisplayDrawRegion.Exclude(fixture.disp.Area);
					}
				}
				catch
				{
				}
			}
		}
	}
	/// <summary>
	/// Recomputes the status region of every fixture on the current page, needed after any change
	/// of stacking order.
	/// </summary>
	private void UpdateAllStatusRegions()
	{
		foreach (Fixture a in this.GetPages()[this.currentPage + 1])
		{
			this.UpdateStatusRegion(a, true);
		}
	}
	/// <summary>
	/// Arrow keys nudge the RootGroup fixtures by one 5-pixel step, only when RootGroup has any
	/// fixture; the key is passed on to the base class in every case.
	/// </summary>
	protected override bool ProcessDialogKey(Keys b)
	{
		if (AppController.ActiveProject().RootGroup.fixtureCount > 0)
		{
			switch (b)
			{
			case Keys.Left:
				this.MoveSelection(-1, 0);
				break;
			case Keys.Up:
				this.MoveSelection(0, -1);
				break;
			case Keys.Right:
				this.MoveSelection(1, 0);
				break;
			case Keys.Down:
				this.MoveSelection(0, 1);
				break;
			}
		}
		return base.ProcessDialogKey(b);
	}
	/// <summary>
	/// Searches backwards through the drawing order so the topmost fixture under a canvas point
	/// wins; returns null when none contains it.
	/// </summary>
	private Fixture GetFixtureAt(Point a)
	{
		DisplayGroup displayGroup = this.GetPages()[this.currentPage + 1];
		for (int i = displayGroup.GetFixtureCount() - 1; i >= 0; i--)
		{
			Fixture fixture = displayGroup.GetFixture(i);
			if (fixture != null)
			{
				if (fixture.disp.Area.Contains(a))
				{
					return fixture;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Converts the fixture's area to view coordinates; where it crosses the left or top edge the
	/// bar scrolls back by the overshoot (not below 0), and where it crosses the right or bottom
	/// edge it scrolls forward by the overshoot (not past the maximum). Touching an edge exactly
	/// sets its flag without scrolling. Example: client 500 wide, view Right 530, bar value 100
	/// gives value 130 and RIGHT_ON.
	/// </summary>
	private EdgeFlags ScrollToFixture(Fixture currentFixture)
	{
		Rectangle area = currentFixture.disp.Area;
		area.Offset(-this.scrollX, -this.scrollY);
		EdgeFlags result = EdgeFlags.NONE;
		if (area.X <= 0)
		{
			if (area.X < 0)
			{
				this.horizontalScroll.SetValue(Math.Max(0, this.horizontalScroll.GetValue() + area.X));
			}
			result |= EdgeFlags.LEFT_ON;
		}
		else if (area.Right >= base.ClientSize.Width)
		{
			if (area.Right > base.ClientSize.Width)
			{
				this.horizontalScroll.SetValue(Math.Min(this.horizontalScroll.GetMaximum(), this.horizontalScroll.GetValue() + (area.Right - base.ClientSize.Width)));
			}
			result |= EdgeFlags.RIGHT_ON;
		}
		if (area.Y <= 0)
		{
			if (area.Y < 0)
			{
				this.verticalScroll.SetValue(Math.Max(0, this.verticalScroll.GetValue() + area.Y));
			}
			result |= EdgeFlags.TOP_ON;
		}
		else if (area.Bottom >= base.ClientSize.Height)
		{
			if (area.Bottom > base.ClientSize.Height)
			{
				this.verticalScroll.SetValue(Math.Min(this.verticalScroll.GetMaximum(), this.verticalScroll.GetValue() + (area.Bottom - base.ClientSize.Height)));
			}
			result |= EdgeFlags.BOTTOM_ON;
		}
		if (result != EdgeFlags.NONE)
		{
			base.Invalidate();
		}
		return result;
	}
	/// <summary>
	/// Points are converted to canvas coordinates first. Without Alt, a left press starts a band at
	/// the point, snapshots RootGroup and runs a first selection pass; a right press on an unlocked
	/// page takes the fixture under it as drag anchor and puts every RootGroup fixture on this page
	/// into moving state. With Alt, a left press on a fixture selects the next group containing it,
	/// or just that fixture, and makes it most selected.
	/// </summary>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		Point point = e.Location;
		point.Offset(this.scrollX, this.scrollY);
		this.altClick = false;
		if ((Control.ModifierKeys & Keys.Alt) == Keys.None)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.selectionLog.Clear();
				this.selectionRect = new Rectangle(point, new Size(0, 0));
				this.selectionStart = point;
				this.savedSelection = new FixtureSet(AppController.ActiveProject().RootGroup);
				this.UpdateSelection(false);
				this.selecting = false;
				return;
			}
			if (e.Button == MouseButtons.Right)
			{
				if (!this.IsLocked())
				{
					this.dragFixture = null;
					Fixture fixture = this.GetFixtureAt(point);
					if (fixture != null)
					{
						this.dragFixture = fixture;
						this.dragOrigin = point;
						fixture.disp.StartMove();
						foreach (FixtureItem fixtureItem in AppController.ActiveProject().RootGroup)
						{
							if (fixtureItem.Fixture.Page == this.currentPage)
							{
								fixtureItem.Fixture.disp.StartMove();
							}
						}
					}
				}
				this.dragging = false;
				return;
			}
		}
		else if (e.Button == MouseButtons.Left)
		{
			Fixture fixture2 = this.GetFixtureAt(point);
			if (fixture2 != null)
			{
				this.altClick = true;
				// In a selection mode other than 0, Alt-click first deselects every fixture unless
				// Ctrl is held.
				if ((int)AppController.ActiveProject().GetSelectionMode() != 0 && (Control.ModifierKeys & Keys.Control) == Keys.None)
				{
					for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
					{
						AppController.ActiveProject().GetFixtureByIndex(i).Deselect();
					}
				}
				fixtureGroup fixtureGroup = AppController.ActiveProject().NextGroupForFixture(fixture2);
				if (fixtureGroup == null)
				{
					fixture2.SelectMost();
				}
				else
				{
					foreach (FixtureItem fixtureItem2 in fixtureGroup)
					{
						fixtureItem2.Fixture.Select();
					}
					fixture2.SelectMost();
				}
				AppController.ActiveProject().RootGroup.NotifyGuiUpdateRequired();
			}
		}
	}
	/// <summary>
	/// A left drag rebuilds the band as the normalised rectangle between selectionStart and the
	/// pointer, so dragging up or left still gives positive sizes: start (100, 50) and pointer (60,
	/// 80) give X 60, Y 50, 40 by 30. A right drag moves the group and runs the auto-scroll timer
	/// while the dragged fixture is partly outside the view, stopping it once it is fully inside.
	/// </summary>
	protected override void OnMouseMove(MouseEventArgs evArgs)
	{
		Point point = evArgs.Location;
		point.Offset(this.scrollX, this.scrollY);
		if (evArgs.Button == MouseButtons.Left && !this.altClick)
		{
			if (point.X < this.selectionStart.X)
			{
				this.selectionRect.X = point.X;
				this.selectionRect.Width = this.selectionStart.X - point.X;
			}
			else
			{
				this.selectionRect.X = this.selectionStart.X;
				this.selectionRect.Width = point.X - this.selectionStart.X;
			}
			if (point.Y < this.selectionStart.Y)
			{
				this.selectionRect.Y = point.Y;
				this.selectionRect.Height = this.selectionStart.Y - point.Y;
			}
			else
			{
				this.selectionRect.Y = this.selectionStart.Y;
				this.selectionRect.Height = point.Y - this.selectionStart.Y;
			}
			this.InvalidateSelectionRect();
			this.UpdateSelection(false);
			this.selecting = true;
			return;
		}
		if (evArgs.Button == MouseButtons.Right)
		{
			if (this.dragFixture != null && !this.IsLocked())
			{
				this.dragPoint = point;
				this.edgeFlags = this.DragSelection(point, false);
				Rectangle showArea = base.ClientRectangle;
				showArea.Offset(this.scrollX, this.scrollY);
				if (!this.dragFixture.disp.IsFullyInRectangle(showArea))
				{
					if (!this.autoScrollTimer.Enabled)
					{
						this.autoScrollTimer.Start();
					}
				}
				else if (this.autoScrollTimer.Enabled)
				{
					this.autoScrollTimer.Stop();
				}
				this.dragging = true;
			}
		}
	}
	/// <summary>
	/// Resets contextMenuPoint first, so it only holds a point while a menu opened by this release
	/// is up. A left release finalises the selection once, clears the band and requests a refresh.
	/// A right release stops auto-scroll and, after a drag, applies the final position and ends
	/// moving state for every fixture on the page.
	/// </summary>
	protected override void OnMouseUp(MouseEventArgs e)
	{
		this.contextMenuPoint = new Point(-1, -1);
		if (e.Button == MouseButtons.Left && !this.altClick)
		{
			if (!this.mouseUpBusy)
			{
				this.mouseUpBusy = true;
				this.UpdateSelection(true);
				this.selectionRect = Rectangle.Empty;
				this.InvalidateSelectionRect();
				this.refreshWorker.NotifyRefresh();
				this.selecting = false;
				this.mouseUpBusy = false;
				return;
			}
		}
		else if (e.Button == MouseButtons.Right && !this.skipContextMenu)
		{
			this.autoScrollTimer.Stop();
			Point point = e.Location;
			point.Offset(this.scrollX, this.scrollY);
			Point point2 = new Point(0, 0);
			if (this.dragging)
			{
				if (this.dragFixture != null && !this.IsLocked())
				{
					this.DragSelection(point, false, out point2);
				}
				foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
				{
					if (fixture != null)
					{
						fixture.disp.EndMove();
					}
				}
			}
			// The menu opens on a right release without a drag, or when neither component of the
			// applied drag offset exceeds 5. The move-to-page and rename items, looked up by the
			// same names they were given, are disabled while RootGroup is empty.
			bool flag = false;
			if (point2.X > 5 || point2.Y > 5)
			{
				flag = true;
			}
			if (!this.dragging || !flag)
			{
				if (AppController.ActiveProject().RootGroup.fixtureCount == 0)
				{
					this.contextMenu.Items[StringDecoder.DecryptString(-580127375)].Enabled = false;
					this.contextMenu.Items[StringDecoder.DecryptString(-580127320)].Enabled = false;
				}
				else
				{
					this.contextMenu.Items[StringDecoder.DecryptString(-580127375)].Enabled = true;
					this.contextMenu.Items[StringDecoder.DecryptString(-580127320)].Enabled = true;
				}
				this.contextMenu.Show(this, e.Location);
				this.contextMenuPoint = point;
			}
			this.dragging = false;
		}
	}
	/// <summary>
	/// Applies the band to each fixture on the current page that has a display. In selection mode
	/// 0, fixtures inside the band flip their state from the snapshot and those outside return to
	/// it; with Ctrl in other modes, inside fixtures are added and outside ones return to the
	/// snapshot; otherwise the band alone decides. Changed displays are redrawn, the last newly
	/// selected fixture becomes most selected, and a true marks the final pass.
	/// </summary>
	private void UpdateSelection(bool a)
	{
		ArrayList arrayList = new ArrayList();
		int num = -1;
		int num2;
		this.selectionPass = (num2 = this.selectionPass) + 1;
		int num3 = num2;
		this.AddLogEntry(StringDecoder.DecryptString(-580125875) + num3);
		string text = string.Empty;
		foreach (FixtureItem fixtureItem in AppController.ActiveProject().RootGroup)
		{
			text = text + fixtureItem.Fixture.FixtureId + StringDecoder.DecryptString(-580125843);
		}
		this.AddLogEntry(StringDecoder.DecryptString(-580125835) + text);
		for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
		{
			Fixture fixture = AppController.ActiveProject().GetFixtureByIndex(i);
			if (fixture.disp != null && fixture.Page == this.GetCurrentPage())
			{
				// The most-selected display is always redrawn, so its highlight refreshes even
				// when its state does not change.
				if (fixture.IsMostSelected)
				{
					arrayList.Add(fixture.disp);
					this.AddLogEntry(StringDecoder.DecryptString(-580125949) + fixture.FixtureId);
				}
				if ((int)AppController.ActiveProject().GetSelectionMode() == 0 || (Control.ModifierKeys & Keys.Control) != Keys.None)
				{
					// A pass without a prior snapshot uses an empty set, so outside fixtures are
					// deselected.
					if (this.savedSelection == null)
					{
						this.savedSelection = new FixtureSet();
					}
					if (fixture.disp.IsInRectangle(this.selectionRect))
					{
						if ((int)AppController.ActiveProject().GetSelectionMode() == 0)
						{
							if (this.savedSelection.ContainsFixture(fixture))
							{
								if (fixture.Selected)
								{
									fixture.Deselect();
									arrayList.Add(fixture.disp);
									this.AddLogEntry(StringDecoder.DecryptString(-580125911) + fixture.FixtureId + StringDecoder.DecryptString(-580126010));
								}
							}
							else if (!fixture.Selected)
							{
								fixture.Select();
								num = fixture.FixtureId;
								arrayList.Add(fixture.disp);
								this.AddLogEntry(StringDecoder.DecryptString(-580125997) + fixture.FixtureId + StringDecoder.DecryptString(-580126010));
							}
						}
						else if (!fixture.Selected)
						{
							fixture.Select();
							num = fixture.FixtureId;
							arrayList.Add(fixture.disp);
							this.AddLogEntry(StringDecoder.DecryptString(-580125997) + fixture.FixtureId + StringDecoder.DecryptString(-580125982));
						}
					}
					else if (this.savedSelection.ContainsFixture(fixture))
					{
						if (!fixture.Selected)
						{
							fixture.Select();
							num = fixture.FixtureId;
							arrayList.Add(fixture.disp);
							this.AddLogEntry(StringDecoder.DecryptString(-580125997) + fixture.FixtureId + StringDecoder.DecryptString(-580126071));
						}
					}
					else
					{
						fixture.Deselect();
						arrayList.Add(fixture.disp);
						this.AddLogEntry(StringDecoder.DecryptString(-580125911) + fixture.FixtureId + StringDecoder.DecryptString(-580126033));
					}
				}
				else if (fixture.disp.IsInRectangle(this.selectionRect))
				{
					if (!fixture.Selected)
					{
						fixture.Select();
						num = fixture.FixtureId;
						arrayList.Add(fixture.disp);
						this.AddLogEntry(StringDecoder.DecryptString(-580125997) + fixture.FixtureId + StringDecoder.DecryptString(-580126124));
					}
				}
				else if (fixture.Selected)
				{
					fixture.Deselect();
					arrayList.Add(fixture.disp);
					this.AddLogEntry(StringDecoder.DecryptString(-580125911) + fixture.FixtureId + StringDecoder.DecryptString(-580126092));
				}
			}
		}
		// num holds the FixtureId of the last fixture newly selected in this pass, or -1 when none
		// was.
		if (num >= 0)
		{
			AppController.ActiveProject().FindFixtureById(num).SelectMost();
			this.AddLogEntry(StringDecoder.DecryptString(-580126190) + num);
		}
		if (arrayList.Count > 0)
		{
			this.RedrawFixtures(arrayList);
		}
		// Final pass on release: notifies the refresh worker's change tracking and updates the
		// main window status.
		if (a)
		{
			FixtureRefreshWorker.CheckFixtureChange();
			FixtureRefreshWorker.MarkFixtureChanged();
			FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580189825), StringDecoder.DecryptString(-580172388));
		}
		this.skipContextMenu = false;
		text = string.Empty;
		foreach (FixtureItem fixtureItem2 in AppController.ActiveProject().RootGroup)
		{
			text = text + fixtureItem2.Fixture.FixtureId + StringDecoder.DecryptString(-580125843);
		}
		this.AddLogEntry(StringDecoder.DecryptString(-580125835) + text);
		this.AddLogEntry(StringDecoder.DecryptString(-580126164) + num3);
	}
	/// <summary>
	/// Copies from the back buffer instead of drawing fixtures, so nothing new appears until it has
	/// been drawn into the buffer. An empty clip copies the whole client area starting at the
	/// scroll offset; otherwise only the clip rectangle is copied from the same place shifted by
	/// the scroll offset, and the band outline is drawn over it in view coordinates.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		if (this.backBuffer == null)
		{
			return;
		}
		if (e.ClipRectangle == Rectangle.Empty)
		{
			object obj;
			Monitor.Enter(obj = this.bufferLock);
			try
			{
				e.Graphics.DrawImage(this.backBuffer, base.ClientRectangle, this.scrollX, this.scrollY, this.Width, this.Height, GraphicsUnit.Pixel);
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}
		else
		{
			Rectangle clipRectangle = e.ClipRectangle;
			clipRectangle.Offset(this.scrollX, this.scrollY);
			object obj2;
			Monitor.Enter(obj2 = this.bufferLock);
			try
			{
				e.Graphics.DrawImage(this.backBuffer, e.ClipRectangle, clipRectangle, GraphicsUnit.Pixel);
			}
			finally
			{
				Monitor.Exit(obj2);
			}
			if (this.selectionRect != Rectangle.Empty)
			{
				Rectangle rect = this.selectionRect;
				rect.Offset(-this.scrollX, -this.scrollY);
				e.Graphics.DrawRectangle(new Pen(Color.Black), rect);
			}
		}
	}
	private void DrawBackground(Graphics graphics)
	{
		this.DrawBackground(graphics, Rectangle.Empty);
	}
	/// <summary>
	/// Without a grid tile, clears the whole buffer or fills just c with the back colour. With a
	/// tile, covers the whole canvas, or for a given c clips to it and starts at the tile boundary
	/// at or before its corner so the pattern stays aligned to the canvas origin; e.g. a 10-pixel
	/// tile and c.X 37 start the first column at 30. The previous clip is restored afterwards.
	/// </summary>
	private void DrawBackground(Graphics b, Rectangle c)
	{
		if (this.gridTile == null)
		{
			if (c == Rectangle.Empty)
			{
				b.Clear(this.BackColor);
				return;
			}
			b.FillRectangle(new SolidBrush(this.BackColor), c);
			return;
		}
		else
		{
			Region clip = b.Clip;
			int num = 0;
			int num2 = 0;
			int num3 = this.canvasBounds.Width;
			int num4 = this.canvasBounds.Height;
			if (c == Rectangle.Empty)
			{
				c = new Rectangle(new Point(0, 0), this.canvasBounds.Size);
			}
			else
			{
				b.Clip = new Region(c);
				num = c.X - c.X % this.gridTile.Width;
				num2 = c.Y - c.Y % this.gridTile.Height;
				// The end is pushed past c's right and bottom edges; tiles reaching beyond c are
				// cut off by the clip.
				num3 = c.Right + c.Right % this.gridTile.Width;
				num4 = c.Bottom + c.Bottom % this.gridTile.Height;
			}
			for (int num5 = num2; num5 < num4; num5 += this.gridTile.Height)
			{
				for (int num6 = num; num6 < num3; num6 += this.gridTile.Width)
				{
					b.DrawImage(this.gridTile, num6, num5);
				}
			}
			b.Clip = clip;
			return;
		}
	}
	private void DrawOverlay(Graphics graphics)
	{
	}
	/// <summary>
	/// Public entry for rebuilding the buffer; callers still need RedrawAll to fill it.
	/// </summary>
	public void ResizeBackBuffer()
	{
		this.RebuildBackBuffer();
	}
	/// <summary>
	/// Recomputes the canvas first so the new bitmap matches it. With a zero-sized client area it
	/// keeps any existing buffer, or creates a 1 by 1 one so drawing code always has a target;
	/// otherwise it allocates a blank bitmap of the full canvas size.
	/// </summary>
	private void RebuildBackBuffer()
	{
		this.UpdateCanvasBounds();
		object obj;
		Monitor.Enter(obj = this.bufferLock);
		try
		{
			Size clientSize = base.ClientSize;
			if (clientSize.Width <= 0 || base.ClientSize.Height <= 0)
			{
				if (this.backBuffer == null)
				{
					this.backBuffer = new Bitmap(1, 1);
				}
			}
			else
			{
				this.backBuffer = new Bitmap(this.GetCanvasBounds().Width, this.GetCanvasBounds().Height);
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}
	/// <summary>
	/// Each maximum is the canvas overflow beyond the client area but never less than the current
	/// offset, so a scrolled view stays reachable. Example: canvas 900 wide, client 600 and scrollX
	/// 0 give 300 and show the bar; a canvas equal to the client gives 0 and hides it, which also
	/// resets the offset.
	/// </summary>
	private void UpdateScrollBars()
	{
		try
		{
			int num = Math.Max(this.GetCanvasBounds().Width - base.ClientSize.Width, this.scrollX);
			if (num > 0)
			{
				this.SetHorizontalScrollVisible(true);
				this.horizontalScroll.SetMaximum(num);
			}
			else
			{
				this.SetHorizontalScrollVisible(false);
			}
			int num2 = Math.Max(this.GetCanvasBounds().Height - base.ClientSize.Height, this.scrollY);
			if (num2 > 0)
			{
				this.SetVerticalScrollVisible(true);
				this.verticalScroll.SetMaximum(num2);
			}
			else
			{
				this.SetVerticalScrollVisible(false);
			}
		}
		catch (NullReferenceException ex)
		{
			AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580126259));
		}
	}
	/// <summary>
	/// Repaints the whole buffer: background, then every fixture of the current page in drawing
	/// order so later ones cover earlier ones. It does not invalidate; callers follow with Refresh
	/// or Invalidate.
	/// </summary>
	private void RedrawAll()
	{
		if (this.backBuffer == null)
		{
			this.RebuildBackBuffer();
		}
		object obj;
		Monitor.Enter(obj = this.bufferLock);
		try
		{
			using (Graphics graphics = Graphics.FromImage(this.backBuffer))
			{
				this.DrawBackground(graphics);
				this.DrawOverlay(graphics);
				if (this.GetPages()[this.currentPage + 1] != null)
				{
					foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
					{
						if (fixture != null && fixture.disp != null)
						{
							fixture.disp.DrawToGraphics(graphics, fixture.disp.Location);
						}
					}
				}
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}
	/// <summary>
	/// Redraws b and the fixtures above it that overlap it, in order, invalidating each one's
	/// bounds grown by a pixel.
	/// </summary>
	private void RedrawFixture(fixtureDisplay b)
	{
		if (b.Represents.Page == this.currentPage)
		{
			List<Fixture> list = this.GetOverlappingFixtures(b.Represents, true);
			object obj;
			Monitor.Enter(obj = this.bufferLock);
			try
			{
				using (Graphics graphics = Graphics.FromImage(this.backBuffer))
				{
					foreach (Fixture fixture in list)
					{
						fixture.disp.DrawToGraphics(graphics, fixture.disp.Location);
						this.Invalidate(this.GetControlBounds(fixture.disp));
					}
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}
	}
	/// <summary>
	/// Uses Invoke, so an off-thread caller waits until the redraw has been done on the UI thread.
	/// </summary>
	public void RedrawFixturesThreadSafe(ArrayList a)
	{
		if (base.InvokeRequired)
		{
			base.Invoke(new FixtureDisplayState.RedrawHandler(this.RedrawFixtures), new object[]
			{
				a
			});
			return;
		}
		this.RedrawFixtures(a);
	}
	/// <summary>
	/// First extends the list with every later fixture on the page overlapping a listed one;
	/// additions land before the outer loop reaches them, so the extension chains through the
	/// drawing order. Example: A, B, C where B overlaps A and C only B; passing [A] adds B at A,
	/// then C at B. Listed fixtures are then drawn in page order and their view-shifted areas
	/// invalidated. The list is locked while in use and cleared at the end.
	/// </summary>
	private void RedrawFixtures(ArrayList a)
	{
		if (this.backBuffer == null)
		{
			this.RebuildBackBuffer();
		}
		object obj;
		Monitor.Enter(obj = a);
		try
		{
			DisplayGroup displayGroup = this.GetPages()[this.currentPage + 1];
			for (int i = 0; i < displayGroup.GetFixtureCount(); i++)
			{
				if (displayGroup.GetFixture(i) != null && a.Contains(displayGroup.GetFixture(i).disp))
				{
					for (int j = i + 1; j < displayGroup.GetFixtureCount(); j++)
					{
						if (displayGroup.GetFixture(j) != null)
						{
							Rectangle area = displayGroup.GetFixture(j).disp.Area;
							if (area.IntersectsWith(displayGroup.GetFixture(i).disp.Area))
							{
								a.Add(displayGroup.GetFixture(j).disp);
							}
						}
					}
				}
			}
			object obj2;
			Monitor.Enter(obj2 = this.bufferLock);
			try
			{
				using (Graphics graphics = Graphics.FromImage(this.backBuffer))
				{
					foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
					{
						if (fixture != null && fixture.disp != null && a.Contains(fixture.disp))
						{
							fixture.disp.DrawToGraphics(graphics, fixture.disp.Location);
							Rectangle rectangle = fixture.disp.Area;
							rectangle.Offset(-this.scrollX, -this.scrollY);
							this.Invalidate(rectangle);
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(obj2);
			}
			a.Clear();
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}
	/// <summary>
	/// Repaints only the pending dirty rectangle: clip to it, redraw the background there, then
	/// each fixture on the page intersecting it in drawing order. With b true the same rectangle,
	/// shifted into view coordinates, is invalidated. The area is then reset to Empty; nothing
	/// happens when it already is.
	/// </summary>
	private void FlushDirtyArea(bool b)
	{
		object obj;
		Monitor.Enter(obj = this.dirtyLock);
		try
		{
			if (!(this.dirtyArea == Rectangle.Empty))
			{
				if (this.backBuffer == null)
				{
					this.RebuildBackBuffer();
				}
				object obj2;
				Monitor.Enter(obj2 = this.bufferLock);
				try
				{
					using (Graphics graphics = Graphics.FromImage(this.backBuffer))
					{
						graphics.Clip = new Region(this.dirtyArea);
						this.DrawBackground(graphics, this.dirtyArea);
						this.DrawOverlay(graphics);
						foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
						{
							if (fixture.disp != null)
							{
								if (fixture.disp.Area.IntersectsWith(this.dirtyArea))
								{
									fixture.disp.DrawToGraphics(graphics, fixture.disp.Location);
								}
							}
						}
					}
				}
				finally
				{
					Monitor.Exit(obj2);
				}
				if (b)
				{
					Rectangle rectangle = this.dirtyArea;
					rectangle.Offset(-this.scrollX, -this.scrollY);
					this.Invalidate(rectangle);
				}
				this.dirtyArea = Rectangle.Empty;
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}
	/// <summary>
	/// Grows dirtyArea to the bounding box of itself and b. Example: (10, 10, 20, 20) plus (5, 30,
	/// 10, 10) moves X to 5 and widens to 25, then stretches Height to 40 - 10 = 30, giving (5, 10,
	/// 25, 30).
	/// </summary>
	private void AddDirtyArea(Rectangle b)
	{
		object obj;
		Monitor.Enter(obj = this.dirtyLock);
		try
		{
			if (this.dirtyArea == Rectangle.Empty)
			{
				this.dirtyArea = b;
			}
			else
			{
				int num = this.dirtyArea.X - b.X;
				if (num > 0)
				{
					this.dirtyArea.X -= num;
					this.dirtyArea.Width += num;
				}
				int num2 = this.dirtyArea.Y - b.Y;
				if (num2 > 0)
				{
					this.dirtyArea.Y -= num2;
					this.dirtyArea.Height += num2;
				}
				if (b.Right > this.dirtyArea.Right)
				{
					this.dirtyArea.Width = b.Right - this.dirtyArea.Left;
				}
				if (b.Bottom > this.dirtyArea.Bottom)
				{
					this.dirtyArea.Height = b.Bottom - this.dirtyArea.Top;
				}
			}
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}
	/// <summary>
	/// Must run on the UI thread, otherwise throws LightingException. Invalidates both the previous
	/// and the current band so the old outline is erased and the new one painted, then remembers
	/// the current band.
	/// </summary>
	private void InvalidateSelectionRect()
	{
		if (base.InvokeRequired)
		{
			throw new LightingException(StringDecoder.DecryptString(-580126319));
		}
		if (this.lastSelectionRect != Rectangle.Empty)
		{
			base.Invalidate(this.Grow(this.lastSelectionRect));
		}
		if (this.selectionRect != Rectangle.Empty)
		{
			base.Invalidate(this.Grow(this.selectionRect));
		}
		this.lastSelectionRect = this.selectionRect;
	}
	/// <summary>
	/// Builds one GridSize square cell with gray lines along its top and left edges and a black
	/// corner pixel, so tiling it draws the full grid. A hidden grid or a GridSize of 0 leaves no
	/// tile and a plain background. The buffer is redrawn and repainted at once so the change
	/// shows.
	/// </summary>
	private void CreateGridTile()
	{
		int gridSize = fixtureDisplay.GridSize;
		if (!this.IsShowGrid() || gridSize == 0)
		{
			this.gridTile = null;
		}
		else
		{
			this.gridTile = new Bitmap(fixtureDisplay.GridSize, fixtureDisplay.GridSize);
			int num = fixtureDisplay.GridSize - 1;
			using (Graphics graphics = Graphics.FromImage(this.gridTile))
			{
				graphics.Clear(this.BackColor);
				graphics.DrawLine(Pens.Gray, 0, 1, 0, num);
				graphics.DrawLine(Pens.Gray, 1, 0, num, 0);
			}
			this.gridTile.SetPixel(0, 0, Color.Black);
		}
		this.RedrawAll();
		this.Refresh();
	}
	/// <summary>
	/// Only in the Big layout, copies each fixture's status image into its status area in the
	/// buffer when its new-data flag is set; TestAndClear consumes the flag so each update is
	/// copied once. The whole control is invalidated in every case, and when anything was copied it
	/// is also refreshed, through Invoke when called off the UI thread.
	/// </summary>
	public void UpdateStatusDisplays()
	{
		DisplayGroup displayGroup = this.GetPages()[this.currentPage + 1];
		bool flag = false;
		if (displayGroup.Layout == fixtureDisplay.__FixtDispLayout.Big)
		{
			object obj;
			Monitor.Enter(obj = this.bufferLock);
			try
			{
				using (Graphics graphics = Graphics.FromImage(this.backBuffer))
				{
					foreach (Fixture fixture in displayGroup)
					{
						if (fixture != null && fixture.disp != null)
						{
							if (fixture.disp.NewStatusData.TestAndClear())
							{
								graphics.Clip = new Region(fixture.disp.StatusDisplayArea);
								Point location = fixture.disp.StatusDisplayArea.Location;
								object obj2;
								Monitor.Enter(obj2 = this.bufferLock);
								try
								{
									graphics.DrawImageUnscaled(fixture.disp.FSDImage, location);
								}
								finally
								{
									Monitor.Exit(obj2);
								}
								base.Invalidate(fixture.disp.StatusDisplayArea);
								flag = true;
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}
		base.Invalidate();
		if (flag)
		{
			if (base.InvokeRequired)
			{
				object obj3;
				Monitor.Enter(obj3 = this.bufferLock);
				try
				{
				}
				finally
				{
					Monitor.Exit(obj3);
				}
				base.Invoke(this.refreshHandler);
			}
			else
			{
				base.Refresh();
			}
		}
	}
	/// <summary>
	/// Redraws the buffer on the calling thread under bufferLock, then repaints on the UI thread.
	/// </summary>
	public void RefreshView()
	{
		this.RedrawAll();
		if (base.InvokeRequired)
		{
			base.Invoke(this.refreshHandler);
			return;
		}
		base.Refresh();
	}
	/// <summary>
	/// Shows the menu at a view point without setting contextMenuPoint, so bring to front and send
	/// to back then act only on RootGroup fixtures.
	/// </summary>
	public void ShowContextMenu(Point a)
	{
		this.contextMenu.Show(this, a);
	}
	public void UpdateScrollRange()
	{
		this.UpdateScrollBars();
	}
	/// <summary>
	/// Captures the most selected fixture when the prompt opens; OnRenameResult renames that
	/// captured fixture even if the selection changes meanwhile.
	/// </summary>
	private void OnRenameClick(object b, EventArgs c)
	{
		this.renameTarget = AppController.ActiveProject().RootGroup.mostSelFixture;
		TextInputDialog textInputDialog = new TextInputDialog(StringDecoder.DecryptString(-580126275), StringDecoder.DecryptString(-580126392), string.Empty, StringDecoder.DecryptString(-580183620), StringDecoder.DecryptString(-580170837), TextInputDialog.UnsetText);
		textInputDialog.ShowWithCallback(new TextInputDialog.ResultCallback(this.OnRenameResult), AppController.ActiveProject().RootGroup.mostSelFixture.DisplayName);
	}
	/// <summary>
	/// Toggles the check, passes it to the project's SetShowAddresses and redraws every fixture.
	/// </summary>
	private void OnOptionClick(object b, EventArgs c)
	{
		this.optionMenuItem.Checked = !this.optionMenuItem.Checked;
		AppController.ActiveProject().SetShowAddresses(this.optionMenuItem.Checked);
		this.RedrawAll();
		this.Refresh();
	}
	/// <summary>
	/// Asks for a 1-based page number, defaulting to the current page; only whole numbers 1 to 20
	/// move the fixtures, any other input shows a warning.
	/// </summary>
	private void OnMoveToPageClick(object b, EventArgs c)
	{
		TextInputDialog textInputDialog = new TextInputDialog(StringDecoder.DecryptString(-580187006), StringDecoder.DecryptString(-580126375), (this.currentPage + 1).ToString(), StringDecoder.DecryptString(-580161441), StringDecoder.DecryptString(-580161352), StringDecoder.DecryptString(-580126440));
		string strTextResults = string.Empty;
		ActionArgs actionArgs = textInputDialog.ShowInputDialog(out strTextResults);
		if (actionArgs == ActionArgs.OK)
		{
			int num;
			if (int.TryParse(strTextResults, out num))
			{
				if (num > 0 && num <= 20)
				{
					this.MoveSelectionToPage(num);
				}
				else
				{
					MessageBox.Show(StringDecoder.DecryptString(-580126418), StringDecoder.DecryptString(-580164248), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			else
			{
				MessageBox.Show(StringDecoder.DecryptString(-580126418), StringDecoder.DecryptString(-580164248), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
	/// <summary>
	/// Flips grid alignment for the current page and saves the project if auto-save applies.
	/// </summary>
	private void OnAlignToGridClick(object b, EventArgs c)
	{
		this.SetAlignToGrid(!this.alignToGridMenuItem.Checked);
		AppController.AutoSaveIfNeeded();
	}
	/// <summary>
	/// Flips the current page's lock; a locked page ignores right-button drags and auto-scroll
	/// moves.
	/// </summary>
	private void OnLockClick(object b, EventArgs c)
	{
		this.SetLocked(!this.lockMenuItem.Checked);
		AppController.AutoSaveIfNeeded();
	}
	/// <summary>
	/// Stores the layout on the page group before applying it, so later rebuilds reapply it.
	/// </summary>
	private void OnSmallLayoutClick(object b, EventArgs c)
	{
		this.GetPages()[this.currentPage + 1].Layout = fixtureDisplay.__FixtDispLayout.Small;
		this.SetLayout(fixtureDisplay.__FixtDispLayout.Small);
		AppController.AutoSaveIfNeeded();
	}
	/// <summary>
	/// Sends every RootGroup fixture on this page, plus the one under contextMenuPoint, to the
	/// back, then recomputes status regions and redraws those fixtures and anything overlapping
	/// them.
	/// </summary>
	private void OnSendToBackClick(object b, EventArgs c)
	{
		ArrayList arrayList = new ArrayList();
		foreach (FixtureItem fixtureItem in AppController.ActiveProject().RootGroup)
		{
			if (fixtureItem.Fixture.Page == this.currentPage)
			{
				fixtureItem.Fixture.SendToBack();
				arrayList.Add(fixtureItem.Fixture.disp);
			}
		}
		if (this.contextMenuPoint.X >= 0)
		{
			Fixture fixture = this.GetFixtureAt(this.contextMenuPoint);
			if (fixture != null)
			{
				fixture.SendToBack();
				arrayList.Add(fixture.disp);
			}
		}
		this.UpdateAllStatusRegions();
		this.RedrawFixtures(arrayList);
		this.Refresh();
	}
	/// <summary>
	/// Applies the name only on OK and when a target was captured, then refreshes the display's
	/// text, saves if needed and rebuilds the displays.
	/// </summary>
	public void OnRenameResult(ActionArgs inpRsl, string strValue)
	{
		if (inpRsl == ActionArgs.OK && this.renameTarget != null)
		{
			this.renameTarget.DisplayName = strValue;
			this.renameTarget.disp.UpdateDisplayableTxt();
			AppController.AutoSaveIfNeeded();
			this.RefreshFixtures();
		}
	}
	/// <summary>
	/// Takes a 1-based page: each RootGroup fixture leaves its old page group and joins slot
	/// newPage, which is page newPage - 1. The view then switches to that page, and PlaceFixture
	/// gives a free cell to any moved fixture still unplaced.
	/// </summary>
	public void MoveSelectionToPage(int newPage)
	{
		foreach (FixtureItem fixtureItem in AppController.ActiveProject().RootGroup)
		{
			this.GetPages()[fixtureItem.Fixture.Page + 1].RemoveFixture(fixtureItem.Fixture);
			fixtureItem.Fixture.Page = newPage - 1;
			this.GetPages()[fixtureItem.Fixture.Page + 1].AddFixture(fixtureItem.Fixture);
		}
		this.SetCurrentPage(newPage - 1);
		foreach (FixtureItem fixtureItem2 in AppController.ActiveProject().RootGroup)
		{
			this.PlaceFixture(fixtureItem2.Fixture.disp);
		}
		this.RedrawAll();
		this.Refresh();
	}
	/// <summary>
	/// Takes a slot index. Lays the sorted fixtures out in rows: start one scaled grid step from
	/// the corner, advance one scaled cell per fixture, and wrap when the unscaled x plus one cell
	/// exceeds the client width. Example: GridSize 10, SizeSmall.Width 40, zoom 0.5, width 400 give
	/// cells 45 apart from 5; a row holds 5, 50, 95 and 140, then 370 + 90 &gt; 400 starts row two
	/// at (5, 50).
	/// </summary>
	public void ArrangePage(int a)
	{
		int num = 0;
		try
		{
			int num2 = (int)((float)fixtureDisplay.SizeSmall.Width / this.GetZoom());
			int num3 = (num2 / fixtureDisplay.GridSize + 1) * fixtureDisplay.GridSize;
			int width = this.ClientSize.Width;
			int num4 = (int)((float)fixtureDisplay.GridSize * this.GetZoom());
			int num5 = (int)((float)fixtureDisplay.GridSize * this.GetZoom());
			int num6 = (int)((float)num3 * this.GetZoom());
			ArrayList arrayList = this.GetPages()[a].GetSortedFixtures();
			foreach (Fixture fixture in arrayList)
			{
				fixture.X = num4;
				fixture.Y = num5;
				num4 += num6;
				if ((float)num4 / this.GetZoom() + (float)num3 > (float)width)
				{
					num4 = (int)((float)fixtureDisplay.GridSize * this.GetZoom());
					num5 += num6;
				}
				if (fixture.disp != null)
				{
					fixture.disp.UpdatePositionFromFixture(this.GetZoom());
				}
			}
			if (a == this.currentPage)
			{
				this.UpdateAllStatusRegions();
			}
		}
		catch (Exception ex)
		{
			AppController.LogNormal(this, ex.Message);
			if (num++ < 4)
			{
				this.RefreshFixtures();
				MessageBox.Show(StringDecoder.DecryptString(-580126534));
			}
			if (num > 4)
			{
				AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580126628));
				throw ex;
			}
		}
	}
	/// <summary>
	/// Asks the refresh worker for a refresh without redrawing here.
	/// </summary>
	public void RefreshFromController()
	{
		this.refreshWorker.NotifyRefresh();
	}
	/// <summary>
	/// Full redraw and repaint, then marks fixtures dirty for the refresh worker and runs its
	/// change check.
	/// </summary>
	public void OnGuiUpdateRequired()
	{
		this.RedrawAll();
		base.Refresh();
		FixtureRefreshWorker.MarkFixturesDirty();
		FixtureRefreshWorker.CheckFixtureChange();
	}
	public int GetCurrentPage()
	{
		return this.currentPage;
	}
	/// <summary>
	/// Takes a 0-based page, rebuilds the displays for it, adopts the display mode of the first
	/// fixture in sorted order when the page has any, and finally notifies page-changed listeners.
	/// </summary>
	public void SetCurrentPage(int a)
	{
		this.currentPage = a;
		this.RefreshFixtures();
		if (this.GetPages()[this.currentPage + 1].GetFixtureCount() > 0)
		{
			Fixture fixture = (Fixture)this.GetPages()[this.currentPage + 1].GetSortedFixtures()[0];
			if (fixture != null)
			{
				this.displayMode = fixture.disp.DspMode;
			}
		}
		if (this.pageChanged != null)
		{
			this.pageChanged(this, new EventArgs());
		}
	}
	public DisplayGroup GetCurrentPageList()
	{
		return this.GetPages()[this.currentPage + 1];
	}
	public fixtureDisplay.__FixtDispLayout GetLayout()
	{
		return this.GetPages()[this.currentPage + 1].Layout;
	}
	/// <summary>
	/// Grid alignment is stored in the page group's Enabled flag; the menu check is kept in step.
	/// </summary>
	public void SetAlignToGrid(bool b)
	{
		this.GetPages()[this.currentPage + 1].Enabled = b;
		this.alignToGridMenuItem.Checked = b;
	}
	public bool IsAlignToGrid()
	{
		return this.GetPages()[this.currentPage + 1].Enabled;
	}
	/// <summary>
	/// The lock is stored in the page group's ShowNames flag.
	/// </summary>
	public void SetLocked(bool b)
	{
		this.GetPages()[this.currentPage + 1].ShowNames = b;
		this.lockMenuItem.Checked = b;
	}
	public bool IsLocked()
	{
		return this.GetPages()[this.currentPage + 1].ShowNames;
	}
	/// <summary>
	/// Grid visibility is stored in the page group's ShowValues flag; rebuilding the tile also
	/// redraws and repaints the canvas.
	/// </summary>
	public void SetShowGrid(bool b)
	{
		this.GetPages()[this.currentPage + 1].ShowValues = b;
		this.showGridMenuItem.Checked = b;
		this.CreateGridTile();
	}
	public bool IsShowGrid()
	{
		return this.GetPages()[this.currentPage + 1].ShowValues;
	}
	/// <summary>
	/// Reads the menu checks rather than the page group; Big is returned when neither small nor
	/// medium is checked.
	/// </summary>
	public fixtureDisplay.__FixtDispLayout GetSelectedLayout()
	{
		if (this.smallLayoutMenuItem.Checked)
		{
			return fixtureDisplay.__FixtDispLayout.Small;
		}
		if (this.mediumLayoutMenuItem.Checked)
		{
			return fixtureDisplay.__FixtDispLayout.Medium;
		}
		return fixtureDisplay.__FixtDispLayout.Big;
	}
	public void SetSuspended(bool b)
	{
		this.suspended = b;
	}
	public bool IsSuspended()
	{
		return this.suspended;
	}
	public __GenDispMode GetDisplayMode()
	{
		return this.displayMode;
	}
	/// <summary>
	/// Stores the mode on the page group and on every display of the current page, then rebuilds
	/// the displays.
	/// </summary>
	public void SetDisplayMode(__GenDispMode b)
	{
		this.displayMode = b;
		this.GetPages()[this.currentPage + 1].DisplayMode = this.displayMode;
		foreach (Fixture fixture in this.GetPages()[this.currentPage + 1])
		{
			fixture.disp.DspMode = this.displayMode;
		}
		this.RefreshFixtures();
	}
}

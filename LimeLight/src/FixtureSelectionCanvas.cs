/*
 * Plots the live positions of a selected group's fixtures on a small, borderless overlay of fixed
 * size. Every 200 ms a timer takes each fixture in the selected group and finds its controller in
 * the plan. It samples that effect engine's X and Y channels and hands the point to the canvas.
 * SelectionCanvas, the view-only curve editor inside, keeps four linked Bezier curves in the
 * plan's ShapeLinks while multi-select is on. The timer draws nothing until both SetPlan and
 * SetSelectedGroup have supplied non-null values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

using LimeLight;
using LimeLight.LLDataStructure;

#region Detachable Canvas
public sealed class FixtureOverlayForm : Form
{
    #region Variables
    /// <summary>
    /// Drives the position polling; at a 200 ms interval it ticks about five times a second.
    /// </summary>
    private Timer refreshTimer = new Timer();

    /// <summary>
    /// Plan that fixture controllers are looked up in; it is also handed to the canvas by SetPlan.
    /// </summary>
    private FixtureGroup2 plan;
    /// <summary>
    /// Group whose fixtures are plotted; it is only stored here and read on each tick.
    /// </summary>
    private LimeLight.LLDataStructure.fixtureGroup selectedGroup;
    #endregion
    #region Constructor
    /// <summary>
    /// Fixes the form at 222 by 240 and centres the canvas crosshair at (0.5, 0.5) before polling
    /// begins.
    /// </summary>
    public FixtureOverlayForm()
    {
        InitializeComponent();

        Size = new Size(222, 240);
        canvas.SetX(0.5f);
        canvas.SetY(0.5f);

        //Timer stuff.
        refreshTimer.Interval = 200;
        refreshTimer.Start();
        // The handler is attached after Start, but ticks arrive through the message loop, so none
        // can be missed before the constructor returns.
        refreshTimer.Tick += new EventHandler(this.OnRefreshTimerTick);
    }
    #endregion
    #region Overrides
    /// <summary>
    /// Pins the form to 222 by 240 whatever size is requested and stretches the help button to end
    /// at the canvas's right edge.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {

        // The check stops the reassignment when the form is already at the fixed size, so the
        // nested resize that setting Size raises ends here.
        if (this.Width != 222 || this.Height != 240) {
            Size = new Size(222, 240);
        }

        //Sizings
        helpButton.Width = canvas.Right - helpButton.Left;


        base.OnResize(e);
    }
    #endregion
    #region General Functions
    public void SetPlan(FixtureGroup2 newValue) {
        plan = newValue;
        canvas.SetPlan(plan);
    }
    public FixtureGroup2 GetPlan() {
        return plan;
    }

    public void SetSelectedGroup(LimeLight.LLDataStructure.fixtureGroup newValue) {
        selectedGroup = newValue;
    }
    public LimeLight.LLDataStructure.fixtureGroup GetSelectedGroup()
    {
        return selectedGroup;
    }

    /// <summary>
    /// Rebuilds the canvas contents between BeginUpdate and EndUpdate, so the canvas gets one batch
    /// per tick rather than one change per fixture.
    /// </summary>
    private void OnRefreshTimerTick(object sender, EventArgs e)
    {
        if (plan != null && selectedGroup != null) {
            canvas.BeginUpdate();
            try {
                Fixture mostSelFixture = selectedGroup.mostSelFixture;

                // Fixtures with no controller in the plan, or with a controller that has no
                // effect, are skipped and add no point.
                foreach (FixtureItem f in selectedGroup) {
                    FixtureEffectController fixPack = plan.FindShape(f.Fixture);

                    if (fixPack != null)
                    {
                        SlotInfo coordPack = fixPack.GetRenderState();

                        if (fixPack.effect != null) {
                            // Each sample is shifted by 0.5 to match the centre set in the
                            // constructor; for example, samples of 0.2 and -0.25 give the point
                            // (0.7, 0.25).
                            PointF p = new PointF(fixPack.effect.Engine.GetXChannel().GetSample(coordPack.Index) + 0.5f, fixPack.effect.Engine.GetYChannel().GetSample(coordPack.Level) + 0.5f);

                            // Reference equality picks out the single most-selected fixture, which
                            // moves the crosshair; every other fixture is added to the canvas's
                            // point list.
                            if (ReferenceEquals(f.Fixture, mostSelFixture))
                            {
                                canvas.SetPosition(p);
                            }
                            else
                            {
                                canvas.GetPoints().Add(p);
                            }
                        }
                    }
                }
            } catch (InvalidOperationException) {
                AppController.LogMessage(LimeLight.LogDetail.Important, this, "Canvas handling of fixtureGroup's enum abort.");
            }
            canvas.EndUpdate();
        }
    }
    #endregion
    #region Event Driven Functions
    /// <summary>
    /// Draws bevel lines one pixel inside the form's width and height before the base paint.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
        ButtonPainter.DrawBevelLines(e.Graphics, Width - 1, Height - 1);
        base.OnPaint(e);
    }

    /// <summary>
    /// Prompts with the canvas's current trail length as the default text. A non-integer entry
    /// shows a warning and changes nothing. An integer is passed to SetTrailLength, and a cancelled
    /// dialog also changes nothing.
    /// </summary>
    private void AskForFps()
    {
        //Get and validate input.
        TextInputDialog inputDialog = new TextInputDialog("LimeLight", "Please enter FPS to cap.", canvas.GetTrailLength().ToString());
        string result = string.Empty;
        ActionArgs action = inputDialog.ShowInputDialog(out result);
        int fps;

        if (action == ActionArgs.OK)
        {
            if (!int.TryParse(result, out fps))
            {
                MessageBox.Show("You need to enter an integer value for the FPS.", "LimeLight", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            canvas.SetTrailLength(fps);
        }
    }

    /// <summary>
    /// Redraws the canvas each time the form is shown or hidden.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        canvas.Redraw();
        base.OnVisibleChanged(e);
    }

    public void SetMultiSelect(bool value) {
        canvas.SetMultiSelect(value);
    }
    public bool IsMultiSelect() {
        return canvas.IsMultiSelect();
    }

    private void OnFullRefreshClicked(object sender, EventArgs e)
    {
        canvas.Redraw();
    }

    /// <summary>
    /// Hides the form rather than closing it, so the same instance and its plan and group remain
    /// available to be shown again.
    /// </summary>
    private void OnHelpClicked(object sender, EventArgs e)
    {
        this.Hide();
    }
    #endregion
    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureOverlayForm));
        this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.setFpsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.hideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.fullRefreshButton = new ImageToggleButton();
        this.canvas = new SelectionCanvas();
        this.helpButton = new ImageToggleButton();
        this.centerButton = new ImageToggleButton();
        this.contextMenu.SuspendLayout();
        this.SuspendLayout();
        // contextMenu
        this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.setFpsMenuItem,
        this.refreshMenuItem,
        this.menuSeparator,
        this.hideMenuItem});
        this.contextMenu.Name = "jfContextMenu";
        this.contextMenu.Size = new System.Drawing.Size(199, 76);
        // setFpsMenuItem
        this.setFpsMenuItem.Name = "jfRefreshToolStripMenuItem";
        this.setFpsMenuItem.Size = new System.Drawing.Size(198, 22);
        this.setFpsMenuItem.Text = "Set FPS of canvas";
        this.setFpsMenuItem.Click += new System.EventHandler((object sender, EventArgs me) => {
            AskForFps();
        });
        // refreshMenuItem
        this.refreshMenuItem.Name = "jfForceRefreshToolStripMenuItem";
        this.refreshMenuItem.Size = new System.Drawing.Size(198, 22);
        this.refreshMenuItem.Text = "Refresh";
        this.refreshMenuItem.Click += new System.EventHandler((object sender, EventArgs me) => {
            canvas.Redraw();
        });
        // menuSeparator
        this.menuSeparator.Name = "jfToolStripSeparator1";
        this.menuSeparator.Size = new System.Drawing.Size(195, 6);
        // hideMenuItem
        this.hideMenuItem.Name = "jfCloseToolStripMenuItem";
        this.hideMenuItem.Size = new System.Drawing.Size(198, 22);
        this.hideMenuItem.Text = "Hide Canvas";
        this.hideMenuItem.Click += new System.EventHandler((object sender, EventArgs me) => {
            this.Hide();
        });
        // fullRefreshButton
        this.fullRefreshButton.AccessibleDescription = "Full";
        this.fullRefreshButton.BackColor = System.Drawing.Color.Transparent;
        this.fullRefreshButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 41, 19));
        this.fullRefreshButton.SetFocusOnClick(true);
        this.fullRefreshButton.ForeColor = System.Drawing.Color.Transparent;
        this.fullRefreshButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.fullRefreshButton.SetSourceName(string.Empty);
        this.fullRefreshButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.fullRefreshButton.Location = new System.Drawing.Point(103, 198);
        this.fullRefreshButton.Name = "jfFullRefreshButton";
        this.fullRefreshButton.SetExternalToolTip(null);
        this.fullRefreshButton.Size = new System.Drawing.Size(47, 23);
        this.fullRefreshButton.TabIndex = 4;
        this.fullRefreshButton.Text = "Full";
        this.fullRefreshButton.AddClickHandler(new System.EventHandler(this.OnFullRefreshClicked));
        // canvas
        this.canvas.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
        this.canvas.ContextMenuStrip = this.contextMenu;
        this.canvas.SetViewOnly(true);
        this.canvas.Dock = System.Windows.Forms.DockStyle.Top;
        this.canvas.SetMultiSelect(false);
        this.canvas.Location = new System.Drawing.Point(2, 2);
        this.canvas.SetLockMode(CurveEditor.LockMode.Cross);
        this.canvas.SetLockX(false);
        this.canvas.SetLockY(false);
        this.canvas.SetPlan(null);
        this.canvas.Name = "jfDisplayCanvas";
        this.canvas.SetPosition((System.Drawing.PointF)resources.GetObject("jfDisplayCanvas.CrosshairMapCenter"));
        this.canvas.SetTrailLength(100);
        this.canvas.SetScaleFactor(1F);
        this.canvas.Size = new System.Drawing.Size(195, 196);
        this.canvas.TabIndex = 1;
        this.canvas.SetX(0.5f);
        this.canvas.SetY(0.5f);
        // helpButton
        this.helpButton.BackColor = System.Drawing.Color.Transparent;
        this.helpButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 41, 19));
        this.helpButton.SetFocusOnClick(true);
        this.helpButton.ForeColor = System.Drawing.Color.Transparent;
        this.helpButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.helpButton.SetSourceName(string.Empty);
        this.helpButton.SetImage((System.Drawing.Image)resources.GetObject("jfHelpButton.NormalImage"));
        this.helpButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.helpButton.Location = new System.Drawing.Point(150, 198);
        this.helpButton.Name = "jfHelpButton";
        this.helpButton.SetExternalToolTip(null);
        this.helpButton.Size = new System.Drawing.Size(47, 23);
        this.helpButton.TabIndex = 2;
        this.helpButton.Text = "Help";
        this.helpButton.SetImageLayout(ImageLabel.ImageLayout2.None);
        this.helpButton.AddClickHandler(new System.EventHandler(this.OnHelpClicked));
        // centerButton
        this.centerButton.AccessibleDescription = "Center the canvas on the fixtures selected.";
        this.centerButton.BackColor = System.Drawing.Color.Transparent;
        this.centerButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 96, 19));
        this.centerButton.SetFocusOnClick(true);
        this.centerButton.ForeColor = System.Drawing.Color.Transparent;
        this.centerButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.centerButton.SetSourceName(string.Empty);
        this.centerButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.centerButton.Location = new System.Drawing.Point(1, 198);
        this.centerButton.Name = "jfCenterCanvasButton";
        this.centerButton.SetExternalToolTip(null);
        this.centerButton.Size = new System.Drawing.Size(102, 23);
        this.centerButton.TabIndex = 3;
        this.centerButton.Text = "Center";
        this.centerButton.AddClickHandler(new System.EventHandler((object sender, EventArgs me) => {
            AskForFps();
        }));
        // FixtureOverlayForm
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(199, 222);
        this.Controls.Add(this.fullRefreshButton);
        this.Controls.Add(this.canvas);
        this.Controls.Add(this.helpButton);
        this.Controls.Add(this.centerButton);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "jfFixtureSelectionCanvas";
        this.Padding = new System.Windows.Forms.Padding(2);
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "fx1";
        this.contextMenu.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ContextMenuStrip contextMenu;
    private System.Windows.Forms.ToolStripMenuItem setFpsMenuItem;
    private System.Windows.Forms.ToolStripMenuItem refreshMenuItem;
    private System.Windows.Forms.ToolStripSeparator menuSeparator;
    private System.Windows.Forms.ToolStripMenuItem hideMenuItem;
    /// <summary>
    /// View-only selection canvas filling the top of the form; it is the target of every timer
    /// update.
    /// </summary>
    private SelectionCanvas canvas;
    private ImageToggleButton helpButton;
    private ImageToggleButton centerButton;
    private ImageToggleButton fullRefreshButton;
}
#endregion

/// <summary>
/// Curve editor used for display only. In multi-select mode it draws, drags and hit-tests the four
/// Bezier curves stored in the plan's ShapeLinks and rescales them when it is resized.
/// </summary>
public sealed class SelectionCanvas
    : CurveEditor
{
    public SelectionCanvas()
    {
        InitializeComponent();

        SetViewOnly(true);
        AllowMouseDrag = false;
    }

    #region Events
    /// <summary>
    /// The add and remove methods are marked Synchronized, so changes to this delegate lock on the
    /// canvas instance.
    /// </summary>
    private EventHandler selectionChanged;
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSelectionChanged(EventHandler handler)
    {
        selectionChanged += handler;
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSelectionChanged(EventHandler handler)
    {
        selectionChanged -= handler;
    }
    #endregion

    private bool multiSelect = false;
    private FixtureGroup2 plan = null;

    /// <summary>
    /// Changing the mode creates or re-attaches the plan's shape links, then repaints.
    /// </summary>
    public void SetMultiSelect(bool value)
    {
        multiSelect = value;

        CreateShapeLinks();

        Refresh();
    }
    public bool IsMultiSelect()
    {
        return multiSelect;
    }

    #region Canvas Item Creation
    /// <summary>
    /// With no links yet, builds a closed loop of four curves through grid points [2,2], [2,6],
    /// [6,6] and [6,2]; curve i runs from corner i to corner (i+1) mod 4, so curve 3 ends at corner
    /// 0. With links present, re-attaches this canvas's listeners to them.
    /// </summary>
    private void CreateShapeLinks()
    {
        if (plan == null)
        {
            return;
        }
        if (plan.ShapeLinks == null || plan.ShapeLinks.Count < 1)
        {
            BezierCurve[] curves = new BezierCurve[4];
            Point[] corners = new Point[4];

            corners[0] = GridPoints[2, 2];
            corners[1] = GridPoints[2, 6];
            corners[2] = GridPoints[6, 6];
            corners[3] = GridPoints[6, 2];

            for (int i = 0; i < 4; i++)
            {
                int t = i + 1;
                if (t >= 4)
                {
                    t = 0;
                }
                curves[i] = new BezierCurve(corners[i], corners[t]);
                curves[i].AddSelectedListener(new EventHandler(this.OnShapeSelected));
                curves[i].SetDepth(i);
                // Scale comes from the grid point at both upper bounds, the bottom-right of the
                // grid.
                curves[i].SetScale(GridPoints[GridPoints.GetUpperBound(0), GridPoints.GetUpperBound(1)]);
            }

            int previous = 3;
            int next = 0;
            // Links neighbours with wraparound: curve 0 gets previous 3 and next 1, and curve 3
            // gets previous 2 and next 0.
            for (int i = 0; i < 4; i++)
            {
                previous = i - 1;
                next = i + 1;
                if (previous < 0)
                {
                    previous = 3;
                }
                if (next >= 4)
                {
                    next = 0;
                }
                curves[i].SetNextCurve(curves[next]);
                curves[i].SetPreviousCurve(curves[previous]);
            }
            // Only the first curve reports changes, and each report forces a redraw.
            curves[0].AddChangedListener(new EventHandler(this.OnFirstShapeChanged));
            plan.SetShapeLinks(curves);
        }
        else
        {
            //Item already with event-driven items applied.
            ((BezierCurve)plan.ShapeLinks[0]).AddChangedListener(new EventHandler(this.OnFirstShapeChanged));
            foreach (BezierCurve newValue in plan.ShapeLinks)
            {
                newValue.AddSelectedListener(new EventHandler(this.OnShapeSelected));
            }
        }
    }
    #endregion

    /// <summary>
    /// In multi-select mode this assumes the plan and its ShapeLinks are set. Only the first curve
    /// is hit-tested, then the canvas is redrawn.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (multiSelect)
        {
            ((BezierCurve)plan.ShapeLinks[0]).HitTestPoint(e.Location);
            ForceRedraw();
        }
    }
    protected override void OnResize(EventArgs e)
    {
        UpdateShapeScale();
        base.OnResize(e);
    }
    /// <summary>
    /// Rescales every existing link to the current grid and recomputes its absolute points, with
    /// the first curve frozen for the duration; it does nothing without links.
    /// </summary>
    private void UpdateShapeScale()
    {
        if (plan != null && plan.ShapeLinks != null && plan.ShapeLinks.Count > 0)
        {
            ((BezierCurve)plan.ShapeLinks[0]).SetFrozen(true);
            foreach (BezierCurve q in plan.ShapeLinks)
            {
                q.SetScale(GridPoints[GridPoints.GetUpperBound(0), GridPoints.GetUpperBound(1)]);
                q.UpdateAbsolutePoints();
            }
            ((BezierCurve)plan.ShapeLinks[0]).SetFrozen(false);
        }
    }
    /// <summary>
    /// A left-button drag in multi-select mode is passed to every curve, bracketed by the same
    /// freeze of the first curve as in UpdateShapeScale.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        if (multiSelect && e.Button == MouseButtons.Left)
        {
            ((BezierCurve)plan.ShapeLinks[0]).SetFrozen(true);
            foreach (BezierCurve q in plan.ShapeLinks)
            {
                q.DragTo(e.Location, this, 2);
            }
            ((BezierCurve)plan.ShapeLinks[0]).SetFrozen(false);
        }
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (multiSelect)
        {
            foreach (BezierCurve q in plan.ShapeLinks)
            {
                q.EndDrag();
            }
        }
    }
    private void OnFirstShapeChanged(object sender, EventArgs e)
    {
        ForceRedraw();
    }
    /// <summary>
    /// Deactivates every curve except the sender, so the selected curve is the only active one.
    /// </summary>
    private void OnShapeSelected(object sender, EventArgs e)
    {
        foreach (BezierCurve q in plan.ShapeLinks)
        {
            if (sender != q)
            {
                //End all their movements.
                q.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Draws all curves before any handles, so every handle sits on top of every curve.
    /// </summary>
    protected override void OnDrawOverlay(Graphics pomGraphics)
    {
        if (multiSelect && plan != null && plan.ShapeLinks != null)
        {
            foreach (BezierCurve q in plan.ShapeLinks)
            {
                q.DrawCurve(pomGraphics, ButtonPainter.GetGreenColor(), ButtonPainter.GetLimeColor());
            }
            foreach (BezierCurve q in plan.ShapeLinks)
            {
                q.DrawHandles(pomGraphics);
            }
        }
    }

    public FixtureGroup2 GetPlan()
    {
        return plan;
    }
    /// <summary>
    /// Rescales any links the new plan already has to this canvas. In multi-select mode it then
    /// creates or re-attaches links and forces a redraw.
    /// </summary>
    public void SetPlan(FixtureGroup2 value)
    {
        plan = value;
        UpdateShapeScale();

        if (multiSelect)
        {
            //We are in selection mode, refresh our values.
            CreateShapeLinks();
            ForceRedraw(); //Trigger a redraw of the canvas.
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
    #endregion
    #region Data
    private System.ComponentModel.IContainer components;
    #endregion
}

#region Event Wrappers
/// <summary>
/// Event data carrying a single ChannelNumberBase item in the public Item field.
/// </summary>
public sealed class SelectionEventArgs3 : EventArgs
{
    public ChannelNumberBase Item;

    public SelectionEventArgs3(ChannelNumberBase newValue)
    {
        Item = newValue;
    }
}
#endregion

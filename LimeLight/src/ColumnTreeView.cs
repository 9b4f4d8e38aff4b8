/*
 * Shows rows in a tree under resizable column headers, with its own scroll bars, keyboard and
 * mouse selection, header-edge column resizing, and drag-and-drop for reordering, nesting and
 * taking in outside data. The Columns and Items lists call back into the control when they change:
 * adding a column rebuilds the header labels, and adding, inserting or removing a top-level row
 * runs RefreshItems, which lays rows out from verticalOffset, resizes the vertical scroll bar and
 * repaints. OnPaint draws the header labels and then the rows into an off-screen bitmap shifted
 * left by the horizontal scroll value. OnDragOver works out dropTarget, dropIndex and dropMarker
 * on each move, and OnDragDrop inserts into that target. A left-button move after a selecting
 * click starts a drag from the rows captured in dragItems.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class ColumnTreeView : FocusablePanel
{
    /// <summary>
    /// Listeners combined by AddDragHandler and RemoveDragHandler. OnDragDrop raises them after
    /// every drop, including drops that inserted nothing, and passes the computed drop index.
    /// </summary>
    private DragEventHandler dragDropHandler;
    private EventHandler selectionHandler;
    /// <summary>
    /// Raised from OnDroppingItem once for each row built from dropped data, before that row is
    /// inserted.
    /// </summary>
    private ItemChangedEventHandler2 itemInsertedHandler;
    /// <summary>
    /// Raised once for each row moved by an in-control reorder, with the row's old index and its
    /// new index.
    /// </summary>
    private LevelChangedEventHandler2 itemDroppedHandler;
    private ZjEventHandler dropCompletedHandler;
    public ColumnList Columns;
    public ItemCollection Items;
    /// <summary>
    /// When true, digits typed before Return select the top-level row whose one-based position
    /// equals the typed number (see ProcessCmdKey).
    /// </summary>
    public bool NumericSearch;
    /// <summary>
    /// Pixel y at which the first top-level row is laid out. It is zero or negative: scrolling 3
    /// rows with rowHeight 18 gives -54.
    /// </summary>
    private int verticalOffset;
    /// <summary>
    /// Added to the content's left edge to give the x at which top-level rows are laid out.
    /// </summary>
    private int rowIndent;
    /// <summary>
    /// Blank header label covering the strip between the right edge of the last column and the
    /// content's right edge. It is null when the columns reach that edge.
    /// </summary>
    private ConfigurableItem fillerHeader;
    /// <summary>
    /// Both flags mirror whether the matching scroll bar is currently in Controls. OnResize and
    /// PositionScrollBars read them to take scrollBarSize off the item area and off the other bar's
    /// length.
    /// </summary>
    private bool horizontalScrollVisible;
    private bool verticalScrollVisible;
    private ThumbScrollBar horizontalScrollBar;
    private ThumbScrollBar verticalScrollBar;
    private bool allowReorder;
    private bool allowDragOut;
    private bool allowDragIn;
    /// <summary>
    /// Snapshot of the selected rows, taken on a selecting click while reordering is allowed. A
    /// left-button mouse move then turns it into a drag. OnMouseDown resets it to null.
    /// </summary>
    private ArrayList dragItems;
    /// <summary>
    /// Sum of the widths (Order) of the shown columns. It sets the width of the item bitmap, and a
    /// value of zero makes DrawItems draw nothing.
    /// </summary>
    private double totalColumnWidth;
    private RedrawCallback redrawCallback;
    /// <summary>
    /// Column whose right edge lies under the cursor in the header strip, found by OnMouseMove.
    /// OnMouseDown copies it into resizingColumn.
    /// </summary>
    private LabelItem hoverColumn;
    private LabelItem resizingColumn;
    /// <summary>
    /// Width and content-space x recorded when a resize starts. The new width is resizeStartWidth
    /// plus how far the cursor has moved since resizeStartX.
    /// </summary>
    private int resizeStartWidth;
    private int resizeStartX;
    private int lastDragIndex;
    /// <summary>
    /// Where the next drop inserts: an index into the list dropTarget, which is either Items or a
    /// row's children. OnDragOver recomputes both on every move.
    /// </summary>
    private int dropIndex;
    private ArrayList dropTarget;
    /// <summary>
    /// Row drawn as hovered while a drop would nest inside it. OnDragDrop clears it.
    /// </summary>
    private TreeGridRow dropHoverRow;
    /// <summary>
    /// Two-pixel bar, in control coordinates, marking the insertion line. Rectangle.Empty means no
    /// bar is drawn.
    /// </summary>
    private Rectangle dropMarker;
    private bool allowNesting;
    private TreeGridRow selectedItem;
    /// <summary>
    /// Digits typed since the last Return. It is built up by ProcessCmdKey and cleared when Return
    /// is pressed.
    /// </summary>
    private string numericInput;
    public bool CloseOnEscape;
    public bool CloseOnBackspace;
    /// <summary>
    /// This initial value is replaced in the constructor by the font-based height from
    /// UpdateMetrics.
    /// </summary>
    public int headerHeight = DefaultHeaderHeight;
    public int rowHeight = 18;
    public int MinColumnWidth = 18;
    /// <summary>
    /// Region of the rows: the content below the header strip, made smaller by each visible scroll
    /// bar. OnResize sets it. It is the clip for row drawing and the frame passed to row hit tests.
    /// </summary>
    private Rectangle itemArea = default(Rectangle);
    private int scrollBarSize = 16;
    private string placeholder = string.Empty;
    public DragBehavior DragMode = DragBehavior.Extended;

    public ColumnTreeView()
    {
        // The collections are created before UpdateMetrics and CreateScrollBars, and both keep
        // this control as owner so that their changes can call back into it.
        ButtonPainter.EnsureInitialized(true);
        this.AllowDrop = true;
        this.Columns = new ColumnList(this);
        this.Items = new ItemCollection(this);
        this.redrawCallback = RedrawNow;
        Skin.SkipFill = true;
        this.UpdateMetrics();
        // The scroll bars are created here but are only added to Controls when the columns or rows
        // overflow.
        this.CreateScrollBars();
        this.TabStop = true;
    }

    /// <summary>
    /// headerHeight starts from this value, but the constructor's UpdateMetrics call replaces it
    /// with a height based on the font.
    /// </summary>
    public static int DefaultHeaderHeight = 20;

    /// <summary>
    /// Each Add/Remove pair combines a delegate into, or removes it from, a private field. The
    /// control raises a field only when it is non-null.
    /// </summary>
    public void AddDragHandler(DragEventHandler b)
    {
        this.dragDropHandler += b;
    }

    public void RemoveDragHandler(DragEventHandler b)
    {
        this.dragDropHandler -= b;
    }

    public void AddSelectionHandler(EventHandler b)
    {
        this.selectionHandler += b;
    }

    public void RemoveSelectionHandler(EventHandler b)
    {
        this.selectionHandler -= b;
    }

    public void AddItemInsertedHandler(ItemChangedEventHandler2 b)
    {
        this.itemInsertedHandler += b;
    }

    public void RemoveItemInsertedHandler(ItemChangedEventHandler2 b)
    {
        this.itemInsertedHandler -= b;
    }

    public void AddItemDroppedHandler(LevelChangedEventHandler2 b)
    {
        this.itemDroppedHandler += b;
    }

    public void RemoveItemDroppedHandler(LevelChangedEventHandler2 b)
    {
        this.itemDroppedHandler -= b;
    }

    public void AddDropCompletedHandler(ZjEventHandler b)
    {
        this.dropCompletedHandler += b;
    }

    public void RemoveDropCompletedHandler(ZjEventHandler b)
    {
        this.dropCompletedHandler -= b;
    }

    /// <summary>
    /// Makes the protected ProcessDialogKey callable from outside, so that another control can pass
    /// navigation keys on to this one.
    /// </summary>
    public bool TryProcessDialogKey(Keys b)
    {
        return this.ProcessDialogKey(b);
    }

    protected override bool ProcessDialogKey(Keys b)
    {
        // Return raises Click only when there are rows. With no rows, Return, Up and Down all go
        // to the base handler.
        if (b == Keys.Return && this.Items.Count > 0)
        {
            this.OnClick(new EventArgs());
            return true;
        }
        else if (b == Keys.Down || b == Keys.Up)
        {
            if (this.Items.Count > 0)
            {
                // The selected row's siblings, or the top-level rows while nothing is selected.
                ArrayList rows = (this.GetSelectedItem() == null) ? this.Items : this.GetSelectedItem().GetSiblings();
                if (b == Keys.Down)
                {
                    // Down wraps from the last row to the first, and Up wraps from the
                    // first to the last. Only the selected row's siblings are walked.
                    if ((this.GetSelectedItem() == null) || (this.GetSelectedItem().IndexInSiblings() == (rows.Count - 1)))
                    {
                        // When Down wraps from the last sibling, that sibling is deselected before
                        // the first one is selected. With nothing selected, only the first row is
                        // selected. With 3 siblings and index 1 selected, Down deselects rows[1]
                        // and selects rows[2].
                        if (this.GetSelectedItem() != null)
                        {
                            ((TreeGridRow)rows[rows.Count - 1]).SetSelected(false, this, new Point());
                        }
                        ((TreeGridRow)rows[0]).SetSelected(true, this, new Point());
                    }
                    else
                    {
                        ((TreeGridRow)rows[((int)(this.GetSelectedItem().IndexInSiblings()))]).SetSelected(false, this, new Point());
                        ((TreeGridRow)rows[((int)((this.GetSelectedItem().IndexInSiblings() + 1)))]).SetSelected(true, this, new Point());
                    }

                    // Repaints and takes focus so that the moved selection is shown at once.
                    this.Refresh();
                    this.Focus();
                    return true;
                }
                else if (b == Keys.Up)
                {
                    if ((this.GetSelectedItem() == null) || (this.GetSelectedItem().IndexInSiblings() == 0))
                    {
                        if (this.GetSelectedItem() != null)
                        {
                            ((TreeGridRow)rows[0]).SetSelected(false, this, new Point());
                        }
                        ((TreeGridRow)rows[rows.Count - 1]).SetSelected(true, this, new Point());
                    }
                    else
                    {
                        ((TreeGridRow)rows[((int)(this.GetSelectedItem().IndexInSiblings()))]).SetSelected(false, this, new Point());
                        ((TreeGridRow)rows[((int)((this.GetSelectedItem().IndexInSiblings() - 1)))]).SetSelected(true, this, new Point());
                    }

                    this.Refresh();
                    this.Focus();
                    return true;
                }
            }
        }
        return base.ProcessDialogKey(b);
    }

    /// <summary>
    /// Reordering lets rows dragged from this control move within it, and also makes OnDragEnter
    /// accept the drag.
    /// </summary>
    public void SetAllowReorder(bool b)
    {
        this.allowReorder = b;
    }

    public bool GetAllowReorder()
    {
        return this.allowReorder;
    }

    public void SetAllowDragOut(bool b)
    {
        this.allowDragOut = b;
    }

    public bool GetAllowDragOut()
    {
        return this.allowDragOut;
    }

    /// <summary>
    /// Allows drops whose DragObject comes from another sender, and also makes OnDragEnter accept
    /// the drag.
    /// </summary>
    public void SetAllowDragIn(bool b)
    {
        this.allowDragIn = b;
    }

    public bool GetAllowDragIn()
    {
        return this.allowDragIn;
    }

    /// <summary>
    /// Both bars start with range 0..1 and report changes to OnHorizontalScroll and
    /// OnVerticalScroll. The column layout code and UpdateVerticalScroll set their real maximums
    /// later.
    /// </summary>
    private void CreateScrollBars()
    {
        this.horizontalScrollBar = new ThumbScrollBar();
        this.horizontalScrollBar.SetOrientation(Orientation.Horizontal);
        this.horizontalScrollBar.SetMinimum(0);
        this.horizontalScrollBar.SetMaximum(1);
        this.horizontalScrollBar.AddScrollListener(new ScrollEventHandler(this.OnHorizontalScroll));


        this.verticalScrollBar = new ThumbScrollBar();
        this.verticalScrollBar.SetOrientation(Orientation.Vertical);
        this.verticalScrollBar.SetMinimum(0);
        this.verticalScrollBar.SetMaximum(1);
        this.verticalScrollBar.AddScrollListener(new ScrollEventHandler(this.OnVerticalScroll));
    }

    /// <summary>
    /// Calls SetExpanded(true) on each row in the top-level list only, then repaints. UncheckAll
    /// below does the same with false.
    /// </summary>
    public void CheckAll()
    {
        foreach (TreeGridRow row in this.Items)
        {
            row.SetExpanded(true);
        }
        this.Refresh();
    }

    public void UncheckAll()
    {
        foreach (TreeGridRow row in this.Items)
        {
            row.SetExpanded(false);
        }
        this.Refresh();
    }

    /// <summary>
    /// Only repaints. DrawHeaders and DrawItems read the horizontal scroll value at paint time and
    /// shift their output by it.
    /// </summary>
    private void OnHorizontalScroll(object b, ScrollEventArgs c)
    {
        if (c.OldValue == c.NewValue)
        {
            return;
        }

        this.Refresh();
    }

    private void OnVerticalScroll(object b, ScrollEventArgs c)
    {
        if (c.OldValue == c.NewValue)
        {
            return;
        }

        // The scroll value counts rows, so it is turned into a negative pixel offset before the
        // rows are laid out again.
        this.verticalOffset = -(c.NewValue * this.rowHeight);
        this.RefreshItems();
        this.Refresh();
    }

    /// <summary>
    /// Acts only when the state changes, so a call with the current state does nothing. The bar's
    /// position is set again each time because its length depends on the other bar.
    /// </summary>
    private void SetHorizontalScrollVisible(bool b)
    {
        if (!this.horizontalScrollVisible && b)
        {
            this.horizontalScrollVisible = true;
            this.Controls.Add(this.horizontalScrollBar);
            this.PositionScrollBars();
            this.ResumeLayout();
        }
        else if (this.horizontalScrollVisible && !b)
        {
            this.horizontalScrollVisible = false;
            this.Controls.Remove(this.horizontalScrollBar);
            this.PositionScrollBars();
        }
    }

    private bool IsHorizontalScrollVisible()
    {
        return this.horizontalScrollVisible;
    }

    /// <summary>
    /// Layout is suspended while the bar is added or removed. Both bars are then refreshed, because
    /// the horizontal bar's length and the area corner depend on whether this bar is shown.
    /// </summary>
    private void SetVerticalScrollVisible(bool b)
    {
        if (!this.verticalScrollVisible && b)
        {
            this.verticalScrollVisible = true;
            this.SuspendLayout();
            this.Controls.Add(this.verticalScrollBar);
            this.PositionScrollBars();
            this.horizontalScrollBar.Refresh();
            this.verticalScrollBar.Refresh();
            this.ResumeLayout();
        }
        else if (this.verticalScrollVisible && !b)
        {
            this.verticalScrollVisible = false;
            this.SuspendLayout();
            this.Controls.Remove(this.verticalScrollBar);
            this.PositionScrollBars();
            this.horizontalScrollBar.Refresh();
            this.verticalScrollBar.Refresh();
            this.ResumeLayout();
        }
    }

    private bool IsVerticalScrollVisible()
    {
        return this.verticalScrollVisible;
    }

    /// <summary>
    /// Setting the font updates headerHeight and rowHeight. Header labels already built keep their
    /// heights until RebuildColumns runs again.
    /// </summary>
    public override Font Font
    {
        get
        {
            return base.Font;
        }
        set
        {
            base.Font = value;
            this.UpdateMetrics();
        }
    }

    /// <summary>
    /// Header and row heights follow the font: a font height of 13 gives a header of 20 and rows of
    /// 18.
    /// </summary>
    private void UpdateMetrics()
    {
        this.headerHeight = base.Font.Height + 7;
        this.rowHeight = base.Font.Height + 5;
    }

    /// <summary>
    /// Clears child controls and rebuilds one header label per shown column in two passes. The
    /// first pass sums the shown widths, and the second places labels left to right from one pixel
    /// left of the content, each as wide as the column's Order. Hidden columns get a null Display,
    /// which the drawing, resizing and layout code all skip. The labels are not added to Controls;
    /// DrawHeaders paints them. With a content Left of 2 and widths 100 and 60, the labels start at
    /// 1 and 101, and left ends at 161.
    /// </summary>
    public void RebuildColumns()
    {
        this.Controls.Clear();
        int left;
        ConfigurableItem headerLabel;
        Rectangle area = this.GetContentPadding();
        left = area.Left - 1;
        this.totalColumnWidth = 0;

        foreach (LabelItem column in this.Columns)
        {
            if (!column.IsHidden)
            {
                this.totalColumnWidth += column.Order;
            }
        }

        foreach (LabelItem column in this.Columns)
        {
            if (column.IsHidden)
            {
                column.Display = null;
                continue;
            }

            headerLabel = new ConfigurableItem();
            headerLabel.config = column;
            headerLabel.Text = column.Caption;
            headerLabel.Height = this.headerHeight;
            headerLabel.Width = column.Order;
            headerLabel.Top = this.GetContentPadding().Top;
            headerLabel.Left = left;
            headerLabel.Font = this.Font;

            left = left + column.Order;
            column.Display = headerLabel;
        }

        if (left < this.GetContentPadding().Right + 2)
        {
            this.CreateFillerHeader(left);
        }

        // The scroll range is the overflow in pixels: 500 pixels of columns in 400 of content
        // gives a maximum of 100.
        if (this.totalColumnWidth > (this.GetContentPadding().Width + 2))
        {
            this.horizontalScrollBar.SetMaximum(((int)(this.totalColumnWidth)) - this.ContentPadding.Width);
        }
    }

    /// <summary>
    /// The filler runs from x = b to the content's right edge inclusive: a Right of 400 and b of
    /// 161 give a width of 240. It has no caption and no column config.
    /// </summary>
    private void CreateFillerHeader(int b)
    {
        ConfigurableItem headerLabel = new ConfigurableItem();
        headerLabel.Height = this.headerHeight;
        headerLabel.Width = (this.GetContentPadding().Right - b + 1);
        headerLabel.Top = this.GetContentPadding().Top;
        headerLabel.Left = b;
        headerLabel.Font = this.Font;
        this.fillerHeader = headerLabel;
    }

    /// <summary>
    /// Repositions the existing header labels after a width change, without rebuilding them. It
    /// clamps each width to MinColumnWidth (writing the value back into the column's Order),
    /// recomputes totalColumnWidth, adjusts or creates the filler, and shows or hides the
    /// horizontal bar. Columns whose Display is null are skipped and add nothing to the total.
    /// </summary>
    private void UpdateColumnLayout()
    {
        bool needsFiller = true;
        bool hasFiller = false;
        bool needsHorizontalScroll = false;
        int left;
        ImageLabel headerLabel;
        int fillerWidth;

        Rectangle area = this.GetContentPadding();
        left = area.Left - 1;
        this.totalColumnWidth = 0;

        foreach (LabelItem column in this.Columns)
        {
            headerLabel = column.Display;

            if (headerLabel != null)
            {
                headerLabel.Left = left;
                // Dragging a column down to 5 pixels with MinColumnWidth 18 stores 18, so the
                // resize code can never shrink a column below the minimum.
                if (column.Order < this.MinColumnWidth)
                {
                    column.Order = this.MinColumnWidth;
                }
                headerLabel.Width = column.Order;
                left += column.Order;

                this.totalColumnWidth += column.Order;
                if (this.totalColumnWidth > (this.ContentPadding.Width + 2))
                {
                    needsHorizontalScroll = true;
                }

                if (left >= (this.GetContentPadding().Width + 2))
                {
                    needsFiller = false;
                }
            }
        }

        if (this.fillerHeader != null)
        {
            hasFiller = true;
            this.fillerHeader.Left = left;
            fillerWidth = (this.GetContentPadding().Right - left + 1);
            // When the columns already cover the filler's space, the filler is dropped instead of
            // being given a zero or negative width.
            if (fillerWidth <= 0)
            {
                this.fillerHeader = null;
            }
            else
            {
                this.fillerHeader.Width = fillerWidth;
            }
        }

        if (needsFiller && !hasFiller)
        {
            this.CreateFillerHeader(left);
        }

        if (needsHorizontalScroll)
        {
            this.horizontalScrollBar.SetMaximum(((int)(this.totalColumnWidth)) - this.ContentPadding.Width);
        }

        // OnResize is called after the bar is toggled so that itemArea gains or loses the bar's
        // height.
        if (needsHorizontalScroll != this.IsHorizontalScrollVisible())
        {
            this.SetHorizontalScrollVisible(needsHorizontalScroll);
            this.OnResize(new EventArgs());
        }
    }

    /// <summary>
    /// The placeholder becomes the control's Text while there are no rows. RefreshItems switches
    /// between it and an empty string as rows come and go.
    /// </summary>
    public void SetPlaceholder(string b)
    {
        this.placeholder = b;
        if (this.Items.Count == 0)
        {
            base.Text = this.placeholder;
        }
    }

    public string GetPlaceholder()
    {
        return this.placeholder;
    }

    /// <summary>
    /// Only a getter is exposed, and the property is hidden from the designer. The control itself
    /// writes base.Text for the placeholder.
    /// </summary>
    [Browsable(false)]
    public override string Text
    {
        get
        {
            return base.Text;
        }
    }

    /// <summary>
    /// With rows, it clears the placeholder text, lays out every top-level row from verticalOffset
    /// downward, updates the vertical bar and repaints. With no rows it only sets the placeholder,
    /// so the scroll bar and the drawing keep their previous state.
    /// </summary>
    public void RefreshItems()
    {
        if (this.Items.Count > 0)
        {
            base.Text = string.Empty;
            int yPos = this.verticalOffset;
            this.LayoutRows(this.Items, ref yPos);
            this.UpdateVerticalScroll();
            this.Refresh();
        }
        else
        {
            base.Text = placeholder;
        }
    }

    /// <summary>
    /// c carries the running y. Each row is laid out at it and then moves it down by the row's
    /// total height. Starting at -36 with rows of total height 18 and 54, the rows sit at -36 and
    /// -18, and c ends at 36.
    /// </summary>
    private void LayoutRows(ArrayList b, ref int c)
    {
        if (b.Count > 0)
        {
            int xpos;
            Rectangle area = this.GetContentPadding();
            xpos = area.Left + this.rowIndent;

            foreach (TreeGridRow child in b)
            {
                child.Layout(xpos, c, this.GetContentPadding().Width);
                c = c + child.GetTotalHeight();
            }
        }
    }

    /// <summary>
    /// Works in rows rather than pixels. visibleRows is itemArea.Height divided by rowHeight, and
    /// the maximum is the total visible row count minus that. With a height of 100, rows of 18 and
    /// 12 rows, 5 fit, so the maximum is 7 and the large change is 5. A maximum of zero or less
    /// hides the bar. Each show or hide calls OnResize so that itemArea matches.
    /// </summary>
    private void UpdateVerticalScroll()
    {
        int visibleRows;
        int maxScroll;

        if (this.Items.Count > 0)
        {
            visibleRows = this.itemArea.Height / this.rowHeight;
            maxScroll = GetTotalItemHeight() - visibleRows;
            if (maxScroll > 0)
            {
                this.verticalScrollBar.SetLargeChange(Math.Min(maxScroll, visibleRows));
                this.verticalScrollBar.SetMaximum(maxScroll);
                if (!(this.IsVerticalScrollVisible()))
                {
                    this.SetVerticalScrollVisible(true);
                    this.OnResize(new EventArgs());
                }
                return;
            }
        }

        if (this.IsVerticalScrollVisible())
        {
            this.SetVerticalScrollVisible(false);
            this.OnResize(new EventArgs());
        }
    }

    /// <summary>
    /// Draws the header labels, then the rows, then the corner square where both bars meet, and the
    /// drop marker last so that it lies on top of the rows.
    /// </summary>
    protected override void OnPaint(PaintEventArgs b)
    {
        Graphics graphics2 = b.Graphics;
        base.OnPaint(b);
        this.DrawHeaders(graphics2);
        this.DrawItems(graphics2);
        if (this.horizontalScrollVisible && this.verticalScrollVisible)
        {
            graphics2.FillRectangle(ButtonPainter.GetForeBrush(), new Rectangle(this.GetContentPadding().Right - this.scrollBarSize, this.GetContentPadding().Bottom - this.scrollBarSize, this.scrollBarSize, this.scrollBarSize));
        }

        if (this.dropMarker != Rectangle.Empty)
        {
            graphics2.FillRectangle(Brushes.Black, this.dropMarker);
        }
    }

    /// <summary>
    /// itemArea is the content below the header, less each visible bar: 300 by 200 of content with
    /// a 20-pixel header and both bars of 16 gives 284 by 164.
    /// </summary>
    protected override void OnResize(EventArgs b)
    {
        base.OnResize(b);
        Rectangle bounds = this.GetContentPadding();
        Rectangle area = new Rectangle(bounds.Left, this.GetContentPadding().Top + this.headerHeight, this.GetContentPadding().Width, this.GetContentPadding().Height - this.headerHeight);
        if (this.IsHorizontalScrollVisible())
        {
            area.Height -= this.scrollBarSize;
        }
        if (this.IsVerticalScrollVisible())
        {
            area.Width -= this.scrollBarSize;
        }
        this.itemArea = area;
        this.PositionScrollBars();
    }

    /// <summary>
    /// Places the horizontal bar along the content's bottom and the vertical bar along its right
    /// edge, below the header. Each is shortened by scrollBarSize when the other bar is visible.
    /// The positions are set even while a bar is not in Controls.
    /// </summary>
    private void PositionScrollBars()
    {
        this.horizontalScrollBar.Left = this.GetContentPadding().Left;
        this.horizontalScrollBar.Top = this.GetContentPadding().Bottom - this.scrollBarSize;
        this.horizontalScrollBar.SetThickness(this.verticalScrollVisible ? (this.GetContentPadding().Width - this.scrollBarSize) : this.GetContentPadding().Width);
        this.horizontalScrollBar.Refresh();

        this.verticalScrollBar.Left = this.GetContentPadding().Right - this.scrollBarSize;
        this.verticalScrollBar.Top = this.GetContentPadding().Top + this.headerHeight;
        this.verticalScrollBar.SetThickness(this.horizontalScrollVisible ? (this.GetContentPadding().Height - this.headerHeight - this.scrollBarSize) : (this.GetContentPadding().Height - this.headerHeight));
        this.verticalScrollBar.Refresh();
    }

    /// <summary>
    /// Clips to the header strip, one pixel wider on each side. Each shown label is rendered to a
    /// bitmap and drawn shifted left by the horizontal scroll value. The filler is then drawn after
    /// the columns.
    /// </summary>
    private void DrawHeaders(Graphics b)
    {
        Region region1 = b.Clip;
        b.SetClip(new Rectangle(this.GetContentPadding().Left - 1, this.GetContentPadding().Top, this.GetContentPadding().Width + 2, this.headerHeight));

        int rightmost = 0;
        int scrollX = this.horizontalScrollBar.GetValue();

        foreach (LabelItem column in this.Columns)
        {
            if (!(this.IsColumnVisible(column)) || (column.Display == null))
            {
                continue;
            }

            column.Display.Font = this.Font;
            column.Display.RaiseResize();

            Point point1 = column.Display.Location;
            point1.X -= scrollX;

            // A label running past the content width has its Width cut down on the label itself.
            // UpdateColumnLayout later sets the width back from the column's Order.
            if ((point1.X + column.Display.Width) > this.ContentPadding.Width)
            {
                column.Display.Width = this.ContentPadding.Width - point1.X;
            }


            // Labels cut to zero or negative width are not drawn, since a Bitmap cannot be created
            // with that width.
            if (column.Display.Width > 0)
            {
                Bitmap bitmap1 = new Bitmap(column.Display.Width, column.Display.Height);
                column.Display.DrawToBitmap(bitmap1, column.Display.ClientRectangle);
                b.DrawImage(bitmap1, point1);
            }

            if (column.Display.Right > rightmost)
            {
                rightmost = column.Display.Right;
            }
        }

        // rightmost is taken from the labels' unscrolled right edges, and a new filler is made on
        // each paint while the columns end short of the content width.
        if (rightmost < this.ContentPadding.Width)
        {
            this.CreateFillerHeader(rightmost);
        }

        if (this.fillerHeader != null)
        {
            this.fillerHeader.Font = this.Font;
            this.fillerHeader.RaiseResize();
            this.fillerHeader.DrawToGraphics(b, this.fillerHeader.Location);
        }

        b.Clip = region1;
    }

    /// <summary>
    /// Draws only the rows, on a fresh Graphics from this control. HandleItemMouseDown queues it
    /// with BeginInvoke so that a click's selection change is shown without a full paint.
    /// </summary>
    private void RedrawNow()
    {
        using (Graphics graphics1 = this.CreateGraphics())
        {
            this.DrawItems(graphics1);
        }
    }

    /// <summary>
    /// Draws every top-level row whose bounds fall in view into a bitmap as wide as all columns and
    /// as tall as itemArea. The bitmap is then drawn into the clipped item area, shifted left by
    /// the horizontal scroll value. Space to the right of the columns is filled with the fore
    /// brush.
    /// </summary>
    public virtual void DrawItems(Graphics b)
    {
        // With no shown column width there is nothing to draw, and a bitmap of width zero could
        // not be created.
        if (this.totalColumnWidth == 0)
        {
            return;
        }

        Region region1 = b.Clip;
        b.SetClip(this.itemArea);

        Bitmap bitmap1 = new Bitmap((int)this.totalColumnWidth, this.itemArea.Height);
        try
        {
            Graphics graphics1 = Graphics.FromImage(bitmap1);
            graphics1.Clear(ButtonPainter.GetForeColor());

            foreach (TreeGridRow row in this.Items)
            {
                if (this.IsRowVisible(row))
                {
                    row.Draw(graphics1, this.Columns, ButtonPainter.GetRegularFont(), this.rowHeight, 0, 3, bitmap1.Width);
                }
            }

            b.DrawImage(bitmap1, new Point(this.ContentPadding.Left - this.horizontalScrollBar.GetValue(), this.itemArea.Top));
        }
        finally
        {
            bitmap1.Dispose();
        }

        if (this.totalColumnWidth < this.itemArea.Width)
        {
            b.FillRectangle(ButtonPainter.GetForeBrush(), new Rectangle(this.ContentPadding.Left - this.horizontalScrollBar.GetValue() + ((int)this.totalColumnWidth), this.itemArea.Top, this.itemArea.Width - ((int)this.totalColumnWidth), this.itemArea.Height));
        }

        b.Clip = region1;
    }

    /// <summary>
    /// Row bounds are in item-area coordinates (OnDragOver adds itemArea.Top to them). A row is in
    /// view when its bottom is below 0 and its top is above the content height. A row at -18 that
    /// is 18 high ends at 0, so it is skipped.
    /// </summary>
    private bool IsRowVisible(TreeGridRow b)
    {
        Rectangle bounds = b.GetBounds();
        if (bounds.Bottom <= 0)
        {
            return false;
        }
        Rectangle rowBounds = b.GetBounds();
        return (rowBounds.Top < this.GetContentPadding().Height);
    }

    /// <summary>
    /// Uses the label's unscrolled edges. A label counts as visible when it reaches past one pixel
    /// left of the content and starts before one pixel past its right edge.
    /// </summary>
    private bool IsColumnVisible(LabelItem b)
    {
        if (b.Display == null)
        {
            return false;
        }
        if (b.Display.Right < (this.GetContentPadding().Left - 1))
        {
            return false;
        }
        return (b.Display.Left < (this.GetContentPadding().Right + 1));
    }

    /// <summary>
    /// Offers Move when either drag-in or reordering is allowed. Otherwise the effect passed in is
    /// left unchanged.
    /// </summary>
    protected override void OnDragEnter(DragEventArgs b)
    {
        if (this.allowDragIn || this.allowReorder)
        {
            b.Effect = DragDropEffects.Move;
        }

        base.OnDragEnter(b);
    }

    /// <summary>
    /// Removes the drop marker when the drag leaves, so that no stale bar stays drawn.
    /// </summary>
    protected override void OnDragLeave(EventArgs b)
    {
        this.dropMarker = Rectangle.Empty;
        this.Refresh();
        base.OnDragLeave(b);
    }

    /// <summary>
    /// Uses dropTarget and dropIndex as left by the last OnDragOver. Any hover shown for a
    /// nest-inside drop is cleared before the data is inserted.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs b)
    {
        this.dropMarker = Rectangle.Empty;
        if (this.dropHoverRow != null)
        {
            this.dropHoverRow.SetHovered(false);
            this.dropHoverRow = null;
        }

        // GetData by type gives null for data that did not come from a DragObject, which sends the
        // drop to the format loop further down.
        LimeLight.GUIComponents.DragObject dragObject = (LimeLight.GUIComponents.DragObject)(b.Data.GetData(typeof(LimeLight.GUIComponents.DragObject)));
        if (dragObject != null)
        {
            if (this.allowReorder && (dragObject.Sender == this))
            {
                int insertIndex = this.dropIndex;
                if (insertIndex >= 0)
                {
                    foreach (TreeGridRow row in dragObject.ListItems)
                    {
                        int oldIndex = row.IndexInSiblings();
                        if (oldIndex >= 0)
                        {
                            ArrayList sourceList = row.GetSiblings();
                            // Trace for [A,B,C,D] with D dropped at index 1: oldIndex 3 is at or
                            // past 1, so it becomes 4. Inserting gives [A,D,B,C,D], and removing
                            // index 4 gives [A,D,B,C], with a reported new index of 1. Moving A to
                            // index 3 instead gives [A,B,C,A,D], then [B,C,A,D] after removing
                            // index 0, and insertIndex falls back to 3, so the reported index is
                            // 2.
                            if ((sourceList == this.dropTarget) && (oldIndex >= insertIndex))
                            {
                                oldIndex++;
                            }

                            if (this.dropTarget is ItemCollection)
                            {
                                ((ItemCollection)this.dropTarget).InsertItem(insertIndex++, row);
                            }
                            else if (this.dropTarget is TreeGridRow.ChildRowCollection)
                            {
                                ((TreeGridRow.ChildRowCollection)this.dropTarget).InsertRow(insertIndex++, row);
                            }
                            sourceList.RemoveAt(oldIndex);
                            // A row taken from before the insert point moves the later slots,
                            // the insert point among them, one place left.
                            if ((sourceList == this.dropTarget) && (oldIndex < insertIndex))
                            {
                                insertIndex--;
                            }
                        }
                        if (this.itemDroppedHandler != null)
                        {
                            // The reported new index is insertIndex - 1 because insertIndex was
                            // post-incremented by the insert above (and moved back with a removal
                            // before it). If the row had no valid old index, nothing was inserted
                            // and that value is off by one.
                            this.itemDroppedHandler(this, new LevelChangedEventArgs2(row, oldIndex, (insertIndex - 1)));
                        }
                    }
                }
            }
            else if (this.allowDragIn && (dragObject.Sender != this))
            {
                // Bulk mode stops each top-level insert from refreshing. EndBulkUpdate then
                // refreshes once.
                this.Items.BeginBulkUpdate();
                int insertIndex = this.dropIndex;
                foreach (object tag in dragObject.Tags)
                {
                    TreeGridRow newRow = new TreeGridRow(tag);
                    // Each tag becomes a row. OnDroppingItem may replace that row before it is
                    // inserted, and it is always passed dropIndex rather than the running
                    // insertIndex. Consecutive tags fill consecutive positions.
                    this.OnDroppingItem(tag, ref newRow, this.dropIndex);
                    // The row goes into the list the marker is in, which is a row's children for
                    // a drop inside or beside a nested row.
                    if (this.dropTarget is TreeGridRow.ChildRowCollection)
                    {
                        ((TreeGridRow.ChildRowCollection)this.dropTarget).InsertRow(insertIndex++, newRow);
                    }
                    else
                    {
                        this.Items.InsertItem(insertIndex++, newRow);
                    }
                }

                this.Items.EndBulkUpdate();
            }
        }
        else
        {
            // Outside data uses the first format whose data is non-null. That one object becomes a
            // single row, and the loop stops there.
            foreach (string fmt in b.Data.GetFormats())
            {
                object data = b.Data.GetData(fmt);
                if (data == null)
                {
                    continue;
                }

                TreeGridRow newRow = new TreeGridRow(data);
                this.OnDroppingItem(data, ref newRow, this.dropIndex);
                if (this.dropTarget is TreeGridRow.ChildRowCollection)
                {
                    ((TreeGridRow.ChildRowCollection)this.dropTarget).InsertRow(this.dropIndex, newRow);
                }
                else
                {
                    this.Items.InsertItem(this.dropIndex, newRow);
                }
                this.Items.EndBulkUpdate();
                break;
            }
        }

        this.Refresh();

        // Raised after the repaint for every drop, with the index computed by the last OnDragOver.
        if (this.dragDropHandler != null)
        {
            this.dragDropHandler(this, new IndexedDragEventArgs(b, this.dropIndex));
        }

        base.OnDragDrop(b);
    }

    /// <summary>
    /// Subclasses can swap in a different row through the ref parameter before it is inserted. The
    /// base version only raises itemInsertedHandler with the data, row and index.
    /// </summary>
    public virtual void OnDroppingItem(object b, ref TreeGridRow c, int e)
    {
        if (this.itemInsertedHandler != null)
        {
            this.itemInsertedHandler(this, new ItemChangedEventArgs2(b, c, e));
        }
    }

    /// <summary>
    /// Recomputes where a drop would land on each move. Over the header strip it targets the top of
    /// the list; below the last row it targets the end; over a row it targets before it, after it
    /// or inside it. With no rows it just uses index 0.
    /// </summary>
    protected override void OnDragOver(DragEventArgs b)
    {
        this.dropMarker = Rectangle.Empty;
        Rectangle r1;
        ArrayList draggedRows = new ArrayList();
        LimeLight.GUIComponents.DragObject dragObject = (LimeLight.GUIComponents.DragObject)(b.Data.GetData(typeof(LimeLight.GUIComponents.DragObject)));

        if (dragObject != null)
        {
            draggedRows = dragObject.ListItems;
        }

        // Drag coordinates arrive in screen space and are turned into client coordinates before
        // hit testing.
        Point p1 = this.PointToClient(new Point(b.X, b.Y));
        TreeGridRow itemHitTest = this.HitTest(p1);
        if (this.Items.Count > 0)
        {
            if (itemHitTest == null)
            {
                // Over the header strip, the drop goes to index 0 of Items, marked at the top of
                // the first row.
                if ((p1.Y >= this.GetContentPadding().Top) && (p1.Y < (this.GetContentPadding().Top + this.headerHeight)))
                {
                    itemHitTest = this.Items.GetItem(0);
                    r1 = itemHitTest.GetBounds();
                    this.dropMarker.X = r1.X;
                    this.dropMarker.Y = r1.Y;
                    this.dropMarker.Width = r1.Width;
                    this.dropMarker.Height = 2;
                    this.dropIndex = 0;
                    this.dropTarget = this.Items;
                }
                else if ((p1.Y > (this.GetContentPadding().Top + this.headerHeight)) && (p1.Y < this.GetContentPadding().Bottom))
                {
                    // Inside the content but past the rows, the drop goes to the end of Items,
                    // marked at the bottom of the last top-level row.
                    itemHitTest = this.Items.GetItem(((int)((this.Items.Count - 1))));
                    r1 = itemHitTest.GetBounds();
                    this.dropMarker.X = r1.X;
                    this.dropMarker.Y = (r1.Y + r1.Height) - 2;
                    this.dropMarker.Width = r1.Width;
                    this.dropMarker.Height = 2;
                    this.dropIndex = this.Items.Count;
                    this.dropTarget = this.Items;
                }
            }
            else
            {
                r1 = itemHitTest.GetBounds();
                Rectangle r2 = itemHitTest.GetHeaderBounds();
                this.dropMarker.X = r1.X;
                this.dropMarker.Width = r1.Width;
                this.dropMarker.Height = 2;

                DropPosition position;
                // With nesting allowed, on a row that is visible and not being dragged, the top
                // quarter of its line means before, the bottom quarter after, and the middle
                // inside. Otherwise the halves decide. For a line at 36 that is 18 high, with
                // itemArea.Top at 20, y below 60 is before, y above 70 is after, and anything
                // between is inside.
                if (this.allowNesting && itemHitTest.IsVisible() && !draggedRows.Contains(itemHitTest))
                {
                    if (p1.Y < (this.itemArea.Top + r2.Top + (r2.Height / 4)))
                    {
                        position = DropPosition.Before;
                    }
                    else if (p1.Y > (this.itemArea.Top + r2.Bottom - (r2.Height / 4)))
                    {
                        position = DropPosition.After;
                    }
                    else
                    {
                        position = DropPosition.Inside;
                    }
                }
                else if (p1.Y < (this.itemArea.Top + r2.Top + (r2.Height / 2)))
                {
                    position = DropPosition.Before;
                }
                else
                {
                    position = DropPosition.After;
                }
                itemHitTest.SetHovered(false);
                this.dropHoverRow = null;

                // Before a sibling that is not the first becomes after the previous sibling. The
                // marker is then drawn under that sibling's full bounds, and the index equals the
                // hit row's own index.
                if (position == DropPosition.Before)
                {
                    if (itemHitTest.IndexInSiblings() == 0)
                    {
                        dropMarker.Y = r1.Y;
                        dropIndex = 0;
                    }
                    else
                    {
                        itemHitTest = (TreeGridRow)itemHitTest.GetSiblings()[itemHitTest.IndexInSiblings() - 1];
                        r1 = itemHitTest.GetBounds();
                        dropMarker.Y = (r1.Y + r1.Height) - 2;
                        dropIndex = itemHitTest.IndexInSiblings() + 1;
                    }
                    dropTarget = itemHitTest.GetSiblings();
                }
                else if (position == DropPosition.After)
                {
                    // After places the marker at the bottom of the row's bounds and inserts just
                    // past the row among its siblings.
                    itemHitTest = (TreeGridRow)itemHitTest.GetSiblings()[itemHitTest.IndexInSiblings()];
                    r1 = itemHitTest.GetBounds();
                    dropMarker.Y = (r1.Y + r1.Height) - 2;
                    dropIndex = itemHitTest.IndexInSiblings() + 1;
                    dropTarget = itemHitTest.GetSiblings();
                }
                else
                {
                    // Inside appends to the row's children. No bar is drawn; the row is shown
                    // hovered instead.
                    dropTarget = itemHitTest.GetChildren();
                    dropIndex = dropTarget.Count;
                    dropMarker = Rectangle.Empty;
                    itemHitTest.SetHovered(true);
                    dropHoverRow = itemHitTest;
                }


                if ((itemHitTest.IndexInSiblings() != lastDragIndex) || (lastDragIndex == 0))
                {
                    lastDragIndex = itemHitTest.IndexInSiblings();
                }
            }

            // Moves the marker from item-area into control coordinates, two pixels lower, and
            // indents it to the text x of the row it is tied to.
            if (dropMarker != Rectangle.Empty)
            {
                dropMarker.Y += itemArea.Top + 2;
                int indent = itemHitTest.GetTextX();

                dropMarker.X += indent;
                dropMarker.Width -= indent;
            }
            Refresh();
        }
        else
        {
            // With no rows only the index is set; dropTarget keeps whatever the last drag left in
            // it.
            dropIndex = 0;
        }

        base.OnDragOver(b);
    }

    /// <summary>
    /// Without a pending drag, the header strip is checked for a column edge under the cursor, and
    /// the column is resized while the left button is held. With a pending drag, the rows are
    /// packaged and DoDragDrop is started.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs b)
    {
        if ((this.dragItems == null) || (b.Button != MouseButtons.Left))
        {
            if ((b.Y >= (GetContentPadding().Top)) && (b.Y < (GetContentPadding().Top + headerHeight)))
            {
                // Mouse x is turned into content space by adding the scroll value, so that it
                // lines up with the unscrolled label edges.
                int xPos = b.X + horizontalScrollBar.GetValue();
                LabelItem previous = null;

                foreach (LabelItem column in Columns)
                {
                    if (column.Display == null)
                    {
                        continue;
                    }
                    ImageLabel headerLabel = column.Display;
                    // A header edge grabs within 3 pixels on either side of a column boundary.
                    // Grabbing the left edge of a column means resizing the shown column before it.
                    // The first column's left edge resizes nothing.
                    if (((xPos >= headerLabel.Left) && (xPos < (headerLabel.Left + 3))) || ((xPos < headerLabel.Right) && (xPos >= (headerLabel.Right - 3))))
                    {
                        if ((xPos >= headerLabel.Left) && (xPos < (headerLabel.Left + 3)))
                        {
                            if (previous != null)
                            {
                                hoverColumn = previous;
                                break;
                            }
                            else
                            {
                                hoverColumn = null;
                                break;
                            }
                        }
                        else
                        {
                            hoverColumn = column;
                            break;
                        }
                    }

                    hoverColumn = null;
                    previous = column;
                }

                // The left edge of the filler header acts as the right edge of the last shown
                // column. This lets the last column widen into the empty space.
                if ((hoverColumn == null) && (fillerHeader != null) && (xPos >= fillerHeader.Left) && (xPos < (fillerHeader.Left + 3)))
                {
                    hoverColumn = previous;
                }

                if (hoverColumn != null)
                {
                    Cursor = Cursors.VSplit;
                }
                else
                {
                    Cursor = Cursors.Default;
                }

                // Trace: a start width of 100 at x 200 with the cursor now at 230 gives 130. The
                // resize only goes on while the cursor stays in the header strip, and
                // UpdateColumnLayout enforces MinColumnWidth.
                if ((b.Button == MouseButtons.Left) && (resizingColumn != null))
                {
                    resizingColumn.Order = (resizeStartWidth + xPos) - resizeStartX;
                    UpdateColumnLayout();
                    RefreshItems();
                }
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }
        else if (dragItems != null)
        {
            // Holding a drag above the content top or below its bottom scrolls one row per move
            // event.
            if ((b.Y >= 0) && (b.Y < GetContentPadding().Top))
            {
                verticalScrollBar.SetValue(verticalScrollBar.GetValue() - 1);
                verticalScrollBar.Refresh();
            }
            else if ((b.Y >= GetContentPadding().Bottom) && (b.Y < Height))
            {
                verticalScrollBar.SetValue(verticalScrollBar.GetValue() + 1);
                verticalScrollBar.Refresh();
            }

            // Both the row objects and their data items are packed: the rows are used for
            // reordering here, and the tags for drops into other instances.
            LimeLight.GUIComponents.DragObject dragObject = new LimeLight.GUIComponents.DragObject(this);
            foreach (TreeGridRow row in dragItems)
            {
                dragObject.ListItems.Add(row);
                dragObject.Tags.Add(row.GetDataItem());
            }

            DoDragDrop(dragObject, DragDropEffects.Move);
        }

        base.OnMouseMove(b);
    }

    public void ResetScroll()
    {
        verticalScrollBar.SetValue(0);
    }

    /// <summary>
    /// Walks a row list depth first for the clicked point. A click left of a parent's text changes
    /// its expansion, using the opposite of CanExpand(). Any other click on a row's line selects it
    /// (exclusive mode) or flips its selection. A click in a row's child block recurses into the
    /// children. In exclusive mode every row not clicked is deselected, including a parent whose
    /// child was clicked.
    /// </summary>
    protected void ProcessClick(Point b, ArrayList c)
    {
        try
        {
            foreach (TreeGridRow row in c)
            {
                if (row.IsInRowArea(b, this.itemArea))
                {
                    if ((row.GetChildren() != null) && (row.GetChildren().Count > 0) && (b.X < row.GetTextX()))
                    {
                        row.SetExpanded(!(row.CanExpand()));
                    }
                    else
                    {
                        if (this.IsExclusiveSelection())
                        {
                            row.SetSelected(true, this, b);
                            row.DeselectChildren();
                        }
                        else
                        {
                            row.SetSelected(!(row.IsSelected()), this, b);
                        }

                        if (row.IsSelected() && this.allowReorder)
                        {
                            // The clone is a snapshot of every selected row at every level, in
                            // parent-before-child order, for the drag that a mouse move may start.
                            this.dragItems = (ArrayList)(this.Items.GetCheckedItems().Clone());
                        }
                    }
                }
                else if (row.IsOverChildren(b, this.itemArea))
                {
                    this.ProcessClick(b, row.GetChildren());
                    if (this.IsExclusiveSelection())
                    {
                        row.SetSelected(false, this, b);
                    }
                }
                else if (this.IsExclusiveSelection())
                {
                    row.Deselect();
                }
            }
        }
        catch (InvalidOperationException ex)
        {
            if (!ex.Message.Contains("The operation cannot be completed because the InvokeRequired Flag has been set."))
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Multiple never selects exclusively. Extended selects exclusively unless Ctrl alone is held.
    /// Any other mode always selects exclusively.
    /// </summary>
    private bool IsExclusiveSelection()
    {
        return ((this.DragMode != DragBehavior.Multiple) && ((this.DragMode != DragBehavior.Extended) || (Control.ModifierKeys != Keys.Control)));
    }

    /// <summary>
    /// A press in the header strip may start a resize, and a press below it goes to the rows. A
    /// press above the content top only takes focus. dragItems is cleared first, so a drag needs a
    /// new selecting click.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs b)
    {
        Focus();

        dragItems = null;
        if (b.Y >= GetContentPadding().Top && b.Y < GetContentPadding().Top + headerHeight)
        {
            BeginColumnResize(b);
        }
        else if (b.Y >= GetContentPadding().Top + headerHeight)
        {
            this.HandleItemMouseDown(b);
        }

        base.OnMouseDown(b);
    }

    /// <summary>
    /// Relies on hoverColumn from the last mouse move. With no edge under the cursor,
    /// resizingColumn becomes null and later moves resize nothing.
    /// </summary>
    protected void BeginColumnResize(MouseEventArgs b)
    {
        resizingColumn = hoverColumn;

        if (resizingColumn != null)
        {
            resizeStartWidth = resizingColumn.Order;
            resizeStartX = b.X + horizontalScrollBar.GetValue();
        }
    }

    /// <summary>
    /// The redraw is queued with BeginInvoke so that it runs after the current mouse message has
    /// been handled.
    /// </summary>
    protected void HandleItemMouseDown(MouseEventArgs b)
    {
        this.ProcessClick(b.Location, this.Items);
        this.BeginInvoke(this.redrawCallback);
    }

    protected override void OnMouseWheel(MouseEventArgs b)
    {
        if (this.verticalScrollVisible)
        {
            // One wheel notch of 120 moves 3 rows, and turning the wheel away from the user
            // (positive delta) scrolls toward the top.
            this.verticalScrollBar.SetValue(this.verticalScrollBar.GetValue() - (b.Delta / 40));
            this.verticalScrollBar.Refresh();
        }
        base.OnMouseWheel(b);
    }

    /// <summary>
    /// Returns a row count, not pixels, which UpdateVerticalScroll compares against how many rows
    /// fit.
    /// </summary>
    public int GetTotalItemHeight()
    {
        int num = 0;
        foreach (TreeGridRow item in this.Items)
        {
            num += item.CountVisibleRows();
        }
        return num;
    }

    public TreeGridRow GetItemAt(int b, int c)
    {
        return this.HitTest(new Point(b, c));
    }

    public TreeGridRow HitTest(Point b)
    {
        return this.FindItemAt(b, this.Items);
    }

    /// <summary>
    /// Depth first: a row's own line is checked before its child block. Once the point is over a
    /// child block, the search stays in it and returns that result, even if it is null.
    /// </summary>
    private TreeGridRow FindItemAt(Point b, ArrayList c)
    {
        foreach (TreeGridRow item in c)
        {
            if (item.IsInRowArea(b, this.itemArea))
            {
                return item;
            }
            if (item.IsOverChildren(b, this.itemArea))
            {
                return this.FindItemAt(b, item.GetChildren());
            }
        }

        return null;
    }

    public void SetAllowNesting(bool b)
    {
        this.allowNesting = b;
    }

    public bool GetAllowNesting()
    {
        return this.allowNesting;
    }

    /// <summary>
    /// Only stores the row and raises selectionHandler. The rows' own selected flags are not
    /// changed here.
    /// </summary>
    public void SetSelectedItem(TreeGridRow b)
    {
        this.selectedItem = b;
        if (this.selectionHandler != null)
        {
            this.selectionHandler(this, new EventArgs());
        }
    }

    public TreeGridRow GetSelectedItem()
    {
        return this.selectedItem;
    }

    /// <summary>
    /// The index is among the selected row's siblings, so a nested row reports its place under its
    /// parent.
    /// </summary>
    public int GetSelectedIndex()
    {
        if (this.selectedItem == null)
        {
            return -1;
        }
        return selectedItem.IndexInSiblings();
    }

    /// <summary>
    /// Accepts -1 to Items.Count - 1. Every selection at every level is cleared first, and -1
    /// leaves nothing selected. Only top-level rows can be picked.
    /// </summary>
    public void SelectIndex(int b)
    {
        if (this.Items != null)
        {
            if ((b < -1) || (b >= this.Items.Count))
            {
                throw new IndexOutOfRangeException("Index (" + b + ") is not a valid index for this DropList component.");
            }

            this.Items.UncheckAllItems();
            if (b >= 0)
            {
                this.Items.GetItem(b).SetSelected(true, this, Point.Empty);
            }
        }
    }

    protected override bool ProcessCmdKey(ref Message b, Keys c)
    {
        // Hiding on Escape or Backspace does not consume the key; processing carries on below.
        if ((this.CloseOnEscape && (c == Keys.Escape)))
        {
            this.Visible = false;
        }
        else if ((this.CloseOnBackspace && (c == Keys.Back)))
        {
            this.Visible = false;
        }

        if (((c >= Keys.NumPad0) && (c <= Keys.NumPad9)) || ((c >= Keys.D0) && (c <= Keys.D9)))
        {
            // Key names such as NumPad7 or D7 end in their digit, so the last character is
            // appended.
            string keyValue = Enum.GetName(typeof(Keys), c);
            keyValue = keyValue.Substring(keyValue.Length - 1);
            if (Char.IsDigit(keyValue[0]))
            {
                numericInput = numericInput + keyValue;
            }

            return base.ProcessCmdKey(ref b, c);
        }
        if (c == Keys.Return)
        {
            try
            {
                // After typing 3 then Return, the top-level row at index 2 is selected. A number
                // too large for an int raises OverflowException, which only clears the input.
                if (this.NumericSearch && (numericInput != null) && (numericInput != string.Empty))
                {
                    foreach (TreeGridRow row in Items)
                    {
                        if ((row.IndexInSiblings() + 1) == Int32.Parse(numericInput))
                        {
                            row.SetSelected(true, this, new Point());
                        }
                    }
                }
            }
            catch (OverflowException)
            {
                numericInput = string.Empty;
            }
            numericInput = string.Empty;
        }

        return base.ProcessCmdKey(ref b, c);
    }

    protected override void OnKeyDown(KeyEventArgs b)
    {
        base.OnKeyDown(b);
    }

    /// <summary>
    /// Column list that rebuilds the owner's header labels on Add unless notification is suspended.
    /// Only Add is overridden, so other list changes do not rebuild.
    /// </summary>
    public sealed class ColumnList : ArrayList
    {
        // Fields
        private ColumnTreeView owner;
        private bool notify = true;

        // Methods
        public ColumnList()
        {
        }

        public ColumnList(ColumnTreeView b)
        {
            this.owner = b;
        }

        public override int Add(object b)
        {
            int index = base.Add(b);
            if (this.owner != null)
            {
                if (this.notify)
                {
                    this.owner.RebuildColumns();
                }
            }

            return index;
        }

        /// <summary>
        /// Brackets a batch of column additions. ResumeNotify rebuilds once, even if nothing was
        /// added.
        /// </summary>
        public void SuspendNotify()
        {
            this.notify = false;
        }

        public void ResumeNotify()
        {
            if (this.owner != null)
            {
                this.owner.RebuildColumns();
            }
            this.notify = true;
        }
    }

    /// <summary>
    /// Top-level row list. Add wraps any object in a new TreeGridRow. AddItem and InsertItem attach
    /// the row to the owner and clear its parent, and adding, inserting or removing refreshes the
    /// owner unless bulk mode is on.
    /// </summary>
    public sealed class ItemCollection : ArrayList
    {
        // Fields
        protected ColumnTreeView owner;
        private bool notify = true;

        // Methods
        public ItemCollection()
        {
        }

        public ItemCollection(ColumnTreeView b)
        {
            this.owner = b;
        }

        public override int Add(object b)
        {
            return this.AddItem(new TreeGridRow(b));
        }

        public int AddItem(TreeGridRow b)
        {
            int index = base.Add(b);
            b.AttachToOwner(this.owner);
            b.SetParent(null);
            if (this.owner != null)
            {
                if (this.notify)
                {
                    this.owner.RefreshItems();
                }
            }

            return index;
        }

        /// <summary>
        /// Each element is cast to TreeGridRow, so the collection passed in must hold rows only.
        /// Each row refreshes the owner separately unless bulk mode is on.
        /// </summary>
        public override void AddRange(ICollection b)
        {
            foreach (TreeGridRow row in b)
            {
                this.AddItem(row);
            }
        }

        public void InsertItem(int b, TreeGridRow c)
        {
            c.AttachToOwner(this.owner);
            c.SetParent(null);

            base.Insert(b, c);
            if (this.owner != null)
            {
                if (this.notify)
                {
                    this.owner.RefreshItems();
                }
            }
        }

        public override void RemoveAt(int b)
        {
            base.RemoveAt(b);
            if (this.owner != null)
            {
                if (this.notify)
                {
                    this.owner.RefreshItems();
                }
            }
        }

        public override void Remove(object b)
        {
            base.Remove(b);
            if (this.owner != null)
            {
                if (this.notify)
                {
                    this.owner.RefreshItems();
                }
            }
        }

        /// <summary>
        /// Stops refreshes from changes until EndBulkUpdate, which always refreshes once and turns
        /// notification back on.
        /// </summary>
        public void BeginBulkUpdate()
        {
            this.notify = false;
        }

        public void EndBulkUpdate()
        {
            if (this.owner != null)
            {
                this.owner.RefreshItems();
            }
            this.notify = true;
        }

        /// <summary>
        /// Depth first, so a selected parent comes before its selected children.
        /// </summary>
        public ArrayList GetCheckedItems()
        {
            ArrayList result = new ArrayList();
            this.CollectSelected(this, result);
            return result;
        }

        public void UncheckAllItems()
        {
            this.ClearSelection(this);
        }

        /// <summary>
        /// Deselects at every level through the owner, going into each row's children.
        /// </summary>
        private void ClearSelection(ArrayList b)
        {
            foreach (TreeGridRow row in b)
            {
                if (row.IsSelected())
                {
                    row.SetSelected(false, this.owner, Point.Empty);
                }

                if (row.GetChildren() != null)
                {
                    this.ClearSelection(row.GetChildren());
                }
            }
        }

        private void CollectSelected(ArrayList b, ArrayList c)
        {
            foreach (TreeGridRow row in b)
            {
                if (row.IsSelected())
                {
                    c.Add(row);
                }
                if (row.GetChildren() != null)
                {
                    this.CollectSelected(row.GetChildren(), c);
                }
            }
        }

        public TreeGridRow GetItem(int b)
        {
            return (TreeGridRow)base[b];
        }

        /// <summary>
        /// Replaces a slot directly, with no owner attach, parent reset or refresh.
        /// </summary>
        public void SetItem(int b, TreeGridRow c)
        {
            base[b] = c;
        }
    }

    /// <summary>
    /// Signature of RedrawNow, so that it can be queued through BeginInvoke.
    /// </summary>
    private delegate void RedrawCallback();
}

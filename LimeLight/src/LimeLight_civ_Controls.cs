/*
 * Provides the row model and several small WinForms pieces for a lighting control UI. TreeGridRow
 * is a row in a ColumnTreeView that stores cells, lays itself out, hit-tests and paints itself,
 * and holds nested child rows in a ChildRowCollection; moving or resizing a row cascades through
 * _updateChildrenLayout to its children. The collection sets each new child's parent and depth and
 * asks the owner view to refresh unless notification is suspended. CheckedItemsDialog needs
 * LoadItems to fill a checkbox list from a fader before it is shown, and okClick writes the
 * checked items back. FixtureSet keeps fixtures sorted and unique through binary search,
 * ScrollBarItem maps a slider fraction onto a value range, and HelpButton2 shows a help icon that
 * can follow a linked control's mouse enter and leave.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

/// <summary>
/// Enumerating a row yields its cells, not its children. A row has no child collection, and is
/// treated as a leaf, until AttachToOwner runs.
/// </summary>
public class TreeGridRow : IEnumerable
{
    private object _dataObject;
    public bool IsHighlighted;
    private bool _bIsSelected;
    private bool _bIsMouseOn;
    /// <summary>
    /// Nesting level, 0 for a root row. Drawing and text placement indent the row by 20 pixels per
    /// level.
    /// </summary>
    protected int Depth;
    private bool _bExpand;
    /// <summary>
    /// Row rectangle in owner coordinates. Layout sets its height from GetTotalHeight, so while the
    /// row is expanded it also covers its descendants.
    /// </summary>
    protected Rectangle Bounds;
    /// <summary>
    /// Null until AttachToOwner. While null the row cannot expand, draws no expand box and counts
    /// as a single line.
    /// </summary>
    private ChildRowCollection _subMembers;
    protected ColumnTreeView owner;
    private TreeGridRow _parent;
    public Color HighlightColor = ButtonPainter.GetForeColor();
    /// <summary>
    /// One ImageOrText per column, in column order.
    /// </summary>
    private ArrayList _objs = new ArrayList();
    /// <summary>
    /// Height of one line in pixels. It is 18 until AttachToOwner copies owner.rowHeight.
    /// </summary>
    private int _height = 18;

    public TreeGridRow()
    {
    }

    /// <summary>
    /// Normalises the value into a single cell: an ImageOrText is kept as it is, an Image is
    /// wrapped, and anything else becomes text through ToString. The original object is kept as the
    /// data item.
    /// </summary>
    public TreeGridRow(object obj)
    {
        if (obj is ImageOrText)
            _objs.Add(obj);
        else if (obj is System.Drawing.Image)
            _objs.Add(new ImageOrText((Image)obj));
        else
            _objs.Add(new ImageOrText(obj.ToString()));
        _dataObject = obj;
    }

    public object GetDataItem()
    {
        return _dataObject;
    }

    public void SetDataItem(object obj)
    {
        _dataObject = obj;
    }

    /// <summary>
    /// A null pf keeps the current owner. Selecting calls owner.SetSelectedItem, so an owner must
    /// already be set. Deselecting does not notify the owner.
    /// </summary>
    public virtual void SetSelected(bool bSelect, ColumnTreeView pf, Point mousePt)
    {
        _bIsSelected = bSelect;
        if (pf != null)
            owner = pf;
        if (_bIsSelected)
            owner.SetSelectedItem(this);
    }

    /// <summary>
    /// Replaces the child collection with a new, empty one bound to this owner, so this row no
    /// longer holds any children added earlier. It also adopts the owner's row height.
    /// </summary>
    public void AttachToOwner(ColumnTreeView pf)
    {
        owner = pf;
        _subMembers = new ChildRowCollection(owner, this);
        _height = owner.rowHeight;
    }

    /// <summary>
    /// Clears this row and its direct children only, because SetSelected(false) on a child does not
    /// recurse further.
    /// </summary>
    public void Deselect()
    {
        _bIsSelected = false;
        DeselectChildren();
    }

    public void DeselectChildren()
    {
        if (_subMembers != null)
        {
            foreach (TreeGridRow o in _subMembers)
                o.SetSelected(false, owner, new Point());
        }
    }

    public IEnumerator GetEnumerator()
    {
        return _objs.GetEnumerator();
    }

    /// <summary>
    /// Returns -1 when the row has neither a parent nor an owner.
    /// </summary>
    public int IndexInSiblings()
    {
        ArrayList list = GetSiblings();
        if (list != null)
            return list.IndexOf(this);
        return -1;
    }

    /// <summary>
    /// Paints the highlight fill, then the selection fill over it, then one cell per visible
    /// column, and finally the expanded children recursively. Each LabelItem in pageTaxonomies
    /// describes the column at the same index, and its Order is used as the column width in pixels.
    /// </summary>
    public virtual void Draw(System.Drawing.Graphics g, ArrayList pageTaxonomies, Font boldFont, int height, int top, int textTopMargin, int cellWidth)
    {
        Color textColor = IsSelectedOrHovered() ? ButtonPainter.GetForeColor() : ButtonPainter.GetBlackColor();
        int indent = 0;
        if (IsHighlighted)
            g.FillRectangle(new SolidBrush(HighlightColor), new Rectangle(Bounds.X, Bounds.Y + top, cellWidth, _height));
        if (IsSelectedOrHovered())
            g.FillRectangle(ButtonPainter.GetDarkSlateBrush(), new Rectangle(Bounds.X, Bounds.Y + top, cellWidth, _height + 2));
        // Limits text height to the space left in the clip area. For example, height 18, clip
        // height 100, row top 90 and margin 2 give min(18, 8) = 8. At 0 or less nothing more is
        // drawn, although the fills above are already painted.
        int realHeight = (int)Math.Min(height, g.ClipBounds.Height - GetBounds().Top - textTopMargin);
        if (realHeight <= 0)
            return;
        int objectCounter = 0;
        foreach (ImageOrText o in _objs)
        {
            // Cells beyond the number of columns are ignored.
            if (objectCounter >= pageTaxonomies.Count)
                break;
            LabelItem tc = (LabelItem)pageTaxonomies[objectCounter];
            if (!tc.IsHidden)
            {
                // The expand box appears only in the first column of rows that have children. It
                // is a 10x10 square at x = 5 + Depth*20 holding a horizontal stroke, and the
                // vertical stroke is added while the row is collapsed, which turns the minus into
                // a plus.
                if (_subMembers != null && objectCounter == 0 && _subMembers.Count > 0)
                {
                    Rectangle expandRectangle = new Rectangle(5, top + 3 + Bounds.Y, 10, 10);
                    expandRectangle.X += Depth * 20;
                    Pen p = new Pen(Color.Black);
                    g.DrawRectangle(p, expandRectangle);
                    g.DrawLine(p, 5 + Depth * 20, top + 8 + Bounds.Y, 15 + Depth * 20, top + 8 + Bounds.Y);
                    if (!_bExpand)
                        g.DrawLine(p, 10 + Depth * 20, top + 3 + Bounds.Y, 10 + Depth * 20, top + 3 + Bounds.Y + 10);
                }

                StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                TextFormatFlags flags = TextFormatFlags.Default;
                flags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
                switch (tc.Alignment)
                {
                    case System.Windows.Forms.HorizontalAlignment.Left:
                        flags = flags;
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Center:
                        flags |= (TextFormatFlags.HorizontalCenter);
                        break;
                    case System.Windows.Forms.HorizontalAlignment.Right:
                        flags |= (TextFormatFlags.Right);
                        break;
                }

                // The first column reserves room for the indent and the box. At Depth 2 that is 60
                // pixels, so a 150-pixel column leaves 90 pixels for content starting 60 pixels
                // in.
                int groupWidth = Depth * 20 + 20;
                int offsetX = Bounds.X + indent;

                int width = tc.Order;
                if (objectCounter == 0)
                {
                    offsetX += groupWidth;
                    width -= groupWidth;
                }
                // The image is drawn unscaled and clipped to the remaining width and realHeight.
                // The text is then shifted right by the image width plus a 2-pixel gap.
                if (o.Image != null)
                {

                    int maxWidth = (int)(Math.Min(width, o.Image.Width));
                    int maxHeight = (int)(Math.Min(realHeight, o.Image.Height));
                    g.DrawImageUnscaledAndClipped(o.Image, new Rectangle(offsetX, (int)(Bounds.Y + top + textTopMargin), maxWidth, maxHeight));
                    offsetX += o.Image.Width + 2;
                    width -= o.Image.Width + 2;
                }
                // Text is skipped when the image used up the column. Otherwise EndEllipsis
                // truncates text that overflows.
                if (width > 0)
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    TextRenderer.DrawText(g, o.Text, boldFont, new System.Drawing.Rectangle(offsetX, (int)(Bounds.Y + top + textTopMargin), width, realHeight), textColor, flags);
                }
                // Only visible columns advance the x position, so hidden columns take no space.
                indent += tc.Order;
            }
            objectCounter++;
        }

        // Children paint at their own Bounds, which _updateChildrenLayout has already placed,
        // using the same top offset.
        if (_subMembers != null && _bExpand && _subMembers.Count > 0)
        {
            foreach (TreeGridRow child in _subMembers)
                child.Draw(g, pageTaxonomies, boldFont, height, top, textTopMargin, cellWidth);
        }
    }

    /// <summary>
    /// topMargin.Y shifts the bounds into mouse coordinates. When expanded, the span is one line
    /// per direct child plus the header; for example, 3 children at height 18 give 72 pixels.
    /// </summary>
    public bool ContainsPoint(Point mousePt, Rectangle topMargin)
    {
        if (!_bExpand)
            return mousePt.Y >= Bounds.Y + topMargin.Y && mousePt.Y < Bounds.Bottom + topMargin.Y;
        return mousePt.Y >= Bounds.Y + topMargin.Y && mousePt.Y < Bounds.Y + ((_subMembers.Count + 1) * _height) + topMargin.Y;
    }

    /// <summary>
    /// Subtracts one line per direct child from the bottom of Bounds, leaving the header band when
    /// Bounds holds the total height.
    /// </summary>
    public bool IsInRowArea(Point mousePt, Rectangle topMargin)
    {
        int bottomOfString = 0;
        if (_subMembers != null && _bExpand)
            bottomOfString = _subMembers.Count;
        return mousePt.Y >= Bounds.Y + topMargin.Y && mousePt.Y < (Bounds.Bottom + topMargin.Y - (bottomOfString * _height));
    }

    /// <summary>
    /// Matches points below the first line and above the bottom of Bounds. It is false when the row
    /// is collapsed or childless.
    /// </summary>
    public bool IsOverChildren(Point mousePt, Rectangle topMargin)
    {
        if (!_bExpand || GetChildren() == null || GetChildren().Count == 0)
            return false;
        return mousePt.Y >= Bounds.Y + topMargin.Y + _height && mousePt.Y < Bounds.Bottom + topMargin.Y;
    }

    /// <summary>
    /// Recursive: the row's own line height plus each child's total height, counted only while the
    /// row is expanded.
    /// </summary>
    public int GetTotalHeight()
    {
        if (_subMembers == null)
            return _height;
        if (_bExpand)
        {
            int totHeight = _height;
            foreach (TreeGridRow childTaxonomy in _subMembers)
                totHeight += childTaxonomy.GetTotalHeight();
            return totHeight;
        }
        return _height;
    }

    /// <summary>
    /// Same offset that Draw applies to first-column content: Depth*20 + 20 pixels past the left
    /// edge.
    /// </summary>
    public int GetTextX()
    {
        int width = Depth * 20 + 20;
        return Bounds.X + width;
    }

    /// <summary>
    /// Returns true only when a child collection exists and the row is currently expanded.
    /// </summary>
    public bool CanExpand()
    {
        if (_subMembers == null)
            return false;
        return _bExpand;
    }

    /// <summary>
    /// Does nothing without a child collection. Otherwise it repositions the children and calls
    /// owner.RefreshItems, so an owner must be set.
    /// </summary>
    public void SetExpanded(bool bExpand)
    {
        if (_subMembers == null)
            return;

        _bExpand = bExpand;
        _updateChildrenLayout();
        owner.RefreshItems();
    }

    /// <summary>
    /// Puts each direct child a whole number of lines below this row's top. With a height of 18,
    /// the first child sits at Y+18 and the second at Y+36. Each child's Layout then recurses into
    /// its own children.
    /// </summary>
    private void _updateChildrenLayout()
    {
        if (_subMembers != null)
        {
            int counter = 1;
            foreach (TreeGridRow child in _subMembers)
            {
                child.Layout(Bounds.X, Bounds.Y + (counter++ * _height), Bounds.Width);
            }
        }
    }

    /// <summary>
    /// The height comes from the current expand state, so call this again after expanding or
    /// collapsing to keep Bounds correct.
    /// </summary>
    public void Layout(int x, int y, int width)
    {
        Rectangle rect = new Rectangle(x, y, width, GetTotalHeight());
        SetBounds(rect);
        _updateChildrenLayout();
    }

    public ChildRowCollection GetChildren()
    {
        return _subMembers;
    }

    public ArrayList GetCells()
    {
        return _objs;
    }

    public TreeGridRow GetParent()
    {
        return _parent;
    }

    /// <summary>
    /// Recomputes Depth for this row and every descendant.
    /// </summary>
    public void SetParent(TreeGridRow parent)
    {
        _parent = parent;
        UpdateLevel();
    }

    /// <summary>
    /// Counts ancestors by walking up the parents. Two ancestors give Depth 2.
    /// </summary>
    private void UpdateLevel()
    {
        int level = 0;
        for (TreeGridRow taxonomy = _parent; taxonomy != null; taxonomy = taxonomy.GetParent())
            level++;
        Depth = level;

        if (GetChildren() != null)
        {
            foreach (TreeGridRow taxonomy in GetChildren())
                taxonomy.UpdateLevel();
        }
    }

    /// <summary>
    /// Root rows use the owner's Items as their siblings.
    /// </summary>
    public ArrayList GetSiblings()
    {
        if (_parent != null)
            return _parent.GetChildren();
        if (owner != null)
            return owner.Items;
        return null;
    }

    /// <summary>
    /// An index past the end returns an empty cell instead of throwing.
    /// </summary>
    public ImageOrText GetCell(int nIndex)
    {
        if (nIndex >= _objs.Count)
            return new ImageOrText();
        return (ImageOrText)_objs[nIndex];
    }

    public void SetBounds(Rectangle rect)
    {
        Bounds = rect;
        _updateChildrenLayout();
    }

    public Rectangle GetBounds()
    {
        return Bounds;
    }

    /// <summary>
    /// Bounds trimmed to a single line, excluding the expanded children.
    /// </summary>
    public Rectangle GetHeaderBounds()
    {
        Rectangle rect = Bounds;
        rect.Height = _height;
        return rect;
    }

    /// <summary>
    /// Moves only the top edge, then repositions the children to follow it.
    /// </summary>
    public void SetTop(int y)
    {
        Bounds.Y = y;
        _updateChildrenLayout();
    }

    public int GetTop()
    {
        return Bounds.Y;
    }

    public void SetLeft(int x)
    {
        Bounds.X = x;
        _updateChildrenLayout();
    }

    public int GetLeft()
    {
        return Bounds.X;
    }

    /// <summary>
    /// One for this row plus the visible rows of each child while expanded. For example, an
    /// expanded row with two collapsed children gives 3.
    /// </summary>
    public int CountVisibleRows()
    {
        int items = 1;
        if (_subMembers != null && _bExpand)
        {
            foreach (TreeGridRow taxonomy in _subMembers)
                items += taxonomy.CountVisibleRows();
        }
        return items;
    }

    public bool IsVisible()
    {
        return true;
    }

    public bool IsSelected()
    {
        return _bIsSelected;
    }

    public bool IsHovered()
    {
        return _bIsMouseOn;
    }

    public void SetHovered(bool b)
    {
        _bIsMouseOn = b;
    }

    private bool IsSelectedOrHovered()
    {
        return _bIsSelected || _bIsMouseOn;
    }

    /// <summary>
    /// Child list of one row. Rows must go in through AddRow or InsertRow so that parent and depth
    /// are set, and each change triggers an owner refresh unless notification is suspended.
    /// </summary>
    public sealed class ChildRowCollection : ArrayList
    {
        private ColumnTreeView _owner;
        public TreeGridRow ParentRow;
        private bool _updateEnabled = true;

        public ChildRowCollection()
        {
        }

        public ChildRowCollection(ColumnTreeView pf, TreeGridRow taxonomy)
        {
            _owner = pf;
            ParentRow = taxonomy;
        }

        public override int Add(object o)
        {
            // Plain Add is blocked so that no row can skip the parent and depth setup.
            throw new LightingException(StringDecoder.DecryptString(-580237419));
        }

        /// <summary>
        /// Sets depth and parent, then attaches the row to the owner, which gives it a new empty
        /// child collection and the owner's row height, before storing it.
        /// </summary>
        public int AddRow(TreeGridRow taxonomy)
        {
            if (ParentRow == null)
                throw new LightingException(StringDecoder.DecryptString(-580237378));

            taxonomy.Depth = ParentRow.Depth + 1;
            taxonomy._parent = ParentRow;
            taxonomy.AttachToOwner(_owner);
            int i = base.Add(taxonomy);
            if (_owner != null && _updateEnabled)
                _owner.RefreshItems();
            return i;
        }

        /// <summary>
        /// Sets depth and parent and places the row at the given index before refreshing.
        /// </summary>
        public void InsertRow(int index, TreeGridRow taxonomy)
        {
            if (ParentRow == null)
                throw new LightingException(StringDecoder.DecryptString(-580237378));

            taxonomy.Depth = ParentRow.Depth + 1;
            taxonomy._parent = ParentRow;
            base.Insert(index, taxonomy);
            if (_owner != null && _updateEnabled)
                _owner.RefreshItems();
        }

        /// <summary>
        /// Removing by index also refreshes the owner view.
        /// </summary>
        public override void RemoveAt(int i)
        {
            base.RemoveAt(i);
            if (_owner != null && _updateEnabled)
                _owner.RefreshItems();
        }

        /// <summary>
        /// Lets callers add many rows without a refresh after each one. ResumeNotify then refreshes
        /// once.
        /// </summary>
        public void SuspendNotify()
        {
            _updateEnabled = false;
        }

        /// <summary>
        /// Refreshes even if notification was not suspended, then re-enables per-change refreshes.
        /// </summary>
        public void ResumeNotify()
        {
            if (_owner != null)
                _owner.RefreshItems();
            _updateEnabled = true;
        }
    }
}

/// <summary>
/// Dialog that edits a fader's tags or hold level through a checkbox list. Call LoadItems before
/// showing it.
/// </summary>
public sealed class CheckedItemsDialog : CustomFrameForm
{
    /// <summary>
    /// Set by LoadItems. When it is null, OK only closes the dialog.
    /// </summary>
    private Fader _fader;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.CheckedListBox checkedListBox1;
    private ImageToggleButton button1;
    private ImageToggleButton button2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel panel1;

    public CheckedItemsDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// These two strings serve both as list items and as the markers okClick compares against.
    /// </summary>
    private static string All = StringDecoder.DecryptString(-580230667);
    private static string Custom = StringDecoder.DecryptString(-580230776);

    /// <summary>
    /// Has two modes chosen by the source element name. In one mode two fixed entries appear:
    /// Custom, checked when the fader has a particular tag, and All, checked from the hold level,
    /// and button2 is hidden. In the other mode there is one entry per level name, with its cached
    /// clip, checked when the fader has that tag, and button2 is shown only for one other element
    /// name.
    /// </summary>
    public void LoadItems(Fader fader)
    {
        checkedListBox1.Items.Clear();
        _fader = fader;
        if (fader != null)
        {
            if (fader.GetSource() != null && fader.GetSource().GetElementName() == StringDecoder.DecryptString(-580230752))
            {
                checkedListBox1.Items.Add(Custom, fader.HasTag(StringDecoder.DecryptString(-580182781)));
                checkedListBox1.Items.Add(All, fader.GetHoldLevel());
                button2.Visible = false;
                return;
            }
            String[] Names = fader.GetLevelNames();
            foreach (String Name in Names)
            {
                SortableItem2 iconitem = new SortableItem2();
                iconitem.clip = AppController.Cache.ResolveEntry(Name);
                iconitem.textValue = Name;
                checkedListBox1.Items.Add(iconitem, fader.HasTag(Name));
            }
            if (fader.GetSource().GetElementName() == StringDecoder.DecryptString(-580130210))
            {
                button2.Visible = true;
                return;
            }
            button2.Visible = false;
        }
    }

    /// <summary>
    /// Clears all tags and the hold level first, then rebuilds them from the checked items, so
    /// anything left unchecked is removed. The dialog closes in both modes.
    /// </summary>
    private void okClick(Object sender, EventArgs e)
    {
        if (_fader != null)
        {
            _fader.ClearTags();
            _fader.SetHoldLevel(false);
            if (_fader.GetSource() != null && _fader.GetSource().GetElementName() == StringDecoder.DecryptString(-580230752))
            {
                for (int i = 0; i < checkedListBox1.CheckedItems.Count; i++)
                {
                    string s1 = checkedListBox1.CheckedItems[i] as string;
                    if (s1 != null)
                    {
                        if (s1 == All)
                        {
                            _fader.SetHoldLevel(true);
                        }
                        else if (s1 == Custom)
                        {
                            _fader.AddTag(StringDecoder.DecryptString(-580182781));
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < checkedListBox1.CheckedItems.Count; i++)
                {
                    SortableItem2 currentIconItem = checkedListBox1.CheckedItems[i] as SortableItem2;
                    if (currentIconItem != null)
                    {
                        _fader.AddTag(currentIconItem.textValue);
                    }
                }
            }
        }
        Close();
    }

    /// <summary>
    /// label1 and button1 both sit in panel1. This keeps the label 28 pixels above the button and
    /// sets the list height to end 6 pixels above the label.
    /// </summary>
    void FormResize(object sender, EventArgs e)
    {
        label1.Top = button1.Top - 28;
        checkedListBox1.Height = label1.Top - 6;
    }

    void CheckedItemsDialogLoad(object sender, EventArgs e)
    {
        label1.Text = StringDecoder.DecryptString(-580230950) + Environment.NewLine + StringDecoder.DecryptString(-580231034);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the list fills the space above a 94-pixel bottom panel, and button1 runs
    /// okClick. The button2 handler needs a selected item, otherwise it warns. For a StaticState
    /// source it passes the selected item's text to controlSurface.SubpageKeysUpdatedEvent and
    /// warns when that returns false; for other sources it sets isFlagged. Then it closes the
    /// dialog.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckedItemsDialog));
        this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
        this.button1 = new ImageToggleButton();
        this.button2 = new ImageToggleButton();
        this.label1 = new System.Windows.Forms.Label();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // checkedListBox1
        // 
        this.checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.checkedListBox1.FormattingEnabled = true;
        this.checkedListBox1.IntegralHeight = false;
        this.checkedListBox1.Location = new System.Drawing.Point(0, 0);
        this.checkedListBox1.Name = StringDecoder.DecryptString(-580231014);
        this.checkedListBox1.Size = new System.Drawing.Size(358, 303);
        this.checkedListBox1.TabIndex = 1;
        // 
        // button1
        // 
        this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.button1.BackColor = System.Drawing.Color.Transparent;
        this.button1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.button1.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580230999)));
        this.button1.SetFocusOnClick(true);
        this.button1.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9F, System.Drawing.FontStyle.Bold);
        this.button1.ForeColor = System.Drawing.Color.Transparent;
        this.button1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.button1.SetSourceName(string.Empty);
        this.button1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.button1.Location = new System.Drawing.Point(248, 44);
        this.button1.Name = StringDecoder.DecryptString(-580161461);
        this.button1.SetExternalToolTip(null);
        this.button1.Size = new System.Drawing.Size(98, 38);
        this.button1.TabIndex = 2;
        this.button1.Text = StringDecoder.DecryptString(-580161441);
        this.button1.AddClickHandler(new System.EventHandler(this.okClick));
        // 
        // button2
        // 
        this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.button2.BackColor = System.Drawing.Color.Transparent;
        this.button2.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.button2.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580231094)));
        this.button2.SetFocusOnClick(true);
        this.button2.ForeColor = System.Drawing.Color.Transparent;
        this.button2.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.button2.SetSourceName(string.Empty);
        this.button2.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.button2.Location = new System.Drawing.Point(144, 44);
        this.button2.Name = StringDecoder.DecryptString(-580231053);
        this.button2.SetExternalToolTip(null);
        this.button2.Size = new System.Drawing.Size(98, 38);
        this.button2.TabIndex = 3;
        this.button2.Text = StringDecoder.DecryptString(-580231153);
        this.button2.AddClickHandler(new System.EventHandler(delegate(object sender, EventArgs e)
            {
                if (checkedListBox1.SelectedItems.Count < 1)
                {
                    MessageDialog.ShowMessage(StringDecoder.DecryptString(-580230728), StringDecoder.DecryptString(-580230800), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Warning);
                    return;
                }
                if (_fader != null && (object)_fader.GetSource() is LimeLight.LLDataStructure.StaticState)
                {
                    string selectedName = checkedListBox1.SelectedItem.ToString();
                    if (!_fader.controlSurface.SubpageKeysUpdatedEvent(selectedName, (LimeLight.LLDataStructure.StaticState)(object)_fader.GetSource(), _fader))
                    {
                        MessageDialog.ShowMessage(StringDecoder.DecryptString(-580230903), StringDecoder.DecryptString(-580230970), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Warning);
                    }
                }
                else
                {
                    _fader.isFlagged = true;
                }
                Close();
            }));
        // 
        // label1
        // 
        this.label1.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 8F);
        this.label1.Location = new System.Drawing.Point(12, 9);
        this.label1.Name = StringDecoder.DecryptString(-580161032);
        this.label1.Size = new System.Drawing.Size(181, 32);
        this.label1.TabIndex = 4;
        this.label1.Text = StringDecoder.DecryptString(-580231135);
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.button1);
        this.panel1.Controls.Add(this.button2);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel1.Location = new System.Drawing.Point(0, 303);
        this.panel1.Name = StringDecoder.DecryptString(-580161371);
        this.panel1.Size = new System.Drawing.Size(358, 94);
        this.panel1.TabIndex = 5;
        // 
        // CheckedItemsDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(358, 397));
        this.Controls.Add(this.checkedListBox1);
        this.Controls.Add(this.panel1);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringDecoder.DecryptString(-580169666))));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecryptString(-580229146);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.MinimumSize = new System.Drawing.Size(362, 421);
        this.Text = StringDecoder.DecryptString(-580229123);
        this.TopMost = true;
        this.Load += new System.EventHandler(this.CheckedItemsDialogLoad);
        this.Resize += new System.EventHandler(this.FormResize);
        this.panel1.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}

/// <summary>
/// ValueRange that also carries x and y offsets and adds no behaviour.
/// </summary>
public sealed class GridSize2 : ValueRange
{
    public int XOffset;
    public int YOffset;

    #region Constructors

    public GridSize2()
        : base()
    {
    }

    #endregion
}

/// <summary>
/// Keeps fixtures sorted and without duplicates using ArrayList.BinarySearch, so ordering comes
/// from the elements' own comparison. ID lookups pass an int to the same search, so they depend on
/// that comparison accepting an int.
/// </summary>
public sealed class FixtureSet : IEnumerable
{
    private ArrayList _list = new ArrayList();

    public FixtureSet()
        : base()
    {
    }

    /// <summary>
    /// Copies each group item's fixture; duplicates collapse into one entry.
    /// </summary>
    public FixtureSet(LimeLight.LLDataStructure.fixtureGroup collection)
    {
        foreach (FixtureItem g in collection)
        {
            AddFixture(g.Fixture);
        }
    }

    #region List<Fixture>
    public void AddFixture(LimeLight.LLDataStructure.Fixture fixture)
    {
        // When the value is absent, BinarySearch returns the complement of the insertion point.
        // Searching 5 in [3, 7] gives -2, and ~(-2) = 1 inserts it between them, keeping the
        // order.
        int i = _list.BinarySearch(fixture);
        if (i >= 0)
            return;
        _list.Insert(~i, fixture);
    }

    public void RemoveFixture(LimeLight.LLDataStructure.Fixture fixture)
    {
        // Uses a linear search by equality rather than the binary search.
        _list.Remove(fixture);
    }

    /// <summary>
    /// Removes by ID and does nothing when the ID is not found.
    /// </summary>
    public void RemoveFixtureAt(int Channel)
    {
        int index = IndexOfFixtureId(Channel);
        if (index >= 0)
            _list.RemoveAt(index);
    }

    public bool ContainsFixture(LimeLight.LLDataStructure.Fixture fixture)
    {
        return (_list.BinarySearch(fixture) >= 0);
    }

    public bool ContainsFixtureId(int Channel)
    {
        return (_list.BinarySearch(Channel) >= 0);
    }

    /// <summary>
    /// A negative result means not found; its complement is where the fixture would be inserted.
    /// </summary>
    public int IndexOfFixture(LimeLight.LLDataStructure.Fixture fixture)
    {
        return _list.BinarySearch(fixture);
    }

    public int IndexOfFixtureId(int Channel)
    {
        return _list.BinarySearch(Channel);
    }

    /// <summary>
    /// Positional access in sorted order.
    /// </summary>
    public LimeLight.LLDataStructure.Fixture GetFixture(int index)
    {
        return (LimeLight.LLDataStructure.Fixture)_list[index];
    }

    #region IEnumerable Members
    public System.Collections.IEnumerator GetEnumerator()
    {
        return _list.GetEnumerator();
    }
    #endregion
    #endregion

}

/// <summary>
/// Attribute editor shown as a ValueSlider. The slider's 0 to 1 fraction maps linearly onto the
/// first segment's range.
/// </summary>
public sealed class ScrollBarItem : AttributeEditorBase
{
    private ValueSlider _slider;

    public ScrollBarItem()
        : base()
    {
        label = DefaultText;
        SetSize(new Size(100, 25));
    }

    public static string DefaultText = StringDecoder.DecryptString(-580159997);

    /// <summary>
    /// Builds a new slider on every call. Scrolling raises a mapped value change, and a right click
    /// opens a one-item menu that requests a refresh.
    /// </summary>
    public override void ResetView()
    {
        _slider = new ValueSlider();
        _slider.Text = base.GetCaption();
        _slider.AddSecondaryScrollHandler(new ScrollEventHandler(delegate(object b, ScrollEventArgs e)
            {
                RaiseValueChanged(lerpRange(((PositionedScrollEventArgs)e).Position));
            }));
        _slider.AddMouseClicked(new MouseEventHandler(delegate(object b, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    ContextMenuStrip m = new ContextMenuStrip();
                    m.Items.Add(StringDecoder.DecryptString(-580177799) + base.GetCaption(), null, new EventHandler(HandleRightClickMenuOpen));
                    m.Show(_slider.PointToScreen(e.Location));
                }
            }
        ));
        RefreshIfNeeded();
    }

    /// <summary>
    /// After this GetView returns null until ResetView runs again.
    /// </summary>
    public override void RefreshView()
    {
        _slider = null;
    }

    public override Control GetView()
    {
        return _slider;
    }

    /// <summary>
    /// Integer form of the mapping. For example, a fraction of 0.5 with a range of 10 to 20 gives
    /// (int)(0.5*10) + 10 = 15. Without a slider the result is StartValue.
    /// </summary>
    public override int GetChannelCount()
    {
        float tempFloat = 0;
        if (_slider != null)
            tempFloat = _slider.GetValue();
        return (int)(tempFloat * (GetFirstSegment().EndValue - GetFirstSegment().StartValue)) + GetFirstSegment().StartValue;
    }

    /// <summary>
    /// Without a slider the result is the start of the range.
    /// </summary>
    public override float GetValue()
    {
        if (_slider != null)
            return lerpRange(_slider.GetValue());
        return GetFirstSegment().StartFloat;
    }

    /// <summary>
    /// Linear interpolation: 0.25 over 0 to 100 gives 25.
    /// </summary>
    private float lerpRange(float s)
    {
        return s * (GetFirstSegment().EndFloat - GetFirstSegment().StartFloat) + GetFirstSegment().StartFloat;
    }

    /// <summary>
    /// Does nothing when the target has no value or the slider handle does not exist yet. Invoke
    /// runs the update on the slider's UI thread, and a level outside the range resets the slider
    /// to 0.
    /// </summary>
    public override void OnRefreshRequired()
    {
        if (!ResolveTarget().HasValue())
            return;

        float morph = ResolveTarget().GetLevel();

        if (_slider.IsHandleCreated)
        {
            _slider.Invoke((System.Windows.Forms.MethodInvoker)delegate()
            {
                if (ContainsValue(morph))
                {
                    _slider.SetValue(GetFractionAt(morph));
                    return;
                }
                _slider.SetValue(0f);
            });
        }
    }

    private void HandleRightClickMenuOpen(object sender, EventArgs e)
    {
        RaiseRefreshRequested();
    }
}

/// <summary>
/// Groups child editors that share one bound control, built lazily. Entries sort by Name.
/// </summary>
public sealed class ControlEntry2 : IComparable
{
    public string Name;
    public Control BoundControl;
    public ItemOwner Owner;
    public string Caption = string.Empty;
    public ArrayList Children = new ArrayList();

    public ControlEntry2(ItemOwner win)
    {
        Owner = win;
    }

    /// <summary>
    /// Rebuilds only when the control is missing or disposed. The type of mp picks the control,
    /// then every matching child is bound to it. Other editor types leave BoundControl unchanged.
    /// </summary>
    public void EnsureControl(AttributeEditorBase mp)
    {
        if (BoundControl == null || BoundControl.IsDisposed)
        {
            if (mp is CurveAxisItem)
                BoundControl = new CurveEditor();
            else if (mp is ChannelSlider)
                BoundControl = new ColorWheelPicker();
            CurveAxisItem call_sm = null;
            ChannelSlider call_lsm = null;
            foreach (AttributeEditorBase m in Children)
            {
                if ((call_sm = m as CurveAxisItem) != null)
                    call_sm.BindPanel(((CurveEditor)BoundControl));
                else if ((call_lsm = m as ChannelSlider) != null)
                    call_lsm.Bind(((ColorWheelPicker)BoundControl));
            }
        }
    }

    /// <summary>
    /// Drops the reference, without disposing it, so the next EnsureControl builds a new control.
    /// </summary>
    public void ResetControl()
    {
        BoundControl = null;
    }

    /// <summary>
    /// Throws for anything that is not a ControlEntry2.
    /// </summary>
    public int CompareTo(object o)
    {
        if (o is ControlEntry2)
        {
            return this.Name.CompareTo(((ControlEntry2)o).Name);
        }
        else
            throw new LightingException(StringDecoder.DecryptString(-580175631));
    }
}

/// <summary>
/// 24x24 help icon that opens a help topic when clicked. While linked and not in KeepOpen mode, it
/// appears when the mouse enters the linked control and hides 1500 ms after the mouse leaves the
/// control or the button.
/// </summary>
[Designer(typeof(ControlDesigner2))]
internal sealed class HelpButton2 : System.Windows.Forms.Control
{
    /// <summary>
    /// Set while the mouse is over the button, and selects the highlighted image.
    /// </summary>
    private bool _highlight; // Highlight control?
    private Control _linkedControl;
    private EventHandler enterHandler;
    private EventHandler leaveHandler;
    private HelpDisplayMode _style;
    /// <summary>
    /// Delayed hide timer. OnTick stops it, so it fires only once per start.
    /// </summary>
    private Timer t = new Timer();
    /// <summary>
    /// Explicit help topic. When empty, GetHelpTopic may fall back to the linked label's source
    /// name.
    /// </summary>
    private string _capt = string.Empty;

    /// <summary>
    /// The handlers are kept in fields so SetTarget can unsubscribe the same delegate instances
    /// later.
    /// </summary>
    public HelpButton2()
    {
        enterHandler = new EventHandler(linkedControl_MouseEnter);
        leaveHandler = new EventHandler(delegate(object sender, EventArgs e)
        {
            if (!shouldKeepOpen())
                t.Start();
        }
        );
        OnStyleChanged();
        t.Interval = 1500;
        t.Tick += new EventHandler(OnTick);
    }

    /// <summary>
    /// Forces a fixed 24x24 size whatever size was requested.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        Size = new Size(24, 24);
    }

    /// <summary>
    /// Opens help from the scripts folder, using the topic from GetHelpTopic.
    /// </summary>
    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);

        Help.ShowHelp(this.Parent, AppController.Paths.GetScriptsFolder(), GetHelpTopic());
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        e.Graphics.DrawImageUnscaled(ButtonPainter.GetResourceImage(_highlight ? StringDecoder.DecryptString(-580237352) : StringDecoder.DecryptString(-580138596)),
            0, 0);
    }

    /// <summary>
    /// Cancels any pending hide so the button stays visible while the pointer is on it.
    /// </summary>
    protected override void OnMouseEnter(EventArgs e)
    {
        t.Stop();
        _highlight = true;
        Refresh();
    }

    /// <summary>
    /// Restarts the hide delay only when linked and not in KeepOpen mode.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
        if (_linkedControl != null)
            if (!shouldKeepOpen())
                t.Start();
        _highlight = false;
        Refresh();
    }

    private void OnStyleChanged()
    {
        OnResize(new EventArgs());
    }

    /// <summary>
    /// An unlinked button stays visible. A linked one subscribes to enter and leave events and
    /// starts hidden unless KeepOpen is set.
    /// </summary>
    private void _initEventHandlers()
    {
        if (_linkedControl == null)
        {
            Visible = true;
            return;
        }

        _linkedControl.MouseEnter += enterHandler;
        _linkedControl.MouseLeave += leaveHandler;

        if (!shouldKeepOpen())
            Visible = false;
    }

    private bool shouldKeepOpen()
    {
        return (_style & HelpDisplayMode.KeepOpen) != 0;
    }

    private bool shouldLink()
    {
        return (_style & HelpDisplayMode.Link) != 0;
    }

    /// <summary>
    /// Shows the button and cancels any pending hide.
    /// </summary>
    private void linkedControl_MouseEnter(object sender, EventArgs e)
    {
        if (!shouldKeepOpen())
        {
            t.Stop();
            Visible = true;
        }
    }

    private void OnTick(object sender, EventArgs e)
    {
        Visible = false;
        t.Stop();
    }

    /// <summary>
    /// Unsubscribes from the previous control first so handlers do not pile up. Passing null
    /// unlinks the button and makes it visible.
    /// </summary>
    public void SetTarget(Control con)
    {
        if (_linkedControl != null)
        {
            _linkedControl.MouseEnter -= enterHandler;
            _linkedControl.MouseLeave -= leaveHandler;
        }
        _linkedControl = con;
        _initEventHandlers();
    }

    public Control GetTarget()
    {
        return _linkedControl;
    }

    /// <summary>
    /// Falls back to the label's source name only when the target is an ImageLabel, no explicit
    /// topic is set and the Link flag is clear.
    /// </summary>
    public string GetHelpTopic()
    {
        if (_linkedControl is ImageLabel && _capt == string.Empty && !shouldLink())
            return ((ImageLabel)_linkedControl).GetSourceName();
        return _capt;
    }

    public void SetHelpTopic(string text)
    {
        _capt = text;
    }

    /// <summary>
    /// Setting KeepOpen shows the button at once. Clearing it hides nothing until the next mouse
    /// leave.
    /// </summary>
    public void SetDisplayMode(HelpDisplayMode style)
    {
        _style = style;
        if (shouldKeepOpen())
        {
            t.Stop();
            Visible = true;
        }
    }

    public HelpDisplayMode GetDisplayMode()
    {
        return _style;
    }

    /// <summary>
    /// Flags that can be combined, for example KeepOpen | Link.
    /// </summary>
    [Flags]
    public enum HelpDisplayMode
    {
        KeepOpen = 1,
        Link = 2
    }
}

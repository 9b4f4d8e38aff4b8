/// <summary>
/// Arranges ImageToggleButton items from an observable list left to right in rows, wraps to a new
/// row when a button would pass the panel's right edge, and sets the panel's own height to fit the
/// rows. Layout is the one place that positions buttons, adds listed buttons to Controls and
/// removes controls no longer listed. A change to the item list, or to a spacing, margin or item
/// height, calls Layout while autoLayout is on. SetWrap and SetUniformHeight only store their flag,
/// so they take effect on the next Layout. PlaceholderHost items take up a fixed 6-pixel gap and
/// add no control.
/// </summary>
public sealed class AutoFlowPanel : System.Windows.Forms.Panel {
    private int leftMargin;
    private int topMargin;
    private int bottomMargin;
    private bool wrap;
    private bool autoLayout;
    private bool uniformHeight;
    private int itemHeight;
    private int horizontalSpacing;
    private int verticalSpacing;
    private ObservableList items;

    public AutoFlowPanel()
        : base()
    {
        wrap = true;
        autoLayout = true;
        uniformHeight = true;
        itemHeight = 30;
        horizontalSpacing = 1;
        verticalSpacing = 1;
        items = new ObservableList();
        this.AutoSize = false;
        // Every change to the list re-runs Layout unless autoLayout is off, so items added while
        // it is off are placed when SetAutoLayout(true) is called.
        this.items.AddChangeHandler(new System.EventHandler(delegate(object b, System.EventArgs c) {
            if (this.autoLayout)
            {
                this.Layout();
            }
        }));
    }

    public void SetWrap(bool b)
    {
        this.wrap = b;
    }

    public bool GetWrap()
    {
        return this.wrap;
    }

    public void SetUniformHeight(bool b)
    {
        this.uniformHeight = b;
    }

    public bool GetUniformHeight()
    {
        return this.uniformHeight;
    }

    public void SetItemHeight(int b)
    {
        this.itemHeight = b;
        if (this.autoLayout)
        {
            this.Layout();
        }
    }

    public int GetItemHeight()
    {
        return this.itemHeight;
    }

    public void SetHorizontalSpacing(int b)
    {
        this.horizontalSpacing = b;
        if (this.autoLayout)
        {
            this.Layout();
        }
    }

    public int GetHorizontalSpacing()
    {
        return this.horizontalSpacing;
    }

    public void SetVerticalSpacing(int b)
    {
        this.verticalSpacing = b;
        if (this.autoLayout)
        {
            this.Layout();
        }
    }

    public int GetVerticalSpacing()
    {
        return this.verticalSpacing;
    }

    public void SetLeftMargin(int b)
    {
        this.leftMargin = b;
        if (this.autoLayout)
        {
            this.Layout();
        }
    }

    public int GetLeftMargin()
    {
        return this.leftMargin;
    }

    public void SetTopMargin(int b)
    {
        this.topMargin = b;
        if (this.autoLayout)
        {
            this.Layout();
        }
    }

    public int GetTopMargin()
    {
        return this.topMargin;
    }

    public void SetBottomMargin(int b)
    {
        this.bottomMargin = b;
        if (this.autoLayout)
        {
            this.Layout();
        }
    }

    public int GetBottomMargin()
    {
        return this.bottomMargin;
    }

    public ObservableList GetItems()
    {
        return this.items;
    }

    public void SetAutoLayout(bool b)
    {
        // Only a real change of value does anything; switching on lays out at once to catch up
        // with list changes made while it was off.
        if (this.autoLayout != b)
        {
            this.autoLayout = b;
            if (this.autoLayout)
            {
                this.Layout();
            }
        }
    }

    public bool GetAutoLayout()
    {
        return this.autoLayout;
    }

    public new void Layout()
    {
        // b is the next item's top-left corner and c is the height of the tallest item in the
        // current row, which is the step down on a wrap.
        var b = new System.Drawing.Point(this.leftMargin, this.topMargin);
        var c = 0;
        ImageToggleButton f;

        // A button taken off the item list leaves the panel too.
        for (int i = this.Controls.Count - 1; i >= 0; i--)
        {
            if (!this.items.Contains(this.Controls[i]))
            {
                this.Controls.RemoveAt(i);
            }
        }

        // foreach casts each entry to HostBase, so a list entry of another type throws
        // InvalidCastException; HostBase items that are neither kind below are skipped.
        foreach (HostBase e in this.items) {
            if (e is ImageToggleButton)
            {
                f = (ImageToggleButton) e;
                f.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
                if (this.uniformHeight)
                {
                    f.Height = this.itemHeight;
                }
                // Wrapping needs b.X > 0, so an item wider than the panel still takes a row of its
                // own; wrapped rows begin at X 0. Example: width 100, three buttons 40 wide,
                // spacing 1, margins 0: the first two go at X 0 and 41, then 82 + 40 > 100 moves
                // the third to (0, 31).
                if (b.X > 0 && b.X + f.Width > this.Width && this.wrap)
                {
                    b.X = 0;
                    b.Y += c + this.verticalSpacing;
                    c = 0;
                }
                if (f.Height > c)
                {
                    c = f.Height;
                }
                f.Location = b;
                // The next X comes from the button's Right, so it uses the button's actual width.
                b.X = f.Right + this.horizontalSpacing;
                if (false == this.Controls.Contains(f))
                {
                    this.Controls.Add(f);
                }
            }
            else if (e is PlaceholderHost)
            {
                // A placeholder wraps by the same rule, counting itself as 6 pixels wide, but adds
                // no control.
                if (b.X > 0 && b.X + 6 > this.Width && this.wrap)
                {
                    b.X = 0;
                    b.Y += c + this.verticalSpacing;
                    c = 0;
                }
                b.X += 6 + this.horizontalSpacing;
            }
        }
        // The height covers the last row: in the three-button example, 31 + 30 + 0 gives 61.
        this.Height = b.Y + c + this.bottomMargin;
    }
}

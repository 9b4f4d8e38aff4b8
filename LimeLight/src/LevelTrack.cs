using System;
using System.Data;
using LimeLight.LLDataStructure;
/// <summary>
/// The scans below stop at the first entry past the requested level, so they assume entries are
/// stored in level order, rising or falling with the bounds.
/// </summary>
public class LevelTrack : System.Collections.IEnumerable, IDataTableManager
{
    private FixtureDefinition owner;
    private string name;
    /// <summary>
    /// Cursor for MoveNext, Current and Reset; -1 means before the first entry. It is separate from
    /// GetEnumerator, which walks items with its own enumerator.
    /// </summary>
    private int position = -1;
    /// <summary>
    /// Holds ColorSwatch entries; most members cast each entry to ColorSwatch, so an object of
    /// another type stored through SetItemAt makes those casts throw.
    /// </summary>
    protected System.Collections.ArrayList items;
    /// <summary>
    /// The bounds give the level range and its direction: InterpolateAtLevel needs LowerBound
    /// strictly below UpperBound to take the rising path, while GetItemBounds and FindNearestItem
    /// also count equal bounds as rising.
    /// </summary>
    public int UpperBound;
    public int LowerBound;
    /// <summary>
    /// Chooses between range lookup (snap) and level-to-level blending, and decides which columns
    /// GetDataTable creates.
    /// </summary>
    private LimeLight.LLDataStructure.__palType paletteType;
    public string Label;
    public bool IsHidden;
    /// <summary>
    /// Lets InterpolateAtLevel blend from the last entry back round to the first when the level
    /// lies past the last entry.
    /// </summary>
    public bool IsLooping;
    public string Description;
    /// <summary>
    /// When true, OnDataRowChanged ignores all row events.
    /// </summary>
    private bool suppressEvents;
    /// <summary>
    /// Built lazily by GetDataTable and cleared by SetPaletteType and StopDataTableManagement, so
    /// the next call rebuilds it.
    /// </summary>
    private System.Data.DataTable dataTable;
    private System.EventHandler dataTableUpdated;
    public LevelTrack(FixtureDefinition owner, string name)
    {
        this.owner = owner;
        this.name = name;
        this.items = new System.Collections.ArrayList();
        this.position = -1;
    }
    public LimeLight.LLDataStructure.__palType GetPaletteType()
    {
        return this.paletteType;
    }
    public void SetPaletteType(LimeLight.LLDataStructure.__palType type)
    {
        this.paletteType = type;
        // Dropping the cached table makes the next GetDataTable rebuild it with the columns for
        // the new type: Levels for snap, Time and Fade otherwise.
        this.dataTable = null;
    }
    public string GetName()
    {
        return this.name;
    }
    public FixtureDefinition GetOwner()
    {
        return this.owner;
    }
    public System.Collections.IEnumerator GetEnumerator()
    {
        return this.items.GetEnumerator();
    }
    /// <summary>
    /// Advances the shared cursor. After the last entry it returns false and resets to -1, so the
    /// next call starts at the first entry again. Example: with two entries, successive calls
    /// return true, true, false, then true.
    /// </summary>
    public bool MoveNext()
    {
        if (++this.position < this.items.Count)
        {
            return true;
        }
        this.position = -1;
        return false;
    }
    /// <summary>
    /// Reads the entry at the cursor. Before the first MoveNext, or after MoveNext has returned
    /// false, the cursor is -1 and ArrayList throws.
    /// </summary>
    public object Current()
    {
        return this.items[this.position];
    }
    public void Reset()
    {
        this.position = -1;
    }
    /// <summary>
    /// Maps a raw channel value to a level through the editor that channel.FindLevelFor returns,
    /// then looks up the swatch at that level. Returns null when no editor covers the value.
    /// </summary>
    public ColorSwatch GetItemAtPosition(Channel channel, float value)
    {
        AttributeEditorBase editor = channel.FindLevelFor(value);
        if (editor != null)
        {
            return this.GetItemAtLevel(editor.GetIndexForValue(value));
        }
        return null;
    }
    public ColorSwatch GetItemAtLevel(int level)
    {
        ColorSwatch right;
        float fraction;
        // Only the left entry is kept; the blend partner and the fraction are discarded.
        return this.InterpolateAtLevel(level, out right, out fraction);
    }
    /// <summary>
    /// Returns the entry at or before level x. Through the out values it also gives the following
    /// entry and how far x lies between the two, with 0 meaning at left. right stays null and
    /// lrFrac stays 0 for snap palettes, for exact matches and when x is past the last entry on a
    /// non-looping track.
    /// </summary>
    public ColorSwatch InterpolateAtLevel(int x, out ColorSwatch right, out float lrFrac)
    {
        right = null;
        lrFrac = 0f;
        // Snap entries cover the range between their first and second channels, in either order.
        // The first range containing x wins; if none does, the result is null.
        if (this.paletteType == LimeLight.LLDataStructure.__palType.snap)
        {
            foreach (ColorSwatch swatch in this.items)
            {
                int high = System.Math.Max(swatch.GetSecondChannel(), swatch.GetFirstChannel());
                int low = System.Math.Min(swatch.GetFirstChannel(), swatch.GetSecondChannel());
                if (low <= x && high >= x)
                {
                    return swatch;
                }
            }
            return null;
        }
        // An entry whose level equals x is returned at once, without a blend partner.
        foreach (ColorSwatch exact in this.items)
        {
            if (exact.GetThirdChannel() == x)
            {
                return exact;
            }
        }
        ColorSwatch left;
        if (this.LowerBound < this.UpperBound)
        {
            // Rising track: left starts at the first entry and moves on while each entry's
            // StartValue is below x, ending on the last entry before x. items must not be empty
            // here, because items[0] is read.
            left = (ColorSwatch)this.items[0];
            int index = 0;
            while (index < this.items.Count)
            {
                ColorSwatch candidate = (ColorSwatch)this.items[index];
                // The scan compares Palette.StartValue, but the fraction uses GetThirdChannel. Both must
                // hold the same level for the blend to line up.
                if (candidate.Palette.StartValue >= x)
                {
                    break;
                }
                left = candidate;
                index++;
            }
            if (index < this.items.Count)
            {
                right = (ColorSwatch)this.items[index];
                // Example: left at level 10, right at 30 and x 15 give (15 - 10) / (30 - 10) =
                // 0.25.
                lrFrac = (float)(x - left.GetThirdChannel()) / (float)(right.GetThirdChannel() - left.GetThirdChannel());
            }
            else if (this.IsLooping)
            {
                // Past the last entry on a looping track, the blend wraps to the first entry. The
                // span runs from left up to UpperBound and then from LowerBound to the first
                // entry.
                right = (ColorSwatch)this.items[0];
                // Example: LowerBound 0, UpperBound 100, left at 80 and first entry at 10 give a
                // span of 20 + 10 = 30, so x 90 yields 10 / 30, about 0.33.
                int span = this.UpperBound - left.GetThirdChannel() + (right.GetThirdChannel() - this.LowerBound);
                lrFrac = (float)(x - left.GetThirdChannel()) / (float)span;
                return left;
            }
        }
        else
        {
            // Falling track: left starts at the last entry and is kept if the first entry already
            // qualifies. Otherwise the scan stops at the first entry whose StartValue is at or
            // below x and takes the entry before it as left.
            left = (ColorSwatch)this.items[this.items.Count - 1];
            int index = 0;
            while (index < this.items.Count)
            {
                ColorSwatch candidate = (ColorSwatch)this.items[index];
                if (x >= candidate.Palette.StartValue)
                {
                    break;
                }
                left = candidate;
                index++;
            }
            if (index < this.items.Count)
            {
                right = (ColorSwatch)this.items[index];
                lrFrac = (float)(left.Palette.StartValue - x) / (float)(left.GetThirdChannel() - right.GetThirdChannel());
            }
            else if (this.IsLooping)
            {
                right = (ColorSwatch)this.items[0];
                // Example: LowerBound 100, UpperBound 0, left at 20 and first entry at 90 give a
                // span of (20 - 0) + (100 - 90) = 30, so x 10 yields (20 - 10) / 30, about 0.33.
                int span = left.GetThirdChannel() - this.UpperBound + (this.LowerBound - right.GetThirdChannel());
                lrFrac = (float)(left.GetThirdChannel() - x) / (float)span;
                return left;
            }
        }
        // Also reached past the last entry on a non-looping track, where right stays null and
        // lrFrac stays 0.
        return left;
    }
    /// <summary>
    /// Gives the level span an entry covers. Snap entries report their own first and second
    /// channels. Otherwise the entry is found by reference. On a rising track it runs from its
    /// level to the next entry's level, or to UpperBound for the last entry; on a falling track it
    /// runs from the previous entry's level, or LowerBound for the first, to its own level.
    /// Example: rising levels 0, 40, 70 with UpperBound 100 give 40..70 for the middle entry and
    /// 70..100 for the last.
    /// </summary>
    public void GetItemBounds(ColorSwatch swatch, out int start, out int end)
    {
        if (this.paletteType == LimeLight.LLDataStructure.__palType.snap)
        {
            start = swatch.GetFirstChannel();
            end = swatch.GetSecondChannel();
            return;
        }
        int i = 0;
        while (i < this.items.Count)
        {
            if (this.items[i] == swatch)
            {
                if (this.LowerBound <= this.UpperBound)
                {
                    start = swatch.GetThirdChannel();
                    if (++i < this.items.Count)
                    {
                        end = ((ColorSwatch)this.items[i]).GetThirdChannel();
                    }
                    else
                    {
                        end = this.UpperBound;
                    }
                    return;
                }
                end = swatch.GetThirdChannel();
                if (--i >= 0)
                {
                    start = ((ColorSwatch)this.items[i]).GetThirdChannel();
                    return;
                }
                start = this.LowerBound;
                return;
            }
            else
            {
                i++;
            }
        }
        // Reached only when the swatch is not one of this track's entries, as compared by
        // reference.
        throw new LightingException("Those tricksy mimes told me to put this here where I wouldn't be able to find it normally.  Don't be a Steve.");
    }
    /// <summary>
    /// Finds the entry nearest x. Snap palettes use range containment and return null when no range
    /// contains x. Otherwise an exact level match wins. If not, take the last entry at or below x
    /// and move to the next entry once x is at least halfway across that entry's StartValue..EndValue span.
    /// Returns null when x is below every entry.
    /// </summary>
    public ColorSwatch FindItemAtOrBefore(int x)
    {
        if (this.paletteType == LimeLight.LLDataStructure.__palType.snap)
        {
            foreach (ColorSwatch swatch in this.items)
            {
                if (swatch.GetFirstChannel() <= x && swatch.GetSecondChannel() >= x)
                {
                    return swatch;
                }
            }
            return null;
        }
        foreach (ColorSwatch exact in this.items)
        {
            if (exact.GetThirdChannel() == x)
            {
                return exact;
            }
        }
        ColorSwatch previous = null;
        for (int i = 0; i < this.items.Count; i++)
        {
            ColorSwatch candidate = (ColorSwatch)this.items[i];
            // Stops at the first level above x. With entries at 0, 20, 40 and x 25, the entry at
            // 20 is kept.
            if (candidate.GetThirdChannel() > x)
            {
                break;
            }
            previous = candidate;
        }
        if (previous != null)
        {
            GridSize2 palette = previous.Palette;
            // Example: with StartValue 20, EndValue 40 and x 25, the fraction is 0.25, so the earlier entry is
            // kept. A zero-width span (EndValue equal to StartValue) divides by zero in float and yields
            // infinity or NaN instead of throwing.
            float fraction = (float)(x - palette.StartValue) / (float)(palette.EndValue - palette.StartValue);
            if (fraction < 0.5)
            {
                return previous;
            }
            // The next entry is fetched at YOffset + 1, which relies on the previous entry's
            // YOffset matching its position in items. When no next entry exists, the previous one
            // is kept.
            if (palette.YOffset + 1 < this.GetItemCount())
            {
                return (ColorSwatch)this.items[palette.YOffset + 1];
            }
            return previous;
        }
        else
        {
            return previous;
        }
    }
    /// <summary>
    /// A negative index throws. An index equal to Count is pulled back to the last entry, and
    /// anything larger throws. Example: with 5 entries, index 5 returns entry 4 and index 6 throws.
    /// </summary>
    public ColorSwatch GetItemChecked(int index)
    {
        if (index < 0)
        {
            throw new LightingException("Really? You're including the negative numbers?");
        }
        if (index >= this.items.Count)
        {
            index--;
            if (index >= this.items.Count)
            {
                throw new LightingException("One uses modular arithmetic, surely.");
            }
        }
        return (ColorSwatch)this.items[index];
    }
    /// <summary>
    /// Same index rules as GetItemChecked, but returns null instead of throwing when the entry is
    /// not an ImageSwatch.
    /// </summary>
    public ImageSwatch GetMarkerAt(int index)
    {
        if (index < 0)
        {
            throw new LightingException("Really? You're including the negative numbers?");
        }
        if (index >= this.items.Count)
        {
            index--;
            if (index >= this.items.Count)
            {
                throw new LightingException("One uses modular arithmetic, surely.");
            }
        }
        return this.items[index] as ImageSwatch;
    }
    public void SetItemAt(int index, object item)
    {
        this.items[index] = item;
    }
    public void AddItem(ColorSwatch swatch)
    {
        this.items.Add(swatch);
    }
    /// <summary>
    /// Returns the first entry in list order whose level is at or above level on a rising track, or
    /// at or below it on a falling one, and falls back to the first entry when none qualifies.
    /// Levels above UpperBound on a rising track, or above LowerBound on a falling one, throw.
    /// </summary>
    public ColorSwatch FindNearestItem(int level)
    {
        if (this.UpperBound >= this.LowerBound)
        {
            if (level > this.UpperBound)
            {
                throw new LightingException("Go home, it's past your bedtime.");
            }
            ColorSwatch found = (ColorSwatch)this.items[0];
            // Walking backwards and overwriting found leaves the lowest qualifying index. Example:
            // levels 0, 10, 20 and a requested level of 15 give the entry at 20.
            for (int i = this.items.Count - 1; i >= 0; i--)
            {
                if (((ColorSwatch)this.items[i]).GetThirdChannel() >= level)
                {
                    found = (ColorSwatch)this.items[i];
                }
            }
            return found;
        }
        else
        {
            if (level > this.LowerBound)
            {
                throw new LightingException("Go home, it's past your bedtime.");
            }
            ColorSwatch current = (ColorSwatch)this.items[0];
            ColorSwatch result = current;
            for (int j = this.items.Count - 1; j >= 0; j--)
            {
                if (((ColorSwatch)this.items[j]).GetThirdChannel() <= level)
                {
                    result = (ColorSwatch)this.items[j];
                    current = (ColorSwatch)this.items[j];
                }
            }
            return result;
        }
    }
    public int GetItemCount()
    {
        return this.items.Count;
    }
    public override string ToString()
    {
        if (this.paletteType == LimeLight.LLDataStructure.__palType.snap)
        {
            return "SnapPal";
        }
        return "CastPal";
    }
    public ColorSwatch GetItemAt(int index)
    {
        return (ColorSwatch)this.items[index];
    }
    /// <summary>
    /// Builds the table once and returns the same instance until the cache is cleared. Columns are
    /// Colour (an Image), Name and Notes, then Levels for snap palettes or Time and Fade otherwise.
    /// Each entry supplies its own row through GetDataRow.
    /// </summary>
    public System.Data.DataTable GetDataTable()
    {
        if (this.dataTable == null)
        {
            this.dataTable = new System.Data.DataTable("PalData");
            System.Data.DataTable syncRoot;
            // The lock is held on the new table while its columns, rows and handlers are set up.
            System.Threading.Monitor.Enter(syncRoot = this.dataTable);
            try
            {
                System.Data.DataColumn column = this.dataTable.Columns.Add("Colour");
                column.DataType = typeof(System.Drawing.Image);
                this.dataTable.Columns.Add("Name");
                this.dataTable.Columns.Add("Notes");
                if (this.paletteType == LimeLight.LLDataStructure.__palType.snap)
                {
                    this.dataTable.Columns.Add("Levels", typeof(int));
                }
                else
                {
                    this.dataTable.Columns.Add("Time", typeof(int));
                    this.dataTable.Columns.Add("Fade", typeof(int));
                }
                foreach (ColorSwatch swatch in this.items)
                {
                    // Rows are added before the row handlers are attached, so filling the table
                    // does not create new swatches.
                    this.dataTable.Rows.Add(swatch.GetDataRow(this.dataTable));
                }
                this.dataTable.RowChanged += new System.Data.DataRowChangeEventHandler(this.OnDataRowChanged);
                // Deletions go to the same handler, which takes no action for them.
                this.dataTable.RowDeleting += new System.Data.DataRowChangeEventHandler(this.OnDataRowChanged);
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        return this.dataTable;
    }
    /// <summary>
    /// Acts only on added rows. It creates a swatch tied to this track and sets it from the row:
    /// Name and Notes always, then Levels for snap palettes or Time and Fade otherwise. Deletions
    /// and commits are ignored.
    /// </summary>
    private void OnDataRowChanged(object sender, System.Data.DataRowChangeEventArgs e)
    {
        if (!this.suppressEvents)
        {
            switch (e.Action)
            {
                case System.Data.DataRowAction.Delete:
                    break;
                case System.Data.DataRowAction.Add:
                {
                    // An ArgumentOutOfRangeException while reading cells or setting values ends
                    // the handling of that row without any error being raised.
                    try
                    {
                        ColorSwatch swatch = new ColorSwatch(this);
                        swatch.SetColorFormat(e.Row["Name"].ToString());
                        swatch.SetColorValue(e.Row["Notes"].ToString());
                        if (this.paletteType == LimeLight.LLDataStructure.__palType.snap)
                        {
                            // Empty cells arrive as DBNull and are skipped. The int casts depend
                            // on the int column types that GetDataTable declares.
                            if (!(e.Row["Levels"] is System.DBNull))
                            {
                                swatch.SetThirdChannel((int)e.Row["Levels"]);
                            }
                        }
                        else
                        {
                            if (!(e.Row["Time"] is System.DBNull))
                            {
                                swatch.SetFirstChannel((int)e.Row["Time"]);
                            }
                            if (!(e.Row["Fade"] is System.DBNull))
                            {
                                swatch.SetSecondChannel((int)e.Row["Fade"]);
                            }
                        }
                    }
                    catch (System.ArgumentOutOfRangeException)
                    {
                    }
                    break;
                }
                case System.Data.DataRowAction.Commit:
                    break;
                default:
                    break;
            }
        }
    }
    public void StopDataTableManagement()
    {
        // The next GetDataTable call builds a fresh table.
        this.dataTable = null;
    }
    public event System.EventHandler DataTableUpdated
    {
        add
        {
            this.dataTableUpdated += value;
        }
        remove
        {
            this.dataTableUpdated -= value;
        }
    }
}
/// <summary>
/// Carries an x, y pair as read-only doubles.
/// </summary>
public sealed class CoordinateEventArgs : System.EventArgs
{
    public readonly double X;
    public readonly double Y;
    public CoordinateEventArgs(double x, double y)
    {
        this.X = x;
        this.Y = y;
    }
}
/// <summary>
/// Displays the wrapped universe through its ToString(true) overload.
/// </summary>
internal sealed class UniverseWrapper
{
    public LimeLight.LLDataStructure.Universe Universe;
    public UniverseWrapper(LimeLight.LLDataStructure.Universe universe)
    {
        this.Universe = universe;
    }
    public override string ToString()
    {
        return this.Universe.ToString(true);
    }
}
public sealed class ItemEventArgs2 : System.EventArgs
{
    public VerticalScrollBar.ScrollChangeKind Source;
    public Fader.FadeCommand Target;
    /// <summary>
    /// Target stays at its default value when this constructor is used.
    /// </summary>
    public ItemEventArgs2(VerticalScrollBar.ScrollChangeKind type)
    {
        this.Source = type;
    }
    public ItemEventArgs2(VerticalScrollBar.ScrollChangeKind type, Fader.FadeCommand num)
    {
        this.Source = type;
        this.Target = num;
    }
}
/// <summary>
/// Shows text in a label until the panel is clicked, then in a text box. Only one of the two is
/// visible at a time, and which one is visible tells CommitEdit whether an edit is under way.
/// </summary>
public sealed class InlineEditPanel : System.Windows.Forms.Panel
{
    private System.ComponentModel.IContainer components = null;
    private InlineTextBox textBox = new InlineTextBox();
    private System.Windows.Forms.Label label = new System.Windows.Forms.Label();
    /// <summary>
    /// Handlers that can veto a commit by setting Cancel; they receive the text box as sender.
    /// </summary>
    private System.ComponentModel.CancelEventHandler committing;
    /// <summary>
    /// The last committed or assigned text; the label and text box are both refreshed from it.
    /// </summary>
    private string currentText = string.Empty;
    private InlineEditPanel.TextCommittedHandler valueChanged;
    /// <summary>
    /// Result of the last commit attempt; false after a handler cancelled.
    /// </summary>
    private bool accepted = true;
    /// <summary>
    /// The label is inset 3 pixels on the left and made 6 pixels narrower than the panel, and the
    /// text box takes the panel's full size. These sizes are set once here and do not follow later
    /// resizes of the panel.
    /// </summary>
    public InlineEditPanel()
    {
        this.InitializeComponent();
        this.SuspendLayout();
        base.BackColor = System.Drawing.Color.Transparent;
        base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.label.Left = 3;
        this.label.Top = 0;
        this.label.Visible = true;
        this.textBox.Visible = false;
        this.label.Width = base.Width - 6;
        this.label.Height = base.Height;
        this.textBox.Size = base.Size;
        base.Controls.Add(this.label);
        base.Controls.Add(this.textBox);
        this.textBox.DoubleClick += new System.EventHandler(this.OnTextBoxDoubleClick);
        this.label.Click += new System.EventHandler(this.OnLabelClick);
        this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPress);
        this.textBox.Validated += new System.EventHandler(this.OnTextBoxValidated);
        this.ResumeLayout();
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Each time the panel gets a parent, subscribes OnParentFocusLost to that parent's Leave and
    /// LostFocus. When that parent is itself re-parented, it subscribes to the grandparent's events
    /// as well.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.ParentChanged += delegate(object sender, System.EventArgs args)
        {
            if (this.Parent == null)
            {
                return;
            }
            this.Parent.Leave += new System.EventHandler(this.OnParentFocusLost);
            this.Parent.LostFocus += new System.EventHandler(this.OnParentFocusLost);
            this.Parent.ParentChanged += delegate(object sender1, System.EventArgs args1)
            {
                if (this.Parent != null && this.Parent.Parent != null)
                {
                    this.Parent.Parent.LostFocus += new System.EventHandler(this.OnParentFocusLost);
                    this.Parent.Parent.Leave += new System.EventHandler(this.OnParentFocusLost);
                }
            };
        };
        this.ResumeLayout(false);
    }
    public void AddCommitting(System.ComponentModel.CancelEventHandler handler)
    {
        this.committing += handler;
    }
    public void RemoveCommitting(System.ComponentModel.CancelEventHandler handler)
    {
        this.committing -= handler;
    }
    private void OnParentFocusLost(object sender, System.EventArgs e)
    {
    }
    /// <summary>
    /// Enter, double-click, validation, losing focus and leaving all try to commit. CommitEdit
    /// returns early once the label is showing again, so only the first of these commits.
    /// </summary>
    private void OnTextBoxDoubleClick(object sender, System.EventArgs e)
    {
        this.CommitEdit();
    }
    private void OnTextBoxValidated(object sender, System.EventArgs e)
    {
        this.CommitEdit();
    }
    private void OnTextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            this.CommitEdit();
        }
    }
    /// <summary>
    /// A click on the label is routed to the panel's own OnClick, so clicking either control starts
    /// editing.
    /// </summary>
    private void OnLabelClick(object sender, System.EventArgs e)
    {
        this.OnClick(e);
    }
    /// <summary>
    /// Does nothing when the panel is disabled or not editing. Otherwise it asks the committing
    /// handlers first, and if any sets Cancel the text box stays open with its text. On acceptance
    /// the text becomes the current value, the label returns, and value-changed handlers receive it
    /// with an empty detail and a default SearchResult.
    /// </summary>
    private void CommitEdit()
    {
        if (!base.Enabled)
        {
            return;
        }
        if (this.label.Visible)
        {
            return;
        }
        System.ComponentModel.CancelEventArgs cancelEventArgs = new System.ComponentModel.CancelEventArgs(false);
        if (this.committing != null)
        {
            this.committing(this.textBox, cancelEventArgs);
        }
        if (cancelEventArgs.Cancel)
        {
            this.accepted = false;
        }
        else
        {
            this.accepted = true;
        }
        if (!this.accepted)
        {
            return;
        }
        this.currentText = this.textBox.Text;
        this.label.Text = this.currentText;
        this.textBox.Visible = false;
        this.label.Visible = true;
        this.RaiseValueChanged(this.currentText, string.Empty, default(SearchResult));
    }
    /// <summary>
    /// Starts editing by loading the current text into the text box and hiding the label, then
    /// raises Click for subscribers.
    /// </summary>
    protected override void OnClick(System.EventArgs ea)
    {
        this.textBox.Text = this.currentText;
        this.label.Visible = false;
        this.textBox.Visible = true;
        base.OnClick(ea);
    }
    protected override void OnLostFocus(System.EventArgs e)
    {
        this.CommitEdit();
        base.OnLostFocus(e);
    }
    protected override void OnLeave(System.EventArgs e)
    {
        this.CommitEdit();
        base.OnLeave(e);
    }
    public override string Text
    {
        get
        {
            return this.currentText;
        }
        // Stores the value and then posts the control update to the UI thread, without waiting
        // for it, when called from another thread. Setting the text does not raise the
        // value-changed event.
        set
        {
            this.currentText = value;
            InlineEditPanel.UpdateTextHandler handler = new InlineEditPanel.UpdateTextHandler(this.UpdateText);
            if (this.InvokeRequired)
            {
                base.BeginInvoke(handler);
                return;
            }
            handler();
        }
    }
    private void UpdateText()
    {
        this.textBox.Text = this.currentText;
        this.label.Text = this.currentText;
    }
    /// <summary>
    /// Wraps the values in FileEventArgs only when handlers are attached.
    /// </summary>
    protected void RaiseValueChanged(string value, string detail, SearchResult result)
    {
        if (this.valueChanged != null)
        {
            FileEventArgs args = new FileEventArgs(value, detail, result);
            this.valueChanged(this, args);
        }
    }
    public void AddValueChanged(InlineEditPanel.TextCommittedHandler handler)
    {
        this.valueChanged += handler;
    }
    public void RemoveValueChanged(InlineEditPanel.TextCommittedHandler handler)
    {
        this.valueChanged -= handler;
    }
    private delegate void UpdateTextHandler();
    public delegate void TextCommittedHandler(object sender, FileEventArgs args);
}
public sealed class ImageEventArgs : System.EventArgs
{
    public System.Drawing.Image Image;
    public int Index;
    /// <summary>
    /// Image starts null; only the index is set here.
    /// </summary>
    public ImageEventArgs(int index)
    {
        this.Image = null;
        this.Index = index;
    }
}
/// <summary>
/// Reads the known attributes of one node into six string fields and collects everything else as
/// serialized text.
/// </summary>
internal sealed class XmlAttributeReader
{
    public string FirstValue;
    public string SecondValue;
    public string ThirdValue;
    public string FourthValue;
    public string FifthValue;
    public string SixthValue;
    public LayoutNodeReader ParentNode;
    public XmlAttributeReader(System.Xml.XmlNode universeNode, System.Collections.ArrayList usedTags, LayoutNodeReader driver)
    {
        // Names are lowercased before lookup, so matching ignores case; for example an attribute
        // named PortNum fills FourthValue.
        foreach (System.Xml.XmlAttribute xmlAttribute in universeNode.Attributes)
        {
            string attributeName;
            if ((attributeName = xmlAttribute.Name.ToLower()) != null)
            {
                int key;
                // The name-to-slot map is built on first use and kept in the shared LookupTables
                // field for later readers.
                if (LookupTables.NameIdMapTwenty == null)
                {
                    System.Collections.Generic.Dictionary<string, int> dictionary = new System.Collections.Generic.Dictionary<string, int>(6);
                    dictionary.Add("number", 0);
                    dictionary.Add("userid", 1);
                    dictionary.Add("type", 2);
                    dictionary.Add("portnum", 3);
                    dictionary.Add("ipaddress", 4);
                    dictionary.Add("comport", 5);
                    LookupTables.NameIdMapTwenty = dictionary;
                }
                if (LookupTables.NameIdMapTwenty.TryGetValue(attributeName, out key))
                {
                    // Each case ends with continue, which skips the serialization below, so
                    // recognised attributes do not land in usedTags.
                    switch (key)
                    {
                        case 0:
                        {
                            this.FirstValue = xmlAttribute.InnerText;
                            continue;
                        }
                        case 1:
                        {
                            this.SecondValue = xmlAttribute.InnerText;
                            continue;
                        }
                        case 2:
                        {
                            this.ThirdValue = xmlAttribute.InnerText;
                            continue;
                        }
                        case 3:
                        {
                            this.FourthValue = xmlAttribute.InnerText;
                            continue;
                        }
                        case 4:
                        {
                            this.FifthValue = xmlAttribute.InnerText;
                            continue;
                        }
                        case 5:
                        {
                            this.SixthValue = xmlAttribute.InnerText;
                            continue;
                        }
                    }
                }
            }
            // Attributes that are not in the map are serialized into usedTags.
            usedTags.Add(ProfileDocument.SerializeNode(xmlAttribute));
        }
        // Every child node is serialized into usedTags as well; none of them is parsed here.
        foreach (System.Xml.XmlNode node in universeNode)
        {
            usedTags.Add(ProfileDocument.SerializeNode(node));
        }
        this.ParentNode = driver;
    }
}
/// <summary>
/// Getters defer to the base class, while setters write the inherited fields directly without
/// calling the base setters.
/// </summary>
internal sealed class NamedStringValue : FixtureDefinition
{
    public NamedStringValue(string name)
        : base(name)
    {
    }
    public override string GetTitle()
    {
        return base.GetTitle();
    }
    public override void SetTitle(string value)
    {
        this.title = value;
    }
    public override string GetCategory()
    {
        return base.GetCategory();
    }
    public override void SetCategory(string value)
    {
        this.category = value;
    }
    public override string GetNotes()
    {
        return base.GetNotes();
    }
    public override void SetNotes(string value)
    {
        this.notes = value;
    }
}
public sealed class LevelChangedEventArgs2 : System.EventArgs
{
    public int Row;
    public int Column;
    public TreeGridRow Owner;
    /// <summary>
    /// parameterNum is stored as Row and gridNum as Column.
    /// </summary>
    public LevelChangedEventArgs2(TreeGridRow track, int parameterNum, int gridNum)
    {
        this.Owner = track;
        this.Row = parameterNum;
        this.Column = gridNum;
    }
}
/// <summary>
/// Holds one window type and the state needed to recreate it: bounds, an auto-hide flag and an
/// array of parameter values that outlive any single form instance.
/// </summary>
public sealed class FormHost
{
    private LimeLight.GUI.__FormTypes formType;
    /// <summary>
    /// Empty means no bounds are known yet. In that case GetForm leaves a new form where it opens,
    /// and WriteXmlState writes nothing.
    /// </summary>
    private System.Drawing.Rectangle savedBounds = System.Drawing.Rectangle.Empty;
    private System.Windows.Forms.Form form;
    /// <summary>
    /// Parameter values for custom-frame forms, kept across re-creation and written out as
    /// parameterN elements.
    /// </summary>
    private object[] savedValues;
    /// <summary>
    /// Set while GetForm restores bounds, so the Move and Resize events that restoring raises do
    /// not overwrite savedBounds.
    /// </summary>
    private bool suppressBoundsUpdate;
    private bool autoHide;
    public FormHost(LimeLight.GUI.__FormTypes formType)
    {
        this.formType = formType;
    }
    /// <summary>
    /// Returns the current form, creating a new one when none exists or the old one was disposed. A
    /// new form gets bound-tracking handlers, removal from FormManager.dynamicForms on close,
    /// custom-frame setup and the saved bounds, and then receives the saved values.
    /// </summary>
    public System.Windows.Forms.Form GetForm()
    {
        if (this.form == null || this.form.IsDisposed)
        {
            this.form = FormHost.CreateForm(this.formType);
            this.form.Resize += new System.EventHandler(this.OnFormBoundsChanged);
            this.form.Move += new System.EventHandler(this.OnFormBoundsChanged);
            this.form.FormClosed += delegate(object sender, System.Windows.Forms.FormClosedEventArgs e)
            {
                FormManager.dynamicForms.Remove(this);
            };
            CustomFrameForm frame;
            if ((frame = (this.form as CustomFrameForm)) != null)
            {
                frame.AddStateChanged(new PairStatusHandler(this.OnFrameStateChanged));
                // The custom frame is on while auto-hide is off. Later frame state changes flip
                // autoHide through OnFrameStateChanged.
                frame.SetCustomFrame(!this.GetAutoHide());
                if (frame.GetStartupMode() > 0)
                {
                    // On the first creation, the value array gets as many slots as GetStartupMode
                    // reports. It is seeded from the frame's Offsets as far as both lengths reach.
                    if (this.savedValues == null)
                    {
                        this.savedValues = new object[frame.GetStartupMode()];
                        int[] offsets;
                        if ((offsets = frame.Offsets) != null)
                        {
                            for (int i = 0; i < System.Math.Min(this.savedValues.Length, offsets.Length); i++)
                            {
                                this.savedValues[i] = offsets[i];
                            }
                        }
                    }
                    else if (this.savedValues.Length < frame.GetStartupMode())
                    {
                        // A stored array shorter than the form expects is grown with its values
                        // kept; a longer one is left as it is. Example: two stored values and a
                        // count of 4 give four slots, and the last two are set to 0 below.
                        object[] array = new object[frame.GetStartupMode()];
                        for (int j = 0; j < this.savedValues.Length; j++)
                        {
                            array[j] = this.savedValues[j];
                        }
                        this.savedValues = array;
                    }
                    // Unset slots become a boxed int 0, so every slot has a value when the array
                    // is pushed to the form.
                    for (int k = 0; k < this.savedValues.Length; k++)
                    {
                        if (this.savedValues[k] == null)
                        {
                            this.savedValues[k] = 0;
                        }
                    }
                }
                frame.AddValueChanged(new AbzEventHandler(this.OnFormValueChanged));
            }
            if (this.savedBounds != System.Drawing.Rectangle.Empty)
            {
                // Location is always restored. Size is restored only for sizable borders, and not
                // for a CustomFrameForm whose border flags are 0.
                this.suppressBoundsUpdate = true;
                this.form.Location = this.savedBounds.Location;
                if (this.form.FormBorderStyle == System.Windows.Forms.FormBorderStyle.Sizable || this.form.FormBorderStyle == System.Windows.Forms.FormBorderStyle.SizableToolWindow)
                {
                    if (!(this.form is CustomFrameForm) || ((CustomFrameForm)this.form).GetBorderFlags() != 0)
                    {
                        this.form.Size = this.savedBounds.Size;
                    }
                }
                this.suppressBoundsUpdate = false;
            }
            // Runs after the value array is settled, so the form starts with the stored values.
            this.PushValuesToForm();
        }
        return this.form;
    }
    private void OnFrameStateChanged(CustomFrameForm sender, FlagEventArgs args)
    {
        // An active state turns auto-hide off; an inactive one turns it on.
        this.SetAutoHide(!args.IsActive);
    }
    public bool GetAutoHide()
    {
        return this.autoHide;
    }
    public void SetAutoHide(bool value)
    {
        this.autoHide = value;
    }
    public System.Windows.Forms.Form GetExistingForm()
    {
        return this.form;
    }
    private void OnFormBoundsChanged(object sender, System.EventArgs ea)
    {
        if (!this.suppressBoundsUpdate)
        {
            this.savedBounds.X = this.form.Left;
            this.savedBounds.Y = this.form.Top;
            this.savedBounds.Height = this.form.Height;
            this.savedBounds.Width = this.form.Width;
        }
    }
    private void OnFormValueChanged(object sender, ObjectIndexEventArgs e)
    {
        // Updates from the form whose position lies outside the array are dropped.
        if (this.savedValues != null && e.Position < this.savedValues.Length)
        {
            this.savedValues[e.Position] = e.Item;
        }
    }
    /// <summary>
    /// Only custom-frame forms receive values, and only once an array exists.
    /// </summary>
    public void PushValuesToForm()
    {
        if (this.form is CustomFrameForm && this.savedValues != null)
        {
            ((CustomFrameForm)this.form).HandleHostMessage(this.savedValues);
        }
    }
    public LimeLight.GUI.__FormTypes GetFormType()
    {
        return this.formType;
    }
    public bool IsFormVisible()
    {
        return this.form != null && this.form.Visible;
    }
    /// <summary>
    /// With a live form, the bounds are applied first and then the form's resulting location and
    /// size are recorded. Without a form, r is stored for the next GetForm.
    /// </summary>
    public void SetSavedBounds(System.Drawing.Rectangle r)
    {
        if (this.form != null)
        {
            this.form.SetDesktopBounds(r.X, r.Y, r.Width, r.Height);
            this.savedBounds = new System.Drawing.Rectangle(this.form.Location, this.form.Size);
            return;
        }
        this.savedBounds = r;
    }
    public System.Drawing.Rectangle GetSavedBounds()
    {
        return this.savedBounds;
    }
    public void SetSavedValues(object[] parameters)
    {
        this.savedValues = parameters;
    }
    public object[] GetSavedValues()
    {
        return this.savedValues;
    }
    /// <summary>
    /// Writes a window element holding the type name, visibility, saved bounds, the auto-hide flag
    /// as frozen, and one parameterN element per non-null value. Hosts with empty bounds write
    /// nothing, and the result is always 0.
    /// </summary>
    public int WriteXmlState(System.Xml.XmlTextWriter xtw)
    {
        if (this.savedBounds != System.Drawing.Rectangle.Empty)
        {
            xtw.WriteStartElement("window");
            xtw.WriteAttributeString("type", System.Enum.GetName(typeof(LimeLight.GUI.__FormTypes), this.formType));
            xtw.WriteElementString("visible", this.IsFormVisible().ToString());
            xtw.WriteElementString("left", this.savedBounds.X.ToString());
            xtw.WriteElementString("top", this.savedBounds.Y.ToString());
            xtw.WriteElementString("width", this.savedBounds.Width.ToString());
            xtw.WriteElementString("height", this.savedBounds.Height.ToString());
            xtw.WriteElementString("frozen", this.autoHide.ToString());
            if (this.savedValues != null)
            {
                for (int i = 0; i < this.savedValues.Length; i++)
                {
                    if (this.savedValues[i] != null)
                    {
                        xtw.WriteElementString("parameter" + i, this.savedValues[i].ToString());
                    }
                }
            }
            xtw.WriteEndElement();
        }
        return 0;
    }
    /// <summary>
    /// Maps each form type to a new form instance; a type with no case gives null. Forms that
    /// implement IToggleable are queued with FixtureRefreshWorker as soon as they are created.
    /// </summary>
    public static System.Windows.Forms.Form CreateForm(LimeLight.GUI.__FormTypes fi)
    {
        System.Windows.Forms.Form form = null;
        switch (fi)
        {
            case LimeLight.GUI.__FormTypes.Intensity:
            {
                form = new NumberedPanel();
                break;
            }
            case LimeLight.GUI.__FormTypes.Movement:
            {
                form = new MovePaletteForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.Col:
            {
                form = new PaletteColumn();
                break;
            }
            case LimeLight.GUI.__FormTypes.Gobo:
            {
                form = new PaletteForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.Beam:
            {
                form = new BeamControl();
                break;
            }
            case LimeLight.GUI.__FormTypes.Other:
            {
                form = new PaletteFrameView();
                break;
            }
            case LimeLight.GUI.__FormTypes.Lamp:
            {
                form = new LampDialog();
                break;
            }
            case LimeLight.GUI.__FormTypes.ShapeGen:
            {
                form = new FixtureListForm2();
                break;
            }
            case LimeLight.GUI.__FormTypes.Fixtures:
            {
                form = new FixturePageForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.FixtGroups:
            {
                form = new FixtureGroupsForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.Generics:
            {
                form = new FixtureStripForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.Submasters:
            {
                form = new PulseSequenceForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.Subkeys:
            {
                form = new MainForm3();
                break;
            }
            case LimeLight.GUI.__FormTypes.Masters:
            {
                form = new MainForm2();
                break;
            }
            case LimeLight.GUI.__FormTypes.LiveStack:
            {
                // The live stack view is a CuePanel bound to the show's master cue, with the close
                // prompt and the panel turned off.
                CuePanel cuePanel = new CuePanel("Unknown CueList");
                cuePanel.SetPromptOnClose(false);
                cuePanel.SetPanelVisible(false);
                cuePanel.SetSource(new CueBinding((Fixture2)AppController.Show.GetMasterCue(), null));
                form = cuePanel;
                break;
            }
            case LimeLight.GUI.__FormTypes.Timing:
            {
                form = new PulseGenListForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.CustomPals:
            {
                form = new PalettePickerForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.OutputView:
            {
                form = new PlotForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.CueEdit:
            {
                form = new CuePanel();
                break;
            }
            case LimeLight.GUI.__FormTypes.CueListEdit:
            {
                form = new CueListForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.StateLibrary:
            {
                // The three library views share StateBrowserForm and differ only in the
                // collection, item type and name they pass.
                form = new StateBrowserForm(AppController.ActiveProject().GetStaticStateList(), typeof(LimeLight.LLDataStructure.StaticState), "StateLibrary", true);
                break;
            }
            case LimeLight.GUI.__FormTypes.CueLibrary:
            {
                form = new StateBrowserForm(AppController.ActiveProject().GetCueCollection(), typeof(LimeLight.LLDataStructure.Cue), "CueLibrary");
                break;
            }
            case LimeLight.GUI.__FormTypes.CueListLibrary:
            {
                form = new StateBrowserForm(AppController.ActiveProject().GetCueListCollection(), typeof(LimeLight.LLDataStructure.CueList), "CueListLibrary");
                break;
            }
            case LimeLight.GUI.__FormTypes.FixtManager:
            {
                form = new FixtureManagerForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.UnivManager:
            {
                form = new MainForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.MidiManager:
            {
                form = new MidiManagerForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.ManualChase:
            {
                form = new CueListPlayerForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.AutoChase:
            {
                form = new ShapeGeneratorForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.KeyBindings:
            {
                form = new SettingsForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.InputBindings:
            {
                form = new MidiHotkeyForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.Options:
            {
                form = new PreferencesForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.CommandLine:
            {
                form = new MainForm5();
                break;
            }
            case LimeLight.GUI.__FormTypes.GraphControlFrm:
            {
                form = new FixtureListForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.OverideControl:
            {
                form = new OptionsForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.LockControl:
            {
                form = new LockControlForm();
                break;
            }
            case LimeLight.GUI.__FormTypes.MidiSubmasters:
            {
                form = new FileListForm();
                break;
            }
        }
        IToggleable toggleable;
        if ((toggleable = (form as IToggleable)) != null)
        {
            FixtureRefreshWorker.EnqueueItem(toggleable);
        }
        return form;
    }
    /// <summary>
    /// Displays the form type name split into words, with + between them.
    /// </summary>
    public override string ToString()
    {
        return this.SplitWords(System.Enum.GetName(typeof(LimeLight.GUI.__FormTypes), this.formType));
    }
    /// <summary>
    /// Inserts + before every character at or below Z except the first; that range covers capitals
    /// and also digits. inserted counts earlier insertions, so positions in the growing string stay
    /// aligned. Example: CueListEdit becomes Cue+List+Edit.
    /// </summary>
    private string SplitWords(string text)
    {
        int position = 0;
        int inserted = 0;
        foreach (char c in text.ToCharArray())
        {
            position++;
            if (c <= 'Z' && position > 1)
            {
                text = text.Insert(position - 1 + inserted++, "+");
            }
        }
        return text;
    }
}
/// <summary>
/// Holds a colour taken from a ColourStack, with a label, a colour space and nine slot numbers that
/// start at -1.
/// </summary>
public sealed class ColourCell : FixtureBase
{
    public int Slot1 = -1;
    public int Slot2 = -1;
    public int Slot3 = -1;
    public int Slot4 = -1;
    public int Slot5 = -1;
    public int Slot6 = -1;
    public int Slot7 = -1;
    public int Slot8 = -1;
    public int Slot9 = -1;
    private HsvColor colour;
    private string label = string.Empty;
    private ColourStack.__ColSpace colourSpace;
    private System.EventHandler changed;
    public ColourCell()
    {
    }
    public ColourCell(string name)
    {
        this.label = name;
    }
    public ColourCell(string name, ColourStack.__ColSpace space)
    {
        this.label = name;
        this.colourSpace = space;
    }
    public void AddChanged(System.EventHandler handler)
    {
        this.changed += handler;
    }
    public void RemoveChanged(System.EventHandler handler)
    {
        this.changed -= handler;
    }
    /// <summary>
    /// The clone gets the label, colour space and colour, but its slots are back at -1 and it has
    /// no change handlers.
    /// </summary>
    public ColourCell Clone()
    {
        return new ColourCell(this.label, this.colourSpace)
        {
            colour = this.colour
        };
    }
    /// <summary>
    /// Takes the stack's output colour first and then notifies the change handlers.
    /// </summary>
    public void UpdateFromStack(LimeLight.LLDataStructure.ColourStack stack)
    {
        this.colour = stack.GetOutputColor();
        if (this.changed != null)
        {
            this.changed(this, new System.EventArgs());
        }
    }
    public HsvColor GetOutputColour()
    {
        return this.colour;
    }
    public System.Drawing.Color GetColour()
    {
        return this.colour.ToColor();
    }
    public void SetColourSpace(ColourStack.__ColSpace space)
    {
        this.colourSpace = space;
    }
    public ColourStack.__ColSpace GetColourSpace()
    {
        return this.colourSpace;
    }
    public void SetLabel(string value)
    {
        this.label = value;
    }
    public string GetLabel()
    {
        return this.label;
    }
}
/// <summary>
/// Maps the 128 MIDI note numbers to equal-tempered frequencies, computed once when the type loads.
/// </summary>
public sealed class NoteFrequencyTable
{
    private static readonly double[] frequencies;
    private NoteFrequencyTable()
    {
    }
    /// <summary>
    /// Notes 0 to 127 are valid; any other value throws ArgumentOutOfRangeException.
    /// </summary>
    public static double GetFrequency(int noteNum)
    {
        if (noteNum < 0 || noteNum > 127)
        {
            throw new System.ArgumentOutOfRangeException("You can't have a MIDI note of a billion, damn Stevies. Why is it always you?");
        }
        return NoteFrequencyTable.frequencies[noteNum];
    }
    /// <summary>
    /// The scan picks the note whose frequency is at or below freq while the next note's is above
    /// it. The step after that moves up one note if the upper neighbour is closer in hertz.
    /// Example: 450 Hz lies between note 69 (440) and note 70 (about 466.16). It is 10 Hz from the
    /// lower note and about 16.16 Hz from the upper one, so 69 is returned.
    /// </summary>
    public static int GetNearestNote(double freq)
    {
        int note = 0;
        for (int i = 0; i < 127; i++)
        {
            note = i;
            if (freq < NoteFrequencyTable.GetFrequency(note + 1))
            {
                break;
            }
        }
        // Frequencies below note 1 return 0 without this rounding step. At or above note 127's
        // frequency the scan ends on 126, and rounding lifts the result to 127.
        if (note > 0 && note < 127)
        {
            double lower = NoteFrequencyTable.GetFrequency(note);
            double upper = NoteFrequencyTable.GetFrequency(note + 1);
            if (upper - freq < freq - lower)
            {
                note++;
            }
        }
        return note;
    }
    /// <summary>
    /// Note 69 is tuned to 440 Hz, and every 12 notes double the frequency: f = 440 * 2^((n - 69) /
    /// 12). Example: note 81 gives 880 Hz and note 60 about 261.63 Hz.
    /// </summary>
    static NoteFrequencyTable()
    {
        NoteFrequencyTable.frequencies = new double[128];
        int notesPerOctave = 12;
        double referenceFrequency = 440.0;
        int referenceNote = 69;
        for (int i = 0; i < NoteFrequencyTable.frequencies.Length; i++)
        {
            double octaves = (double)(i - referenceNote) / (double)notesPerOctave;
            NoteFrequencyTable.frequencies[i] = referenceFrequency * System.Math.Pow(2.0, octaves);
        }
    }
}

/*
 * Holds a comparer that orders tree nodes or strings by their text, plus a dialog that lays the
 * fixtures of the Fixtures page out on a grid. The dialog's constructor reads the fixture count
 * and zoom from that page, sizes its two sliders (columns and rows) and works out the grid
 * spacing. Organize walks the page's sorted fixtures in the chosen order, and setPosition gives
 * each one grid coordinates through a counter shared by reference. The page is then refreshed and
 * the dialog closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LimeLight;
using LimeLight.GUI;


/// A utility class to sort Trees by the text within the node
public sealed class TreeNodeTextComparer : System.Collections.IComparer
{
        public TreeNodeTextComparer()
        {
        }
        /// <summary>
        /// Reduces both arguments to text, so mixed TreeNode and string arguments can be compared.
        /// Any other type throws.
        /// </summary>
        public int Compare(object x, object y)
            {
                string tx;
                if (x is TreeNode)
                    tx = ((TreeNode)x).Text; /// sorting the contents of treeviews
                else if (x is string)
                    tx = (string)x; /// sorting a listbox
                else
                    throw new LightingException("IComparable unable to determine type.");
                string ty;
                if (y is TreeNode)
                    ty = ((TreeNode)y).Text; /// sorting the contents of treeviews
                else if (y is string)
                    ty = (string)y; /// sorting a listbox
                else
                    throw new LightingException("IComparable unable to determine type.");

                // Returning here keeps the tx[0] and ty[0] lookups further down away from empty
                // text.
                if (tx == string.Empty || ty == string.Empty) /// no need to go any further, also avoids some indexing errors
                    return tx.ToLower().CompareTo(ty.ToLower());

                if (tx.StartsWith("Zn")) { tx = tx.Substring(2); }
                if (ty.StartsWith("Zn")) { ty = ty.Substring(2); }
                // This check runs again because removing the "Zn" prefix from text that is exactly
                // "Zn" leaves it empty.
                if (tx == string.Empty || ty == string.Empty)
                    return tx.ToLower().CompareTo(ty.ToLower());

                if (tx.Contains(" ") && ty.Contains(" "))
                {
                    int nx = -1;
                    int ny = -1;
                    string[] bx = tx.Split(' ');
                    string[] by = ty.Split(' ');

                    // When both texts start with an integer, they are ordered by number. For
                    // example, "2 Wash" comes before "10 Spot", where plain text order would put
                    // "10" first.
                    if (int.TryParse(bx[0], out nx) && int.TryParse(by[0], out ny))
                    {
                        int res = nx.CompareTo(ny);
                        if (res != 0) { return res; }
                        // On equal numbers only the second word decides, so "3 Par Left" and "3
                        // Par Right" compare on "Par" and return 0.
                        if (bx.GetUpperBound(0) > 0 && by.GetUpperBound(0) > 0)
                        {
                            return bx[1].ToLower().CompareTo(by[1].ToLower());
                        }
                    }
                }

                /// ¬ is the symbol that keeps place holder groups in their own sorting order
                if (tx[0] == '\u00AC')
                {
                    if (ty[0] == '\u00AC')
                    { return (tx.Substring(1).ToLower().CompareTo(ty.Substring(1).ToLower())); }
                    return Math.Abs(tx.Substring(1).ToLower().CompareTo(ty.ToLower()));
                }
                if (ty[0] == '\u00AC')
                {
                    // When only y carries the marker, the result is negated instead, so the marked
                    // y again sorts later.
                    return Math.Abs(tx.ToLower().CompareTo(ty.Substring(1).ToLower())) * -1;
                }

                return tx.ToLower().CompareTo(ty.ToLower());
            }
}

public sealed class FixtureLayoutDialog : CustomFrameForm
{
    private System.ComponentModel.IContainer components = null;
    private ValueSlider colorTrackBarGreen;
    private ValueSlider colorTrackBarBlue;
    private ImageToggleButton createButton;
    private ImageToggleButton cancelButton;
    private RadioButton radioButtonTopBottom;
    private RadioButton radioButtonLeftRight;
    private Label lblCHLeftRight;
    private Label lblCHTopBottom;
    private Label lblCHHolder;
    private int cellsize;
    private int cellSpacing;
    private int fixtureTotal;

    public FixtureLayoutDialog()
    {
        InitializeComponent(); /// setup stock UI for this dialog 
        /// get fixtures, get top value then find multiple for it in picturebox units +1 
        FixturePageForm fixPanel = FormManager.GetFormInstance(__FormTypes.Fixtures) as FixturePageForm;
        fixtureTotal = fixPanel.GetPageData().GetFixtureCount();
        // Example: with a small-size width of 40, a zoom of 2 and a grid of 16, cellMinSize is 20.
        // cellOptSize is then (20/16+1)*16 = 32, bestFitSize is 64 and cellsize is 32. An exact
        // multiple still rounds up to the next grid step.
        int cellMinSize = (int)(fixtureDisplay.SizeSmall.Width / fixPanel.GetPageZoom());
        int cellOptSize = (cellMinSize / fixtureDisplay.GridSize + 1) * fixtureDisplay.GridSize;
        int bestFitSize = (int)(cellOptSize * fixPanel.GetPageZoom());
        cellsize = (int)(fixtureDisplay.GridSize * fixPanel.GetPageZoom());

        this.SuspendLayout();
        // Both sliders range up to the fixture count. With 10 fixtures the sliders start at 5
        // columns by 2 rows.
        colorTrackBarBlue.SetMaximum(fixtureTotal);
        colorTrackBarGreen.SetMaximum(fixtureTotal);
        colorTrackBarBlue.SetValue(fixtureTotal / 2);
        colorTrackBarGreen.SetValue(2f);

        colorTrackBarBlue.Text = "Horz";
        colorTrackBarGreen.Text = "Vert";
        colorTrackBarGreen.SetStepSize(1f);
        colorTrackBarBlue.SetStepSize(1f);
        colorTrackBarBlue.SetSnapToStep(true);
        colorTrackBarGreen.SetSnapToStep(true);
        colorTrackBarBlue.SetShowValueText(true);
        colorTrackBarGreen.SetShowValueText(true);
        colorTrackBarBlue.SetDecimalPlaces(0);
        colorTrackBarGreen.SetDecimalPlaces(0);

        // This fills the column and row labels once before the dialog shows, since the handler
        // otherwise runs only on a slider scroll.
        CHValueChanged(null, null);

        this.ResumeLayout();

        // cellSpacing is used only by setPosition when Organize is clicked.
        cellSpacing = bestFitSize;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
    }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureLayoutDialog));
        this.colorTrackBarBlue = new ValueSlider();
        this.colorTrackBarGreen = new ValueSlider();
        this.createButton = new ImageToggleButton();
        this.cancelButton = new ImageToggleButton();
        this.radioButtonLeftRight = new RadioButton();
        this.radioButtonTopBottom = new RadioButton();

        this.lblCHLeftRight = new Label();
        this.lblCHTopBottom = new Label();
        this.lblCHHolder = new Label();
        this.SuspendLayout();
        // 
        // colorTrackBarBlue 
        // 
        this.colorTrackBarBlue.SetOrientation(System.Windows.Forms.Orientation.Horizontal);
        this.colorTrackBarBlue.Location = new System.Drawing.Point(7, 52);
        this.colorTrackBarBlue.SetMaximum(1f);
        this.colorTrackBarBlue.SetMinimum(0f);
        this.colorTrackBarBlue.Name = "colorTrackBarBlue";
        this.colorTrackBarBlue.SetSnapToStep(false);
        this.colorTrackBarBlue.Size = new System.Drawing.Size(233, 26);
        this.colorTrackBarBlue.TabIndex = 1;
        this.colorTrackBarBlue.SetStepSize(1f);
        this.colorTrackBarBlue.SetValueLabel(null);
        this.colorTrackBarBlue.SetValue(0f);
        this.colorTrackBarBlue.AddSecondaryScrollHandler(new System.Windows.Forms.ScrollEventHandler(this.CHValueChanged));
        // 
        // colorTrackBarGreen
        // 
        this.colorTrackBarGreen.SetOrientation(System.Windows.Forms.Orientation.Horizontal);
        this.colorTrackBarGreen.Location = new System.Drawing.Point(7, 20);
        this.colorTrackBarGreen.SetMaximum(1f);
        this.colorTrackBarGreen.SetMinimum(0f);
        this.colorTrackBarGreen.Name = "colorTrackBarGreen";
        this.colorTrackBarGreen.SetSnapToStep(false);
        this.colorTrackBarGreen.Size = new System.Drawing.Size(233, 26);
        this.colorTrackBarGreen.TabIndex = 0;
        this.colorTrackBarGreen.SetStepSize(1f);
        this.colorTrackBarGreen.SetValueLabel(null);
        this.colorTrackBarGreen.SetValue(0f);
        this.colorTrackBarGreen.AddSecondaryScrollHandler(new System.Windows.Forms.ScrollEventHandler(this.CHValueChanged));
        // 
        // cancelButton
        // 
        this.cancelButton.BackColor = System.Drawing.Color.Transparent;
        this.cancelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.cancelButton.SetFocusOnClick(true);
        this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.cancelButton.ForeColor = System.Drawing.Color.Transparent;
        this.cancelButton.Location = new System.Drawing.Point(7, 140);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.SetExternalToolTip(null);
        this.cancelButton.Size = new System.Drawing.Size(98, 38);
        this.cancelButton.TabIndex = 5;
        this.cancelButton.Text = "Close";
        this.cancelButton.SetSourceName(string.Empty);
        this.cancelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.cancelButton.AddClickHandler(new System.EventHandler(this.cancelButton_Click));
        // 
        // createButton
        // 
        this.createButton.BackColor = System.Drawing.Color.Transparent;
        this.createButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.createButton.SetFocusOnClick(true);
        this.createButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.createButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
        this.createButton.ForeColor = System.Drawing.Color.Transparent;
        this.createButton.Location = new System.Drawing.Point(180, 136);
        this.createButton.Name = "createButton";
        this.createButton.SetExternalToolTip(null);
        this.createButton.Size = new System.Drawing.Size(98, 38);
        this.createButton.TabIndex = 4;
        this.createButton.Text = "Organize";
        this.createButton.SetSourceName(string.Empty);
        this.createButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.createButton.AddClickHandler(new System.EventHandler(this.createButton_Click));

        //
        // radioButtonLeftRight
        //
        this.radioButtonLeftRight.AutoSize = true;
        this.radioButtonLeftRight.Checked = true;
        this.radioButtonLeftRight.Location = new System.Drawing.Point(15, 87);
        this.radioButtonLeftRight.Name = "radioButtonLeftRight";
        this.radioButtonLeftRight.Size = new System.Drawing.Size(171, 18);
        this.radioButtonLeftRight.TabIndex = 8;
        this.radioButtonLeftRight.TabStop = true;
        this.radioButtonLeftRight.Text = "Left to Right then Top to Bottom";
        this.radioButtonLeftRight.UseVisualStyleBackColor = true;
        ///
        /// radioButtonTopBottom
        /// 
        this.radioButtonTopBottom.AutoSize = true;
        this.radioButtonTopBottom.Location = new System.Drawing.Point(15, 111);
        this.radioButtonTopBottom.Name = "radioButtonTopBottom";
        this.radioButtonTopBottom.Size = new System.Drawing.Size(184, 18);
        this.radioButtonTopBottom.TabIndex = 9;
        this.radioButtonTopBottom.Text = "Top to Bottom then Left To Right";
        this.radioButtonTopBottom.UseVisualStyleBackColor = true;

        this.lblCHLeftRight.AutoSize = true;
        this.lblCHLeftRight.Location = new System.Drawing.Point(249, 27);
        this.lblCHLeftRight.Name = "lblCHLeftRight";
        this.lblCHLeftRight.Size = new System.Drawing.Size(14, 14);
        this.lblCHLeftRight.TabIndex = 10;
        this.lblCHLeftRight.Text = "0";
        this.lblCHTopBottom.AutoSize = true;
        this.lblCHTopBottom.Location = new System.Drawing.Point(249, 60);
        this.lblCHTopBottom.Name = "lblCHTopBottom";
        this.lblCHTopBottom.Size = new System.Drawing.Size(14, 14);
        this.lblCHTopBottom.TabIndex = 11;
        this.lblCHTopBottom.Text = "0";

        this.lblCHHolder.AutoSize = true;
        this.lblCHHolder.Location = new System.Drawing.Point(214, 0);
        this.lblCHHolder.Name = "lblCHHolder";
        this.lblCHHolder.Size = new System.Drawing.Size(87, 14);
        this.lblCHHolder.TabIndex = 12;
        this.lblCHHolder.Text = "Columns/Rows";

        // 
        // FixtureLayoutDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
        this.SetClientSize(new System.Drawing.Size(301, 193));
        this.Controls.Add(this.lblCHHolder);
        this.Controls.Add(this.lblCHTopBottom);
        this.Controls.Add(this.lblCHLeftRight);
        this.Controls.Add(this.radioButtonTopBottom);
        this.Controls.Add(this.radioButtonLeftRight);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.createButton);
        this.Controls.Add(this.colorTrackBarBlue);
        this.Controls.Add(this.colorTrackBarGreen);
        this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "Layout";
        this.Text = "Selection Organization";
        this.ResumeLayout(false);
        this.PerformLayout();
    }


    private void cancelButton_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void createButton_Click(object sender, EventArgs e)
    {
        FixturePageForm fixPanel = FormManager.GetFormInstance(__FormTypes.Fixtures) as FixturePageForm;
        if (fixPanel == null) { return; }
        if (fixPanel.GetPageData() == null) { Close(); return; }

        /// if the layout and fixture total don't add up
        if (this.colorTrackBarBlue.GetValue() * this.colorTrackBarGreen.GetValue() < fixPanel.GetPageData().GetFixtureCount())
            if (MessageDialog.ShowMessage("Layout Fixtures?", "This group of fixtures has more fixtures then available units. \r\nDo you wish to continue?", "Cancel", StringDecoder.DecryptString(-580158103), string.Empty, MessageDialog.IconKind.Question) == MessageDialog.MessageResult.Cancel) { return; }

        /// if there are more units then fixtures, tell the user this someone is eating fixtures
        if (this.colorTrackBarBlue.GetValue() * this.colorTrackBarGreen.GetValue() > fixPanel.GetPageData().GetFixtureCount())
            MessageDialog.ShowMessage("There are less fixtures in the layout then on stage, extra fixtures moved to top left corner.", "Layout Fixtures", StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Information);

        // N is the index of the next fixture to place. setPosition advances it across both loop
        // orders.
        int N = 0;
        System.Collections.ArrayList listFx = fixPanel.GetPageData().GetSortedFixtures();
        //for vert top to bottom then left to right horz
        if (this.radioButtonTopBottom.Checked == true)
        {
            // Columns are the outer loop here. A 3x2 grid with 5 fixtures fills (0,0), (0,1),
            // (1,0), (1,1) and (2,0), and the sixth cell is skipped.
            for (int horzPos = 0; horzPos < this.colorTrackBarBlue.GetValue(); horzPos++)
            {
                for (int vertPos = 0; vertPos < this.colorTrackBarGreen.GetValue(); vertPos++)
                {
                    setPosition(listFx, ref N, horzPos, vertPos);
                }
            }
        }
        else //for horz l to r then top to bottom vert
        {
            // Rows are the outer loop here, so each row is filled from left to right before moving
            // down.
            for (int vertPos = 0; vertPos < this.colorTrackBarGreen.GetValue(); vertPos++)
            {
                for (int horzPos = 0; horzPos < this.colorTrackBarBlue.GetValue(); horzPos++)
                {
                    setPosition(listFx, ref N, horzPos, vertPos);
                }
            }

        }
      fixPanel.RefreshDisplayState();
      fixPanel.RefreshPage();
      Close();
    }

    /// <summary>
    /// Coordinates are the index times the spacing plus a one-cell offset. With spacing 64 and
    /// cellsize 32, column 2 gives X = 160. Once the list runs out, the remaining cells do nothing,
    /// and fixtures past the grid keep their old positions.
    /// </summary>
    void setPosition(System.Collections.ArrayList fixtureCollection, ref int fxCount, int newX, int newY)
    {
        if (fxCount >= fixtureCollection.Count) { return; } /// too many units for the fixtures, this is not an error, it is a waring
        ((LimeLight.LLDataStructure.Fixture)(fixtureCollection[fxCount])).X = cellSpacing * newX + cellsize;
        ((LimeLight.LLDataStructure.Fixture)(fixtureCollection[fxCount])).Y = cellSpacing * newY + cellsize;
        ((LimeLight.LLDataStructure.Fixture)(fixtureCollection[fxCount])).disp.UpdatePositionFromFixture(-1f);
        fxCount++; //next unit
    }

    private void CHValueChanged(object sender, System.Windows.Forms.ScrollEventArgs e)
    {
        // The labels show the fixture total divided by each slider value, rounded up: the count of
        // the other dimension needed to hold every fixture.
        this.lblCHLeftRight.Text = Math.Ceiling((double)(fixtureTotal / colorTrackBarBlue.GetValue())).ToString();
        this.lblCHTopBottom.Text = Math.Ceiling((double)(fixtureTotal / colorTrackBarGreen.GetValue())).ToString();
    }
}

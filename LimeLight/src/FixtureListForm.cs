/*
 * Shows the active project's fixtures as a tree, with each fixture's attributes as child rows,
 * next to a list of the attributes in use. The list starts as a copy of the project's
 * SelectedItems. The add and remove handlers change the list box and SelectedItems together, which
 * keeps the two in step. Double-clicking the tree adds the selected row, and double-clicking the
 * list removes the selected item. Edit opens a chart with each listed item as a Channel source.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using LimeLight;
using LimeLight.LLDataStructure;
using System.ComponentModel;

/// <summary>
/// A form used to choose which fixture attributes the active project uses.
/// </summary>
public sealed class FixtureListForm : CustomFrameForm
{
    #region Controls

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The fixture tree.
    /// </summary>
    private ColumnTreeView fixtureTreeView;

    /// <summary>
    /// The list of fixtures to be used.
    /// </summary>
    private ListBox fixtureListView;

    /// <summary>
    /// OK button.
    /// </summary>
    private ImageToggleButton okButton;

    /// <summary>
    /// Edit fixtures button.
    /// </summary>
    private ImageToggleButton editButton;

    /// <summary>
    /// Add button.
    /// </summary>
    private ImageToggleButton addButton;

    /// <summary>
    /// Remove button.
    /// </summary>
    private ImageToggleButton removeButton;

    #endregion Controls


    #region Constructors

    public FixtureListForm()
    {
        InitializeComponent();

        // This must run after InitializeComponent, because it fills the tree control that
        // InitializeComponent creates.
        initFixtureTreeView();

        // With no active project, the list of used attributes stays empty.
        if (AppController.ActiveProject() != null)
        {
            fixtureListView.Items.AddRange(AppController.ActiveProject().SelectedItems.ToArray());
        }
    }

    #endregion Constructors


    #region Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize's this winform's <see cref="Control"/>s
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FixtureListForm));
        this.fixtureTreeView = new ColumnTreeView();
        this.fixtureListView = new ListBox();
        this.okButton = new ImageToggleButton();
        this.editButton = new ImageToggleButton();
        this.addButton = new ImageToggleButton();
        this.removeButton = new ImageToggleButton();
        this.SuspendLayout();
        // 
        // fixtureTreeView
        // 
        this.fixtureTreeView.AllowDrop = true;
        this.fixtureTreeView.BackColor = System.Drawing.Color.Transparent;
        this.fixtureTreeView.SetContentBounds(new System.Drawing.Rectangle(3, 2, 204, 258));
        this.fixtureTreeView.SetFocusHighlight(true);
        this.fixtureTreeView.ForeColor = System.Drawing.Color.Transparent;
        this.fixtureTreeView.SetSourceName(string.Empty);
        this.fixtureTreeView.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.fixtureTreeView.Location = new System.Drawing.Point(12, 12);
        this.fixtureTreeView.Name = "fixtureTreeView";
        this.fixtureTreeView.SetSkinEnabled(false);
        this.fixtureTreeView.SetExternalToolTip(null);
        this.fixtureTreeView.SelectIndex(-1);
        this.fixtureTreeView.SetSelectedItem(null);
        this.fixtureTreeView.Size = new System.Drawing.Size(210, 262);
        this.fixtureTreeView.TabIndex = 0;
        this.fixtureTreeView.DoubleClick += (object sender, EventArgs e) => { addButton_Click(this, e); };
        this.fixtureTreeView.Click += (object b, EventArgs e) => {  } ;
        // 
        // fixtureListView
        // 
        this.fixtureListView.FormattingEnabled = true;
        this.fixtureListView.ItemHeight = 14;
        this.fixtureListView.Location = new System.Drawing.Point(286, 12);
        this.fixtureListView.Name = "fixtureListView";
        this.fixtureListView.Size = new System.Drawing.Size(204, 270);
        this.fixtureListView.TabIndex = 1;
        this.fixtureListView.DoubleClick += (object sender, EventArgs e) => { removeButton_Click(this, e); };
        // 
        // okButton
        // 
        this.okButton.BackColor = System.Drawing.Color.Transparent;
        this.okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 27));
        this.okButton.SetFocusOnClick(true);
        this.okButton.ForeColor = System.Drawing.Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.okButton.SetSourceName(string.Empty);
        this.okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.okButton.Location = new System.Drawing.Point(286, 288);
        this.okButton.Name = "okButton";
        this.okButton.SetExternalToolTip(null);
        this.okButton.Size = new System.Drawing.Size(75, 31);
        this.okButton.TabIndex = 2;
        this.okButton.Text = "OK";
        this.okButton.AddClickHandler((object b, EventArgs e) => { Close(); });
        // 
        // editButton
        // 
        this.editButton.BackColor = System.Drawing.Color.Transparent;
        this.editButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 27));
        this.editButton.SetFocusOnClick(true);
        this.editButton.ForeColor = System.Drawing.Color.Transparent;
        this.editButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.editButton.SetSourceName(string.Empty);
        this.editButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.editButton.Location = new System.Drawing.Point(415, 288);
        this.editButton.Name = "editButton";
        this.editButton.SetExternalToolTip(null);
        this.editButton.Size = new System.Drawing.Size(75, 31);
        this.editButton.TabIndex = 3;
        this.editButton.Text = "Edit";
        this.editButton.AddClickHandler((object b, EventArgs e) =>
        {
            ChartForm chart = new ChartForm();
            chart.SetParentForm(FormManager.GetMainWindow());
            foreach (Channel channel in fixtureListView.Items)
            {
                chart.AddSource(channel);
            }
            chart.Show();
        });
        // 
        // addButton
        // 
        this.addButton.BackColor = System.Drawing.Color.Transparent;
        this.addButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 46, 24));
        this.addButton.SetFocusOnClick(true);
        this.addButton.ForeColor = System.Drawing.Color.Transparent;
        this.addButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.addButton.SetSourceName(string.Empty);
        this.addButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.addButton.Location = new System.Drawing.Point(228, 31);
        this.addButton.Name = "addButton";
        this.addButton.SetExternalToolTip(null);
        this.addButton.Size = new System.Drawing.Size(52, 28);
        this.addButton.TabIndex = 4;
        this.addButton.Text = "Add";
        this.addButton.AddClickHandler(new EventHandler(addButton_Click));
        // 
        // removeButton
        // 
        this.removeButton.BackColor = System.Drawing.Color.Transparent;
        this.removeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 46, 24));
        this.removeButton.SetFocusOnClick(true);
        this.removeButton.ForeColor = System.Drawing.Color.Transparent;
        this.removeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.OffOn);
        this.removeButton.SetSourceName(string.Empty);
        this.removeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.removeButton.Location = new System.Drawing.Point(228, 65);
        this.removeButton.Name = "removeButton";
        this.removeButton.SetExternalToolTip(null);
        this.removeButton.Size = new System.Drawing.Size(52, 28);
        this.removeButton.TabIndex = 5;
        this.removeButton.Text = "Remove";
        this.removeButton.AddClickHandler(new EventHandler(removeButton_Click));
        // 
        // FixtureListForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(514, 342));
        this.Controls.Add(this.removeButton);
        this.Controls.Add(this.addButton);
        this.Controls.Add(this.editButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.fixtureListView);
        this.Controls.Add(this.fixtureTreeView);
        SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        this.Name = "FixturePicker";
        Text = "FixturePicker";
        this.ResumeLayout(false);
    }


    /// <summary>
    /// Fills the tree with the project's fixtures and their attributes.
    /// </summary>
    private void initFixtureTreeView()
    {
        // The single column is as wide as the tree, which is 210 pixels from InitializeComponent.
        fixtureTreeView.Columns.Add(new LabelItem("text", fixtureTreeView.Width));
        fixtureTreeView.Items.Clear();
        // The active project is checked on every pass. With none, no rows are added, but the
        // update below is still ended.
        for (int i = 0; AppController.ActiveProject() != null && i < AppController.ActiveProject().FixtureCount(); ++i)
        {
            Fixture fixt = AppController.ActiveProject().GetFixtureByIndex(i);
            TreeGridRow item = new TreeGridRow(fixt);
            fixtureTreeView.Items.Add(item);
            for (int j = 0; j < fixt.AttribCount; ++j)
            {
                TreeGridRow attrib = new TreeGridRow(fixt.GetAttrib(j));
                item.GetChildren().Add(attrib);
            }
        }
        // All fixture and attribute rows are added first, and the bulk update is ended once for
        // the whole fill.
        fixtureTreeView.Items.EndBulkUpdate();
    }


    /// <summary>
    /// Adds the selected attribute to the list of used attributes.
    /// </summary>
    /// <param name="sender">not used.</param>
    /// <param name="e">not used.</param>
    private void addButton_Click(object sender, EventArgs e)
    {
        TreeGridRow selected = fixtureTreeView.GetSelectedItem();
        if (selected == null)
        {
            return;
        }
        object obj = selected.GetDataItem();
        // Only attribute rows can be added. A fixture's top-level row shows a warning and changes
        // nothing.
        if (obj is Fixture)
        {
            MessageDialog.ShowMessage("Add Error", "You cannot add a fixture as a whole, just attributes.", StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Warning);
            return;
        }
        // No duplicate check is made, so adding the same attribute twice lists it twice.
        fixtureListView.Items.Add(obj);
        AppController.ActiveProject().SelectedItems.Add(obj);
    }


    /// <summary>
    /// Removes the selected attribute from the list of used attributes.
    /// </summary>
    /// <param name="sender">not used.</param>
    /// <param name="e">not used.</param>
    private void removeButton_Click(object sender, EventArgs e)
    {
        // With no list row selected, for example after a double-click on empty space, nothing is
        // removed.
        if (fixtureListView.SelectedItem != null)
        {
            // The item is removed from SelectedItems first, while SelectedItem and SelectedIndex
            // still point at it.
            AppController.ActiveProject().SelectedItems.Remove(fixtureListView.SelectedItem);
            fixtureListView.Items.RemoveAt(fixtureListView.SelectedIndex);
        }
    }

    #endregion Methods

}

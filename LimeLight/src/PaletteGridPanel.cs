/*
 * Shows the active project's slot settings as a scrollable vertical stack of PaletteItemPanel
 * rows, filtered by a palette frame mask and sorted. Bold header labels appear wherever the group
 * key changes. UpdateData rebuilds every control from scratch; it runs at construction, on a font
 * change, when the show reports a palette change, and when the frame is set. Turning one row on
 * turns off rows with other channel ids and records SelectedItem. The constructor subscribes to
 * palette changes and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

#region PaletteGridPanel
public sealed class PaletteGridPanel : UserControl
{
    #region Local variables

    private IContainer components;

    /// <summary>
    /// Running y position in pixels for the next label or row; it is reset to 0 on each rebuild.
    /// </summary>
    private int formItemYPos;
    public ChannelGroup SelectedItem;

    /// <summary>
    /// Bit mask of categories to show. It starts at All.
    /// </summary>
    private AttributeGroup.PaletteFrameKind paletteFrame;

    private List<PaletteItemPanel> itemList = new List<PaletteItemPanel>();

    #endregion Local variables

    #region Constructor

    public PaletteGridPanel()
    {
        formItemYPos = 0;
        InitialiseComponent();
        paletteFrame = AttributeGroup.PaletteFrameKind.All;
        // With no active project the panel stays empty and never subscribes to palette changes.
        if (AppController.ActiveProject() != null)
        {
            UpdateData();
            AppController.Show.AddPaletteHandler(new ShowController.PaletteChangedHandler(PaletteChanged));
        }
    }

    #endregion Constructor

    #region Dispose

    protected override void Dispose(bool disposing)
    {
        if (AppController.Show != null)
        {
            // A new delegate for the same target and method compares equal to the one added, so
            // removal still works.
            AppController.Show.RemovePaletteHandler(new ShowController.PaletteChangedHandler(PaletteChanged));
        }
        if (disposing)
        {
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Dispose

    #region Private Methods

    private void InitialiseComponent()
    {
        SuspendLayout();

        AutoScaleMode = AutoScaleMode.None;
        AutoScroll = true;
        BorderStyle = BorderStyle.Fixed3D;
        Name = StringDecoder.DecryptString(-580183103);
        Size = new System.Drawing.Size(476, 398);

        ResumeLayout(false);
    }

    #endregion Private Methods

    #region Event handlers

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        if (AppController.ActiveProject() != null)
        {
            UpdateData();
        }
    }

    #endregion Event handlers

    #region Methods

    private void UpdateData()
    {
        SuspendLayout();
        formItemYPos = 0;
        // Old rows and labels are discarded; every rebuild creates new PaletteItemPanel instances.
        Controls.Clear();
        itemList.Clear();

        foreach (ChannelGroup channelGroup in AppController.ActiveProject().GetSlotSettingsList())
        {
            PaletteItemPanel newItem = new PaletteItemPanel(channelGroup);
            newItem.AddStateChanged(new PaletteItemPanel.StateChangedHandler(ItemStateChanged));

            // A row is kept when its category shares a bit with the frame. For example, category 4
            // with frame 6 is kept, but with frame 2 it is dropped.
            if (((int)newItem.paletteCategory & (int)paletteFrame) > 0)
            {
                itemList.Add(newItem);
            }
        }
        // A header is added whenever groupKey differs from the previous row's, so each key gets
        // one header only if this sort keeps equal keys together.
        itemList.Sort();

        // Starting at -1 forces a header before the first row, unless that row's group key is also
        // -1.
        long tmpPrevGroupKey = -1;

        foreach (PaletteItemPanel itmItem in itemList)
        {
            if (itmItem.GetDefinition().groupKey != tmpPrevGroupKey)
            {
                tmpPrevGroupKey = itmItem.GetDefinition().groupKey;

                //Setup new label to signify the new group.
                Label newLabel = new Label();
                newLabel.AutoSize = true;

                newLabel.Text = StringDecoder.DecryptString(-580183079) + AppController.ActiveProject().GetLayoutName(tmpPrevGroupKey);
                newLabel.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, System.Drawing.FontStyle.Bold);
                // The height is measured from the bold font so the y advance matches the label
                // that is drawn.
                newLabel.Height = TextRenderer.MeasureText(newLabel.Text, newLabel.Font).Height;
                newLabel.ForeColor = ButtonPainter.GetHighlightWhite();
                newLabel.Name = StringDecoder.DecryptString(-580183064) + formItemYPos.ToString();

                System.Drawing.Point newPoint = new System.Drawing.Point(0, formItemYPos);

                Controls.Add(newLabel);
                newLabel.Location = newPoint;
                // Adds a 2-pixel gap. A header 16 pixels high at y 0 puts the next row at y 18.
                formItemYPos = formItemYPos + newLabel.Height + 2;
            }

            //Set the position for the item.
            itmItem.Location = new System.Drawing.Point(0, formItemYPos);

            //Add the item.
            Controls.Add(itmItem);
            // Rows are stacked with no gap between them.
            formItemYPos = formItemYPos + itmItem.Height;
        }

        ResumeLayout();
    }

    #endregion Methods

    #region Events control

    private void ItemStateChanged(PaletteItemPanel sender, bool value)
    {
        // Only a row turning on matters; turning a row off leaves SelectedItem as it was.
        if (!value)
        {
            return;
        }

        SelectedItem = sender.GetDefinition();

        foreach (PaletteItemPanel iterateItem in itemList)
        {
            // Rows with the same channel id as the sender, including the sender itself, are left
            // unchanged.
            if (iterateItem.GetDefinition().channelId != sender.GetDefinition().channelId)
            {
                iterateItem.SetIsOn(false);
            }
        }
    }

    /// <summary>
    /// Every palette change rebuilds the whole list, whatever the action.
    /// </summary>
    private void PaletteChanged(ChannelGroup channelGroup, ShowController.PaletteAction action)
    {
        UpdateData();
    }

    public AttributeGroup.PaletteFrameKind GetPaletteFrame()
    {
        return paletteFrame;
    }

    /// <summary>
    /// Changing the frame rebuilds the list at once.
    /// </summary>
    public void SetPaletteFrame(AttributeGroup.PaletteFrameKind frame)
    {
        paletteFrame = frame;
        UpdateData();
    }

    #endregion Events control
}
#endregion PaletteGridPanel

/*
 * Draws an effect's step strip and the recent movement of a monitored DMX channel into an
 * off-screen bitmap, then copies it to the screen. A 100 ms timer repaints while a source is set
 * or a channel is monitored. Monitored levels arrive through the callback on the first universe
 * with id 0 and are kept as a current and a previous value. Each paint widens the running minimum
 * and maximum seen, and uses them to scale the level change across the strip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using LimeLight.GUIComponents;
using LimeLight.LLDataStructure;

public sealed class LevelMeterControl : UserControl
{
    private Bitmap vdMXLevels;

    public FixtureEffectController Source;

    private int vdId = -1;
    /// <summary>
    /// Running minimum of monitored levels; starting at 255, the highest byte value, lets the first
    /// reading replace it.
    /// </summary>
    private int mostRecentLevel = 255; //lowest

    /// <summary>
    /// Running maximum, starting at zero.
    /// </summary>
    private int monHigh;

    private int curMonLevel = -1;
    private int prevMonLevel = -1;

    IContainer components;

    public LevelMeterControl()
    {
        InitializeComponent();

        this.DoubleBuffered = true;
        
        Timer tim = new Timer();
        tim.Interval = 100;
        tim.Tick += new EventHandler(tim_Tick);
        tim.Start();

        Universe[] universes = AppController.ActiveProject().GetUniversesById(0);
        if (universes != null)
            universes[0].Callback = new Universe.MonCallback(this.OnMonitorLevel);
    }

    private void tim_Tick(object sender, EventArgs e)
    {
        if (Source != null || this.GetMonitorChannel() >= 0)
            this.Refresh();
    }

    /// <summary>
    /// Monitor a DMX channel
    /// </summary>
    /// <param name="vdChn">Channel to monitor</param>
    public void SetMonitorChannel(int vdChn)
    {
        this.vdId = vdChn;
        Universe[] universes = AppController.ActiveProject().GetUniversesById(0);
        if (universes != null)
            universes[0].MonitorChannel = vdId;
    }

    /// <summary>
    /// Gets the channel monitored by the control
    /// </summary>
    /// <returns>Monitored channel</returns>
    public int GetMonitorChannel()
    {
        return vdId;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics energy = e.Graphics;

        // Creates the bitmap if no resize has happened yet.
        if (vdMXLevels == null)
            OnResize(new EventArgs());

        if (this.GetMonitorChannel() >= 0 && curMonLevel > -1)
        {
            if (curMonLevel < mostRecentLevel)
                mostRecentLevel = curMonLevel;

            if (curMonLevel > monHigh)
                monHigh = curMonLevel;

        }

        if (Source != null)
        {
            using (Graphics graphics = Graphics.FromImage(vdMXLevels))
            {
                // One column is drawn for each step index from 0 up to, but not including, the
                // array's upper bound.
                int width = Source.activeSteps.GetUpperBound(0);

                Pen pen = new Pen(Color.Black);
                Pen pen2 = new Pen(Color.Black);
                for (int i = 0; i < width; i++)
                {
                    int position = Source.GetRenderState().Index;
                    int trail = Source.totalSteps;
                    // Yellow marks the current step, blue or navy the trailing steps within
                    // totalSteps before it, and green or black the rest. The lighter colour of
                    // each pair is chosen when the sample is above -2.
                    if (i == position)
                    {
                        pen.Color = Color.Yellow;
                    }
                    else if ((i >= (position - trail)) && (i < position))
                    {
                        pen.Color = Source.GetEffectRuntime().GetSample(i) > -2f ? Color.Blue : Color.Navy;
                    }
                    else
                    {
                        pen.Color = Source.GetEffectRuntime().GetSample(i) > -2f ? Color.Green : Color.Black;
                    }

                    graphics.DrawLine(pen, i, 0, i, 30);

                    if (this.GetMonitorChannel() >= 0 && curMonLevel > -1)
                    {
                        byte previousOffset = (byte)(prevMonLevel - mostRecentLevel);
                        byte currentOffset = (byte)(curMonLevel - mostRecentLevel);
                        // Offsets from the minimum are scaled to the strip width. With minimum 10,
                        // maximum 110, previous 30, current 60 and width 200, the columns are 40
                        // and 100, and columns 40 to 100 are drawn lime.
                        int previousX = (int)((previousOffset / ((float)(monHigh - mostRecentLevel))) * width);
                        int currentX = (int)((currentOffset / ((float)(monHigh - mostRecentLevel))) * width);

                        if ((previousX < currentX) && (i >= previousX) && (i <= currentX))
                        {
                            pen2.Color = Color.Lime;
                        }
                        else if ((previousX >= currentX) && (i <= previousX) && (i >= currentX))
                        {
                            pen2.Color = Color.Lime;
                        }
                        else
                        {
                            pen2.Color = Color.Black;
                        }
                    }
                    // When no channel is monitored, pen2 keeps its initial black, so this band
                    // stays dark.
                    graphics.DrawLine(pen2, i, 30, i, 60);

                    // Blanks the label area before writing, so earlier text does not show through.
                    using (SolidBrush brush = new SolidBrush(BackColor))
                        graphics.FillRectangle(brush, 10, 65, Width - 10, 20);
                    graphics.DrawString("DMX " + mostRecentLevel.ToString() + "-" + monHigh.ToString(),
                        Font, Brushes.Black, new PointF(10, 65));
                }
            }
            energy.DrawImageUnscaled(vdMXLevels, 0, 0);
        }
    }

    protected override void OnResize(EventArgs e)
    {
        // A new bitmap replaces the old one, so drawing starts over at the new size.
        vdMXLevels = new Bitmap(Width, Height);
        using (Graphics graphics = Graphics.FromImage(vdMXLevels))
        {
            graphics.Clear(BackColor);
        }
        base.OnResize(e);
    }

    private void OnMonitorLevel()
    {
        Universe[] universes = AppController.ActiveProject().GetUniversesById(0);
        if (universes != null)
        {
            byte level = universes[0].GetLevel(this.GetMonitorChannel());
            // Only a changed level shifts current into previous. So previous holds the last
            // different value, and a repeated reading leaves the drawn span as it was.
            if ((curMonLevel != level))
            {
                prevMonLevel = curMonLevel;
                curMonLevel = level;
            }
        }
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // LevelMeterControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "VDMXMonitor";
        this.Size = new System.Drawing.Size(617, 233);
        this.ResumeLayout(false);

    }

}

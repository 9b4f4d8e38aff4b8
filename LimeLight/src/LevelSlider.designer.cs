using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

public sealed class LevelSlider : System.Windows.Forms.UserControl
{
    private EventHandler ScrollHasChanged;
    private EventHandler colorOptionsClicked;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TrackBar trackBar1;
    private CyclingIconButton colorOptionPopupButton;

    public LevelSlider()
    {
        InitializeComponent();
    }

    public void AddScrolled(EventHandler handler)
    {
        this.ScrollHasChanged += handler;
    }

    public void RemoveScrolled(EventHandler handler)
    {
        this.ScrollHasChanged -= handler;
    }

    public void AddPressed(EventHandler handler)
    {
        this.colorOptionsClicked += handler;
    }

    public void RemovePressed(EventHandler handler)
    {
        this.colorOptionsClicked -= handler;
    }

    public void SetLevel(float level)
    {
        trackBar1.Value = (int)(level * trackBar1.Maximum);
    }

    public float GetLevel()
    {
        return (float)trackBar1.Value / trackBar1.Maximum;
    }

    public void SetMode(int mode)
    {
        if (colorOptionPopupButton.GetFrame() != mode)
        {
            colorOptionPopupButton.SetFrame(mode);
        }
    }

    public int GetMode()
    {
        return colorOptionPopupButton.GetFrame();
    }

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(LevelSlider));
        this.trackBar1 = new System.Windows.Forms.TrackBar();
        this.colorOptionPopupButton = new CyclingIconButton();
        ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
        this.SuspendLayout();
        // 
        // trackBar1
        // 
        this.trackBar1.LargeChange = 13108;
        this.trackBar1.Location = new System.Drawing.Point(3, 0);
        this.trackBar1.Maximum = 65540;
        this.trackBar1.Name = StringDecoder.DecryptString(-580182740);
        this.trackBar1.Orientation = System.Windows.Forms.Orientation.Vertical;
        this.trackBar1.Size = new System.Drawing.Size(42, 112);
        this.trackBar1.SmallChange = 3277;
        this.trackBar1.TabIndex = 0;
        this.trackBar1.TickFrequency = 6554;
        this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.Both;
        this.trackBar1.Scroll += new System.EventHandler(delegate(object sender, System.EventArgs e)
        {
            if (ScrollHasChanged != null)
            {
                ScrollHasChanged(this, new EventArgs());
            }
        }
);
        // 
        // colorOptionPopupButton
        // 
        this.colorOptionPopupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.colorOptionPopupButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(StringDecoder.DecryptString(-580136797))));
        this.colorOptionPopupButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.colorOptionPopupButton.Location = new System.Drawing.Point(0, 184);
        this.colorOptionPopupButton.Name = StringDecoder.DecryptString(-580170107);
        this.colorOptionPopupButton.Size = new System.Drawing.Size(48, 48);
        this.colorOptionPopupButton.TabIndex = 1;
        this.colorOptionPopupButton.AddSelectionChangedHandler(new System.EventHandler(delegate(object sender, System.EventArgs e)
        {
            if (colorOptionsClicked != null)
            {
                colorOptionsClicked(this, new EventArgs());
            }
        }
));
        // 
        // LevelSlider
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.colorOptionPopupButton);
        this.Controls.Add(this.trackBar1);
        this.Name = StringDecoder.DecryptString(-580136891);
        this.Size = new System.Drawing.Size(112, 232);
        this.Resize += new System.EventHandler(delegate(object sender, System.EventArgs e)
        {
            this.Width = 48;
            trackBar1.Height = colorOptionPopupButton.Top - 6;
        }
);

        ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.ComponentModel;

/// <summary>
/// Cycles through four images on each click, wrapping from 3 back to 0, and stays fixed at 48×48.
/// </summary>
public sealed class CyclingIconButton : System.Windows.Forms.UserControl
{
    private System.ComponentModel.IContainer components;
    private ImageList imageList1;
    private EventHandler rotationEvent;
    private int rotation;

    public CyclingIconButton()
    {
        InitializeComponent();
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
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyclingIconButton));
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.SuspendLayout();
        this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringDecoder.DecryptString(-580170730))));
        this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
        this.imageList1.Images.SetKeyName(0, StringDecoder.DecryptString(-580170710));
        this.imageList1.Images.SetKeyName(1, StringDecoder.DecryptString(-580170696));
        this.imageList1.Images.SetKeyName(2, StringDecoder.DecryptString(-580176939));
        this.imageList1.Images.SetKeyName(3, StringDecoder.DecryptString(-580176926));
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
        this.Name = StringDecoder.DecryptString(-580176897);
        this.Size = new System.Drawing.Size(48, 48);
        this.Load += new System.EventHandler((sender, e) => { BackgroundImage = imageList1.Images[rotation]; });
        this.Click += new System.EventHandler((sender, e) => {
            rotation++;
            if (rotation > 3)
            {
                rotation = 0;
            }
            BackgroundImage = imageList1.Images[rotation];
            if (rotationEvent != null)
                rotationEvent(this, new EventArgs());
        });
        this.Resize += new System.EventHandler((sender, e) =>
        {
            Height = 48;
            Width = 48;
        });
        this.ResumeLayout(false);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddSelectionChangedHandler(EventHandler value)
    {
        rotationEvent += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveSelectionChangedHandler(EventHandler value)
    {
        rotationEvent -= value;
    }

    /// <summary>
    /// The value must be 0 to 3, or the image list indexer throws. Unlike a click, it does not
    /// wrap. It raises the event even when the frame is unchanged.
    /// </summary>
    public void SetFrame(int value)
    {
        rotation = value;
        BackgroundImage = imageList1.Images[rotation];
        if (rotationEvent != null)
            rotationEvent(this, new EventArgs());
    }

    public int GetFrame()
    {
        return rotation;
    }
}

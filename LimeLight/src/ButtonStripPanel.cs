/*
 * Lays out a horizontal strip of eight fader controls that mirror eight level settings of
 * AppController.ActiveProject(). RefreshButtonValues copies the project values into the faders,
 * and control_Click copies a changed fader's level back through the matching project setter. The
 * array index ties each fader to one getter and one setter, so both methods must keep the same
 * index order. OnResize places the faders left to right and stretches them to the panel height.
 * GetRightEdge reports the x coordinate just past the last fader.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ButtonStripPanel : UserControl
{
    MouseEventRouter[] _buttons;
    System.ComponentModel.IContainer components;

    public ButtonStripPanel()
    {
        // The designer setup runs first; its Size assignment raises OnResize while _buttons is
        // still null, which is why OnResize checks for null.
        this.InitializeComponent();
        this.InitializeComponents();
    }

    private void InitializeComponents()
    {
        _buttons = new MouseEventRouter[8];

        _buttons[0] = new MouseEventRouter();
        _buttons[1] = new MouseEventRouter();
        _buttons[2] = new MouseEventRouter();
        _buttons[3] = new MouseEventRouter();
        _buttons[4] = new MouseEventRouter();
        _buttons[5] = new MouseEventRouter();
        _buttons[6] = new MouseEventRouter();
        _buttons[7] = new MouseEventRouter();

        _buttons[0].Text = StringDecoder.DecryptString(-580153087);
        _buttons[1].Text = StringDecoder.DecryptString(-580153058);
        _buttons[2].Text = StringDecoder.DecryptString(-580153044);
        _buttons[3].Text = StringDecoder.DecryptString(-580153026);
        _buttons[4].Text = StringDecoder.DecryptString(-580153140);
        _buttons[5].Text = StringDecoder.DecryptString(-580153126);
        _buttons[6].Text = StringDecoder.DecryptString(-580153112);
        _buttons[7].Text = StringDecoder.DecryptString(-580153209);

        // A foreach with an explicit FaderControl type casts each MouseEventRouter element. Every
        // fader gets the same top offset, hidden buttons, secondary header style and the shared
        // control_Click handler before it is added as a child.
        foreach (FaderControl b in _buttons)
        {
            b.Top = 6;
            b.SetButtonsVisible(false);
            b.SetHeaderStyle(StateIndicator.ColorScheme.Secondary);
            b.AddStateChanged(new EventHandler(control_Click));
            this.Controls.Add(b);
        }

        // Called directly because the faders were added after the designer sized the panel, so no
        // resize has positioned them yet.
        this.OnResize(new EventArgs());
        RefreshButtonValues();
    }

    public void RefreshButtonValues()
    {
        _buttons[0].SetLevel(AppController.ActiveProject().GetMasterLevel());
        _buttons[1].SetLevel(AppController.ActiveProject().GetSpeedLevel());
        _buttons[2].SetLevel(AppController.ActiveProject().GetPrimaryRate());
        _buttons[3].SetLevel(AppController.ActiveProject().GetSecondaryRate());
        _buttons[4].SetLevel(AppController.ActiveProject().GetGridLevel());
        _buttons[5].SetLevel(AppController.ActiveProject().GetPanLevel());
        _buttons[6].SetLevel(AppController.ActiveProject().GetTiltLevel());
        _buttons[7].SetLevel(AppController.ActiveProject().GetZoomLevel());
    }

    private void control_Click(object sender, EventArgs e)
    {
        // The as-cast yields null for a sender that is not a FaderControl, and then no branch
        // matches, so the event is ignored; each comparison is by reference against the array
        // entries.
        FaderControl c = sender as FaderControl;

        if (c == _buttons[0])
        {
            AppController.ActiveProject().SetMasterLevel(_buttons[0].GetLevel());
        }
        else if (c == _buttons[1])
        {
            AppController.ActiveProject().SetSpeedLevel(_buttons[1].GetLevel());
        }
        else if (c == _buttons[2])
        {
            AppController.ActiveProject().SetPrimaryRate(_buttons[2].GetLevel());
        }
        else if (c == _buttons[3])
        {
            AppController.ActiveProject().SetSecondaryRate(_buttons[3].GetLevel());
        }
        else if (c == _buttons[4])
        {
            AppController.ActiveProject().SetGridLevel(_buttons[4].GetLevel());
        }
        else if (c == _buttons[5])
        {
            AppController.ActiveProject().SetPanLevel(_buttons[5].GetLevel());
        }
        else if (c == _buttons[6])
        {
            AppController.ActiveProject().SetTiltLevel(_buttons[6].GetLevel());
        }
        else if (c == _buttons[7])
        {
            AppController.ActiveProject().SetZoomLevel(_buttons[7].GetLevel());
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        if (_buttons != null)
        {
            int i = 0;

            foreach (FaderControl b in _buttons)
            {
                // Each left edge is a 6 pixel margin plus the index times the fader's own width
                // plus a 12 pixel gap; with 60 pixel faders the edges fall at 6, 78, 150 and so
                // on. The formula treats all faders as sharing one width.
                b.Left = 6 + i * (b.Width + 12);
                // Subtracting 12 pairs with the Top of 6 set at creation to leave a 6 pixel margin
                // above and below.
                b.Height = this.ClientSize.Height - 12;
                i++;
            }
        }
    }

    public int GetRightEdge()
    {
        // Returns the last fader's right edge plus the 6 pixel margin, or 60 if the array or its
        // last entry has not been built yet.
        if (_buttons != null && _buttons[_buttons.Length - 1] != null)
        {
            return _buttons[_buttons.Length - 1].Right + 6;
        }
        else
        {
            return 60;
        }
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
        this.SuspendLayout();
        // 
        // ButtonStripPanel
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Name = StringDecoder.DecryptString(-580153195);
        this.Size = new System.Drawing.Size(443, 323);
        this.ResumeLayout(false);

    }
}

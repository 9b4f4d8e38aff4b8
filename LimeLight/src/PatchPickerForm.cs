/*
 * Lets the user pick a channel group to patch into the selected channel attributes of a given
 * kind. The caller first calls ShowPatches, which stores the kind and binding target and fills the
 * list. A click on a row then runs onListClicked, which uses those stored values to apply the
 * patch and closes the form. SetSize keeps the list the same size as the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

public sealed class PatchPickerForm : CustomFrameForm
{
    private System.ComponentModel.IContainer components;
    private ColumnTreeView alist;
    private NameValuePair patchKind;
    private FixtureAttribApplier.BindingTarget bindingTarget;
    /// <summary>
    /// Holds the row labels already added. It is never cleared, so a second ShowPatches call on the
    /// same form skips labels added earlier.
    /// </summary>
    private ArrayList usedActions = new ArrayList();

    public PatchPickerForm()
    {
        InitializeComponent();
        SetSize();
        alist.Columns.Add(new LabelItem(StringDecoder.DecryptString(-580184720), this.Width));
        this.LostFocus += new System.EventHandler(delegate(object sender, EventArgs e)
        {
            return;
        });
        this.Text = StringDecoder.DecryptString(-580184818);
        alist.Click += new System.EventHandler(onListClicked);
    }

    protected override void Dispose(bool b)
    {
        if(b&&components!=null)
        {
            components.Dispose();
        }
        base.Dispose(b);
    }

    private void InitializeComponent()
    {
        System.Type m_thisType = typeof(PatchPickerForm);
        ComponentResourceManager resources = new ComponentResourceManager(m_thisType);
        alist = new ColumnTreeView();
        this.SuspendLayout();
        //
        // alist
        //
        alist.AllowDrop = true;
        alist.BackColor = System.Drawing.Color.Transparent;
        alist.SetContentBounds(new System.Drawing.Rectangle(3, 2, 500, 313));
        alist.Dock = System.Windows.Forms.DockStyle.Top;
        alist.SetFocusHighlight(true);
        alist.ForeColor = System.Drawing.Color.Transparent;
        alist.SetSourceName(string.Empty);
        alist.SetTransparencyKey(System.Drawing.Color.Transparent);
        alist.Location = new System.Drawing.Point(0, 0);
        alist.Name = StringDecoder.DecryptString(-580184782);
        alist.SetSkinEnabled(false);
        alist.SetImage(null);
        alist.SelectIndex(-1);
        alist.SetSelectedItem(null);
        alist.Size = new System.Drawing.Size(506, 317);
        alist.TabIndex = 0;
        //
        // PatchPickerForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        SetClientSize(new System.Drawing.Size(506, 375));
        this.Controls.Add(alist);
        SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedSingle);
        MaximizeBox = false;
        MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(116, 106);
        this.Name = StringDecoder.DecryptString(-580184896);
        Text = StringDecoder.DecryptString(-580184896);
        this.Resize += delegate(object sender, EventArgs e)
        {
            SetSize();
            return;
        };
        this.ResumeLayout(false);
    }

    private void onListClicked(object sender, System.EventArgs e)
    {
        if(alist.GetSelectedItem() == null)
        {
            return;
        }

        // The selected row's data item is the ChannelGroup attached in ShowPatches.
        int bb = ((ChannelGroup)alist.GetSelectedItem().GetDataItem()).channelId;

        for(int d = 0; d<AppController.ActiveProject().GetChannelAttributeCount(); d++)
        {
            Channel r = AppController.ActiveProject().GetChannelAttribute(d);
            // The kind is matched by reference identity, not by Equals. Only attributes whose
            // target is selected are patched.
            if(r.GetTarget().Selected && ((object)r.GetKind() == (object)patchKind))
            {
                FixtureAttribApplier.ApplyNamedAttribAtChannel(bb, r.GetTitle(), bindingTarget, patchKind);
                r.GetSource().StopAll();
            }
        }

        Close();
    }

    private void SetSize()
    {
        // Called from the constructor and from every Resize, so the list always covers the whole
        // form.
        alist.Height = this.Height;
        alist.Width = this.Width;
    }

    public int ShowPatches(NameValuePair kind, FixtureAttribApplier.BindingTarget target)
    {
        patchKind = kind;
        bindingTarget = target;
        int items = 0;
        ChannelGroup p;
        ArrayList ats;
        NameValuePair q;
        string s;
        TreeGridRow ali;
        foreach(object o in AppController.ActiveProject().GetSlotSettingsList())
        {
            p = (ChannelGroup)o;
            ats = p.FindMatchingFixtures();
            foreach(int d in ats)
            {
                q = AppController.ActiveProject().GetChannelAttribute(d).GetKind();
                // This keeps only the fixtures whose attribute kind is the very same object as the
                // kind that was passed in.
                if((object)kind == (object)q)
                {
                    s = p.ToString();
                    // A group whose label is already listed is not added again, even when more of
                    // its fixtures match.
                    if(!usedActions.Contains(s))
                    {
                        ali = new TreeGridRow(s);
                        usedActions.Add(s);
                        ali.SetDataItem(p);

                        alist.Items.Add(ali);
                        items++;
                    }
                }
            }
        }
        // This counts only the rows added by this call, so 0 means nothing new was listed.
        return items;
    }
}

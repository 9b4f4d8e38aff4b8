/*
 * Shows a tree with a check box on each node. Each control group of the active project is a
 * top-level node, and its child nodes are the names of the MIDI controller types. The constructor
 * must call showMidiPorts before populateTree, because populateTree uses dtree, which
 * showMidiPorts creates and adds to the form.
 */
using System;
using System.Windows.Forms;

public sealed class MidiManagerForm : CustomFrameForm
{
    private System.ComponentModel.IContainer components;
    private CheckableTreeView dtree;

    public MidiManagerForm()
    {
        // This builds the tree control and the form layout. It has to come first, because dtree
        // stays null until it runs.
        showMidiPorts();
        populateTree();
    }

    protected override void Dispose(bool b)
    {
        if(b&&components!=null)
        {
            components.Dispose();
        }
        base.Dispose(b);
    }

    private void showMidiPorts()
    {
        dtree = new CheckableTreeView();
        this.SuspendLayout();
        
        // Tree viewer
        dtree.BackColor = System.Drawing.Color.White;
        dtree.Dock = System.Windows.Forms.DockStyle.Fill;
        dtree.ForeColor = System.Drawing.Color.Black;
        dtree.FullRowSelect = true;
        dtree.Location = new System.Drawing.Point(0, 0);
        dtree.Name = StringDecoder.DecryptString(-580153282);
        // The highlight for selected rows is set through a method of CheckableTreeView rather than
        // a property.
        dtree.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
        dtree.Size = new System.Drawing.Size(593, 390);
        dtree.SetSmallImageList(null);
        dtree.TabIndex = 0;
        
        // MidiManagerForm
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        
        SetClientSize(new System.Drawing.Size(593, 390));
        this.Controls.Add(dtree);
        MaximizeBox = false;
        this.Name = StringDecoder.DecryptString(-580151360);
        
        Text = StringDecoder.DecryptString(-580151333);
        
        this.ResumeLayout(false);
    }

    private void populateTree()
    {
        // Clearing the tree first means that calling this again rebuilds it without duplicate
        // nodes.
        dtree.Nodes.Clear();
        System.Windows.Forms.TreeNode tn;
        foreach(ControlGroup d in AppController.ActiveProject().GetControlGroups())
        {
            tn = dtree.Nodes.Add(d.Name);
            // Every group gets the same child list: one node per name in the
            // Sanford.Multimedia.Midi ControllerType enumeration, in the order GetNames returns.
            foreach(string s in System.Enum.GetNames(typeof(Sanford.Multimedia.Midi.ControllerType)))
            {
                tn.Nodes.Add(s);
            }
        }
    }
}

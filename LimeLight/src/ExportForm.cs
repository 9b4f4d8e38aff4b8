/*
 * Small fixed dialog with two buttons. One asks for a file name through a save dialog opened in
 * the documents folder, then exports all bookmarks there and shows a message; cancelling exports
 * nothing. The other opens a new EntryEditorForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public sealed class ExportForm : CustomFrameForm
{
    private System.ComponentModel.IContainer components;
    private ImageToggleButton _bbmap_button;
    private ImageToggleButton _graph_button;
    private SaveFileDialog _save_file_dialog;

    public ExportForm()
    {
        this.InitializeComponent ();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose ();
        base.Dispose (disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager ( typeof ( ExportForm));
        this._graph_button = new ImageToggleButton ();
        this._bbmap_button = new ImageToggleButton ();
        this._save_file_dialog = new System.Windows.Forms.SaveFileDialog ();
        this.SuspendLayout();
        this._graph_button.BackColor = Color.Transparent;
        this._graph_button.SetContentBounds ( new Rectangle ( 3, 2, 132, 34));
        this._graph_button.SetFocusOnClick ( true);
        this._graph_button.ForeColor = Color.Transparent;
        this._graph_button.SetDisplayStyle ( default ( ImageToggleButton.DisplayStyle));
        this._graph_button.SetSourceName ( string.Empty);
        this._graph_button.SetTransparencyKey ( Color.Transparent);
        this._graph_button.Location = new Point ( 12, 56);
        this._graph_button.Name = StringDecoder.DecryptString(-580183209);
        this._graph_button.SetExternalToolTip ( null);
        this._graph_button.Size = new Size ( 138, 38);
        this._graph_button.TabIndex = 1;
        this._graph_button.Text = StringDecoder.DecryptString(-580183197);
        this._graph_button.AddClickHandler ( new EventHandler (( object sender,  System.EventArgs e) =>
        {
            this._save_file_dialog.Title = StringDecoder.DecryptString(-580183045);
            this._save_file_dialog.Filter = StringDecoder.DecryptString(-580183150);
            this._save_file_dialog.InitialDirectory = AppController.Paths.GetDocumentsFolder ();
            DialogResult dialogResult = this._save_file_dialog.ShowDialog ((IWin32Window) this);
            if (dialogResult == DialogResult.Cancel)
                return;
            ShowDocument.ExportAllBookmarks (this._save_file_dialog.FileName);
            MessageBox.Show ( StringDecoder.DecryptString(-580183123));
        }
        ));
        this._bbmap_button.BackColor = Color.Transparent;
        this._bbmap_button.SetContentBounds ( new Rectangle ( 3, 2, 132, 34));
        this._bbmap_button.SetFocusOnClick ( true);
        this._bbmap_button.ForeColor = Color.Transparent;
        this._bbmap_button.SetDisplayStyle ( default ( ImageToggleButton.DisplayStyle));
        this._bbmap_button.SetSourceName ( string.Empty);
        this._bbmap_button.SetTransparencyKey ( Color.Transparent);
        this._bbmap_button.Location = new Point ( 12, 12);
        this._bbmap_button.Name = StringDecoder.DecryptString(-580183174);
        this._bbmap_button.SetExternalToolTip ( null);
        this._bbmap_button.Size = new Size ( 138, 38);
        this._bbmap_button.TabIndex = 0;
        this._bbmap_button.Text = StringDecoder.DecryptString(-580183286);
        this._bbmap_button.AddClickHandler ( new EventHandler (( object sender,  System.EventArgs e) =>
        {
            EntryEditorForm entryEditorForm = new EntryEditorForm ();
            entryEditorForm.Show ();
        }
        ));
        this.AutoScaleDimensions = new SizeF ( 7f,  14f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.SetClientSize ( new Size ( 352, 303));
        this.Controls.Add ( ( Control) this._graph_button);
        this.Controls.Add ( ( Control) this._bbmap_button);
        this.SetBorderStyle ( FormBorderStyle.FixedDialog);
        this.Name = StringDecoder.DecryptString(-580183263);
        this.Text = StringDecoder.DecryptString(-580183245);
        this.ResumeLayout ( false);
    }
}

/*
 * Shows messages from an Art-Net transport in a scrolling log, with a button that clears the log
 * and one that sends a poll. The constructor uses the driver of the active project's first
 * ArtNetInterface, or creates a transport if the project has none. It then subscribes to that
 * transport's messages, and Dispose unsubscribes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

public sealed class ControlPanel : UserControl
{
	private ArtNetTransport transport;

	private IContainer components;

	private ImageToggleButton clearButton;

	private TextBox logTextBox;

	private ImageToggleButton pollButton;

	public ControlPanel()
	{
		InitializeComponent();
		// The loop stops at the first ArtNetInterface, so only that interface's driver is used.
		for (int i = 0; i < AppController.ActiveProject().InterfaceCount(); i++)
		{
			Interface current = AppController.ActiveProject().GetInterface(i);
			if (current is ArtNetInterface)
			{
				transport = ((ArtNetInterface)current).GetDriver();
				break;
			}
		}
		if (transport == null)
		{
			transport = new ArtNetTransport();
		}
		transport.AddMessageHandler(OnMessageReceived);
	}

	private void OnMessageReceived(object sender, EventArgs e)
	{
		// Every occurrence of one fixed string is removed from the message, and another fixed
		// string is appended after it.
		logTextBox.Text = logTextBox.Text + ((ArtNetTransport.MessageArgs)e).Message.Replace(StringDecoder.DecryptString(-580227547), string.Empty) + StringDecoder.DecryptString(-580227539);
		// Moving the caret to the end and scrolling keeps the newest message in view.
		logTextBox.SelectionStart = logTextBox.Text.Length;
		logTextBox.SelectionLength = 0;
		logTextBox.ScrollToCaret();
	}

	private void OnClearClick(object sender, EventArgs e)
	{
		logTextBox.Text = string.Empty;
	}

	protected override void Dispose(bool disposing)
	{
		// The driver can outlive the panel, so the panel stops listening to it.
		transport.RemoveMessageHandler(OnMessageReceived);
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlPanel));
		clearButton = new ImageToggleButton();
		logTextBox = new TextBox();
		pollButton = new ImageToggleButton();
		SuspendLayout();
		clearButton.BackColor = Color.Transparent;
		clearButton.SetContentBounds(new Rectangle(3, 2, 49, 54));
		clearButton.SetFocusOnClick(true);
		clearButton.ForeColor = Color.Transparent;
		clearButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		clearButton.SetSourceName(string.Empty);
		clearButton.SetTransparencyKey(Color.Transparent);
		clearButton.Location = new Point(5, 189);
		clearButton.Name = StringDecoder.DecryptString(-580227532);
		clearButton.SetExternalToolTip(null);
		clearButton.Size = new Size(55, 58);
		clearButton.TabIndex = 33;
		clearButton.Text = StringDecoder.DecryptString(-580227644);
		clearButton.AddClickHandler(OnClearClick);
		logTextBox.Location = new Point(75, 3);
		logTextBox.Multiline = true;
		logTextBox.Name = StringDecoder.DecryptString(-580227638);
		logTextBox.ScrollBars = ScrollBars.Vertical;
		logTextBox.Size = new Size(395, 244);
		logTextBox.TabIndex = 32;
		pollButton.BackColor = Color.Transparent;
		pollButton.SetContentBounds(new Rectangle(3, 2, 51, 96));
		pollButton.SetFocusOnClick(true);
		pollButton.ForeColor = Color.Transparent;
		pollButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		pollButton.SetSourceName(string.Empty);
		pollButton.SetTransparencyKey(Color.Transparent);
		pollButton.Location = new Point(3, 83);
		pollButton.Name = StringDecoder.DecryptString(-580227621);
		pollButton.SetExternalToolTip(null);
		pollButton.Size = new Size(57, 100);
		pollButton.TabIndex = 31;
		pollButton.Text = StringDecoder.DecryptString(-580227606);
		pollButton.AddClickHandler(delegate
		{
			transport.SendPoll();
		});
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(clearButton);
		Controls.Add(logTextBox);
		Controls.Add(pollButton);
		Name = StringDecoder.DecryptString(-580227705);
		Size = new Size(568, 313);
		ResumeLayout(false);
		PerformLayout();
	}
}

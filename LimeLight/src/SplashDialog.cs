/*
 * Shows a modal message window that closes itself. The message-and-title constructor sets the
 * texts, centres the label and starts a timer with the given delay in milliseconds. ShowDialog
 * then waits until the first tick closes the form, and the label is recentred on every resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class SplashDialog : CustomFrameForm
{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label messageLabel;
	private System.Windows.Forms.Timer closeTimer;

	public SplashDialog()
	{
		InitializeComponent();
	}

	public SplashDialog(string message, string title, int delay) : this()
	{
		messageLabel.Text = message;
		this.Text = title;
		this.CenterMessage(this, null);
		closeTimer.Interval = delay;
		closeTimer.Start();
		// ShowDialog blocks, so this constructor returns only after the timer has closed the
		// dialog.
		this.ShowDialog();
	}
	
	private void CenterMessage(object sender, EventArgs e)
	{
		messageLabel.Location =  new Point(GetClientSize().Width/2 - messageLabel.Width/2, GetClientSize().Height/2 - messageLabel.Height/2);
	}

	private void OnCloseTimerTick(object sender, EventArgs e)
	{
		closeTimer.Stop();
		this.Close();
	}

	/// <summary>
	/// 使用中のリソースをすべてクリーンアップします。
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows フォーム デザイナで生成されたコード
	/// <summary>
	/// デザイナ サポートに必要なメソッドです。このメソッドの内容
	/// コード エディタで変更しないでください。
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.messageLabel = new System.Windows.Forms.Label();
		this.closeTimer = new System.Windows.Forms.Timer(this.components);
		this.SuspendLayout();
		// 
		// messageLabel
		// 
		this.messageLabel.AutoSize = true;
		this.messageLabel.Location = new System.Drawing.Point(127, 29);
		this.messageLabel.Name = StringDecoder.DecryptString(-580157926);
		this.messageLabel.Size = new System.Drawing.Size(53, 14);
		this.messageLabel.TabIndex = 0;
		this.messageLabel.Text = StringDecoder.DecryptString(-580151059);
		this.messageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// closeTimer
		// 
		this.closeTimer.Tick += new System.EventHandler(this.OnCloseTimerTick);
		// 
		// SplashDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(300, 78));
		this.Controls.Add(this.messageLabel);
		this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
		this.Name = StringDecoder.DecryptString(-580225790);
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringDecoder.DecryptString(-580151059);
		this.Resize += new System.EventHandler(this.CenterMessage);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
}

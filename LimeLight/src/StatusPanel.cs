/*
 * Shows a clock source's formatted time and its plugin name beside a status indicator, a toggle
 * button and a background label. SetSource binds the clock by moving one stored tick handler from
 * the old clock to the new one. Each tick rewrites the time panel's text, and Dispose detaches the
 * handler so a disposed panel stops getting ticks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class StatusPanel : UserControl
{
	#region コンストラクタ

	// UserControlはパラメータ無しのコンストラクタが必要
	public StatusPanel() : this(null)
	{
	}

	public int selectedIndex = -1;

	/// <summary>
	/// A null clock leaves the panel unbound and the name label unset.
	/// </summary>
	public StatusPanel(TimeSourceClock fx)
	{
		InitializeComponent();

		// The handler must exist before SetSource runs, since SetSource subscribes with it.
		tickHandler = new EventHandler(this.OnSourceTick);

		indicator.Text = StringDecoder.DecryptString(-580232822);
		// This replaces the SubtractBGM scheme set in InitializeComponent, because it runs after
		// that call.
		indicator.SetColorScheme(StateIndicator.ColorScheme.ChangeBGM);

		if (fx != null)
		{
			SetSource(fx);
			nameLabel.Text = source.GetPluginName();
		}
	}
	#endregion

	/// <summary>
	/// Detaches the tick handler from the previous clock before attaching to the new one, so a
	/// replaced clock no longer updates this panel.
	/// </summary>
	public void SetSource(TimeSourceClock value)
	{
		if (source != null)
		{
			source.RemoveTickHandler(tickHandler);
		}
		source = value;
		if (source != null)
		{
			source.AddTickHandler(tickHandler);
		}
	}

	public TimeSourceClock GetSource()
	{
		return source;
	}

	/// <summary>
	/// Runs on whatever thread raises the clock's tick and refreshes the displayed time.
	/// </summary>
	private void OnSourceTick(object sender, EventArgs e)
	{
		timePanel.Text = source.GetFormattedTime();
	}

	private void OnBackgroundClick(object sender, EventArgs e)
	{

	}
	/// <summary>
	/// 使用中のリソースをすべてクリーンアップします。
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (source != null))
		{
			// The handler is detached first, so the clock stops raising ticks into controls that
			// are being disposed.
			source.RemoveTickHandler(tickHandler);
		}
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region コンポーネント デザイナで生成されたコード
	/// <summary> 
	/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
	/// コード エディタで変更しないでください。
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(StatusPanel));
		this.nameLabel = new System.Windows.Forms.Label();
		this.timePanel = new FocusablePanel();
		indicator = new StateIndicator();
		toggleButton = new ImageToggleButton();
		backgroundLabel = new ImageLabel();
		this.SuspendLayout();
		// 
		// nameLabel
		// 
		this.nameLabel.AutoSize = true;
		this.nameLabel.Location = new System.Drawing.Point(128, 22);
		this.nameLabel.Name = StringDecoder.DecryptString(-580232804);
		this.nameLabel.Size = new System.Drawing.Size(67, 13);
		this.nameLabel.TabIndex = 22;
		this.nameLabel.Text = StringDecoder.DecryptString(-580232785);
		// 
		// timePanel
		// 
		this.timePanel.BackColor = System.Drawing.Color.Transparent;
		this.timePanel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 121, 17));
		timePanel.SetFocusHighlight(true);
		this.timePanel.ForeColor = System.Drawing.Color.Transparent;
		this.timePanel.SetSourceName("");
		this.timePanel.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.timePanel.Location = new System.Drawing.Point(250, 18);
		this.timePanel.Name = StringDecoder.DecryptString(-580232771);
		this.timePanel.SetExternalToolTip(null);
		this.timePanel.Size = new System.Drawing.Size(127, 21);
		this.timePanel.TabIndex = 21;
		// 
		// indicator
		// 
		indicator.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
		indicator.SetNormalColor(System.Drawing.Color.Lime);
		indicator.SetColorScheme(StateIndicator.ColorScheme.SubtractBGM);
		indicator.SetContentBounds(new System.Drawing.Rectangle(4, 4, 45, 49));
		indicator.SetFocusOnClick(true);
		indicator.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5f);
		indicator.ForeColor = System.Drawing.Color.Transparent;
		indicator.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		indicator.SetSourceName("");
		indicator.SetTransparencyKey(System.Drawing.Color.Transparent);
		indicator.Location = new System.Drawing.Point(0, 0);
		indicator.Name = StringDecoder.DecryptString(-580227364);
		indicator.SetExternalToolTip(null);
		indicator.Size = new System.Drawing.Size(53, 57);
		indicator.TabIndex = 20;
		indicator.Text = StringDecoder.DecryptString(-580227345);
		// 
		// toggleButton
		// 
		toggleButton.BackColor = System.Drawing.Color.Transparent;
		toggleButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 44, 53));
		toggleButton.SetFocusOnClick(true);
		toggleButton.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 6.5f, System.Drawing.FontStyle.Regular,
			System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		toggleButton.ForeColor = System.Drawing.Color.Transparent;
		toggleButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		toggleButton.SetSourceName("");
		toggleButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		toggleButton.Location = new System.Drawing.Point(53, 0);
		toggleButton.Name = StringDecoder.DecryptString(-580227413);
		toggleButton.SetExternalToolTip(null);
		toggleButton.Size = new System.Drawing.Size(50, 57);
		toggleButton.TabIndex = 16;
		// 
		// backgroundLabel
		// 
		backgroundLabel.BackColor = System.Drawing.Color.Transparent;
		backgroundLabel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 274, 53));
		backgroundLabel.ForeColor = System.Drawing.Color.Transparent;
		backgroundLabel.SetSourceName("");
		backgroundLabel.SetTransparencyKey(System.Drawing.Color.Transparent);
		backgroundLabel.Location = new System.Drawing.Point(105, 0);
		backgroundLabel.Name = StringDecoder.DecryptString(-580232881);
		backgroundLabel.SetExternalToolTip(null);
		backgroundLabel.Size = new System.Drawing.Size(280, 57);
		backgroundLabel.TabIndex = 17;
		backgroundLabel.Click += new EventHandler(this.OnBackgroundClick);
		// 
		// StatusPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.nameLabel);
		this.Controls.Add(this.timePanel);
		this.Controls.Add(indicator);
		this.Controls.Add(toggleButton);
		this.Controls.Add(backgroundLabel);
		this.Name = StringDecoder.DecryptString(-580232880);
		this.Size = new System.Drawing.Size(386, 57);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion

	#region フィールド

	private FocusablePanel timePanel;

	private StateIndicator indicator;

	private EventHandler tickHandler;

	private ImageToggleButton toggleButton;

	private TimeSourceClock source;

	private IContainer components;

	private ImageLabel backgroundLabel;

	private Label nameLabel;
	#endregion
}

/*
 * Lets a user edit six values of a FixtureSetting as percentages and reports them to registered
 * callbacks. The ref constructor fills each box with its value multiplied by 100. One shared
 * Validating handler accepts only text that parses as a float from 0 to 100 and marks failures in
 * red. OK divides every box by 100 and passes the results, tagged with the setting's AttribName,
 * to the OK callbacks. Reset instead sends the values of a freshly constructed FixtureSetting to
 * the apply callbacks, and each button closes the form afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public sealed class RatioEditForm : CustomFrameForm
{
	#region Delegates
	public delegate void ResultHandler(RegionChangedEventArgs args);
	#endregion

	#region Members
	private IContainer components;

	private InlineTextBox tb_CausticFactor;
	private Label lb_Chance;
	private Label lb_Percent;
	private Label lb_Chance2;
	private InlineTextBox tb_CrawlerFactor;
	private ImageToggleButton btn_Modify;
	private ImageToggleButton btn_Ok;
	private Label lb_Caustic;
	private InlineTextBox tb_DefaultFactor;
	private Label Lb_Default;
	private ImageToggleButton btn_Reset;
	private InlineTextBox tb_HomeFactor;
	private InlineTextBox tb_WalkerFactor;
	private Label lb_Crawler;
	private InlineTextBox tb_UnstableFactor;
	private Label Lb_Home;

	private FixtureSetting fixture;
	private Color defaultBackColor;
	private Color defaultForeColor;
	private ResultHandler applyHandler;
	private ResultHandler okHandler;
	#endregion

	#region Constructor
	public RatioEditForm()
	{
		// Required for Windows Form Designer support
		InitializeComponent();

		defaultBackColor = tb_DefaultFactor.BackColor;
		defaultForeColor = tb_DefaultFactor.ForeColor;
	}

	/// <summary>
	/// Chains to the parameterless constructor first, so the boxes exist before they are filled; a
	/// null setting is stored and then rejected with a LightingException.
	/// </summary>
	public RatioEditForm(ref FixtureSetting setting) : this()
	{
		fixture = setting;
		if (setting == null) {
			throw new LightingException("Fixture setting cannot be null.");
		}

		// Values are shown scaled by 100, so 0.5 appears as "50"; CurrentValuesToStructure undoes
		// the scaling.
		tb_CausticFactor.Text = (setting.startLevel * 100f).ToString();
		tb_DefaultFactor.Text = (setting.endLevel * 100f).ToString();
		tb_CrawlerFactor.Text = (setting.GetHoldTime() * 100f).ToString();
		tb_HomeFactor.Text = (setting.speed * 100f).ToString();
		tb_UnstableFactor.Text = (setting.delay * 100f).ToString();
		tb_WalkerFactor.Text = (setting.level * 100f).ToString();

		Text = "Ratio Editor - " + setting.AttribName;
	}
	#endregion

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
			components.Dispose();

		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RatioEditForm));
		this.tb_CausticFactor = new InlineTextBox();
		this.lb_Chance = new Label();
		this.lb_Percent = new Label();
		this.lb_Chance2 = new Label();
		this.tb_CrawlerFactor = new InlineTextBox();
		this.btn_Modify = new ImageToggleButton();
		this.btn_Ok = new ImageToggleButton();
		this.lb_Caustic = new Label();
		this.tb_DefaultFactor = new InlineTextBox();
		this.Lb_Default = new Label();
		this.btn_Reset = new ImageToggleButton();
		this.tb_HomeFactor = new InlineTextBox();
		this.tb_WalkerFactor = new InlineTextBox();
		this.lb_Crawler = new Label();
		this.tb_UnstableFactor = new InlineTextBox();
		this.Lb_Home = new Label();
		this.SuspendLayout();
		// 
		// tb_CausticFactor
		// 
		this.tb_CausticFactor.BackColor = System.Drawing.Color.Transparent;
		this.tb_CausticFactor.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
		this.tb_CausticFactor.SetFocusHighlight(true);
		this.tb_CausticFactor.ForeColor = System.Drawing.Color.Transparent;
		this.tb_CausticFactor.SetSourceName(string.Empty);
		this.tb_CausticFactor.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tb_CausticFactor.Location = new System.Drawing.Point(114, 26);
		this.tb_CausticFactor.Name = "tb_CausticFactor";
		this.tb_CausticFactor.SetExternalToolTip(null);
		this.tb_CausticFactor.Size = new System.Drawing.Size(75, 23);
		this.tb_CausticFactor.TabIndex = 1;
		this.tb_CausticFactor.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CausticFactor_Validating);
		// 
		// lb_Chance
		// 
		this.lb_Chance.AutoSize = true;
		this.lb_Chance.Location = new System.Drawing.Point(12, 30);
		this.lb_Chance.Name = "lb_Chance";
		this.lb_Chance.Size = new System.Drawing.Size(100, 14);
		this.lb_Chance.TabIndex = 2;
		this.lb_Chance.Text = "Incidence Factor";
		// 
		// lb_Percent
		// 
		this.lb_Percent.AutoSize = true;
		this.lb_Percent.ForeColor = System.Drawing.Color.Navy;
		this.lb_Percent.Location = new System.Drawing.Point(61, 133);
		this.lb_Percent.Name = "lb_Percent";
		this.lb_Percent.Size = new System.Drawing.Size(172, 14);
		this.lb_Percent.TabIndex = 6;
		this.lb_Percent.Text = "0% Caustics, 0% Crawlers, 0% TTL";
		// 
		// lb_Chance2
		// 
		this.lb_Chance2.AutoSize = true;
		this.lb_Chance2.Location = new System.Drawing.Point(10, 104);
		this.lb_Chance2.Name = "lb_Chance2";
		this.lb_Chance2.Size = new System.Drawing.Size(70, 14);
		this.lb_Chance2.TabIndex = 5;
		this.lb_Chance2.Text = "Incidence";
		// 
		// tb_CrawlerFactor
		// 
		this.tb_CrawlerFactor.BackColor = System.Drawing.Color.Transparent;
		this.tb_CrawlerFactor.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
		this.tb_CrawlerFactor.SetFocusHighlight(true);
		this.tb_CrawlerFactor.ForeColor = System.Drawing.Color.Transparent;
		this.tb_CrawlerFactor.SetSourceName(string.Empty);
		this.tb_CrawlerFactor.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tb_CrawlerFactor.Location = new System.Drawing.Point(114, 100);
		this.tb_CrawlerFactor.Name = "tb_CrawlerFactor";
		this.tb_CrawlerFactor.SetExternalToolTip(null);
		this.tb_CrawlerFactor.Size = new System.Drawing.Size(75, 23);
		this.tb_CrawlerFactor.TabIndex = 4;
		this.tb_CrawlerFactor.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CausticFactor_Validating);
		// 
		// btn_Modify
		// 
		this.btn_Modify.BackColor = System.Drawing.Color.Transparent;
		this.btn_Modify.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 32));
		this.btn_Modify.SetFocusOnClick(true);
		this.btn_Modify.ForeColor = System.Drawing.Color.Transparent;
		this.btn_Modify.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btn_Modify.SetSourceName(string.Empty);
		this.btn_Modify.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btn_Modify.Location = new System.Drawing.Point(5, 160);
		this.btn_Modify.Name = "btn_Modify";
		this.btn_Modify.SetExternalToolTip(null);
		this.btn_Modify.Size = new System.Drawing.Size(75, 36);
		this.btn_Modify.TabIndex = 7;
		this.btn_Modify.Text = "&Modify";
		this.btn_Modify.AddClickHandler(new System.EventHandler(this.btn_Modify_Click));
		// 
		// btn_Ok
		// 
		this.btn_Ok.BackColor = System.Drawing.Color.Transparent;
		this.btn_Ok.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 33));
		this.btn_Ok.SetFocusOnClick(true);
		this.btn_Ok.ForeColor = System.Drawing.Color.Transparent;
		this.btn_Ok.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btn_Ok.SetSourceName(string.Empty);
		this.btn_Ok.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btn_Ok.Location = new System.Drawing.Point(240, 159);
		this.btn_Ok.Name = "btn_Ok";
		this.btn_Ok.SetExternalToolTip(null);
		this.btn_Ok.Size = new System.Drawing.Size(75, 37);
		this.btn_Ok.TabIndex = 8;
		this.btn_Ok.Text = "&OK";
		this.btn_Ok.AddClickHandler(new System.EventHandler(this.btn_Ok_Click));
		// 
		// lb_Caustic
		// 
		this.lb_Caustic.AutoSize = true;
		this.lb_Caustic.Location = new System.Drawing.Point(12, 67);
		this.lb_Caustic.Name = "lb_Caustic";
		this.lb_Caustic.Size = new System.Drawing.Size(94, 14);
		this.lb_Caustic.TabIndex = 10;
		this.lb_Caustic.Text = "Incidence Factor";
		// 
		// tb_DefaultFactor
		// 
		this.tb_DefaultFactor.BackColor = System.Drawing.Color.Transparent;
		this.tb_DefaultFactor.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
		this.tb_DefaultFactor.SetFocusHighlight(true);
		this.tb_DefaultFactor.ForeColor = System.Drawing.Color.Transparent;
		this.tb_DefaultFactor.SetSourceName(string.Empty);
		this.tb_DefaultFactor.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tb_DefaultFactor.Location = new System.Drawing.Point(114, 63);
		this.tb_DefaultFactor.Name = "tb_DefaultFactor";
		this.tb_DefaultFactor.SetExternalToolTip(null);
		this.tb_DefaultFactor.Size = new System.Drawing.Size(75, 23);
		this.tb_DefaultFactor.TabIndex = 9;
		this.tb_DefaultFactor.Click += new System.EventHandler(this.tb_DefaultFactor_Click);
		this.tb_DefaultFactor.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CausticFactor_Validating);
		// 
		// Lb_Default
		// 
		this.Lb_Default.AutoSize = true;
		this.Lb_Default.ForeColor = System.Drawing.Color.Navy;
		this.Lb_Default.Location = new System.Drawing.Point(311, 67);
		this.Lb_Default.Name = "Lb_Default";
		this.Lb_Default.Size = new System.Drawing.Size(0, 14);
		this.Lb_Default.TabIndex = 11;
		// 
		// btn_Reset
		// 
		this.btn_Reset.BackColor = System.Drawing.Color.Transparent;
		this.btn_Reset.SetContentBounds(new System.Drawing.Rectangle(3, 2, 142, 33));
		this.btn_Reset.SetFocusOnClick(true);
		this.btn_Reset.ForeColor = System.Drawing.Color.Transparent;
		this.btn_Reset.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btn_Reset.SetSourceName(string.Empty);
		this.btn_Reset.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btn_Reset.Location = new System.Drawing.Point(86, 159);
		this.btn_Reset.Name = "btn_Reset";
		this.btn_Reset.SetExternalToolTip(null);
		this.btn_Reset.Size = new System.Drawing.Size(148, 37);
		this.btn_Reset.TabIndex = 12;
		this.btn_Reset.Text = "&Reset To Defaults";
		this.btn_Reset.AddClickHandler(new System.EventHandler(this.btn_Reset_Click));
		// 
		// tb_HomeFactor
		// 
		this.tb_HomeFactor.BackColor = System.Drawing.Color.Transparent;
		this.tb_HomeFactor.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
		this.tb_HomeFactor.SetFocusHighlight(true);
		this.tb_HomeFactor.ForeColor = System.Drawing.Color.Transparent;
		this.tb_HomeFactor.SetSourceName(string.Empty);
		this.tb_HomeFactor.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tb_HomeFactor.Location = new System.Drawing.Point(217, 63);
		this.tb_HomeFactor.Name = "tb_HomeFactor";
		this.tb_HomeFactor.SetExternalToolTip(null);
		this.tb_HomeFactor.Size = new System.Drawing.Size(75, 23);
		this.tb_HomeFactor.TabIndex = 16;
		this.tb_HomeFactor.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CausticFactor_Validating);
		// 
		// tb_WalkerFactor
		// 
		this.tb_WalkerFactor.BackColor = System.Drawing.Color.Transparent;
		this.tb_WalkerFactor.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
		this.tb_WalkerFactor.SetFocusHighlight(true);
		this.tb_WalkerFactor.ForeColor = System.Drawing.Color.Transparent;
		this.tb_WalkerFactor.SetSourceName(string.Empty);
		this.tb_WalkerFactor.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tb_WalkerFactor.Location = new System.Drawing.Point(217, 100);
		this.tb_WalkerFactor.Name = "tb_WalkerFactor";
		this.tb_WalkerFactor.SetExternalToolTip(null);
		this.tb_WalkerFactor.Size = new System.Drawing.Size(75, 23);
		this.tb_WalkerFactor.TabIndex = 15;
		this.tb_WalkerFactor.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CausticFactor_Validating);
		// 
		// lb_Crawler
		// 
		this.lb_Crawler.AutoSize = true;
		this.lb_Crawler.Location = new System.Drawing.Point(142, 4);
		this.lb_Crawler.Name = "lb_Crawler";
		this.lb_Crawler.Size = new System.Drawing.Size(26, 14);
		this.lb_Crawler.TabIndex = 14;
		this.lb_Crawler.Text = "0.00";
		// 
		// tb_UnstableFactor
		// 
		this.tb_UnstableFactor.BackColor = System.Drawing.Color.Transparent;
		this.tb_UnstableFactor.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
		this.tb_UnstableFactor.SetFocusHighlight(true);
		this.tb_UnstableFactor.ForeColor = System.Drawing.Color.Transparent;
		this.tb_UnstableFactor.SetSourceName(string.Empty);
		this.tb_UnstableFactor.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tb_UnstableFactor.Location = new System.Drawing.Point(217, 26);
		this.tb_UnstableFactor.Name = "tb_UnstableFactor";
		this.tb_UnstableFactor.SetExternalToolTip(null);
		this.tb_UnstableFactor.Size = new System.Drawing.Size(75, 23);
		this.tb_UnstableFactor.TabIndex = 13;
		this.tb_UnstableFactor.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CausticFactor_Validating);
		// 
		// Lb_Home
		// 
		this.Lb_Home.AutoSize = true;
		this.Lb_Home.Location = new System.Drawing.Point(234, 4);
		this.Lb_Home.Name = "Lb_Home";
		this.Lb_Home.Size = new System.Drawing.Size(43, 14);
		this.Lb_Home.TabIndex = 17;
		this.Lb_Home.Text = "Default";
		// 
		// RatioEditForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(332, 206));
		this.Controls.Add(this.Lb_Home);
		this.Controls.Add(this.tb_HomeFactor);
		this.Controls.Add(this.tb_WalkerFactor);
		this.Controls.Add(this.lb_Crawler);
		this.Controls.Add(this.tb_UnstableFactor);
		this.Controls.Add(this.btn_Reset);
		this.Controls.Add(this.Lb_Default);
		this.Controls.Add(this.lb_Caustic);
		this.Controls.Add(this.tb_DefaultFactor);
		this.Controls.Add(this.btn_Ok);
		this.Controls.Add(this.btn_Modify);
		this.Controls.Add(this.lb_Percent);
		this.Controls.Add(this.lb_Chance2);
		this.Controls.Add(this.tb_CrawlerFactor);
		this.Controls.Add(this.lb_Chance);
		this.Controls.Add(this.tb_CausticFactor);
		this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "RatioEditForm";
		this.Text = "Octane Defcon";
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

	#region Implementation
	private void btn_Reset_Click(object sender, EventArgs e)
	{
		// With the parameterless constructor the fixture stays null, so no handler is called and
		// the button only closes the form. Otherwise the values a new setting starts with are
		// applied.
		if (fixture != null) {
			FixtureSetting defaults = new FixtureSetting();
			applyHandler(new RegionChangedEventArgs(defaults.GetHoldTime(), defaults.startLevel, defaults.endLevel, defaults.level, defaults.delay, defaults.speed, fixture.AttribName));
		}
		Close();
	}
	private void btn_Ok_Click(object sender, EventArgs e)
	{
		if (fixture != null) {
			okHandler(CurrentValuesToStructure());
		}
		Close();
	}
	/// <summary>
	/// Closes without sending any values to either handler.
	/// </summary>
	private void btn_Modify_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void tb_DefaultFactor_Click(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Wired to the Validating events of all six boxes. An empty box is rewritten to "0" before
	/// parsing, and the bounds are inclusive, so "100" passes while "100.5" or "-1" fails.
	/// lb_Percent takes the style of whichever box validated last. Setting e.Cancel on failure
	/// keeps focus in that box.
	/// </summary>
	private void tb_CausticFactor_Validating(object sender, CancelEventArgs e)
	{
		InlineTextBox tb = sender as InlineTextBox;
		if (tb == null) {
			return;
		}

		if (tb.Text.Length == 0) {
			tb.Text = "0";
		}

		bool pass = true;
		float value = -1f;

		// ensure that the value is valid
		if (float.TryParse(tb.Text, out value)) {
			if (value < 0f || value > 100f) {
				pass = false; // invalid if the value is out of range
			}
		} else {
			pass = false;
		}

		// set the visuals
		if (pass) {
			// passed, default visuals
			tb.ForeColor = ButtonPainter.GetBlackColor();
			tb.BackColor = ButtonPainter.GetForeColor();
			lb_Percent.ForeColor = ButtonPainter.GetBlackColor();
			lb_Percent.Font = new Font(lb_Percent.Font, FontStyle.Regular);
		} else {
			// indicate that the value is invalid
			tb.ForeColor = Color.Yellow;
			tb.BackColor = Color.Red;
			lb_Percent.ForeColor = Color.Red;
			lb_Percent.Font = new Font(lb_Percent.Font, FontStyle.Bold);
		}

		this.Refresh();

		e.Cancel = !pass;
	}

	/// <summary>
	/// Each box's text is parsed and divided by 100, so "25" becomes 0.25. Arguments follow the
	/// same order as in btn_Reset_Click: hold time, start level, end level, level, delay, speed.
	/// </summary>
	private RegionChangedEventArgs CurrentValuesToStructure()
	{
		float caustic = float.Parse(tb_CausticFactor.Text);
		caustic /= 100f;
		float ttl = float.Parse(tb_DefaultFactor.Text);
		ttl /= 100f;
		float crawler = float.Parse(tb_CrawlerFactor.Text);
		crawler /= 100f;
		float unstable = float.Parse(tb_UnstableFactor.Text);
		unstable /= 100f;
		float home = float.Parse(tb_HomeFactor.Text);
		home /= 100f;
		float walker = float.Parse(tb_WalkerFactor.Text);
		walker /= 100f;

		return new RegionChangedEventArgs(
			crawler
			, caustic
			, ttl
			, walker
			, unstable
			, home
			, fixture.AttribName
			);
	}

	/// <summary>
	/// Synchronized locks on this form, so concurrent add and remove calls on the two delegate
	/// fields do not lose each other's changes; += chains handlers, so every added one is called.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddApplyHandler(ResultHandler handler)
	{
		applyHandler += handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveApplyHandler(ResultHandler handler)
	{
		applyHandler -= handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddOkHandler(ResultHandler handler)
	{
		okHandler += handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveOkHandler(ResultHandler handler)
	{
		okHandler -= handler;
	}
	#endregion
}

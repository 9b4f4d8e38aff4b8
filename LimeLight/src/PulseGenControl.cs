/*
 * Presents one PulseGen as a row of controls: tap indicator, on/off button, source selector, BPM
 * field, multiplier selector, name field, sync button and an optional apply button. The
 * constructor subscribes to the generator's Trigger, TrigFlashOff and BPMChanged events through
 * SetPulseGen, then fills the source list and selects the current source. Source entries map to
 * AutoBPM, ManualTrigger or another generator in the active project other than this one.
 * SelectCurrentSource and OnSourceChanged convert between combo index and project-list index. BPM
 * edits are checked before commit and written to the generator while it is locked.
 */
using LimeLight.LLDataStructure;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class PulseGenControl : UserControl
{
	private IContainer components;
	private OwnerDrawComboBox sourceCombo;
	private ImageToggleButton activeButton;
	private ImageLabel backgroundLabel;
	private ImageToggleButton syncButton;
	private StateIndicator tapIndicator;
	private OwnerDrawComboBox multiplierCombo;
	private ImageToggleButton applyButton;
	private InlineEditPanel nameEdit;
	private InlineEditPanel bpmEdit;
	private FixtureGroup2 fixtureGroup;
	/// <summary>
	/// The handlers are kept in fields so SetPulseGen can unsubscribe the same delegate instances
	/// it subscribed.
	/// </summary>
	private EventHandler triggerHandler;
	private EventHandler flashOffHandler;
	private EventHandler bpmChangedHandler;
	private PulseGen pulseGen;
	public static Size DefaultSize = new Size(482, 57);
	public int DefaultIndex = -1;
	public PulseGenControl() : this(null, null)
	{
	}
	public PulseGenControl(PulseGen generator, FixtureGroup2 group)
	{
		this.triggerHandler = new EventHandler(this.OnTrigger);
		// Trigger lights the tap indicator, and TrigFlashOff turns it back off.
		this.flashOffHandler = delegate(object sender, EventArgs e)
		{
			this.tapIndicator.SetColorScheme(StateIndicator.ColorScheme.Off);
		};
		this.bpmChangedHandler = new EventHandler(this.OnBpmChanged);
		this.InitializeComponent();
		this.VScroll = true;
		this.Size = PulseGenControl.DefaultSize;
		this.nameEdit.Text = generator.ToString();
		// Name edits rename the generator only once one is attached.
		this.nameEdit.AddValueChanged(delegate(object sender, FileEventArgs e)
		{
			if (this.pulseGen != null)
			{
				this.pulseGen.SetDisplayName(e.FileName);
			}
		});
		this.bpmEdit.AddValueChanged(new InlineEditPanel.TextCommittedHandler(this.OnBpmCommitted));
		this.tapIndicator.Text = StringDecoder.DecryptString(-580227090);
		// The apply button is shown only when a fixture group is supplied, since OnApplyClick
		// looks fixtures up in that group.
		this.applyButton.Visible = (group != null);
		this.fixtureGroup = group;
		this.bpmEdit.AddCommitting(new CancelEventHandler(this.OnBpmCommitting));
		if (generator != null)
		{
			// SetPulseGen must run before the code below, which reads this.pulseGen.
			this.SetPulseGen(generator);
			if (this.pulseGen.Source == PulseGen.__SourceEnum.AutoBPM)
			{
				this.bpmEdit.Text = this.pulseGen.CurrentBPM.ToString(StringDecoder.DecryptString(-580227084)) + StringDecoder.DecryptString(-580227079);
			}
		}
		// The source items must be filled before SelectCurrentSource picks an index into them.
		this.RefreshSourceItems();
		if (this.pulseGen.Active)
		{
			this.activeButton.Text = StringDecoder.DecryptString(-580227186);
			this.activeButton.SetActiveState(true);
		}
		else
		{
			this.activeButton.Text = StringDecoder.DecryptString(-580227171);
			this.activeButton.SetActiveState(false);
		}
		this.SelectCurrentSource();
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PulseGenControl));
		this.bpmEdit = new InlineEditPanel();
		this.nameEdit = new InlineEditPanel();
		this.applyButton = new ImageToggleButton();
		this.multiplierCombo = new OwnerDrawComboBox();
		this.tapIndicator = new StateIndicator();
		this.sourceCombo = new OwnerDrawComboBox();
		this.syncButton = new ImageToggleButton();
		this.activeButton = new ImageToggleButton();
		this.backgroundLabel = new ImageLabel();
		base.SuspendLayout();
		this.bpmEdit.BackColor = Color.Transparent;
		this.bpmEdit.BorderStyle = BorderStyle.FixedSingle;
		this.bpmEdit.Location = new Point(303, 5);
		this.bpmEdit.Name = StringDecoder.DecryptString(-580227158);
		this.bpmEdit.Size = new Size(73, 22);
		this.bpmEdit.TabIndex = 25;
		this.nameEdit.BackColor = Color.Transparent;
		this.nameEdit.BorderStyle = BorderStyle.FixedSingle;
		this.nameEdit.Location = new Point(113, 33);
		this.nameEdit.Name = StringDecoder.DecryptString(-580163767);
		this.nameEdit.Size = new Size(263, 20);
		this.nameEdit.TabIndex = 24;
		this.applyButton.BackColor = Color.LightSeaGreen;
		this.applyButton.SetContentBounds(new Rectangle(3, 2, 42, 53));
		this.applyButton.SetFocusOnClick(true);
		this.applyButton.Font = new Font(StringDecoder.DecryptString(-580227139), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.applyButton.ForeColor = Color.AliceBlue;
		this.applyButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.applyButton.SetSourceName(string.Empty);
		this.applyButton.SetAccentColor(Color.Empty);
		this.applyButton.SetTransparencyKey(Color.Transparent);
		this.applyButton.Location = new Point(436, 0);
		this.applyButton.Name = StringDecoder.DecryptString(-580227263);
		this.applyButton.SetExternalToolTip(null);
		this.applyButton.Size = new Size(48, 57);
		this.applyButton.TabIndex = 23;
		this.applyButton.Text = StringDecoder.DecryptString(-580227244);
		this.applyButton.AddClickHandler(new EventHandler(this.OnApplyClick));
		this.multiplierCombo.DrawMode = DrawMode.OwnerDrawFixed;
		this.multiplierCombo.ForeColor = Color.Black;
		this.multiplierCombo.FormattingEnabled = true;
		this.multiplierCombo.Items.AddRange(new object[]
		{
			StringDecoder.DecryptString(-580227239),
			StringDecoder.DecryptString(-580227219),
			StringDecoder.DecryptString(-580227214),
			StringDecoder.DecryptString(-580227325),
			StringDecoder.DecryptString(-580227319),
			StringDecoder.DecryptString(-580169038),
			StringDecoder.DecryptString(-580227302),
			StringDecoder.DecryptString(-580227296),
			StringDecoder.DecryptString(-580227288),
			StringDecoder.DecryptString(-580227280),
			StringDecoder.DecryptString(-580227272)
		});
		this.multiplierCombo.Location = new Point(257, 5);
		this.multiplierCombo.Name = StringDecoder.DecryptString(-580227392);
		this.multiplierCombo.Size = new Size(40, 21);
		this.multiplierCombo.TabIndex = 22;
		this.multiplierCombo.SetTypedText(StringDecoder.DecryptString(-580169038));
		this.multiplierCombo.Visible = false;
		this.multiplierCombo.SelectedIndexChanged += new EventHandler(this.OnMultiplierChanged);
		this.multiplierCombo.TextUpdate += new EventHandler(this.OnMultiplierChanged);
		this.tapIndicator.BackColor = Color.FromArgb(112, 112, 112);
		this.tapIndicator.SetNormalColor(Color.Lime);
		this.tapIndicator.SetColorScheme(StateIndicator.ColorScheme.Off);
		this.tapIndicator.SetContentBounds(new Rectangle(4, 4, 45, 49));
		this.tapIndicator.SetFocusOnClick(true);
		this.tapIndicator.Font = new Font(StringDecoder.DecryptString(-580160540), 6.5f);
		this.tapIndicator.ForeColor = Color.Transparent;
		this.tapIndicator.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.tapIndicator.SetSourceName(string.Empty);
		this.tapIndicator.SetTransparencyKey(Color.Transparent);
		this.tapIndicator.Location = new Point(0, 0);
		this.tapIndicator.Name = StringDecoder.DecryptString(-580227364);
		this.tapIndicator.SetExternalToolTip(null);
		this.tapIndicator.Size = new Size(53, 57);
		this.tapIndicator.TabIndex = 20;
		this.tapIndicator.Text = StringDecoder.DecryptString(-580227345);
		this.tapIndicator.MouseDown += delegate(object sender, MouseEventArgs e)
		{
			if (this.pulseGen != null)
			{
				this.pulseGen.Tap();
			}
		};
		this.sourceCombo.DrawMode = DrawMode.OwnerDrawFixed;
		this.sourceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
		this.sourceCombo.ForeColor = Color.FromArgb(127, 127, 127);
		this.sourceCombo.FormattingEnabled = true;
		this.sourceCombo.Location = new Point(113, 5);
		this.sourceCombo.Name = StringDecoder.DecryptString(-580227332);
		this.sourceCombo.Size = new Size(138, 21);
		this.sourceCombo.TabIndex = 19;
		this.sourceCombo.SelectedIndexChanged += new EventHandler(this.OnSourceChanged);
		this.syncButton.BackColor = Color.Transparent;
		this.syncButton.SetContentBounds(new Rectangle(3, 2, 42, 53));
		this.syncButton.SetFocusOnClick(true);
		this.syncButton.Font = new Font(StringDecoder.DecryptString(-580158645), 6.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.syncButton.ForeColor = Color.Transparent;
		this.syncButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.syncButton.SetSourceName(string.Empty);
		this.syncButton.SetAccentColor(Color.Empty);
		this.syncButton.SetTransparencyKey(Color.Transparent);
		this.syncButton.Location = new Point(387, 0);
		this.syncButton.Name = StringDecoder.DecryptString(-580227445);
		this.syncButton.SetExternalToolTip(null);
		this.syncButton.Size = new Size(48, 57);
		this.syncButton.TabIndex = 18;
		this.syncButton.Text = StringDecoder.DecryptString(-580227427);
		this.syncButton.AddClickHandler(new EventHandler(this.OnSyncClick));
		this.activeButton.BackColor = Color.Red;
		this.activeButton.SetContentBounds(new Rectangle(3, 2, 59, 57));
		this.activeButton.SetFocusOnClick(true);
		this.activeButton.Font = new Font(StringDecoder.DecryptString(-580158645), 6.5f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.activeButton.ForeColor = Color.Transparent;
		this.activeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.activeButton.SetSourceName(string.Empty);
		this.activeButton.SetActiveState(true);
		this.activeButton.SetTransparencyKey(Color.Transparent);
		this.activeButton.Location = new Point(53, 0);
		this.activeButton.Name = StringDecoder.DecryptString(-580227413);
		this.activeButton.SetExternalToolTip(null);
		this.activeButton.Size = new Size(65, 61);
		this.activeButton.TabIndex = 16;
		this.activeButton.Text = StringDecoder.DecryptString(-580227186);
		this.activeButton.AddClickHandler(new EventHandler(this.OnActiveClick));
		this.backgroundLabel.BackColor = Color.Transparent;
		this.backgroundLabel.SetContentBounds(new Rectangle(3, 2, 275, 53));
		this.backgroundLabel.ForeColor = Color.Transparent;
		this.backgroundLabel.SetSourceName(string.Empty);
		this.backgroundLabel.SetTransparencyKey(Color.Transparent);
		this.backgroundLabel.Location = new Point(105, 0);
		this.backgroundLabel.Name = StringDecoder.DecryptString(-580227398);
		this.backgroundLabel.SetExternalToolTip(null);
		this.backgroundLabel.Size = new Size(281, 57);
		this.backgroundLabel.TabIndex = 17;
		base.AutoScaleDimensions = new SizeF(6f, 13f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.Controls.Add(this.bpmEdit);
		base.Controls.Add(this.nameEdit);
		base.Controls.Add(this.applyButton);
		base.Controls.Add(this.multiplierCombo);
		base.Controls.Add(this.tapIndicator);
		base.Controls.Add(this.sourceCombo);
		base.Controls.Add(this.syncButton);
		base.Controls.Add(this.activeButton);
		base.Controls.Add(this.backgroundLabel);
		base.Name = StringDecoder.DecryptString(-580227508);
		base.Size = new Size(482, 57);
		base.ResumeLayout(false);
	}
	/// <summary>
	/// Source combo layout: index 0 is AutoBPM, index 1 is ManualTrigger, and each index from 2 up
	/// is one of the other generators. If the followed generator is not found, num stays -1 and
	/// index 1 is selected.
	/// </summary>
	private void SelectCurrentSource()
	{
		switch (this.pulseGen.Source)
		{
		case PulseGen.__SourceEnum.AutoBPM:
			this.sourceCombo.SelectedIndex = 0;
			break;
		case PulseGen.__SourceEnum.ManualTrigger:
			this.sourceCombo.SelectedIndex = 1;
			break;
		case PulseGen.__SourceEnum.SourceGen:
		{
			this.multiplierCombo.Visible = true;
			int num = -1;
			int count = AppController.ActiveProject().GetPulseGenList().Count;
			for (int i = 0; i < count; i++)
			{
				if (AppController.ActiveProject().GetPulseGenList()[i] == this.pulseGen.SourceGen)
				{
					num = i;
				}
			}
			// The combo omits this generator, so entries after it shift down by one. Example: for
			// list [A, self, B] following B, num is 2 and self is at 1, so num becomes 1 and combo
			// index 3 is selected.
			if (num > AppController.ActiveProject().GetPulseGenList().IndexOf(this.pulseGen)) num--;
			this.sourceCombo.SelectedIndex = num + 2;
			foreach (object current in this.multiplierCombo.Items)
			{
				string text = (string)current;
				// Each multiplier entry is parsed as a double, and the first one equal to
				// SourceGenMultiplier is selected.
				double multiplier = double.Parse(text);
				if (multiplier == this.pulseGen.SourceGenMultiplier)
				{
					this.multiplierCombo.SelectedItem = text;
					break;
				}
			}
			break;
		}
		}
	}
	protected override void OnLoad(EventArgs e)
	{
		this.activeButton.Height = base.Height;
		// Stretches the active button to fill the space between the tap indicator and the
		// background label, less one pixel.
		this.activeButton.Width = this.backgroundLabel.Left - this.tapIndicator.Width - 1;
		base.OnLoad(e);
	}
	private void OnBpmCommitting(object sender, CancelEventArgs e)
	{
		// Cancels the commit when the parsed value is negative.
		InlineTextBox textBox = sender as InlineTextBox;
		if (textBox == null)
		{
			return;
		}
		string text = textBox.Text;
		double num = -1.0;
		double.TryParse(text, out num);
		if (num < 0.0)
		{
			e.Cancel = true;
		}
	}
	private void OnBpmCommitted(object sender, FileEventArgs e)
	{
		if (this.pulseGen == null)
		{
			return;
		}
		// Removes the suffix text and trims whitespace before parsing; invalid or negative input
		// puts the generator's current BPM back in the field.
		string value = this.bpmEdit.Text.Replace(StringDecoder.DecryptString(-580227491), string.Empty);
		value = value.Trim();
		double num = -1.0;
		if (!double.TryParse(value, out num) || num < 0.0)
		{
			this.bpmEdit.Focus();
			this.bpmEdit.Text = this.pulseGen.CurrentBPM.ToString(StringDecoder.DecryptString(-580227084)) + StringDecoder.DecryptString(-580227079);
			return;
		}
		// Writes the BPM between Lock and Release, with Release in finally so the lock is freed
		// even if the setter throws.
		this.pulseGen.Lock();
		try
		{
			this.pulseGen.CurrentBPM = num;
		}
		finally
		{
			this.pulseGen.Release();
		}
	}
	public void RefreshSourceItems()
	{
		// Restores the previous index after rebuilding only if it still exists. Restoring it still
		// raises SelectedIndexChanged, so OnSourceChanged runs again; only the custom
		// selectionChanged event is suppressed.
		int selectedIndex = this.sourceCombo.SelectedIndex;
		this.sourceCombo.Items.Clear();
		this.sourceCombo.Items.Add(StringDecoder.DecryptString(-580227485));
		this.sourceCombo.Items.Add(StringDecoder.DecryptString(-580227467));
		foreach (PulseGen current in AppController.ActiveProject().GetPulseGenList())
		{
			if (current != this.pulseGen)
			{
				this.sourceCombo.Items.Add(StringDecoder.DecryptString(-580227580) + current);
			}
		}
		if (selectedIndex < this.sourceCombo.Items.Count)
		{
			this.sourceCombo.SelectedIndex = selectedIndex;
		}
	}
	public void SetPulseGen(PulseGen generator)
	{
		// Detaches the handlers from the old generator under its lock before switching, so the old
		// generator stops updating this control.
		if (this.pulseGen != null)
		{
			this.pulseGen.Lock();
			try
			{
				this.pulseGen.Trigger -= this.triggerHandler;
				this.pulseGen.TrigFlashOff -= this.flashOffHandler;
				this.pulseGen.BPMChanged -= this.bpmChangedHandler;
			}
			finally
			{
				this.pulseGen.Release();
			}
		}
		this.pulseGen = generator;
		if (this.pulseGen != null)
		{
			this.pulseGen.Trigger += this.triggerHandler;
			this.pulseGen.TrigFlashOff += this.flashOffHandler;
			this.pulseGen.BPMChanged += this.bpmChangedHandler;
		}
	}
	public PulseGen GetPulseGen()
	{
		return this.pulseGen;
	}
	private void OnTrigger(object sender, EventArgs e)
	{
		this.tapIndicator.SetColorScheme(StateIndicator.ColorScheme.On);
	}
	private void OnBpmChanged(object sender, EventArgs e)
	{
		this.bpmEdit.Text = this.pulseGen.CurrentBPM.ToString(StringDecoder.DecryptString(-580227084)) + StringDecoder.DecryptString(-580227079);
	}
	private void OnSyncClick(object sender, EventArgs e)
	{
		this.SyncAll();
	}
	private void SyncAll()
	{
		// The target time is 10 ms ahead and is shared by this generator and each follower, so all
		// of them sync to the same instant.
		DateTime dt = DateTime.Now.AddMilliseconds(10.0);
		this.pulseGen.Sync(dt);
		foreach (PulseGen slave in this.pulseGen.Slaves)
		{
			slave.Sync(dt);
		}
	}
	private void OnSourceChanged(object sender, EventArgs e)
	{
		if (this.pulseGen != null)
		{
			switch (this.sourceCombo.SelectedIndex)
			{
			case 0:
				this.pulseGen.Source = PulseGen.__SourceEnum.AutoBPM;
				this.multiplierCombo.Visible = false;
				this.bpmEdit.Visible = true;
				return;
			case 1:
				this.pulseGen.Source = PulseGen.__SourceEnum.ManualTrigger;
				this.multiplierCombo.Visible = false;
				this.bpmEdit.Visible = true;
				return;
			}
			// Maps the combo position back to the project list, skipping the self entry omitted in
			// RefreshSourceItems.
			int num = this.sourceCombo.SelectedIndex - 2;
			// Example: for list [A, self, B] and combo index 3, num starts at 1; self is at 1, so
			// num becomes 2 and B is picked.
			if (num >= AppController.ActiveProject().GetPulseGenList().IndexOf(this.pulseGen)) num++;
			if (num < AppController.ActiveProject().GetPulseGenList().Count && num >= 0)
			{
				// Keeps the old source so this generator can be removed from its followers once
				// the new source is set.
				PulseGen sourceGen = this.pulseGen.SourceGen;
				this.pulseGen.SourceGen = (PulseGen)AppController.ActiveProject().GetPulseGenList()[num];
				this.pulseGen.Source = PulseGen.__SourceEnum.SourceGen;
				if (sourceGen != null)
				{
					// Takes this generator off the followers of the generator it followed before.
					sourceGen.Slaves.Remove(this.pulseGen);
				}
				this.pulseGen.SourceGen.Slaves.Add(this.pulseGen);
				this.multiplierCombo.Visible = true;
				this.bpmEdit.Visible = false;
			}
		}
	}
	private void OnMultiplierChanged(object sender, EventArgs e)
	{
		double sourceGenMultiplier;
		// Reads the typed text rather than SelectedItem; non-numeric text is ignored.
		if (double.TryParse(this.multiplierCombo.GetTypedText(), out sourceGenMultiplier))
		{
			this.pulseGen.SourceGenMultiplier = sourceGenMultiplier;
			this.SyncAll();
		}
	}
	private void OnApplyClick(object sender, EventArgs e)
	{
		ScaleDialog dialog = new ScaleDialog();
		if (dialog.ShowDialog() == DialogResult.Cancel)
		{
			return;
		}
		float scale = dialog.GetScale();
		// Every fixture in the project's root group gets the chosen tempo scale and this
		// generator, found through fixtureGroup; the parent form is closed afterwards.
		for (int i = 0; i < AppController.ActiveProject().RootGroup.fixtureCount; i++)
		{
			FixtureEffectController controller = this.fixtureGroup.FindShape(AppController.ActiveProject().RootGroup.getFixtureAt(i));
			controller.tempoScale = scale;
			controller.SetPulseGenerator(this.pulseGen);
		}
		FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580227566), StringDecoder.DecryptString(-580164314));
		base.ParentForm.Close();
	}
	private void OnActiveClick(object sender, EventArgs e)
	{
		// Toggles Active and keeps the button's text and state in step with it.
		if (this.pulseGen.Active)
		{
			this.pulseGen.Active = false;
			this.activeButton.Text = StringDecoder.DecryptString(-580227171);
			this.activeButton.SetActiveState(false);
			return;
		}
		this.pulseGen.Active = true;
		this.activeButton.Text = StringDecoder.DecryptString(-580227186);
		this.activeButton.SetActiveState(true);
	}
}

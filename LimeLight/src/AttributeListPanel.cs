/*
 * Builds a column of up to eight parameter rows for the preset picked by the source group's mode,
 * and writes row edits back to fixture attributes. SetSource stores the group, and then on the UI
 * thread RefreshNow rebuilds the preset, RebuildRows creates or reuses rows, ApplyValues loads
 * their values and SetLinked sets the paired slider's state. Row titles, attribute lookups and
 * FixtureAttribApplier calls all use one name form: a fixed text, then GetPrefix, then a fixed
 * text, then a label. Configure and ApplyValues address rows by list position, while ApplyRow
 * finds a row's parameter through its id.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Shows up to eight preset parameters as slider rows and a link button placed beside a special
/// pair of rows.
/// </summary>
public sealed class AttributeListPanel : UserControl, IToggleable
{
	private delegate void RefreshCallback();

	private IContainer components;

	private ImageToggleButton linkButton;

	/// <summary>
	/// Holds IFixtureSettings rows in parameter order, with unlabeled parameters skipped; each
	/// row's id stores its preset parameter index, which can differ from its list position.
	/// </summary>
	private ArrayList rows;

	/// <summary>
	/// Kept as a field so BeginInvoke can marshal RefreshNow to the UI thread.
	/// </summary>
	private RefreshCallback refreshCallback;

	private Fixture fixture;

	private FixtureGroup2 source;

	private EffectPreset preset;

	/// <summary>
	/// Assigned once so the same delegate instances are attached to every row.
	/// </summary>
	private EventHandler valueChangedHandler;

	private EventHandler modeChangedHandler;

	private EventHandler specChangedHandler;

	/// <summary>
	/// Used height from the last RebuildRows, which UpdateRows copies into the panel's Size.
	/// </summary>
	private int contentHeight;

	/// <summary>
	/// Width sets each row's width and Height caps how many rows are laid out; left at its zero
	/// default, RebuildRows lays out no rows.
	/// </summary>
	public Size ContentSize = default(Size);

	/// <summary>
	/// Label of the second paired row, saved by LayoutLinkedRows so SetLinked can restore it after
	/// unlinking.
	/// </summary>
	private string linkedLabel = string.Empty;

	public AttributeListPanel()
	{
		refreshCallback = RefreshNow;
		rows = new ArrayList();
		InitializeComponent();
		linkButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580153370)));
		// The handlers are assigned before InitializeRows, since rebuilding rows is where
		// CreateRow attaches them.
		valueChangedHandler = OnValueChanged;
		modeChangedHandler = OnModeChanged;
		specChangedHandler = delegate(object sender, EventArgs e)
		{
			IFixtureSettings row = (IFixtureSettings)sender;
			// While linked, moving the first paired row pushes its value into the second without
			// raising its change event.
			if (row.GetTitle().EndsWith(StringDecoder.DecryptString(-580152223)) && source.IsActive())
			{
				ValueSliderControl slider = FindSecondSlider();
				if (slider != null)
				{
					slider.SetValueSilently(row.GetIntensity());
				}
			}
		};
		InitializeRows();
		// Replaces the 300 by 300 size that InitializeComponent set.
		base.Size = PulseGenControl.DefaultSize;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Clicking the link button flips the source's active flag, shows it on the button and applies
	/// SetLinked; with no source the click does nothing. The button stays hidden until
	/// LayoutLinkedRows finds both paired rows.
	/// </summary>
	private void InitializeComponent()
	{
		linkButton = new ImageToggleButton();
		SuspendLayout();
		linkButton.BackColor = Color.Transparent;
		linkButton.SetContentBounds(new Rectangle(3, 2, 24, 46));
		linkButton.SetFocusOnClick(true);
		linkButton.ForeColor = Color.Transparent;
		linkButton.SetDisplayStyle((ImageToggleButton.DisplayStyle)0);
		linkButton.SetSourceName(string.Empty);
		linkButton.SetTransparencyKey(Color.Transparent);
		linkButton.Location = new Point(104, 97);
		linkButton.Name = StringDecoder.DecryptString(-580153365);
		linkButton.SetExternalToolTip(null);
		linkButton.Size = new Size(30, 50);
		linkButton.TabIndex = 0;
		linkButton.Text = StringDecoder.DecryptString(-580153347);
		linkButton.SetImageLayout((ImageLabel.ImageLayout2)4);
		linkButton.Visible = false;
		linkButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			if (source != null)
			{
				bool active = !source.IsActive();
				source.SetActive(active);
				linkButton.SetActiveState(active);
				SetLinked(active);
			}
		});
		base.AutoScaleMode = AutoScaleMode.Inherit;
		base.Controls.Add(linkButton);
		base.Name = StringDecoder.DecryptString(-580153452);
		base.Size = new Size(300, 300);
		base.Resize += OnPanelResize;
		ResumeLayout(false);
	}

	private void InitializeRows()
	{
		SuspendLayout();
		// This calls the class's own Refresh, which rebuilds rows without reloading rather than
		// repainting.
		Refresh();
		ResumeLayout();
	}

	/// <summary>
	/// Requires source to be set, because a null source throws a NullReferenceException here.
	/// </summary>
	public string GetPrefix()
	{
		// The attribute name prefix is the level when it is positive, else the kind name; row
		// titles and attribute lookups must use the same prefix.
		return (source.GetLevel() > 0d) ? source.GetLevel().ToString() : source.GetKindName();
	}

	/// <summary>
	/// Non-bipolar parameters get a DimmerControl and bipolar ones a ValueSliderControl; OutputMin
	/// goes to SetWidth and OutputMax to SetHeight, and the caption is set only by a reload in
	/// RebuildRows.
	/// </summary>
	private IFixtureSettings CreateRow(ParameterRange param, int index)
	{
		IFixtureSettings row;
		if (!param.IsBipolar)
		{
			row = new DimmerControl();
		}
		else
		{
			row = new ValueSliderControl();
		}
		// The title has the attribute name form, so ApplyRow can pass it straight to
		// FixtureAttribApplier.
		row.SetTitle(StringDecoder.DecryptString(-580177851) + GetPrefix() + StringDecoder.DecryptString(-580159507) + param.LongLabel);
		row.SetWidth(param.OutputMin);
		row.SetHeight(param.OutputMax);
		row.SetIntensity(param.GetCurrentValue());
		// The order of rows matches parameter order so Configure and ApplyValues can address them
		// by position.
		rows.Insert(index, row);
		DimmerControl dimmer = row as DimmerControl;
		if (dimmer != null)
		{
			Controls.Add(dimmer);
		}
		else
		{
			ValueSliderControl slider = row as ValueSliderControl;
			if (slider != null)
			{
				Controls.Add(slider);
			}
		}
		row.AddFixtureChangedListener(valueChangedHandler);
		row.AddModeChangedListener(modeChangedHandler);
		row.AddSpecChangedListener(specChangedHandler);
		row.SetLabel(param.ShortLabel);
		return row;
	}

	/// <summary>
	/// Only takes the control out of Controls; the caller removes it from rows.
	/// </summary>
	private void RemoveRow(IFixtureSettings row)
	{
		DimmerControl dimmer = row as DimmerControl;
		if (dimmer != null)
		{
			Controls.Remove(dimmer);
		}
		else
		{
			ValueSliderControl slider = row as ValueSliderControl;
			if (slider != null)
			{
				Controls.Remove(slider);
			}
		}
	}

	/// <summary>
	/// Hides Control.Refresh, so a call through a Control-typed reference still reaches the base
	/// method.
	/// </summary>
	public new void Refresh()
	{
		RebuildRows(false);
	}

	/// <summary>
	/// num walks preset parameters and num2 walks rows. Without reload, existing rows are only
	/// moved and resized; with reload, they also get fresh titles, ranges, values, labels and
	/// captions, or are replaced or removed.
	/// </summary>
	public void RebuildRows(bool reload)
	{
		int num = 0;
		int num2 = 0;
		// Every row is ContentSize.Width wide and 25 pixels high.
		Size size = new Size(ContentSize.Width, 25);
		int i = 0;
		// Rows are 25 pixels high on a 26-pixel pitch and are only laid out while they fit into
		// ContentSize.Height.
		for (; i < ContentSize.Height; i += 26)
		{
			if (preset == null || num >= 8)
			{
				break;
			}
			IFixtureSettings row;
			if (num2 >= rows.Count)
			{
				ParameterRange param = preset.GetParameter(num);
				if (param.ShortLabel != string.Empty)
				{
					// The row is appended, and its id is the parameter index; for labels A, empty,
					// B, the row for B sits at position 1 with id 2.
					row = CreateRow(param, rows.Count);
					row.SetId(num);
				}
				else
				{
					row = null;
				}
			}
			else
			{
				row = rows[num2] as IFixtureSettings;
				if (reload)
				{
					ParameterRange param2 = preset.GetParameter(num);
					if (param2.ShortLabel != string.Empty)
					{
						// A row whose control type no longer matches the parameter's bipolar flag
						// is replaced in place.
						if ((!param2.IsBipolar && !(row is DimmerControl)) || (param2.IsBipolar && !(row is ValueSliderControl)))
						{
							rows.RemoveAt(num2);
							RemoveRow(row);
							// The replacement goes into the same slot, which keeps parameter
							// order.
							row = CreateRow(param2, num2);
							row.SetId(num);
						}
						row.SetTitle(StringDecoder.DecryptString(-580177851) + GetPrefix() + StringDecoder.DecryptString(-580159507) + param2.LongLabel);
						row.SetWidth(param2.OutputMin);
						row.SetHeight(param2.OutputMax);
						row.SetIntensity(param2.GetCurrentValue());
						row.SetLabel(param2.ShortLabel);
						row.SetCaption(param2.Unit);
					}
					else
					{
						// Decrementing keeps num2 on the same slot after removal, as it is
						// incremented at the loop end.
						rows.RemoveAt(num2--);
						RemoveRow(row);
						row = null;
					}
				}
			}
			if (row != null)
			{
				row.SetSize(size);
				row.SetLocation(new Point(0, i));
			}
			else
			{
				// Steps back so an unused parameter leaves no gap in the layout.
				i -= 26;
			}
			num++;
			num2++;
		}
		// Runs after every row has its full width, since it narrows the paired rows from that
		// width.
		LayoutLinkedRows();
		// The final offset is the used height, applied by UpdateRows.
		contentHeight = i;
	}

	/// <summary>
	/// Looks for the two rows whose titles end with the pair's fixed suffixes; if it finds both, it
	/// puts a 30 by 51 button to the right of the first row at the same top.
	/// </summary>
	private void LayoutLinkedRows()
	{
		Size size = new Size(30, 51);
		IFixtureSettings first = null;
		IFixtureSettings second = null;
		IEnumerator enumerator = rows.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				IFixtureSettings row = (IFixtureSettings)enumerator.Current;
				if (row.GetTitle().EndsWith(StringDecoder.DecryptString(-580152223)))
				{
					first = row;
				}
				else if (row.GetTitle().EndsWith(StringDecoder.DecryptString(-580152205)))
				{
					second = row;
				}
				if (first != null && second != null)
				{
					break;
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		if (first != null && second != null)
		{
			// The first row shrinks by the button width plus a 1-pixel gap; for example, 300
			// becomes 269.
			first.SetSize(new Size(first.GetSize().Width - size.Width - 1, first.GetSize().Height));
			// The second row copies the narrowed size, so both rows share one width.
			second.SetSize(first.GetSize());
			// The button sits one pixel right of the narrowed row; with a 300-pixel row at x 0, it
			// starts at 270 and ends at 300.
			linkButton.Location = new Point(first.GetLocation().X + first.GetSize().Width + 1, first.GetLocation().Y);
			linkButton.Size = size;
			linkButton.Visible = true;
			linkedLabel = second.GetLabel();
		}
		else
		{
			// The button hides if either row of the pair is missing.
			linkButton.Visible = false;
		}
	}

	private void OnPanelResize(object sender, EventArgs e)
	{
	}

	public void UpdateRows(bool reload)
	{
		RebuildRows(reload);
		// If ContentSize.Height is 60 and every label is set, rows land at 0, 26 and 52, and the
		// height becomes 78; eight rows in a tall area give 208.
		Size = new Size(ContentSize.Width, contentHeight);
	}

	private void RefreshSafe()
	{
		if (InvokeRequired)
		{
			// SetSource may be called from another thread, so the refresh is sent to the UI
			// thread.
			BeginInvoke(refreshCallback);
		}
		else
		{
			RefreshNow();
		}
	}

	private void RefreshNow()
	{
		if (source != null)
		{
			// A new preset can change parameter kinds, which is why UpdateRows reloads.
			preset = EffectPreset.CreateProfile(source.Mode);
			linkButton.SetActiveState(source.IsActive());
		}
		else
		{
			preset = null;
		}
		// Rows must be rebuilt for the new preset before values are applied by position.
		UpdateRows(true);
		ApplyValues();
		if (source != null)
		{
			// Reapplies the linked display after values are loaded, matching the group's current
			// active flag.
			SetLinked(source.IsActive());
		}
	}

	public void Start()
	{
		Configure(false, false);
	}

	/// <summary>
	/// For each labeled parameter in order, reads its fixture attribute by a fixed per-slot name,
	/// converts it with ToOutput and passes it to UpdateRow with the binding target found through
	/// the parameter's LongLabel.
	/// </summary>
	public void Configure(bool force, bool immediate)
	{
		if (source != null && preset != null)
		{
			int num = 0;
			// The index advances only for parameters with a label, matching the rows created in
			// RebuildRows.
			if (preset.FirstParam.ShortLabel != string.Empty)
			{
				UpdateRow(num++, preset.FirstParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580152223))), GetBindingTarget(preset.FirstParam), force);
			}
			if (preset.SecondParam.ShortLabel != string.Empty)
			{
				UpdateRow(num++, preset.SecondParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580152205))), GetBindingTarget(preset.SecondParam), force);
			}
			if (preset.ThirdParam.ShortLabel != string.Empty)
			{
				UpdateRow(num++, preset.ThirdParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153438))), GetBindingTarget(preset.ThirdParam), force);
			}
			if (preset.FourthParam.ShortLabel != string.Empty)
			{
				UpdateRow(num++, preset.FourthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153418))), GetBindingTarget(preset.FourthParam), force);
			}
			if (preset.FifthParam.ShortLabel != string.Empty)
			{
				UpdateRow(num++, preset.FifthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153414))), GetBindingTarget(preset.FifthParam), force);
			}
			if (preset.SixthParam.ShortLabel != string.Empty)
			{
				UpdateRow(num++, preset.SixthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153515))), GetBindingTarget(preset.SixthParam), force);
			}
			if (preset.SeventhParam.ShortLabel != string.Empty)
			{
				UpdateRow(num++, preset.SeventhParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153504))), GetBindingTarget(preset.SeventhParam), force);
			}
			if (preset.EighthParam.ShortLabel != string.Empty)
			{
				// The last slot does not advance num, since no slot follows it.
				UpdateRow(num, preset.EighthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153477))), GetBindingTarget(preset.EighthParam), force);
			}
		}
	}

	/// <summary>
	/// Walks the same slots as Configure, but SetRow sets mode and value on every row it reaches,
	/// with no check.
	/// </summary>
	public void ApplyValues()
	{
		if (source != null && preset != null)
		{
			int num = 0;
			if (preset.FirstParam.ShortLabel != string.Empty)
			{
				SetRow(num++, preset.FirstParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580152223))), GetBindingTarget(preset.FirstParam));
			}
			if (preset.SecondParam.ShortLabel != string.Empty)
			{
				SetRow(num++, preset.SecondParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580152205))), GetBindingTarget(preset.SecondParam));
			}
			if (preset.ThirdParam.ShortLabel != string.Empty)
			{
				SetRow(num++, preset.ThirdParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153438))), GetBindingTarget(preset.ThirdParam));
			}
			if (preset.FourthParam.ShortLabel != string.Empty)
			{
				SetRow(num++, preset.FourthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153418))), GetBindingTarget(preset.FourthParam));
			}
			if (preset.FifthParam.ShortLabel != string.Empty)
			{
				SetRow(num++, preset.FifthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153414))), GetBindingTarget(preset.FifthParam));
			}
			if (preset.SixthParam.ShortLabel != string.Empty)
			{
				SetRow(num++, preset.SixthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153515))), GetBindingTarget(preset.SixthParam));
			}
			if (preset.SeventhParam.ShortLabel != string.Empty)
			{
				SetRow(num++, preset.SeventhParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153504))), GetBindingTarget(preset.SeventhParam));
			}
			if (preset.EighthParam.ShortLabel != string.Empty)
			{
				SetRow(num, preset.EighthParam.ToOutput(GetFloatAttrib(StringDecoder.DecryptString(-580153477))), GetBindingTarget(preset.EighthParam));
			}
		}
	}

	/// <summary>
	/// Reads from the fixture field, so SetFixture must come first; a null fixture throws here.
	/// </summary>
	public float GetFloatAttrib(string name)
	{
		string lblAttr = StringDecoder.DecryptString(-580177851) + GetPrefix() + StringDecoder.DecryptString(-580159507) + name;
		Channel channel = fixture.GetAttrib(lblAttr);
		if (channel == null)
		{
			// A missing attribute reads as 0.
			return 0f;
		}
		return channel.GetValue();
	}

	public void Stop()
	{
	}

	/// <summary>
	/// Reads the mode from the project's most selected fixture, not the fixture field; it returns
	/// Off when there is no such fixture or attribute.
	/// </summary>
	private FixtureAttribApplier.BindingTarget GetBindingTarget(ParameterRange param)
	{
		string lblAttr = StringDecoder.DecryptString(-580177851) + GetPrefix() + StringDecoder.DecryptString(-580159507) + param.LongLabel;
		Fixture mostSelFixture = AppController.ActiveProject().RootGroup.mostSelFixture;
		if (mostSelFixture == null)
		{
			return FixtureAttribApplier.BindingTarget.Off;
		}
		Channel channel = mostSelFixture.GetAttrib(lblAttr);
		if (channel == null)
		{
			return FixtureAttribApplier.BindingTarget.Off;
		}
		return channel.GetChannelMode2();
	}

	/// <summary>
	/// An index past the end of rows is ignored; the mode is set only when it differs.
	/// </summary>
	private void UpdateRow(int index, float value, FixtureAttribApplier.BindingTarget target, bool force)
	{
		if (index < rows.Count)
		{
			IFixtureSettings row = (IFixtureSettings)rows[index];
			if (row.GetMode() != target)
			{
				row.SetMode(target);
			}
			// Only a zero target or a forced update overwrites the row's shown value, and only if
			// it differs.
			if ((int)target == 0 || force)
			{
				// A hidden row or an equal value is left untouched.
				if (row.IsVisible() && row.GetIntensity() != value)
				{
					row.SetIntensity(value);
				}
			}
		}
	}

	private void SetRow(int index, float value, FixtureAttribApplier.BindingTarget target)
	{
		if (index < rows.Count)
		{
			IFixtureSettings row = (IFixtureSettings)rows[index];
			row.SetMode(target);
			row.SetIntensity(value);
		}
	}

	private void OnModeChanged(object sender, EventArgs e)
	{
		IFixtureSettings row = (IFixtureSettings)sender;
		// Mode 0 is replaced by the project's override state before the value is applied.
		if ((int)row.GetMode() == 0)
		{
			row.SetMode(AppController.ActiveProject().GetOverrideState());
		}
		ApplyRow((IFixtureSettings)sender);
	}

	private void OnValueChanged(object sender, EventArgs e)
	{
		ApplyRow((IFixtureSettings)sender);
	}

	/// <summary>
	/// The id picks the parameter, not the list position, so the row at position 1 with id 2
	/// converts through parameter 2; ToInput turns the shown value back into attribute units.
	/// </summary>
	private void ApplyRow(IFixtureSettings row)
	{
		FixtureAttribApplier.ApplyNamedAttribWithValue(preset.GetParameter(row.GetId()).ToInput(row.GetIntensity()), row.GetTitle(), row.GetMode(), AttributeKeys.GetDefaultCategory());
	}

	public void SetFixture(Fixture value)
	{
		fixture = value;
	}

	public Fixture GetFixture()
	{
		return fixture;
	}

	/// <summary>
	/// Passing null clears the preset; RebuildRows then lays out nothing and UpdateRows sets the
	/// panel height to 0.
	/// </summary>
	public void SetSource(FixtureGroup2 value)
	{
		source = value;
		RefreshSafe();
	}

	public FixtureGroup2 GetSource()
	{
		return source;
	}

	/// <summary>
	/// Does nothing when the second paired row is missing or is not a ValueSliderControl.
	/// </summary>
	private void SetLinked(bool linked)
	{
		ValueSliderControl slider = FindSecondSlider();
		if (slider != null)
		{
			// When linked, the second slider is disabled and shows a fixed label; unlinking
			// restores the saved label.
			slider.SetSpec(linked ? DimmerControl.DisplayMode.Unlocked : DimmerControl.DisplayMode.Locked);
			slider.SetLabel(linked ? StringDecoder.DecryptString(-580153585) : linkedLabel);
			slider.SetShowSuffix(!linked);
			slider.Enabled = !linked;
		}
	}

	/// <summary>
	/// Returns the first row whose title ends with the second suffix, or null when that row is a
	/// DimmerControl or none matches.
	/// </summary>
	private ValueSliderControl FindSecondSlider()
	{
		ValueSliderControl slider = null;
		IEnumerator enumerator = rows.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				IFixtureSettings row = (IFixtureSettings)enumerator.Current;
				if (row.GetTitle().EndsWith(StringDecoder.DecryptString(-580152205)))
				{
					slider = row as ValueSliderControl;
					break;
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		return slider;
	}
}

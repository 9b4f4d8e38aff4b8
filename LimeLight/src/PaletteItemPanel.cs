/*
 * Shows a row of image toggle buttons, one for each category of channel in a channel group, and
 * applies a category's channels when its button is clicked. InitGroup resolves the group's
 * matching fixture indices into channels through the active project, puts each one in the
 * all-channels list and in at most one category list, and makes visible the button of every
 * category that receives a channel. Each button's Tag holds its list, so the one click handler
 * applies whatever list belongs to the clicked button. SetDefinition empties the lists and hides
 * the category buttons before loading a new group. Switching the toggle on raises the
 * state-changed event, and panels sort by group key and then by channel name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Palette buttons that apply the channels of a channel group.
/// </summary>
public sealed class PaletteItemPanel : GradientToggleControl, IComparable
{
	private System.ComponentModel.IContainer components;
	private ImageToggleButton allControls;
	private ImageToggleButton intControls;
	private ImageToggleButton movControls;
	private ImageToggleButton colControls;
	private ImageToggleButton miscControls;
	private ImageToggleButton beamControls;
	private ImageToggleButton gobControls;
	private ChannelGroup groupDefinition;
	/// <summary>
	/// Bit union of every frame kind found in the group, built with |= in InitGroup.
	/// </summary>
	public AttributeGroup.PaletteFrameKind paletteCategory;
	private StateChangedHandler stateChanged;
	/// <summary>
	/// These list objects are also the buttons' Tags, so SetDefinition clears them in place;
	/// replacing a list would leave its button applying the old one.
	/// </summary>
	private List<Channel> AllChannels = new List<Channel>();
	private List<Channel> Intensities = new List<Channel>();
	private List<Channel> Colors = new List<Channel>();
	private List<Channel> Gobos = new List<Channel>();
	private List<Channel> Movements = new List<Channel>();
	private List<Channel> Beams = new List<Channel>();
	private List<Channel> Miscellaneous = new List<Channel>();

	#region Public: Constructors
	/// <summary>
	/// Only reachable through the public constructor's this() call, so the buttons and their list
	/// bindings exist before any group is loaded.
	/// </summary>
	private PaletteItemPanel() : base()
	{
		InitializeComponent();

		// Assign the channel lists for the various argument types.
		allControls.Tag = AllChannels;
		intControls.Tag = Intensities;
		beamControls.Tag = Beams;
		colControls.Tag = Colors;
		gobControls.Tag = Gobos;
		miscControls.Tag = Miscellaneous;
		movControls.Tag = Movements;

		// The all-channels button gets no image here, and unlike the others it is never hidden.
		intControls.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170497)));
		beamControls.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162379)));
		gobControls.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162385)));
		colControls.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162407)));
		movControls.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580170603)));
		miscControls.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580162374)));
	}

	/// <summary>
	/// The group is loaded after the buttons exist, because InitGroup changes their visibility.
	/// </summary>
	public PaletteItemPanel(ChannelGroup groupID) : this()
	{
		InitGroup(groupID);
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	#endregion // Public: Constructors

	#region Component Designer generated code

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaletteItemPanel));
		this.miscControls = new ImageToggleButton();
		this.beamControls = new ImageToggleButton();
		this.gobControls = new ImageToggleButton();
		this.colControls = new ImageToggleButton();
		this.movControls = new ImageToggleButton();
		this.intControls = new ImageToggleButton();
		this.allControls = new ImageToggleButton();
		this.SuspendLayout();

		// Other
		this.miscControls.BackColor = System.Drawing.Color.Transparent;
		this.miscControls.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
		this.miscControls.SetFocusOnClick(true);
		this.miscControls.ForeColor = System.Drawing.Color.Transparent;
		this.miscControls.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.miscControls.SetSourceName(string.Empty);
		this.miscControls.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.miscControls.Location = new System.Drawing.Point(359, 1);
		this.miscControls.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
		this.miscControls.Name = StringDecoder.DecryptString(-580184861);
		this.miscControls.SetExternalToolTip(null);
		this.miscControls.Size = new System.Drawing.Size(32, 32);
		this.miscControls.TabIndex = 7;
		this.miscControls.Text = StringDecoder.DecryptString(-580162579);
		this.miscControls.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.miscControls.Visible = false;
		this.miscControls.AddClickHandler(new System.EventHandler(this.Controls_Click));

		// Beam
		this.beamControls.BackColor = System.Drawing.Color.Transparent;
		this.beamControls.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
		this.beamControls.SetFocusOnClick(true);
		this.beamControls.ForeColor = System.Drawing.Color.Transparent;
		this.beamControls.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.beamControls.SetSourceName(string.Empty);
		this.beamControls.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.beamControls.Location = new System.Drawing.Point(326, 1);
		this.beamControls.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
		this.beamControls.Name = StringDecoder.DecryptString(-580184844);
		this.beamControls.SetExternalToolTip(null);
		this.beamControls.Size = new System.Drawing.Size(32, 32);
		this.beamControls.TabIndex = 6;
		this.beamControls.Text = StringDecoder.DecryptString(-580162600);
		this.beamControls.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.beamControls.Visible = false;
		this.beamControls.AddClickHandler(new System.EventHandler(this.Controls_Click));

		// Gobo
		this.gobControls.BackColor = System.Drawing.Color.Transparent;
		this.gobControls.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
		this.gobControls.SetFocusOnClick(true);
		this.gobControls.ForeColor = System.Drawing.Color.Transparent;
		this.gobControls.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.gobControls.SetSourceName(string.Empty);
		this.gobControls.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.gobControls.Location = new System.Drawing.Point(293, 1);
		this.gobControls.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
		this.gobControls.Name = StringDecoder.DecryptString(-580184954);
		this.gobControls.SetExternalToolTip(null);
		this.gobControls.Size = new System.Drawing.Size(32, 32);
		this.gobControls.TabIndex = 5;
		this.gobControls.Text = StringDecoder.DecryptString(-580167118);
		this.gobControls.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.gobControls.Visible = false;
		this.gobControls.AddClickHandler(new System.EventHandler(this.Controls_Click));

		// Color
		this.colControls.BackColor = System.Drawing.Color.Transparent;
		this.colControls.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
		this.colControls.SetFocusOnClick(true);
		this.colControls.ForeColor = System.Drawing.Color.Transparent;
		this.colControls.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.colControls.SetSourceName(string.Empty);
		this.colControls.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.colControls.Location = new System.Drawing.Point(260, 1);
		this.colControls.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
		this.colControls.Name = StringDecoder.DecryptString(-580184951);
		this.colControls.SetExternalToolTip(null);
		this.colControls.Size = new System.Drawing.Size(32, 32);
		this.colControls.TabIndex = 4;
		this.colControls.Text = StringDecoder.DecryptString(-580170597);
		this.colControls.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.colControls.Visible = false;
		this.colControls.AddClickHandler(new System.EventHandler(this.Controls_Click));

		// Movement
		this.movControls.BackColor = System.Drawing.Color.Transparent;
		this.movControls.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
		this.movControls.SetFocusOnClick(true);
		this.movControls.ForeColor = System.Drawing.Color.Transparent;
		this.movControls.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.movControls.SetSourceName(string.Empty);
		this.movControls.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.movControls.Location = new System.Drawing.Point(227, 1);
		this.movControls.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
		this.movControls.Name = StringDecoder.DecryptString(-580184932);
		this.movControls.SetExternalToolTip(null);
		this.movControls.Size = new System.Drawing.Size(32, 32);
		this.movControls.TabIndex = 3;
		this.movControls.Text = StringDecoder.DecryptString(-580170620);
		this.movControls.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.movControls.Visible = false;
		this.movControls.AddClickHandler(new System.EventHandler(this.Controls_Click));

		// Intensity
		this.intControls.BackColor = System.Drawing.Color.Transparent;
		this.intControls.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
		this.intControls.SetFocusOnClick(true);
		this.intControls.ForeColor = System.Drawing.Color.Transparent;
		this.intControls.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.intControls.SetSourceName(string.Empty);
		this.intControls.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.intControls.Location = new System.Drawing.Point(194, 1);
		this.intControls.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
		this.intControls.Name = StringDecoder.DecryptString(-580184913);
		this.intControls.SetExternalToolTip(null);
		this.intControls.Size = new System.Drawing.Size(32, 32);
		this.intControls.TabIndex = 2;
		this.intControls.Text = StringDecoder.DecryptString(-580184910);
		this.intControls.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.intControls.Visible = false;
		this.intControls.AddClickHandler(new System.EventHandler(this.Controls_Click));

		// All channels
		this.allControls.BackColor = System.Drawing.Color.Transparent;
		this.allControls.SetContentBounds(new System.Drawing.Rectangle(3, 2, 26, 28));
		this.allControls.SetFocusOnClick(true);
		this.allControls.ForeColor = System.Drawing.Color.Transparent;
		this.allControls.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.allControls.SetSourceName(string.Empty);
		this.allControls.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.allControls.Location = new System.Drawing.Point(161, 1);
		this.allControls.Margin = new System.Windows.Forms.Padding(1, 1, 0, 3);
		this.allControls.Name = StringDecoder.DecryptString(-580165758);
		this.allControls.SetExternalToolTip(null);
		this.allControls.Size = new System.Drawing.Size(32, 32);
		this.allControls.TabIndex = 1;
		this.allControls.Text = StringDecoder.DecryptString(-580185022);
		this.allControls.AddClickHandler(new System.EventHandler(this.Controls_Click));

		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.miscControls);
		this.Controls.Add(this.beamControls);
		this.Controls.Add(this.gobControls);
		this.Controls.Add(this.colControls);
		this.Controls.Add(this.movControls);
		this.Controls.Add(this.intControls);
		this.Controls.Add(this.allControls);
		this.Name = StringDecoder.DecryptString(-580185016);
		this.ResumeLayout(false);
	}

	#endregion

	#region Methods: Public - Group

	private void InitGroup(ChannelGroup groupID)
	{
		groupDefinition = groupID;
		this.SuspendLayout();
		this.Text = groupID.channelName;
		ArrayList fixtures = groupID.FindMatchingFixtures();
		Channel channel;
		// Each entry of the ArrayList is unboxed as an int channel index; an entry of any other
		// type throws InvalidCastException.
		foreach (int channelIndex in fixtures)
		{
			channel = AppController.ActiveProject().GetChannelAttribute(channelIndex);
			AllChannels.Add(channel);
			// The category collects every frame kind found in the group, including kinds that have
			// no button.
			paletteCategory |= channel.GetSource().GetFrameKind();
			switch (channel.GetSource().GetFrameKind())
			{
				case AttributeGroup.PaletteFrameKind.Intensity:
					Intensities.Add(channel);
					intControls.Visible = true;
					break;
				case AttributeGroup.PaletteFrameKind.Movement:
					Movements.Add(channel);
					movControls.Visible = true;
					break;
				case AttributeGroup.PaletteFrameKind.Col:
					Colors.Add(channel);
					colControls.Visible = true;
					break;
				case AttributeGroup.PaletteFrameKind.Gobo:
					Gobos.Add(channel);
					gobControls.Visible = true;
					break;
				case AttributeGroup.PaletteFrameKind.Beam:
					Beams.Add(channel);
					beamControls.Visible = true;
					break;
				// Other, Lamp and Reset all go to the one miscellaneous button. Kinds not listed
				// here are counted only in the all-channels list.
				case AttributeGroup.PaletteFrameKind.Other:
				case AttributeGroup.PaletteFrameKind.Lamp:
				case AttributeGroup.PaletteFrameKind.Reset:
					Miscellaneous.Add(channel);
					miscControls.Visible = true;
					break;
			}
		}
		this.ResumeLayout();
	}

	/// <summary>
	/// Applies the named attribute across the group's channel in the current mode, then stops the
	/// channel's source.
	/// </summary>
	private void ApplyChannel(Channel channel)
	{
		// The target is the group's channelId, not the channel itself; the channel only supplies
		// the attribute title and kind, and the mode is the project's current override state.
		FixtureAttribApplier.ApplyNamedAttribAtChannel(groupDefinition.channelId, channel.GetTitle(), AppController.ActiveProject().GetOverrideState(), channel.GetKind());
		channel.GetSource().StopAll();
	}

	private void Controls_Click(object sender, EventArgs e)
	{
		ImageToggleButton button = sender as ImageToggleButton;
		if (button == null)
			return;
		// Channels are applied in the order the group listed them.
		foreach (Channel channel in (List<Channel>)button.Tag)
		{
			ApplyChannel(channel);
		}
	}

	public ChannelGroup GetDefinition()
	{
		return groupDefinition;
	}

	public void SetDefinition(ChannelGroup groupID)
	{
		// Without these clears the new group's channels would be added after the old group's, and
		// buttons shown for the old group would stay visible.
		AllChannels.Clear();
		Intensities.Clear();
		Colors.Clear();
		Gobos.Clear();
		Movements.Clear();
		Beams.Clear();
		Miscellaneous.Clear();
		intControls.Visible = false;
		movControls.Visible = false;
		colControls.Visible = false;
		gobControls.Visible = false;
		beamControls.Visible = false;
		miscControls.Visible = false;
		// Must be reset because InitGroup only ORs kinds into the category; a kind from the old
		// group would otherwise remain set.
		paletteCategory = default(AttributeGroup.PaletteFrameKind);
		InitGroup(groupID);
	}

	/// <summary>
	/// Each Has method reports whether its category list is non-empty, which matches whether that
	/// button was made visible.
	/// </summary>
	public bool HasIntItems()
	{
		return Intensities.Count > 0;
	}

	public bool HasColorItems()
	{
		return Colors.Count > 0;
	}

	public bool HasGobItems()
	{
		return Gobos.Count > 0;
	}

	public bool HasBeamItems()
	{
		return Beams.Count > 0;
	}

	public bool HasOtherItems()
	{
		return Miscellaneous.Count > 0;
	}

	public bool HasMoveItems()
	{
		return Movements.Count > 0;
	}

	#endregion // Methods: Public - Group


	#region Methods: Public - Attributes

	protected override void ApplyState(bool state, bool refresh)
	{
		base.ApplyState(state, refresh);
		// Listeners are notified only when the state is switched on, never when it is switched
		// off.
		if (state)
		{
			RaiseStateChanged(state);
		}
		this.Refresh();
	}

	/// <summary>
	/// Adds a handler to the "state changed" event.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddStateChanged(StateChangedHandler _handler)
	{
		this.stateChanged += _handler;
	}

	/// <summary>
	/// Removes a handler from the "state changed" event.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveStateChanged(StateChangedHandler _handler)
	{
		this.stateChanged -= _handler;
	}

	protected void RaiseStateChanged(bool state)
	{
		if (stateChanged != null)
		{
			stateChanged.Invoke(this, state);
		}
	}
	#endregion // Methods: Public - Attributes

	#region IComparable Members
	/// <summary>
	/// Any argument that is not a PaletteItemPanel, including null, throws instead of sorting first
	/// or last. Example: equal group keys with channel names "A" and "B" return a negative value,
	/// so "A" comes first.
	/// </summary>
	public int CompareTo(object obj)
	{
		PaletteItemPanel group = obj as PaletteItemPanel;
		if (group != null)
		{
			// Throws if either panel has no group, so only fully set-up panels can be sorted.
			if (group.GetDefinition() == null || GetDefinition() == null)
			{ throw new System.ArgumentException("Group is Not Valid!"); }
			// Panels sort by group key first and then by channel name.
			int result = GetDefinition().groupKey.CompareTo(group.GetDefinition().groupKey);
			if (result != 0)
				return result;
			return GetDefinition().channelName.CompareTo(group.GetDefinition().channelName);
		}
		else
		{ throw new System.ArgumentException("Invalid IComparable Reference!"); }
	}
	#endregion // IComparable Members

	/// <summary>
	/// Receives the panel that changed and its new state; ApplyState only passes true.
	/// </summary>
	public delegate void StateChangedHandler(PaletteItemPanel sender, bool state);
} // PaletteItemPanel

/*
 * A user control that edits one MIDI channel command. The event combo lists "<None>" and then
 * every ChannelCommand, and picking one sets the data label and the list that data2Spin shows: key
 * names from AppController.channelMap, controller descriptions, or nothing. The device button
 * copies a picked entry's device, event name, channel and data value into the controls, and it
 * raises midiSettingUpdated only when the device changes. Callers read the result through
 * HasCommand, GetCommand, GetChannelValue and GetDataValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Sanford.Multimedia.Midi;

/// <summary>
/// Editor for a MIDI input command.
/// </summary>
public sealed partial class CommandEditor : UserControl
{
	#region Fields

	/// <summary>
	/// Raised only from pt_pbuttonClick, and only when the picked device differs from midiDevice.
	/// </summary>
	private System.EventHandler midiSettingUpdated;
	private MidiInputDevice midiDevice;

	/// <summary>
	/// Chooses which list UpdateDataSource loads into data2Spin; None leaves the list empty.
	/// </summary>
	private enum DataSourceKind
	{
		None,
		Keys,
		Controllers
	}

	#endregion

	#region Public: Constructors

	public CommandEditor()
	{
		InitializeComponent();
		// Must come after InitializeComponent, which creates eventTypeCombo.
		BuildEventMenu();
	}

	#endregion Public: Constructors

	#region Set up

	private void BuildEventMenu()
	{
		this.eventTypeCombo.Items.Clear();
		// A null tag makes HasCommand return false and GetCommand fall back to NoteOff.
		this.eventTypeCombo.Items.Add(new ListItem("<None>", null));
		foreach (ChannelCommand cmd in Enum.GetValues(typeof(ChannelCommand)))
		{
			this.eventTypeCombo.Items.Add(EnumHelper.ToItem(cmd));
		}
	}

	private void UpdateDataSource(DataSourceKind index)
	{
		// Clearing first means the None case ends with an empty list.
		this.data2Spin.items.Clear();

		switch (index)
		{
			// KEYS
			case DataSourceKind.Keys:
				for (int i = 0; i < AppController.channelMap.Count; i++)
				{
					this.data2Spin.items.Add(AppController.channelMap[i].ToString());
				}
				break;

			// CONTROLLERS
			case DataSourceKind.Controllers:
				foreach (Sanford.Multimedia.Midi.ControllerType ctrlr in Enum.GetValues(typeof(Sanford.Multimedia.Midi.ControllerType)))
				{
					// Pads with empty strings so each description sits at the index equal to the
					// controller's numeric value; for example, a value of 7 reaching an empty list
					// adds seven blanks and then fills index 7.
					while ((int)ctrlr >= this.data2Spin.items.Count)
					{
						this.data2Spin.items.Add(string.Empty);
					}
					this.data2Spin.items[(int)ctrlr] = EnumHelper.GetDescription(ctrlr);
				}
				break;
		}
		// Redraws the shown text against the list that was just rebuilt.
		this.data2Spin.RefreshText();
	}

	#endregion // Set up

	#region Public Method

	/// <summary>
	/// Gets the current device.
	/// </summary>
	public MidiInputDevice GetTarget()
	{
		return midiDevice;
	}

	/// <summary>
	/// Sets the current device.
	/// </summary>
	public void SetTarget(MidiInputDevice device)
	{
		midiDevice = device;
	}

	#region Methods: Public - MIDI Settings Changed

	/// <summary>
	/// Adds a collaborator to the "midi settings updated" event.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangeHandler(EventHandler _handler)
	{
		this.midiSettingUpdated += _handler;
	}

	/// <summary>
	/// Removes a collaborator from the "midi settings updated" event.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangeHandler(EventHandler _handler)
	{
		this.midiSettingUpdated -= _handler;
	}
	#endregion // Methods: Public - MIDI Settings Changed

	#region Properties: Public - Controls

	public bool HasCommand()
	{
		ListItem visItm = eventTypeCombo.SelectedItem as ListItem;
		if (visItm == null)
		{
			return false;
		}
		return visItm.Tag is Sanford.Multimedia.Midi.ChannelCommand;
	}

	public Sanford.Multimedia.Midi.ChannelCommand GetCommand()
	{
		ListItem s = eventTypeCombo.SelectedItem as ListItem;
		// NoteOff also comes back when nothing or "<None>" is selected, so call HasCommand to tell
		// the two apart.
		if (s != null && s.Tag is Sanford.Multimedia.Midi.ChannelCommand)
			return (Sanford.Multimedia.Midi.ChannelCommand) s.Tag;
		else
			return Sanford.Multimedia.Midi.ChannelCommand.NoteOff;
	}

	public int GetChannelValue()
	{
		// The designer limits this to 1..16.
		return (int)data1Combo.Value;
	}

	public int GetDataValue()
	{
		return (int)data2Spin.Value;
	}

	#endregion // Methods: Public Properties Controls

	#endregion // Public Method

	#region Events: Public

	/// <summary>
	/// Lets the user pick a device entry and takes over its settings.
	/// </summary>
	private void pt_pbuttonClick(object sender, System.EventArgs e)
	{
		VersionedName selection = DeviceSelectDialog.SelectDevice(midiDevice);
		// An empty raw name is taken as no choice, and nothing changes.
		if (selection.GetRawName() == string.Empty)
			return;

		if (midiDevice != selection.Owner)
		{
			midiDevice = selection.Owner;
			if (this.midiSettingUpdated != null)
			{
				this.midiSettingUpdated(this, new EventArgs());
			}
		}
		// If this text matches an item, it can change the selection and reload data2Spin's list
		// before the value is set below.
		eventTypeCombo.Text = selection.Name;
		// Version is shifted by one into the 1..16 channel range, so version 0 shows channel 1.
		data1Combo.Value = (decimal)(selection.Version + 1);
		data2Spin.Value = (decimal)selection.Build;
	}

	private void eventTypeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		DataSourceKind kind = DataSourceKind.None;
		ListItem visItm = this.eventTypeCombo.SelectedItem as ListItem;
		object selected = visItm == null ? null : visItm.Tag;
		bool noData = true;

		// Only Controller, NoteOn, NoteOff and PolyPressure carry data; every other command and
		// "<None>" get "NO DATA" and an empty list.
		if (selected is Sanford.Multimedia.Midi.ChannelCommand)
		{
			ChannelCommand chCommand = (Sanford.Multimedia.Midi.ChannelCommand)selected;
			if (chCommand == Sanford.Multimedia.Midi.ChannelCommand.Controller)
			{
				kind = DataSourceKind.Controllers;
				data1Label.Text = "Value:";
				noData = false;
			}
			else if(chCommand == ChannelCommand.NoteOn ||
				chCommand == ChannelCommand.NoteOff ||
				chCommand == ChannelCommand.PolyPressure)
			{
				kind = DataSourceKind.Keys;
				data1Label.Text = "Data1:";
				noData = false;
			}
		}

		if (noData)
		{
			data1Label.Text = "NO DATA";
		}
		// Right-aligns the auto-sized label to data2Spin after its text changes; with Left 190,
		// width 33 and margins of 3 each, Left becomes 151.
		data1Label.Left = data2Spin.Left - data1Label.Width - data1Label.Margin.Right - data2Spin.Margin.Left;
		this.UpdateDataSource(kind);
	}
	#endregion // Events: Public

}

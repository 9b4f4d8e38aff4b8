using System;
using System.Windows.Forms;
using System.Drawing;
using LimeLight.LLDataStructure;
using System.Collections;

/// <summary>
/// Panel for controlling a channel Controller.
/// </summary>
public sealed class ChannelPanel : CustomFrameForm, IToggleable
{
	private System.ComponentModel.IContainer components;
	private System.EventHandler channelUpdated;
	private ArrayList channelControllerIDs;
	private VScrollBar vScrollBar;
	private Fixture shiftingChanController;


	// Handlers for strip change notifications.
	private System.EventHandler decorateChanCtrlr;
	private System.EventHandler lightStatusFromChanCtrlr;


	///////////////////////////////////////////////////////////////////////
	#region Methods: Public - Constructors, Defaults, Clone, Dispose


	/// <summary>
	/// Standard constructor for example
	/// </summary>
	public ChannelPanel()
	{
		/// create the array list to collect the id's
		channelControllerIDs = new ArrayList();
		/// call the initialize function to build the control's UI
		InitForm();

		// A strip change reapplies its value to the fixtures and notifies listeners, without
		// touching the strip's mode.
		decorateChanCtrlr += new System.EventHandler(
			delegate(object sender, EventArgs e)
			{
				this.DecorateRLAB((DimmerControl)sender);
			}
		);

		// A strip whose mode is still 0 first takes the project's current mode, so the value is
		// applied under that mode and not mode 0.
		lightStatusFromChanCtrlr += new System.EventHandler(
			delegate(object sender, EventArgs e)
			{
				DimmerControl param = (DimmerControl)sender;
				if (param.GetMode() == 0)
				{
					param.SetMode(AppController.ActiveProject().GetOverrideState());
				}
				this.DecorateRLAB((DimmerControl)sender);
			}
		);

		///////////////////////////////////////////////////////////////////////
		this.Init();
		///////////////////////////////////////////////////////////////////////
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

	/// <summary>
	/// Runs at finalization and detaches this panel from the fixture it was bound to, the same way
	/// SetFixture drops a previous one.
	/// </summary>
	~ChannelPanel()
	{
		if (shiftingChanController != null)
		{
			shiftingChanController.RemoveChannelController();
			shiftingChanController = null;
		}
	}

	#endregion // Methods: Public - Constructors, Defaults, Clone, Dispose

	#region ChannelPanel UI Functions

	// sets the initial forms settings for our default window
	private void InitForm()
	{

		// We talk alot now!
		this.SuspendLayout();

		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		SetClientSize(new System.Drawing.Size(260, 429));
		// Im just gonna put my name there
		this.Name = "Channel Controller Panel";
		Text = "Channel Controller Panel";

		// we dont want to layout when the window is resized, so we will
		// tie it to it so when this happens it happens gracefully
		this.Resize += new System.EventHandler(delegate(object sender, EventArgs e)
			{
				/// no more talking
				this.SuspendLayout();

				// If the scroll bar exists
				if (vScrollBar != null)
				{
					// move the scrollbar to the right
					vScrollBar.Height = GetClientSize().Height;
					// Keeps the scrollbar docked to the right edge at full client height after
					// every resize.
					vScrollBar.Location = new Point(GetClientSize().Width - vScrollBar.Width, 0);
					// Update the scrollbar appearance
					RefreshStrips();
				}
				// now the deed is done let her talk again
				this.ResumeLayout();
			}
		);
		// we have spoken
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Additional code to initialize the channel controllers
	/// </summary>
	private void Init()
	{
		// We talk alot now!
		this.SuspendLayout();

		// Make a new scrollbar
		vScrollBar = new VScrollBar();
		// move the scrollbar to the right
		vScrollBar.Height = GetClientSize().Height;
		// The scrollbar must exist before RefreshStrips, because BuildStrips reads its width.
		vScrollBar.Location = new Point(GetClientSize().Width - vScrollBar.Width, 0);
		// Add it as a new control to the window
		Controls.Add(vScrollBar);

		// Sync the scroll bars appearance to state
		RefreshStrips();

		// all of the channel controllers are made
		// we dont care any more
		this.ResumeLayout();
	}

	/// <summary>
	/// Syncs the scrollbar the state of the panel
	/// </summary>
	public void RefreshStrips()
	{
		// Never rewrites labels; only new strips get one.
		BuildStrips(false);
	}

	/// <summary>
	/// Syncs the scrollbar the state of the panel
	/// </summary>
	/// <param name="force">If the controller texts should be reset.</param>
	public void BuildStrips(bool force)
	{
		// How many lines we are displaying
		int NumLines = 0;
		Size rect;
		DimmerControl tempChanCtrlr;

		Size CRect = GetClientSize();
		// Strips fill the width left of the scrollbar and are 25 px tall.
		rect = new Size(CRect.Width - vScrollBar.Width, 25);
		
		// We talk alot now!
		this.SuspendLayout();
		// If we have played with the window enough
		for(int i = 0; i < CRect.Height; i += 26)
		{
			// If there is no more channels to display
			if (shiftingChanController == null || NumLines >= shiftingChanController.ChanCount)
			{
				// Finish the work!
				break;
			}// If we need another controller
			else if(NumLines >= channelControllerIDs.Count)
			{
				/// make another controller with index of NumLines
				tempChanCtrlr = new DimmerControl();
				// The strip id is the channel index, and DecorateRLAB sends it on as the channel
				// number.
				tempChanCtrlr.SetId(NumLines);

				// Set the controllers settings or it will be mad at us!
				tempChanCtrlr.SetWidth(0f);
				tempChanCtrlr.SetHeight(255f);
				tempChanCtrlr.SetSpec(DimmerControl.DisplayMode.Normal);
				tempChanCtrlr.AddFixtureChangedListener(decorateChanCtrlr);
				tempChanCtrlr.AddModeChangedListener(lightStatusFromChanCtrlr);
				
				/// Add the controller to our array list
				channelControllerIDs.Add(tempChanCtrlr);

				// Introduce the custom controller to the panel
				this.Controls.Add(tempChanCtrlr);
				// Set the controller text for the appropriate value
				tempChanCtrlr.SetLabel(shiftingChanController.GetChannelName(NumLines));
			}// else if we have enough controllers as channels but we want to change our settings
			else
			{
				/// get the controller and store as tempChanCtrlr
				tempChanCtrlr = (DimmerControl)channelControllerIDs[NumLines];
				// if the update flag was set
				if (force)
					// Reset the controller text
					tempChanCtrlr.SetLabel(shiftingChanController.GetChannelName(NumLines));
			}

			// set the size of the channel control
			tempChanCtrlr.Size = rect;
			// move the channel control to the necessary spot
			tempChanCtrlr.Location = new Point(0, i);
			// Add to the number of channel displayed
			NumLines++;
		}
		// Stop talking... ;-)
		this.ResumeLayout();
	}

	#endregion


	#region Method: Public - Listeners, Event Hookups


	/// <summary>
	/// Handles the safe thread access to add a delegate method to our private ChannelUpdated Event Handler.
	/// </summary>
	/// <param name="_handler">Delegate method we want to hook up</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChannelChanged(EventHandler _handler)
	{
		this.channelUpdated += _handler;
	}

	/// <summary>
	/// Handles the safe thread access to remove a delegate method to our private ChannelUpdated Event Handler.
	/// </summary>
	/// <param name="_handler">Delegate method we want to remove</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChannelChanged(EventHandler _handler)
	{
		this.channelUpdated -= _handler;
	}

	#endregion

	#region Accept Channel Controller


	/// <summary>
	/// Assigns this channel controller to a channel controller
	/// </summary>
	public void SetFixture(Fixture pChanController)
	{
		// Remember our old friend?
		// him being alive and all...
		// charge
		if (shiftingChanController != null)
		{
			// tell him of our treachery
			shiftingChanController.RemoveChannelController();
			// forget him.
			shiftingChanController = null;
		}

		// forget what he looks like
		// hack away!
		shiftingChanController = pChanController;

		// Finish the good things to do for the channel controllers
		BuildStrips(true);
		// Strips are built and refreshed before this panel is handed to the fixture.
		Start();

		// Tell him to shut up
		shiftingChanController.AssignChannelController(this);
	}

	/// <summary>
	/// Received light settings from active chanctrlr. There should only be one.
	/// </summary>
	public void Configure(bool pbLight, bool pbLightKeyed)
	{
		// Both light flags are ignored; every call just refreshes all strips.
		Start();
	}

	/// <summary>
	/// Refreshes all values to sync with shifting channel controller.
	/// </summary>
	public void Start()
	{
		if (shiftingChanController != null)
		{
			// Lets talk back!
			for (int i = 0; i < shiftingChanController.ChanCount; i++)
			{
				// The loop runs to ChanCount, but RefreshChannel skips channels that have no
				// strip.
				RefreshChannel(i);
			}
		}
	}

	/// <summary>
	/// Refreshes a channel's value bar.
	/// </summary>
	public void RefreshChannel(int piChannel)
	{
		// Channels past the built strips, such as those that did not fit in the window, are
		// skipped silently.
		if (piChannel < channelControllerIDs.Count)
		{
			// Heres the controller
			DimmerControl ccontroller = (DimmerControl)channelControllerIDs[piChannel];

			ccontroller.Apply();
		}
	}

	public void Stop()
	{
	}

	#endregion // Accept Channel Controller


	#region Event Processing


	private void DecorateRLAB(DimmerControl param)
	{
		FixtureAttribApplier.ApplyToFixturesByChannel((int)param.GetIntensity(), param.GetId(), param.GetMode());

		// Fixtures are updated first, and listeners are called only when at least one is attached.
		if (channelUpdated != null)
		{
			channelUpdated.Invoke(param, new EventArgs());
		}
	}

	#endregion // Private: Event Processing


	#region Get State, Properties


	public DimmerControl GetStrip(int pindex)
	{
		// A negative index returns null. Any other index must be below the number of strips built
		// so far.
		if (pindex < 0)
			return null;
		return (DimmerControl)channelControllerIDs[pindex];
	}


	#endregion // Get State, Properties


}

/*
 * Shows the channel controls of one fixture for a single palette frame kind. RebuildPanels walks
 * the fixture's matching attribute groups and sorts their editors: curve editors go into shared
 * ModeSelector panels, sliders into shared ColorMixerPanel panels, and each group's active
 * sequence frame and remaining editors into a plain ChannelPanelControl. UpdtAfterLyt then stacks
 * the panels and sizes the window, and Configure pushes the current channel state into them. The
 * panels list is read from event handlers and other threads, so all access goes through
 * panelsLock, with readers waiting while panelsBusy is set. Without a fixture passed in, the form
 * follows the project's most selected fixture; with one, it stays on that fixture and Start and
 * Stop throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using LimeLight;
using LimeLight.LLDataStructure;

public class FixtureChannelsForm : CustomFrameForm, IToggleable
{
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// Readers of panels wait on panelsLock while this is true.
	/// </summary>
	private bool panelsBusy;

	private Label LblNoCtl;

	private EventHandler FixtureSelHandler;

	private AttributeGroup.PaletteFrameKind pluginFram;

	/// <summary>
	/// Fixture fixed at construction; null means the form follows the selection.
	/// </summary>
	private Fixture inFix;

	/// <summary>
	/// Set after the build on load and cleared on close; Configure does nothing while it is false.
	/// </summary>
	private bool winshown;

	/// <summary>
	/// The most recently created ModeSelector; the next rebuild calls its SubscribeSettings before
	/// dropping the reference.
	/// </summary>
	private ModeSelector lastModeSelector;

	private readonly Random ctl;

	private RefreshHandler guiup;

	/// <summary>
	/// While set, RebuildPanels records the request in guiuppending and returns without building.
	/// </summary>
	private volatile bool doingupdt;

	/// <summary>
	/// Checked after each attribute group, so a pending request ends the current build early.
	/// </summary>
	private volatile bool guiuppending;

	private List<ChannelPanelControl> panels = new List<ChannelPanelControl>();

	private readonly object panelsLock = new object();

	public FixtureChannelsForm() : this(AttributeGroup.PaletteFrameKind.Other, StringDecoder.DecryptString(-580154691))
	{
	}

	/// <summary>
	/// In designer mode, construction stops before the icon lookup. The icon comes from the palette
	/// entry for the frame kind, when there is one.
	/// </summary>
	public FixtureChannelsForm(AttributeGroup.PaletteFrameKind pf, string title)
	{
		InitializeComponent();
		guiup = new RefreshHandler(RefreshFixture);
		Text = title;
		pluginFram = pf;
		SetBorderStyle(FormBorderStyle.FixedDialog);
		if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
		{
			return;
		}

		PaletteEntry entry = PaletteEntry.FindByForm(pf);
		if (entry != null)
		{
			this.Icon = Icon.FromHandle(new Bitmap(entry.image).GetHicon());
		}
		ctl = new Random();
	}

	/// <summary>
	/// Pins the form to fixture f, so loading builds panels from f instead of from the selection.
	/// </summary>
	public FixtureChannelsForm(AttributeGroup.PaletteFrameKind pf, string title, Fixture f)
	{
		InitializeComponent();
		Text = title;
		pluginFram = pf;
		inFix = f;
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Designer generated code
	/// <summary>
	/// Required method for Designer support-do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.SuspendLayout();
		// 
		// FixtureChannelsForm
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		SetClientSize(new System.Drawing.Size(765, 353));
		this.MaximizeBox = false;
		this.Name = StringDecoder.DecryptString(-580154794);
        this.TopMost = true;
		this.Load += new System.EventHandler(Main_Load);
		this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(FixtureChannelsForm_FormClosed);
		this.ResumeLayout(false);

	}

    private void FixtureChannelsForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
    {
        winshown = false;
	}
	#endregion

	/// <summary>
	/// Builds from the selection only when no fixture was passed in.
	/// </summary>
	private void Main_Load(object sender, EventArgs e)
	{
		if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
		{
			return;
		}
		RebuildPanels(inFix == null);

		winshown = true;
	}

	/// <summary>
	/// From a non-UI thread, the rebuild is marshalled with Invoke, which blocks until it has
	/// finished on the UI thread.
	/// </summary>
	public void Stop()
	{
		if (inFix != null)
		{
			throw new LightingException(StringDecoder.DecryptString(-580154779));
		}
		if (!this.IsDisposed)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(guiup);
				return;
			}
			RefreshFixture();
		}
	}

	public void RefreshFixture()
	{
		RebuildPanels(true);
	}

	/// <summary>
	/// userSpawned picks the project's most selected fixture; otherwise inFix is used. Controls and
	/// the panel list are emptied first, so every call rebuilds from scratch.
	/// </summary>
	public void RebuildPanels(bool userSpawned)
	{
		if (doingupdt)
		{
			guiuppending = true;
			return;
		}
		try
		{
			if (lastModeSelector != null)
			{
				lastModeSelector.SubscribeSettings();
			}
			lastModeSelector = null;

			Controls.Clear();

			// Other threads wait on panelsBusy under this lock; the Pulse wakes one of them once the
			// list is stable again.
			lock (panelsLock)
			{
				panelsBusy = true;
				panels.Clear();
				panelsBusy = false;
				Monitor.Pulse(panelsLock);
			}
			// Created on the first rebuild and reused afterwards. When a player's frame changes,
			// it moves the subscription to the new active frame, lays the panels out again and
			// copies the new sequence into every other strip whose player shares the same target.
			if (FixtureSelHandler == null) FixtureSelHandler = delegate (object sender, EventArgs e)
			{
				SequencePlayer player = (SequencePlayer)sender;
				LayoutState layoutState = this.SearchCtlForFixture(player);
				if (layoutState == null)
				{
					return;
				}
				// The handler moves from the old frame to the new active frame, so only the
				// current frame reports changes.
				player.RemoveChangedHandler(this.FixtureSelHandler);
				player.RefreshView();
				layoutState.Owner = player.GetDocument().GetActiveFrame();
				player.GetDocument().GetActiveFrame().AddChangedHandler(this.FixtureSelHandler);
				this.UpdtAfterLyt(true);
				// Strips are gathered under the lock and updated after the lock is released.
				List<SequenceStrip> strips = new List<SequenceStrip>();
				lock (this.panelsLock)
				{
					while (this.panelsBusy)
					{
						Monitor.Wait(this.panelsLock);
					}
					foreach (ChannelPanelControl panel in this.panels)
					{
						foreach (LayoutState state in panel.GetFixtureList())
						{
							SequencePlayer other = state.Owner as SequencePlayer;
							if (other != null && (object)other.ResolveTarget() == (object)player.ResolveTarget())
							{
								SequenceStrip strip = other.GetView() as SequenceStrip;
								if (strip != null)
								{
									strips.Add(strip);
								}
							}
						}
					}
				}
				foreach (SequenceStrip strip in strips)
				{
					strip.SetSequence(((SequenceStrip)player.GetDocument().GetCurrentFrame().GetView()).GetSequence());
					strip.Refresh();
				}
				// Ends with a full rebuild of the panels.
				if (this.inFix == null) this.Stop();
				else if (!this.IsDisposed) this.Invoke(new MethodInvoker(delegate { this.RebuildPanels(false); }));
			};
			Fixture fixture = userSpawned ? AppController.ActiveProject().RootGroup.mostSelFixture : inFix;
            bool querForActControl = false ;
            if (fixture != null)
			{
				foreach (AttributeGroup attributeGroup in fixture.AttribGroups)
				{
					if (attributeGroup.GetFrameKind() == pluginFram)
					{
						// Fallback panel for editors that are neither curve editors nor sliders,
						// plus the group's active sequence frame.
						ChannelPanelControl ctxCtl = new ChannelPanelControl();
						ctxCtl.fixture = fixture;
						ctxCtl.selectedIndex = attributeGroup.GetChannelCount();
						bool flag = false;
						foreach (AttributeEditorBase prop in attributeGroup)
						{
							// Editors whose view is missing or disposed get a fresh view before
							// being placed.
							if (prop.GetView() == null || prop.GetView().IsDisposed)
							{
								prop.ResetView();
							}
							CurveAxisItem modeEditor = prop as CurveAxisItem;
							ChannelSlider channelSlider = prop as ChannelSlider;
							SequencePlayer sequencePlayer = prop as SequencePlayer;
							if (modeEditor != null)
							{
								// Curve editors that share a key go into one ModeSelector: the
								// first one creates it as a cell, and later ones join as data
								// items and update its Revision.
								ModeSelector modeSelector = (ModeSelector)this.SearchCtlForProp(modeEditor);
								if (modeSelector == null)
								{
									ModeSelector newSelector = new ModeSelector(this);
									newSelector.fixture = fixture;
									newSelector.selectedIndex = attributeGroup.GetChannelCount();
									newSelector.GetFixtureList().AddCell(prop, prop.GetSize());
									newSelector.AddModeChangedHandler(new EventHandler(this.amControl_LoadChannel));
									newSelector.AddSelectionChanged(new StateChangedEventHandler(this.Cmm_FixtureSelection));
									lock (this.panelsLock)
									{
										this.panelsBusy = true;
										this.panels.Add(newSelector);
										this.panelsBusy = false;
										Monitor.Pulse(this.panelsLock);
									}
									this.Controls.Add(newSelector);
									this.lastModeSelector = newSelector;
								}
								else
								{
									modeSelector.Revision = attributeGroup.GetChannelCount();
									modeSelector.GetFixtureList().AddDataItem(prop);
								}
							}
							else if (channelSlider != null)
							{
								// Sliders that share a key share one ColorMixerPanel. An existing
								// mixer is extended only if its mutex is acquired within 100 ms;
								// otherwise this slider is left out of it.
								ColorMixerPanel colorMixer = (ColorMixerPanel)this.SearchCtlForProp(channelSlider);
								if (colorMixer == null)
								{
									ColorMixerPanel newMixer = new ColorMixerPanel();
									newMixer.fixture = fixture;
									newMixer.SetChannel(prop.ResolveTarget().GetColourMix(), prop.ResolveTarget());
									newMixer.GetFixtureList().AddCell(prop, prop.GetSize());
									// On a mix-mode change, the first slider's colour wheel takes
									// the mixer's mode and is notified only when the event reports
									// enabled.
									newMixer.AddModeChanged(new BoolChangedEventHandler(delegate (object sender, BoolChangedEventArgs e)
									{
										ColorMixerPanel mixer = (ColorMixerPanel)sender;
										ChannelSlider slider = (ChannelSlider)mixer.GetFixtureList().GetItem(0);
										if (slider == null)
										{
											AppController.LogMessage(LogDetail.Normal, this, StringDecoder.DecryptString(-580155000));
											return;
										}
										ColorWheelPicker picker = slider.GetView() as ColorWheelPicker;
										if (picker == null)
										{
											AppController.LogMessage(LogDetail.Normal, this, StringDecoder.DecryptString(-580155050));
											return;
										}
										picker.SetColorScale(mixer.GetColorMixMode());
										if (e.IsEnabled)
										{
											picker.NotifyModeChanged();
										}
									}));
									newMixer.AddSelectionChanged(new StateChangedEventHandler(this.Cmm_FixtureSelection));
									lock (this.panelsLock)
									{
										this.panelsBusy = true;
										this.panels.Add(newMixer);
										this.panelsBusy = false;
										Monitor.Pulse(this.panelsLock);
									}
									this.Controls.Add(newMixer);
								}
								else if (colorMixer.mutex.WaitOne(100, true))
								{
									colorMixer.SetChannel(prop.ResolveTarget().GetColourMix(), prop.ResolveTarget());
									colorMixer.GetFixtureList().AddDataItem(prop);
									colorMixer.mutex.ReleaseMutex();
								}
							}
							else if (sequencePlayer != null)
							{
								// Only the group's active frame is added, once per group, however
								// many sequence players the group holds. Removing the handler
								// before adding it keeps it from being attached twice.
								if (!flag)
								{
									ctxCtl.GetFixtureList().AddCell(attributeGroup.GetActiveFrame(), attributeGroup.GetActiveFrame().GetSize());
									((SequencePlayer)attributeGroup.GetActiveFrame()).RemoveChangedHandler(this.FixtureSelHandler);
									attributeGroup.GetActiveFrame().AddChangedHandler(this.FixtureSelHandler);
									flag = true;
								}
							}
							else
							{
								ctxCtl.GetFixtureList().AddCell(prop, prop.GetSize());
							}
						}
						// Any matching group counts here, even if its panel ends up empty.
						querForActControl = true;
						// Empty fallback panels are not shown.
						if (ctxCtl.GetFixtureList().GetCellCount() > 0)
						{
							ctxCtl.AddSelectionChanged(new StateChangedEventHandler(this.Cmm_FixtureSelection));
							lock (this.panelsLock)
							{
								this.panelsBusy = true;
								this.panels.Add(ctxCtl);
								this.panelsBusy = false;
								Monitor.Pulse(this.panelsLock);
							}
							this.Controls.Add(ctxCtl);
						}
					}
					// A pending refresh request ends the build after the current attribute group.
					if (guiuppending)
					{
						Monitor.Pulse(this.panelsLock);
						return;
					}
				}
			}
			// Without a matching group, a message label replaces the panels and the window shrinks
			// to 300 by 100.
			if (querForActControl)
			{
				this.UpdtAfterLyt(true);
			}
			else
			{
				this.LblNoCtl = new Label();
				this.LblNoCtl.AutoSize = true;
                this.LblNoCtl.Name = StringDecoder.DecryptString(-580157926);
				this.LblNoCtl.TextAlign = ContentAlignment.TopCenter;
				if (fixture == null)
				{
                    this.LblNoCtl.Text = StringDecoder.DecryptString(-580188974);
				}
				else
				{
                    this.LblNoCtl.Text = StringDecoder.DecryptString(-580154925) + this.Text + StringDecoder.DecryptString(-580154897) + fixture.FixtureTypeName;
				}
				this.Size = new Size(300, 100);
				this.Controls.Add(this.LblNoCtl);
			}
		}
		finally
		{
			doingupdt = false;
		}
	}

	/// <summary>
	/// Applies a ModeSelector's new mode to the curve editor of its first cell; a missing editor or
	/// view is logged and skipped.
	/// </summary>
	private void amControl_LoadChannel(object sender, EventArgs e)
	{
		ModeSelector modeSelector = (ModeSelector)sender;
		CurveAxisItem modeEditor = (CurveAxisItem)modeSelector.GetFixtureList().GetItem(0);
		if (modeEditor == null)
		{
			AppController.LogMessage(LogDetail.Normal, this, StringDecoder.DecryptString(-580177053));
			return;
		}
		CurveEditor curveEditor = modeEditor.GetView() as CurveEditor;
		if (curveEditor == null)
		{
			AppController.LogMessage(LogDetail.Normal, this, StringDecoder.DecryptString(-580177106));
			return;
		}
		curveEditor.SetLockMode(modeSelector.GetMode());
	}

	/// <summary>
	/// Finds the first panel holding a layout state whose owner has the same Key object as prop,
	/// compared by reference. Props that are not SortableItem3 never match.
	/// </summary>
	private ChannelPanelControl SearchCtlForProp(AttributeEditorBase prop)
	{
		SortableItem3 sortable = prop as SortableItem3;
		if (sortable == null)
		{
			return null;
		}
		lock (this.panelsLock)
		{
			while (this.panelsBusy)
			{
				Monitor.Wait(this.panelsLock);
			}
			foreach (ChannelPanelControl panel in this.panels)
			{
				foreach (LayoutState state in panel.GetFixtureList())
				{
					SortableItem3 other = state.Owner as SortableItem3;
					if (other != null && (object)other.Key == (object)sortable.Key)
					{
						return panel;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the layout state owned by exactly this editor instance.
	/// </summary>
	private LayoutState SearchCtlForFixture(AttributeEditorBase prop)
	{
		lock (this.panelsLock)
		{
			while (this.panelsBusy)
			{
				Monitor.Wait(this.panelsLock);
			}
			foreach (ChannelPanelControl panel in this.panels)
			{
				foreach (LayoutState state in panel.GetFixtureList())
				{
					if ((object)state.Owner == (object)prop)
					{
						return state;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Keeps the no-controls message centred and refreshes its text from the current selection; an
	/// InvalidOperationException is logged rather than thrown.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		if (this.LblNoCtl != null)
		{
			try
			{
				Fixture fixture = AppController.ActiveProject().RootGroup.mostSelFixture;
				if (fixture == null)
				{
                    this.LblNoCtl.Text = StringDecoder.DecryptString(-580188974);
				}
				else
				{
                    this.LblNoCtl.Text = StringDecoder.DecryptString(-580154925) + this.Text + StringDecoder.DecryptString(-580154897) + fixture.FixtureTypeName;
				}
				this.LblNoCtl.Location = new System.Drawing.Point(GetClientSize().Width / 2 - this.LblNoCtl.Width / 2, GetClientSize().Height / 2 - this.LblNoCtl.Height / 2);
			}
			catch (InvalidOperationException e2)
			{
				AppController.Log(LogDetail.Normal, this, e2.Message, StringDecoder.DecryptString(-580155125));
			}
		}
	}

	/// <summary>
	/// Panels share one fallback size. num starts as the largest preferred height or available
	/// width over all panels, or 300 when there are none; after measuring, the widest result val
	/// replaces it when larger. Panels are then stacked at x 1 with 1-pixel gaps: heights 100 and
	/// 80 place them at y 1 and 102, and the client area becomes the widest panel plus 1, by 183.
	/// </summary>
	private void UpdtAfterLyt(bool addcontind)
	{
		int num = -1;
		int num2 = 0;
		int num3 = 1;
		lock (this.panelsLock)
		{
			while (this.panelsBusy)
			{
				Monitor.Wait(this.panelsLock);
			}
			foreach (ChannelPanelControl ctxCtl in this.panels)
			{
				if (ctxCtl.GetFixtureList().GetPreferredHeight() > num)
				{
					num = ctxCtl.GetFixtureList().GetPreferredHeight();
				}
				if (ctxCtl.GetFixtureList().GetAvailableWidth() > num)
				{
					num = ctxCtl.GetFixtureList().GetAvailableWidth();
				}
			}
			if (num < 0)
			{
				num = 300;
			}
			int val = num;
			foreach (ChannelPanelControl ctxCtl2 in this.panels)
			{
				ctxCtl2.GetFixtureList().SetFallbackHeight(num);
				Size size = ctxCtl2.GetFixtureList().GetSize();
				if (size.Width > val)
				{
					val = size.Width;
				}
			}
			foreach (ChannelPanelControl ctxCtl3 in this.panels)
			{
				if (val != num)
				{
					ctxCtl3.GetFixtureList().SetFallbackHeight(val);
					ctxCtl3.GetFixtureList().GetSize();
				}
				ctxCtl3.GetFixtureList().ApplyLayout();
				ctxCtl3.Location = new System.Drawing.Point(1, num3);
				ctxCtl3.FitToContents();
				if (ctxCtl3.Width > num2)
				{
					num2 = ctxCtl3.Width;
				}
				num3 += ctxCtl3.Height + 1;
				// With addcontind, every owner in the layout is marked data ready.
				if (addcontind)
				{
					foreach (LayoutState state in ctxCtl3.GetFixtureList())
					{
						state.Owner.MarkDataReady();
					}
				}
			}
		}
		SetClientSize(new Size(num2 + 1, num3));
	}

	/// <summary>
	/// Refreshes without marking data ready and without clearing pending state.
	/// </summary>
	public void Start()
	{
		Configure(false, false);
	}

	/// <summary>
	/// dochanup marks each editor data ready and doatr clears its pending state, both before
	/// RefreshIfNeeded. Does nothing until the window has loaded.
	/// </summary>
	public void Configure(bool dochanup, bool doatr)
	{
		bool flag = true;
		try
		{
			if (this.inFix != null)
			{
				throw new LightingException(StringDecoder.DecryptString(-580155093));
			}
			if (this.winshown)
			{
				// A snapshot taken under the lock lets the panels be updated without holding it.
				List<ChannelPanelControl> list = null;
				lock (this.panelsLock)
				{
					while (this.panelsBusy)
					{
						Monitor.Wait(this.panelsLock);
					}
					list = new List<ChannelPanelControl>(this.panels);
					Monitor.Pulse(this.panelsLock);
				}
				foreach (ChannelPanelControl ctxCtl in list)
				{
					// Panels whose mutex is not acquired within 50 ms are skipped on this pass.
					if (ctxCtl != null && ctxCtl.mutex.WaitOne(50, true))
					{
						int i;
						for (i = 0; i < ctxCtl.GetFixtureList().GetCellCount(); i++)
						{
							AttributeEditorBase item = ctxCtl.GetFixtureList().GetItem(i);
							if (dochanup)
							{
								item.MarkDataReady();
							}
							if (doatr)
							{
								item.ClearPending();
							}
							item.RefreshIfNeeded();
						}
						// Data items are the extra editors merged into shared ModeSelector and
						// ColorMixerPanel panels.
						for (i = 0; i < ctxCtl.GetFixtureList().GetDataItemCount(); i++)
						{
							AttributeEditorBase subItem = ctxCtl.GetFixtureList().GetDataItem(i);
							if (dochanup)
							{
								subItem.MarkDataReady();
							}
							if (doatr)
							{
								subItem.ClearPending();
							}
							subItem.RefreshIfNeeded();
						}
						Fixture fixture = ctxCtl.fixture;
						ColorMixerPanel colorMixer = ctxCtl as ColorMixerPanel;
						// Panels other than colour mixers take their mode and palette type from
						// the fixture channel at selectedIndex or, when that index is negative,
						// from the first cell's target. With neither available, the mode stays
						// Off.
						if (colorMixer == null)
						{
							FixtureAttribApplier.BindingTarget idx = FixtureAttribApplier.BindingTarget.Off;
							ChannelPanelControl.DataSource2 palTypeTags = default(ChannelPanelControl.DataSource2);
							if (ctxCtl.selectedIndex >= 0)
							{
								idx = fixture.GetChannelMode(ctxCtl.selectedIndex);
								palTypeTags = fixture.GetChannelPalType(ctxCtl.selectedIndex);
							}
							else if (ctxCtl.GetFixtureList().GetCellCount() > 0)
							{
								AttributeEditorBase attributeGroupItem = ctxCtl.GetFixtureList().GetItem(0);
								idx = attributeGroupItem.ResolveTarget().GetChannelMode2();
								palTypeTags = attributeGroupItem.ResolveTarget().GetPalType();
							}
							ctxCtl.SetSelectionAsync(idx);
							ctxCtl.SetState(palTypeTags);
							ModeSelector modeSelector = ctxCtl as ModeSelector;
							// A ModeSelector also reflects the channel at its Revision.
							if (modeSelector != null)
							{
								modeSelector.SetPowerState(fixture.GetChannelMode(modeSelector.Revision));
								modeSelector.SetStatus(fixture.GetChannelPalType(modeSelector.Revision));
							}
						}
						else
						{
							colorMixer.RefreshFromChannels();
						}
						ctxCtl.mutex.ReleaseMutex();
					}
					System.GC.Collect();
				}
			}
		}
		catch (Exception ex)
		{
			// A matching InvalidOperationException pumps pending window messages once; every
			// exception is logged and rethrown.
			if (ex is InvalidOperationException && ex.Message.Contains(StringDecoder.DecryptString(-580155246)))
			{
				if (flag)
				{
					flag = false;
					Application.DoEvents();
				}
			}
			AppController.LogException(LogDetail.Important, this, StringDecoder.DecryptString(-580155300), ex);
			throw ex;
		}
	}

	/// <summary>
	/// Turns a panel selection into an attribute change; disabled events are ignored. The index
	/// normally comes from selectedIndex. A ModeSelector reporting offset 1 uses its Revision, and
	/// a colour mixer uses the index of its channel at that offset, logging and stopping if there
	/// is none. A non-negative index applies by index. Otherwise the attribute is applied by the
	/// title and kind of that channel, or failing that, of the first cell's target.
	/// </summary>
	private void Cmm_FixtureSelection(object sender, StateChangedEventArgs e)
	{
		if (e.Enabled)
		{
			ChannelPanelControl panel = (ChannelPanelControl)sender;
			int channelIndex = panel.selectedIndex;
			Channel channel = null;
			if (panel is ModeSelector && e.Offset == 1)
			{
				channelIndex = ((ModeSelector)panel).Revision;
			}
			else if (panel is ColorMixerPanel)
			{
				channel = ((ColorMixerPanel)panel).GetChannel(e.Offset);
				if (channel == null)
				{
					AppController.Log(LogDetail.Normal, this, StringDecoder.DecryptString(-580155277), StringDecoder.DecryptString(-580155335) + e.Offset.ToString() + StringDecoder.DecryptString(-580153399) + e.Mode.ToString());
					return;
				}
				channelIndex = channel.Index;
			}
			if (channelIndex >= 0)
			{
				FixtureAttribApplier.ApplyChannelAttrib(channelIndex, e.Mode);
				return;
			}
			if (channel != null)
			{
				FixtureAttribApplier.ApplyNamedAttribFromSelected(channel.GetTitle(), channel.GetKind(), e.Mode);
				return;
			}
			if (panel.GetFixtureList().GetCellCount() > 0)
			{
				AttributeEditorBase first = panel.GetFixtureList().GetItem(0);
				if (first.ResolveTarget() != null)
				{
					FixtureAttribApplier.ApplyNamedAttribFromSelected(first.ResolveTarget().GetTitle(), first.ResolveTarget().GetKind(), e.Mode);
				}
			}
		}
	}

	private delegate void RefreshHandler();
}

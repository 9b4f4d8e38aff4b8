/*
 * Shows a window with two tabs: the first shows frame load and, once a second, the named entries
 * of an interface picked from the active project; the second lists threads reported by
 * ProcessThreadMonitor. Load subscribes to FrameRateMonitor and to the thread monitor's add,
 * update and remove callbacks, and FormClosed takes them away again. Each frame queues
 * PopulateItems onto the form's thread, while a timer that runs only while the thread tab is shown
 * asks the thread monitor to refresh. The chosen interface is kept in a field so it survives the
 * combo box being refilled.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// Defines a form which displays the frame load, the items of an interface and the running threads.
/// </summary>
public sealed class ProgressForm2 : Form
{
	#region Fields and Initializers
	#region Other
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// mainSong shows frame load as a percentage, songDecDataLbl the last frame count, and
	/// llsEvents the entries of the selected interface.
	/// </summary>
	private System.Windows.Forms.ProgressBar mainSong;
	private System.Windows.Forms.Label nameLbl;
	private System.Windows.Forms.Label songDecLbl;
	private System.Windows.Forms.Label songDecDataLbl;
	private System.Windows.Forms.ListView events;
	private System.Windows.Forms.ColumnHeader eventsTime;
	private System.Windows.Forms.ColumnHeader eventsEvent;
	private System.Windows.Forms.Timer trackAnimation;
	private System.Windows.Forms.ColumnHeader eventsClass;
	private System.Windows.Forms.TabControl tabbed;
	private System.Windows.Forms.TabPage songTab;
	private System.Windows.Forms.TabPage eventTab;
	private System.Windows.Forms.Panel Panel8;
	private System.Windows.Forms.Label mainStatusSongNameLabel;
	private System.Windows.Forms.Panel Panel3;
	private System.Windows.Forms.Label interfaceLbl;
	private System.Windows.Forms.ComboBox interfaceBox;
	private System.Windows.Forms.ListView llsEvents;
	private System.Windows.Forms.ColumnHeader llsClass2;
	private System.Windows.Forms.ColumnHeader llsRtdStatus;
	#endregion

	#region Delegates
	/// <summary>Called for every frame of the frame rate monitor.</summary>
	private EventHandler frameHandler;
	/// <summary>Points to the PopulateItems method.</summary>
	private PopulateItemsAction populateItems;
	#endregion

	/// <summary>The interface selected in the combo box.</summary>
	private LimeLight.LLDataStructure.Interface selectedInterface;
	#endregion

	#region Initializers
	/// <summary>Creates the window and fills the interface list.</summary>
	public ProgressForm2()
	{
		// Required for Windows Form Designer support
		this.InitializeComponent();
		// Must run after InitializeComponent, which creates the list view and the headers this
		// method uses.
		this.InitializeColumns();

		// Kept in a field so the same delegate can be given to RemoveFrameListener when the form
		// closes.
		frameHandler += new EventHandler(OnFrame);
		// Built once and reused by every BeginInvoke from OnFrame.
		populateItems = new PopulateItemsAction(PopulateItems);

		// FillInterfaces reads AppController.ActiveProject() with no null check, so a project must
		// be active when the form is built.
		FillInterfaces();
	}
	#endregion

	#region Methods
	#region Disposing
	/// <summary>Clean up any disposal resources being used.</summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null)) components.Dispose();

		base.Dispose(disposing);
	}
	#endregion

	#region GUI Initializers
	/// <summary>Initializes the component</summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.mainSong = new System.Windows.Forms.ProgressBar();
		this.nameLbl = new System.Windows.Forms.Label();
		this.songDecLbl = new System.Windows.Forms.Label();
		this.songDecDataLbl = new System.Windows.Forms.Label();
		this.events = new System.Windows.Forms.ListView();
		this.eventsTime = new System.Windows.Forms.ColumnHeader();
		this.eventsClass = new System.Windows.Forms.ColumnHeader();
		this.eventsEvent = new System.Windows.Forms.ColumnHeader();
		this.trackAnimation = new System.Windows.Forms.Timer(this.components);
		this.tabbed = new System.Windows.Forms.TabControl();
		this.songTab = new System.Windows.Forms.TabPage();
		this.llsEvents = new System.Windows.Forms.ListView();
		this.llsClass2 = new System.Windows.Forms.ColumnHeader();
		this.llsRtdStatus = new System.Windows.Forms.ColumnHeader();
		this.Panel3 = new System.Windows.Forms.Panel();
		this.interfaceBox = new System.Windows.Forms.ComboBox();
		this.interfaceLbl = new System.Windows.Forms.Label();
		this.eventTab = new System.Windows.Forms.TabPage();
		this.Panel8 = new System.Windows.Forms.Panel();
		this.mainStatusSongNameLabel = new System.Windows.Forms.Label();
		this.tabbed.SuspendLayout();
		this.songTab.SuspendLayout();
		this.Panel3.SuspendLayout();
		this.eventTab.SuspendLayout();
		this.Panel8.SuspendLayout();
		this.SuspendLayout();
		// 
		// mainSong
		// 
		this.mainSong.Location = new System.Drawing.Point(5, 26);
		this.mainSong.Name = "mainSong";
		this.mainSong.Size = new System.Drawing.Size(326, 23);
		this.mainSong.Step = 1;
		this.mainSong.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
		this.mainSong.TabIndex = 0;
		// 
		// nameLbl
		// 
		this.nameLbl.AutoSize = true;
		this.nameLbl.Location = new System.Drawing.Point(0, 0);
		this.nameLbl.Name = "nameLbl";
		this.nameLbl.Size = new System.Drawing.Size(84, 13);
		this.nameLbl.TabIndex = 1;
		this.nameLbl.Text = StringDecoder.DecryptString(-580153775);
		// 
		// songDecLbl
		// 
		this.songDecLbl.AutoSize = true;
		this.songDecLbl.Location = new System.Drawing.Point(0, 61);
		this.songDecLbl.Name = "songDecLbl";
		this.songDecLbl.Size = new System.Drawing.Size(116, 13);
		this.songDecLbl.TabIndex = 2;
		this.songDecLbl.Text = StringDecoder.DecryptString(-580153749);
		// 
		// songDecDataLbl
		// 
		this.songDecDataLbl.AutoSize = true;
		this.songDecDataLbl.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.songDecDataLbl.Location = new System.Drawing.Point(122, 61);
		this.songDecDataLbl.Name = "songDecDataLbl";
		this.songDecDataLbl.Size = new System.Drawing.Size(30, 13);
		this.songDecDataLbl.TabIndex = 3;
		this.songDecDataLbl.Text = StringDecoder.DecryptString(-580153840);
		// 
		// events
		// 
		this.events.Dock = System.Windows.Forms.DockStyle.Fill;
		this.events.FullRowSelect = true;
		this.events.Location = new System.Drawing.Point(3, 24);
		this.events.Name = "events";
		this.events.Size = new System.Drawing.Size(362, 319);
		this.events.TabIndex = 10;
		this.events.UseCompatibleStateImageBehavior = false;
		this.events.View = System.Windows.Forms.View.Details;
		// 
		// trackAnimation
		// 
		this.trackAnimation.Interval = 1200;
		this.trackAnimation.Tick += new System.EventHandler(this.trackAnimation_Tick);
		// 
		// tabbed
		// 
		this.tabbed.Controls.Add(this.songTab);
		this.tabbed.Controls.Add(this.eventTab);
		this.tabbed.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tabbed.Location = new System.Drawing.Point(0, 0);
		this.tabbed.Name = "tabbed";
		this.tabbed.SelectedIndex = 0;
		this.tabbed.Size = new System.Drawing.Size(376, 372);
		this.tabbed.TabIndex = 11;
		this.tabbed.SelectedIndexChanged += new System.EventHandler(this.tabbed_SelectedIndexChanged);
		// 
		// songTab
		// 
		this.songTab.Controls.Add(this.llsEvents);
		this.songTab.Controls.Add(this.Panel3);
		this.songTab.Location = new System.Drawing.Point(4, 22);
		this.songTab.Name = "songTab";
		this.songTab.Padding = new System.Windows.Forms.Padding(3);
		this.songTab.Size = new System.Drawing.Size(368, 346);
		this.songTab.TabIndex = 1;
		this.songTab.Text = StringDecoder.DecryptString(-580153889);
		this.songTab.UseVisualStyleBackColor = true;
		// 
		// llsEvents
		// 
		this.llsEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
		this.llsClass2,
		this.llsRtdStatus});
		this.llsEvents.Dock = System.Windows.Forms.DockStyle.Fill;
		this.llsEvents.FullRowSelect = true;
		this.llsEvents.Location = new System.Drawing.Point(3, 122);
		this.llsEvents.Name = "llsEvents";
		this.llsEvents.Size = new System.Drawing.Size(362, 221);
		this.llsEvents.TabIndex = 11;
		this.llsEvents.UseCompatibleStateImageBehavior = false;
		this.llsEvents.View = System.Windows.Forms.View.Details;
		// 
		// llsClass2
		// 
		this.llsClass2.Text = "Source";
		this.llsClass2.Width = 230;
		// 
		// llsRtdStatus
		// 
		this.llsRtdStatus.Text = "Status";
		this.llsRtdStatus.Width = 70;
		// 
		// Panel3
		// 
		this.Panel3.Controls.Add(this.interfaceBox);
		this.Panel3.Controls.Add(this.interfaceLbl);
		this.Panel3.Controls.Add(this.nameLbl);
		this.Panel3.Controls.Add(this.songDecDataLbl);
		this.Panel3.Controls.Add(this.mainSong);
		this.Panel3.Controls.Add(this.songDecLbl);
		this.Panel3.Dock = System.Windows.Forms.DockStyle.Top;
		this.Panel3.Location = new System.Drawing.Point(3, 3);
		this.Panel3.Name = "Panel3";
		this.Panel3.Size = new System.Drawing.Size(362, 119);
		this.Panel3.TabIndex = 4;
		// 
		// interfaceBox
		// 
		this.interfaceBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.interfaceBox.FormattingEnabled = true;
		this.interfaceBox.Location = new System.Drawing.Point(135, 85);
		this.interfaceBox.Name = StringDecoder.DecryptString(-580153965);
		this.interfaceBox.Size = new System.Drawing.Size(196, 21);
		this.interfaceBox.TabIndex = 5;
		this.interfaceBox.SelectedIndexChanged += new System.EventHandler((object sender, EventArgs e) =>
		{
			selectedInterface = interfaceBox.SelectedItem as LimeLight.LLDataStructure.Interface;
		});
		// 
		// interfaceLbl
		// 
		this.interfaceLbl.AutoSize = true;
		this.interfaceLbl.Location = new System.Drawing.Point(0, 88);
		this.interfaceLbl.Name = StringDecoder.DecryptString(-580161161);
		this.interfaceLbl.Size = new System.Drawing.Size(129, 13);
		this.interfaceLbl.TabIndex = 4;
		this.interfaceLbl.Text = StringDecoder.DecryptString(-580153937);
		// 
		// eventTab
		// 
		this.eventTab.Controls.Add(this.events);
		this.eventTab.Controls.Add(this.Panel8);
		this.eventTab.Location = new System.Drawing.Point(4, 22);
		this.eventTab.Name = "eventTab";
		this.eventTab.Padding = new System.Windows.Forms.Padding(3);
		this.eventTab.Size = new System.Drawing.Size(368, 346);
		this.eventTab.TabIndex = 2;
		this.eventTab.Text = StringDecoder.DecryptString(-580154020);
		this.eventTab.UseVisualStyleBackColor = true;
		// 
		// Panel8
		// 
		this.Panel8.Controls.Add(this.mainStatusSongNameLabel);
		this.Panel8.Dock = System.Windows.Forms.DockStyle.Top;
		this.Panel8.Location = new System.Drawing.Point(3, 3);
		this.Panel8.Name = "Panel8";
		this.Panel8.Size = new System.Drawing.Size(362, 21);
		this.Panel8.TabIndex = 11;
		// 
		// mainStatusSongNameLabel
		// 
		this.mainStatusSongNameLabel.AutoSize = true;
		this.mainStatusSongNameLabel.Location = new System.Drawing.Point(5, 4);
		this.mainStatusSongNameLabel.Name = "mainStatusSongNameLabel";
		this.mainStatusSongNameLabel.Size = new System.Drawing.Size(46, 13);
		this.mainStatusSongNameLabel.TabIndex = 0;
		this.mainStatusSongNameLabel.Text = StringDecoder.DecryptString(-580154020);
		// 
		// ProgressForm2
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(376, 372);
		this.Controls.Add(this.tabbed);
		this.Name = StringDecoder.DecryptString(-580153991);
		this.Text = StringDecoder.DecryptString(-580154092);
		this.Load += new System.EventHandler(this.ProgressForm2_Load);
		this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgressForm2_Closed);
		this.Resize += new System.EventHandler(this.ProgressForm2_Resize);
		this.tabbed.ResumeLayout(false);
		this.songTab.ResumeLayout(false);
		this.Panel3.ResumeLayout(false);
		this.Panel3.PerformLayout();
		this.eventTab.ResumeLayout(false);
		this.Panel8.ResumeLayout(false);
		this.Panel8.PerformLayout();
		this.ResumeLayout(false);
	}
	/// <summary>Sets up the columns of the thread list.</summary>
	private void InitializeColumns()
	{
		this.eventsTime.Text = "Time";
		this.eventsTime.Width = 50;
		this.eventsClass.Text = "Source";
		this.eventsClass.Width = 100;
		this.eventsEvent.Text = "Event";
		this.eventsEvent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// The headers are added in the order Time, Source, Event; OnThreadUpdated writes
		// SubItems[2], the third column.
		this.events.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
		this.eventsTime,
		this.eventsClass,
		this.eventsEvent});
	}
	#endregion

	#region Event Handlers
	/// <summary>Handles the Load event.</summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">An EventArgs that contains the event data.</param>
	private void ProgressForm2_Load(object sender, EventArgs e)
	{
		ProcessThreadMonitor.ResetSnapshot();
		// From here OnFrame runs on every frame, even while the thread tab is shown; PopulateItems
		// returns early in that case.
		FrameRateMonitor.AddFrameListener(frameHandler);
		ProcessThreadMonitor.SubscribeThreadAdded(new AbkAction(OnThreadAdded));
		ProcessThreadMonitor.SubscribeThreadUpdated(new AbkNotifier(OnThreadUpdated));
		ProcessThreadMonitor.SubscribeThreadRemoved(new AbkListener(OnThreadRemoved));
	}
	/// <summary>Handles the Closed event.</summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">A FormClosedEventArgs that contains the event data.</param>
	private void ProgressForm2_Closed(object sender, FormClosedEventArgs e)
	{
		// Teardown matches Load: the listeners are removed first, then the snapshot is reset.
		FrameRateMonitor.RemoveFrameListener(frameHandler);
		ProcessThreadMonitor.UnsubscribeThreadAdded(new AbkAction(OnThreadAdded));
		ProcessThreadMonitor.UnsubscribeThreadUpdated(new AbkNotifier(OnThreadUpdated));
		ProcessThreadMonitor.UnsubscribeThreadRemoved(new AbkListener(OnThreadRemoved));
		ProcessThreadMonitor.ResetSnapshot();
	}
	/// <summary>Handles a frame of the frame rate monitor.</summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">An EventArgs that contains the event data.</param>
	private void OnFrame(object sender, EventArgs e)
	{
		try
		{
			// BeginInvoke queues PopulateItems onto the thread that owns the form without waiting;
			// an exception, such as when the window handle no longer exists, is caught and the
			// frame is skipped.
			this.BeginInvoke(populateItems);
		}
		catch
		{
		}
	}
	/// <summary>Handles the Tick event to refresh the thread list.</summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">An EventArgs that contains the event data.</param>
	private void trackAnimation_Tick(object sender, EventArgs e)
	{
		// Runs every 1200 ms, and only while tabbed_SelectedIndexChanged has enabled the timer.
		ProcessThreadMonitor.Refresh();
	}
	private void OnThreadAdded(StringRecord record)
	{
		// The row text is the record name, with Path and Version as subitems 1 and 2; FindItem
		// later matches rows by that name.
		ListViewItem newItem = events.Items.Add(record.Name);
		newItem.SubItems.Add(record.Path);
		newItem.SubItems.Add(record.Version);
	}
	private void OnThreadUpdated(StringRecord record)
	{
		ListViewItem item = FindItem(record.Name);

		if (item == null)
			return;

		// Only the version cell changes; a name with no row is ignored here and in
		// OnThreadRemoved.
		item.SubItems[2].Text = record.Version;
	}
	private void OnThreadRemoved(StringRecord record)
	{
		ListViewItem item = FindItem(record.Name);

		if (item == null)
			return;

		events.Items.Remove(item);
	}
	/// <summary>Handles the TabControl SelectedIndexChanged event.</summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">An EventArgs that contains the event data.</param>
	private void tabbed_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The timer, and so every thread refresh, runs only while the thread tab is selected.
		if (tabbed.SelectedTab == eventTab)
			trackAnimation.Enabled = true;
		else trackAnimation.Enabled = false;

		// Coming back to the first tab rebuilds the interface list, picking up interfaces added or
		// removed since.
		if (tabbed.SelectedTab == songTab)
			FillInterfaces();
	}
	/// <summary>Handles the Resize event.</summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">An EventArgs that contains the event data.</param>
	private void ProgressForm2_Resize(object sender, EventArgs e)
	{
		// Each control keeps its left edge and is stretched to stop 5 pixels short of the panel's
		// right edge; a panel width of 362 with Left 5 gives a width of 352.
		mainSong.Width     = Panel3.Width - 5 - mainSong.Left;
		interfaceBox.Width = Panel3.Width - 5 - interfaceBox.Left;
	}
	#endregion

	#region Other Methods
	/// <summary>Shows the frame load and, once a second, the items of the selected interface.</summary>
	private void PopulateItems()
	{
		if (tabbed.SelectedTab != songTab)
			return;

		// The usage is scaled by 100; 0.42 gives 42. The bar keeps its default range of 0 to 100
		// and throws outside it, so the usage has to stay between 0 and 1.
		mainSong.Value      = (int)(FrameRateMonitor.GetUsage() * 100d);
		songDecDataLbl.Text = FrameRateMonitor.GetLastFrames().ToString() + StringDecoder.DecryptString(-580154063);

		// The entry list is rebuilt only when TakeSecondElapsed returns true, not on every frame.
		if (FrameRateMonitor.TakeSecondElapsed())
		{
			llsEvents.Items.Clear();

			// Entries are listed only if the selected interface also implements
			// IObjectArrayProvider; otherwise the list stays empty after the Clear above.
			IObjectArrayProvider provider = interfaceBox.SelectedItem as IObjectArrayProvider;

			if (provider != null)
			{
				foreach (NamedIndex entry in provider.GetObjects())
				{
					ListViewItem newItem = llsEvents.Items.Add(entry.Name);
					newItem.SubItems.Add(entry.Index.ToString());
				}
			}
		}
	}
	/// <summary>Finds the thread list item with the given name.</summary>
	/// <param name="name">The name in the first column.</param>
	/// <returns>The item, or null if there is none.</returns>
	private ListViewItem FindItem(string name)
	{
		if (events.Items == null)
			return null;

		// Rows are searched in order, so with duplicate names the first match wins.
		foreach (ListViewItem item in events.Items)
		{
			if (item.SubItems[0].Text == name)
				return item;
		}

		return null;
	}
	/// <summary>Fills the combo box with the interfaces of the active project.</summary>
	private void FillInterfaces()
	{
		interfaceBox.Items.Clear();

		for (int i = 0; i < AppController.ActiveProject().GetInterfaceCount(); i++)
			interfaceBox.Items.Add(AppController.ActiveProject().GetInterface(i));

		if (selectedInterface != null)
		{
			try
			{
				// Clearing the items dropped the selection, so the remembered interface is chosen
				// again; any exception this raises is ignored.
				interfaceBox.SelectedItem = selectedInterface;
			}
			catch
			{
			}
		}
		else if (interfaceBox.Items.Count > 0)
			interfaceBox.SelectedIndex = 0;
	}
	#endregion
	#endregion

	#region Delegate Declarations
	private delegate void PopulateItemsAction();
	#endregion
}

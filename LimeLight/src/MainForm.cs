/*
 * Shows two trees. The left one has one node per show universe, with the device universes patched
 * to it through their UniID. The right one lists every device universe. Buttons patch, unpatch,
 * add or remove show universes, rescan devices, and save the map before closing. The right tree is
 * rebuilt on the UI thread while holding a lock on _interfaceList. The rebuild then queues a
 * thread-pool pass that loads each preset source and marshals node-text updates back through
 * Invoke. The constructor subscribes to interface changes, and OnClosed unsubscribes and stops
 * locating.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Threading;
using LimeLight;
using LimeLight.LLDataStructure;


/// <summary>
/// Dialog for patching device universes onto show universes.
/// </summary>
public sealed class MainForm : CustomFrameForm
{
	///<summary>
	///Delegate for handling refreshing GUI tree.
	///</summary>
	private delegate void RefreshAction();
	/// <summary>
	/// Called through Invoke from findDevices, so that a source's nodes are re-texted on the UI
	/// thread after its Load finishes.
	/// </summary>
	private delegate void NodeUpdateHandler(IPresetSource iface);

	private System.Windows.Forms.Label lblInterfaces;
	private System.Windows.Forms.Label lblUniverses;
	private ImageToggleButton btnOk;
	private ImageToggleButton btnAdd;
	private ImageToggleButton btnMore;
	private ImageToggleButton btnLess;
	private ImageToggleButton btnProperties;
	private ImageToggleButton btnRemove;
	/// <summary>
	/// Each node holds a UniverseWrapper in its Tag; the OK handler and AfterSelect cast to that
	/// type.
	/// </summary>
	private CheckableTreeView trvDevices;
	/// <summary>
	/// Top-level nodes are show universes. A node's Tag is null until a device universe is patched
	/// onto it; extra patched universes become child nodes.
	/// </summary>
	private CheckableTreeView trvUniverses;

	/// <summary>
	/// Set while refreshTreeImpl rebuilds the nodes. findDevices reads it on a thread-pool thread
	/// and stops its loop when it is set.
	/// </summary>
	private bool treeEventsDisabled = false;
	/// <summary>
	/// The delegates are created once so that RefreshTrees and findDevices can pass them to Invoke.
	/// </summary>
	private RefreshAction refreshTreeMethod;
	private NodeUpdateHandler updateNodeMethod;

	private System.ComponentModel.IContainer components;

	/// <summary>
	/// Serves as the lock shared by RefreshTrees and findDevices. It also holds the sources that
	/// had no preset at the last refresh and still need Load.
	/// </summary>
	private System.Collections.ArrayList _interfaceList = new System.Collections.ArrayList();

	public MainForm()
	{
		// Setup the refreshing code.
		this.refreshTreeMethod = new RefreshAction(refreshTreeImpl);
		this.updateNodeMethod = new NodeUpdateHandler(UpdateNodeImpl);

		InitializeComponent();

		btnMore.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580159826)));
		btnLess.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580167502)));
		btnRemove.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190032)));
		btnOk.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190056)));
		btnAdd.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580165178)));

		this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580190032));

		ButtonPainter.ApplyInsetBevelRegion(this.lblInterfaces, 1);
		ButtonPainter.ApplyInsetBevelRegion(this.lblUniverses, 1);

		// Only the show universe tree is filled here; the device tree waits for OnLoad, because
		// RefreshTrees does nothing before the window handle exists.
		this.RefreshUniverseTree();

		// Refresh the treeview when there are changes.
		AppController.ActiveProject().AddInterfacesChanged(
			new EventHandler(this.interface_added));
	}

	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));

		this.lblInterfaces = new System.Windows.Forms.Label();
		this.lblUniverses = new System.Windows.Forms.Label();
		this.btnOk = new ImageToggleButton();
		this.btnAdd = new ImageToggleButton();
		this.btnMore = new ImageToggleButton();
		this.btnLess = new ImageToggleButton();
		this.btnProperties = new ImageToggleButton();
		this.btnRemove = new ImageToggleButton();
		this.trvDevices = new CheckableTreeView();
		this.trvUniverses = new CheckableTreeView();
		this.SuspendLayout();
		// 
		// lblInterfaces
		// 
		this.lblInterfaces.BackColor = System.Drawing.Color.Gray;
		this.lblInterfaces.Location = new System.Drawing.Point(2, 2);
		this.lblInterfaces.Name = StringDecoder.DecryptString(-580231441);
		this.lblInterfaces.Size = new System.Drawing.Size(230, 25);
		this.lblInterfaces.TabIndex = 2;
		this.lblInterfaces.Text = StringDecoder.DecryptString(-580231439);
		this.lblInterfaces.TextAlign = ContentAlignment.MiddleLeft;
		// 
		// lblUniverses
		// 
		this.lblUniverses.BackColor = System.Drawing.Color.Gray;
		this.lblUniverses.Location = new System.Drawing.Point(342, 2);
		this.lblUniverses.Name = StringDecoder.DecryptString(-580231529);
		this.lblUniverses.Size = new System.Drawing.Size(230, 25);
		this.lblUniverses.TabIndex = 3;
		this.lblUniverses.Text = StringDecoder.DecryptString(-580231527);
		this.lblUniverses.TextAlign = ContentAlignment.MiddleLeft;
		// 
		// btnOk
		// 
		this.btnOk.BackColor = System.Drawing.Color.Transparent;
		this.btnOk.SetContentBounds(new Rectangle(3, 2, 92, 34));
		this.btnOk.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580231489)));
		this.btnOk.SetFocusOnClick(true);
		this.btnOk.ForeColor = System.Drawing.Color.Transparent;
		this.btnOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnOk.SetSourceName(string.Empty);
		this.btnOk.SetAccentColor(System.Drawing.Color.Empty);
		this.btnOk.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btnOk.Location = new System.Drawing.Point(238, 28);
		this.btnOk.Name = StringDecoder.DecryptString(-580231588);
		this.btnOk.SetExternalToolTip(null);
		this.btnOk.Size = new System.Drawing.Size(98, 38);
		this.btnOk.TabIndex = 4;
		this.btnOk.Text = StringDecoder.DecryptString(-580231572);
		this.btnOk.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			if (trvDevices.SelectedNode != null && trvUniverses.SelectedNode != null)
			{
				TreeNode trn = trvUniverses.SelectedNode.Parent == null ? trvUniverses.SelectedNode : trvUniverses.SelectedNode.Parent;
				int i = trn.Index;

				Universe u = ((UniverseWrapper)trvDevices.SelectedNode.Tag).Universe;
				if (AppController.LicenseGate.IsUniverseUsable(u))
				{
					u.UniID = i;
				}
				else
				{
					MessageDialog.ShowMessage(
						StringDecoder.DecryptString(-580238383) +
							u.Interface.Name +
							StringDecoder.DecryptString(-580238359) +
							AppController.LicenseGate.GetCurrentModeName() +
							StringDecoder.DecryptString(-580238338) +
							AppController.LicenseGate.GetModeName(AccessLevel2.Basic) +
							StringDecoder.DecryptString(-580172171) +
							AppController.LicenseGate.GetModeName(AccessLevel2.Standard) +
							StringDecoder.DecryptString(-580162011),
						StringDecoder.DecryptString(-580158364),
						StringDecoder.DecryptString(-580161441),
						string.Empty,
						string.Empty,
						MessageDialog.IconKind.Warning);
				}
			}

			AppController.ActiveProject().RebuildUniverses();
			RefreshUniverseTree();
		}));

		// 
		// btnAdd
		// 
		this.btnAdd.BackColor = System.Drawing.Color.Transparent;
		this.btnAdd.SetContentBounds(new Rectangle(3, 2, 92, 34));
		this.btnAdd.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580231553)));
		this.btnAdd.SetFocusOnClick(true);
		this.btnAdd.ForeColor = System.Drawing.Color.Transparent;
		this.btnAdd.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnAdd.SetSourceName(string.Empty);
		this.btnAdd.SetAccentColor(System.Drawing.Color.Empty);
		this.btnAdd.SetTransparencyKey(System.Drawing.Color.Silver);
		this.btnAdd.Location = new System.Drawing.Point(238, 72);
		this.btnAdd.Name = StringDecoder.DecryptString(-580162920);
		this.btnAdd.SetExternalToolTip(null);
		this.btnAdd.Size = new System.Drawing.Size(98, 38);
		this.btnAdd.TabIndex = 5;
		this.btnAdd.Text = StringDecoder.DecryptString(-580231651);
		this.btnAdd.AddClickHandler(new EventHandler(this.btnAdd_OnClick));
		// 
		// btnMore
		// 
		this.btnMore.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
		this.btnMore.BackColor = System.Drawing.Color.Transparent;
		this.btnMore.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.btnMore.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580231634)));
		this.btnMore.SetFocusOnClick(true);
		this.btnMore.ForeColor = System.Drawing.Color.Transparent;
		this.btnMore.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnMore.SetSourceName(string.Empty);
		this.btnMore.SetAccentColor(System.Drawing.Color.Empty);
		this.btnMore.SetTransparencyKey(System.Drawing.Color.Silver);
		this.btnMore.Location = new System.Drawing.Point(2, 376);
		this.btnMore.Name = StringDecoder.DecryptString(-580231734);
		this.btnMore.SetExternalToolTip(null);
		this.btnMore.Size = new System.Drawing.Size(30, 30);
		this.btnMore.TabIndex = 6;
		this.btnMore.Text = StringDecoder.DecryptString(-580231719);
		this.btnMore.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.btnMore.AddClickHandler(new EventHandler(this.btnMore_OnClick));
		// 
		// btnLess
		// 
		this.btnLess.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
		this.btnLess.BackColor = System.Drawing.Color.Transparent;
		this.btnLess.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.btnLess.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580231690)));
		this.btnLess.SetFocusOnClick(true);
		this.btnLess.ForeColor = System.Drawing.Color.Transparent;
		this.btnLess.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnLess.SetSourceName(string.Empty);
		this.btnLess.SetAccentColor(System.Drawing.Color.Empty);
		this.btnLess.SetTransparencyKey(System.Drawing.Color.Silver);
		this.btnLess.Location = new System.Drawing.Point(33, 376);
		this.btnLess.Name = StringDecoder.DecryptString(-580231777);
		this.btnLess.SetExternalToolTip(null);
		this.btnLess.Size = new System.Drawing.Size(30, 30);
		this.btnLess.TabIndex = 7;
		this.btnLess.Text = StringDecoder.DecryptString(-580231765);
		this.btnLess.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.btnLess.AddClickHandler(new EventHandler(this.btnLess_OnClick));
		// 
		// btnProperties
		// 
		this.btnProperties.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
		this.btnProperties.BackColor = System.Drawing.Color.Transparent;
		this.btnProperties.SetContentBounds(new Rectangle(3, 2, 92, 34));
		this.btnProperties.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580230999)));
		this.btnProperties.SetFocusOnClick(true);
		this.btnProperties.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9F, System.Drawing.FontStyle.Bold);
		this.btnProperties.ForeColor = System.Drawing.Color.Transparent;
		this.btnProperties.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnProperties.SetSourceName(string.Empty);
		this.btnProperties.SetAccentColor(System.Drawing.Color.Empty);
		this.btnProperties.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btnProperties.Location = new System.Drawing.Point(593, 376);
		this.btnProperties.Name = StringDecoder.DecryptString(-580161461);
		this.btnProperties.SetExternalToolTip(null);
		this.btnProperties.Size = new System.Drawing.Size(98, 38);
		this.btnProperties.TabIndex = 8;
		this.btnProperties.Text = StringDecoder.DecryptString(-580161441);
		this.btnProperties.AddClickHandler(new EventHandler(this.btnProperties_OnClick));
		// 
		// btnRemove
		// 
		this.btnRemove.BackColor = System.Drawing.Color.Transparent;
		this.btnRemove.SetContentBounds(new Rectangle(3, 2, 92, 34));
		this.btnRemove.SetRelativeTextArea((RectangleF)resources.GetObject(StringDecoder.DecryptString(-580231867)));
		this.btnRemove.SetFocusOnClick(true);
		this.btnRemove.ForeColor = System.Drawing.Color.Transparent;
		this.btnRemove.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnRemove.SetSourceName(string.Empty);
		this.btnRemove.SetAccentColor(System.Drawing.Color.Empty);
		this.btnRemove.SetTransparencyKey(System.Drawing.Color.Silver);
		this.btnRemove.Location = new System.Drawing.Point(238, 240);
		this.btnRemove.Name = StringDecoder.DecryptString(-580231840);
		this.btnRemove.SetExternalToolTip(null);
		this.btnRemove.Size = new System.Drawing.Size(98, 38);
		this.btnRemove.TabIndex = 12;
		this.btnRemove.Text = StringDecoder.DecryptString(-580231810);
		this.btnRemove.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			MessageDialog.MessageResult result = MessageDialog.ShowMessage(
				StringDecoder.DecryptString(-580238420),
				StringDecoder.DecryptString(-580158364),
				StringDecoder.DecryptString(-580158109),
				StringDecoder.DecryptString(-580158103),
				string.Empty,
				MessageDialog.IconKind.Warning);
			if (result == MessageDialog.MessageResult.Yes)
			{
				AppController.RescanDevices();
			}
			RefreshTrees();
			RefreshUniverseTree();
		}));
		// 
		// trvDevices
		// 
		this.trvDevices.BackColor = System.Drawing.Color.White;
		this.trvDevices.ForeColor = System.Drawing.Color.Black;
		this.trvDevices.FullRowSelect = true;
		this.trvDevices.HideSelection = false;
		this.trvDevices.Location = new System.Drawing.Point(342, 30);
		this.trvDevices.Name = StringDecoder.DecryptString(-580231916);
		this.trvDevices.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
		this.trvDevices.ShowRootLines = false;
		this.trvDevices.Size = new System.Drawing.Size(230, 248);
		this.trvDevices.SetSmallImageList(null);
		this.trvDevices.TabIndex = 15;
		this.trvDevices.AfterSelect += new TreeViewEventHandler(delegate(object sender, TreeViewEventArgs e)
		{
			if (trvDevices.SelectedNode != null)
			{
				AppController.ActiveProject().LocateInterface(((UniverseWrapper)trvDevices.SelectedNode.Tag).Universe.InterfaceId);
			}
		});
		// 
		// trvUniverses
		// 
		this.trvUniverses.BackColor = System.Drawing.Color.White;
		this.trvUniverses.ForeColor = System.Drawing.Color.Black;
		this.trvUniverses.FullRowSelect = true;
		this.trvUniverses.HideSelection = false;
		this.trvUniverses.Location = new System.Drawing.Point(2, 30);
		this.trvUniverses.Name = StringDecoder.DecryptString(-580235150);
		this.trvUniverses.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
		this.trvUniverses.Size = new System.Drawing.Size(230, 248);
		this.trvUniverses.SetSmallImageList(null);
		this.trvUniverses.TabIndex = 16;
		// 
		// MainForm
		// 
		this.AutoScaleMode = AutoScaleMode.None;

		SetClientSize(new Size(697, 420));
		this.Controls.Add(trvUniverses);
		this.Controls.Add(trvDevices);
		this.Controls.Add(btnRemove);
		this.Controls.Add(btnProperties);
		this.Controls.Add(btnLess);
		this.Controls.Add(btnMore);
		this.Controls.Add(btnAdd);
		this.Controls.Add(btnOk);
		this.Controls.Add(this.lblUniverses);
		this.Controls.Add(this.lblInterfaces);
		SetResizable(false);
		this.MaximizeBox = false;
		this.Name = StringDecoder.DecryptString(-580231899);
		this.Text = StringDecoder.DecryptString(-580231885);
		ResumeLayout(false);

	}
	#endregion

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad (e);

		// The handle has been created by this point, so the IsHandleCreated check in RefreshTrees
		// passes and the device tree gets filled.
		this.RefreshTrees();
	}

	/// <summary>
	/// Event handler for interfaces being added.  We want to refresh the treeview.
	/// </summary>
	/// <param name="sender">The object sending the event.</param>
	/// <param name="evnt">Event argument.</param>
	private void interface_added(object sender, EventArgs evnt) {
		RefreshTrees();
	}

	/// <summary>
	/// Fills the show universe tree with the device universes patched to each.
	/// </summary>
	public void RefreshUniverseTree() {
		this.trvUniverses.Nodes.Clear();

		// Each show universe gets a placeholder with a 1-based number, so three universes give
		// nodes numbered 1, 2 and 3.
		for (int j = 0; j < AppController.ActiveProject().GetUniverseCount(); j++)
		{
			string text = StringDecoder.DecryptString(-580189922) + (j + 1).ToString();
			this.trvUniverses.Nodes.Add(new SortableItem(text, StringDecoder.DecryptString(-580234932)));
		}

		for (int j = 0; j < AppController.ActiveProject().InterfaceCount(); j++)
		{
			LimeLight.LLDataStructure.Interface iface = AppController.ActiveProject().GetInterface(j);
			if (iface.UniverseCount > 0 && iface.Universes != null)
			{
				foreach (LimeLight.LLDataStructure.Universe u in iface.Universes)
				{
					// A UniID outside the node range, such as the -1 that unpatching sets, leaves
					// the universe out of this tree.
					if (u.UniID >= 0 && u.UniID < this.trvUniverses.Nodes.Count)
					{
						SortableItem parent = (SortableItem)this.trvUniverses.Nodes[u.UniID];
						// The first universe patched to a show universe takes over the top-level
						// node. Any later one is added as a prefixed child node.
						if (parent.Tag != null)
						{
							TreeNode tn = new TreeNode(StringDecoder.DecryptString(-580234918) + u.ToString(true));
							tn.Tag = u;
							parent.Nodes.Add(tn);
						}
						else
						{
							parent.Tag = u;
							parent.Text = u.ToString(true);
						}
					}
				}
			}
		}

		this.trvUniverses.ExpandAll();
	}

	/// <summary>
	/// Method for a thread-safe refresh.
	/// </summary>
	public void RefreshTrees() {
		// If the lock is not gained within 500 ms, the refresh is skipped without any notice.
		if (Monitor.TryEnter(_interfaceList, 500))
		{
			try
			{
				if (!this.IsDisposed && this.IsHandleCreated && !this.Disposing)
				{
					// Calls from other threads are marshalled onto the UI thread; Invoke blocks
					// until refreshTreeImpl returns.
					if (this.InvokeRequired)
						this.Invoke(this.refreshTreeMethod);
					else
						this.refreshTreeImpl();
				}
			} catch (System.ObjectDisposedException disposeExc) {
				AppController.LogException(LogDetail.Fine, this, StringDecoder.DecryptString(-580231989), disposeExc);
			} catch (NullReferenceException) {
				// Can be thrown by one of the calls above, as closing the dialog sets the tag to null on all nodes in the tree.
				return;
			} finally
			{
				Monitor.Exit(_interfaceList);
			}
		}
	}

	/// <summary>
	/// Implementation of method delegated to fill the trvDevices treeview list.
	/// </summary>
	private void refreshTreeImpl() {
		// Stop updates to removed listView - Event Handler.
		this.treeEventsDisabled = true;

		// Clear our nodes.
		this.trvDevices.Nodes.Clear();
		// Clear our interface list.
		_interfaceList.Clear();

		// move the interfaces from all devices into the list
		int max = AppController.ActiveProject().InterfaceCount();
		for(int j = 0; j < max; j++)
		{
			LimeLight.LLDataStructure.Interface iface = AppController.ActiveProject().GetInterface(j);
			IPresetSource source = iface as IPresetSource;
			// Only sources with no preset yet are queued for findDevices to load.
			if(source != null && source.GetPreset() == null)
				_interfaceList.Add(source);
			// An interface with no universes adds no nodes here.
			if (iface.UniverseCount > 0)
			{
				foreach (LimeLight.LLDataStructure.Universe u in iface.Universes)
				{
					UniverseWrapper uw = new UniverseWrapper(u);
					TreeNode tn = new TreeNode(uw.ToString());
					tn.Tag = uw;
					this.trvDevices.Nodes.Add(tn);
				}
			}
		}

		// Stop disabling of the tree event handler.
		this.treeEventsDisabled = false;

		// Enumerate the devices.
		System.Threading.ThreadPool.QueueUserWorkItem(findDevices);
	}

	/// <summary>
	/// Enumerate devices in a threadpool thread.
	/// </summary>
	/// <param name="stateObj">Unused state object needed by the callback prototype.</param>
	private void findDevices(object stateObj) {
		// The lock is held by RefreshTrees until the refresh returns, so this thread-pool call
		// waits up to 500 ms and otherwise skips loading.
		if (Monitor.TryEnter(_interfaceList, 500))
		{
			try
			{
				// Gather the variables we need to check.
				foreach (IPresetSource dev in _interfaceList)
				{
					// A rebuild that has started makes the rest of the loaded sources stale, so
					// the loop stops.
					if (this.treeEventsDisabled)
						break;
			
					// Enumerate its name
					dev.Load();
					// Update it in the list.
					try
					{
						// Invoke runs UpdateNodeImpl on the UI thread. An exception, such as one
						// from a form that has closed, is logged and the loop moves on to the next
						// source.
						this.Invoke(this.updateNodeMethod, new object[] {dev});
					}
					catch (Exception e1)
					{
						AppController.LogException(LogDetail.Normal, this, StringDecoder.DecryptString(-580232058), e1);
					}
				}
			}
			finally
			{
				Monitor.Exit(_interfaceList);
			}
		}
	}

	/// <summary>
	/// Update the display of a node in the tree.
	/// </summary>
	/// <param name="iface">The interface whose device we are updating the node of.</param>
	private void UpdateNodeImpl(IPresetSource iface) {
		foreach (TreeNode tn in this.trvDevices.Nodes) {
			UniverseWrapper uw = tn.Tag as UniverseWrapper;
			// Nodes are matched by interface reference, so every universe of the loaded source is
			// re-texted.
			if (uw != null && uw.Universe.Interface == iface) {
				tn.Text = uw.ToString();
			}
		}
		// Top-level show universe nodes are updated without the prefix and their children with it,
		// matching the text RefreshUniverseTree built.
		foreach (TreeNode tn in trvUniverses.Nodes)
		{
			UpdateNodes(tn, iface, false);
			// Also check children of children.
			foreach (TreeNode tn2 in tn.Nodes)
			{
				UpdateNodes(tn2, iface, true);
			}
		}
	}

	/// <summary>
	/// Placeholder nodes have a null Tag and are left alone. check selects the prefixed text used
	/// for child nodes.
	/// </summary>
	private void UpdateNodes(TreeNode tn, IPresetSource iface, bool check) {
		LimeLight.LLDataStructure.Universe u = tn.Tag as LimeLight.LLDataStructure.Universe;
		if (u != null && u.Interface == iface)
		{
			if (check)
				tn.Text = StringDecoder.DecryptString(-580234918) + u.ToString(true);
			else
				tn.Text = u.ToString(true);
		}
	}

	/// <summary>
	/// Adds a universe to the show.
	/// </summary>
	/// <param name="sender">The Object requesting the addition.</param>
	/// <param name="evnt">Unused EventArgument.</param>
	private void btnMore_OnClick(object sender, EventArgs evnt) {
		// Without Professional mode the count can only grow while it is below 2: a count of 1
		// becomes 2, while at 2 the warning is shown.
		if (AppController.LicenseGate.HasMode(AccessLevel2.Professional) || AppController.ActiveProject().GetUniverseCount() < 2) {
			ShowData show = AppController.ActiveProject();
			show.SetUniverseCountAndRebuild(show.GetUniverseCount() + 1);
			RefreshUniverseTree();
		} else {
			MessageDialog.ShowMessage(
				StringDecoder.DecryptString(-580232028) + AppController.LicenseGate.GetCurrentModeName() + StringDecoder.DecryptString(-580232107) + AppController.LicenseGate.GetModeName(AccessLevel2.Professional) + StringDecoder.DecryptString(-580232091), 
				StringDecoder.DecryptString(-580158364),
				StringDecoder.DecryptString(-580161441),
				string.Empty,
				string.Empty,
				MessageDialog.IconKind.Warning);
		}
	}

	/// <summary>
	/// Removes a universe from the show.
	/// </summary>
	/// <param name="sender">The sender of this event.</param>
	/// <param name="evnt">Unused arguments.</param>
	private void btnLess_OnClick(object sender, EventArgs evnt) {
		int num = AppController.ActiveProject().GetUniverseCount();
		num--;
		// Keeps at least one show universe: with a count of 1, num becomes 0 and the removal is
		// refused.
		if(num < 1)
		{
			System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580232161), StringDecoder.DecryptString(-580140214), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return;
		}
	
		AppController.ActiveProject().SetUniverseCountAndRebuild(num);
		RefreshUniverseTree();
	}

	/// <summary>
	/// Unpatches the selected device universe.
	/// </summary>
	/// <param name="sender">The sender of this event.</param>
	/// <param name="evnt">Unused arguments.</param>
	private void btnAdd_OnClick(object sender, EventArgs evnt)
	{
		// A placeholder node without a patched universe has a null Tag, so nothing is unpatched
		// and only the rebuild runs.
		if (trvUniverses.SelectedNode != null && trvUniverses.SelectedNode.Tag != null)
		{
			Universe u = (Universe)trvUniverses.SelectedNode.Tag;
			// -1 falls outside every node index, so RefreshUniverseTree no longer shows this
			// universe under any show universe.
			u.UniID = -1;
		}

		AppController.ActiveProject().RebuildUniverses();
		RefreshUniverseTree();
	}

	protected override void OnClosed(EventArgs e) {
		// Disconnect the interfaces changed handler.
		if (AppController.ActiveProject() != null) {
			// Ends the locating started when a device node is selected.
			AppController.ActiveProject().StopLocateAll();
			AppController.ActiveProject().RemoveInterfacesChanged(new EventHandler(this.interface_added));
		}

		base.OnClosed (e);
	}

	private void btnProperties_OnClick(object sender, EventArgs evnt)
	{
		// The universe map is saved here before the dialog closes.
		AppController.SaveUniverseMap();
		Close();
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		// Enforces a minimum window size of 360 by 250.
		if (this.Width < 360)
			this.Width = 360;
		if (this.Height < 250)
			this.Height = 250;
		// OnResize can run before any controls have been added, since SetClientSize is called
		// before the Controls.Add calls in InitializeComponent.
		if (this.Controls.Count > 0)
		{
			// Centres the button column. For a client width of 697, a left of 2 and a button width
			// of 98, the width is 348 - 2 - 49 - 6 = 291. This puts btnOk at 299 and the right
			// column at 403.
			lblInterfaces.Width = GetClientSize().Width / 2 - lblInterfaces.Left - btnOk.Width / 2 - 6;
			trvUniverses.Width = lblInterfaces.Width;
			btnOk.Left = lblInterfaces.Right + 6;
			btnAdd.Left = btnOk.Left;
			btnRemove.Left = btnOk.Left;
			lblUniverses.Left = btnOk.Right + 6;
			trvDevices.Left = lblUniverses.Left;
			lblUniverses.Width = lblInterfaces.Width;
			trvDevices.Width = lblInterfaces.Width;
			// Both trees stretch down to 6 pixels above btnProperties.
			trvUniverses.Height = btnProperties.Top - 6 - trvUniverses.Top;
			trvDevices.Height = trvUniverses.Height;
			btnRemove.Top = trvDevices.Bottom - btnRemove.Height;
			// The bevel region depends on label size, so it is applied again after each width
			// change.
			ButtonPainter.ApplyInsetBevelRegion(lblInterfaces, 1);
			ButtonPainter.ApplyInsetBevelRegion(lblUniverses, 1);
		}
	}
}

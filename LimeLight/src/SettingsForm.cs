/*
 * Shows the active project's hotkey bindings as a two-level tree. Each group node stands for one
 * action and is tagged with that action's enum name. Each child node is tagged with its
 * HotKeyBinding. The toolbar buttons open the editor or the fixture dialog, remove the selected
 * binding after confirmation, or expand and collapse all groups, and double-clicking a binding
 * opens it for editing. LoadBindings merges into the nodes already present instead of clearing
 * them, so ClearAndReload is the way to drop entries that no longer exist.
 */
using LimeLight;
using LimeLight.LLDataStructure;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

public sealed class SettingsForm : CustomFrameForm
{
	private bool expanded = false;

	private ToolTip toolTip = new ToolTip();

	private IContainer components = null;

	private ImageToggleButton btnExpand;

	private ImageToggleButton btnRemove;

	private CheckableTreeView treeKeys;

	private ImageToggleButton listAddNew;

	private ImageToggleButton listFixtureNew;

	private FlowLayoutPanel flowLayoutPanel1;

	public SettingsForm()
	{
		this.InitializeComponent();
		this.listAddNew.SetImage(ButtonPainter.GetResourceImage("[f0f]listBackTrans.png"));
		this.listFixtureNew.SetImage(ButtonPainter.GetResourceImage("[f11]btnInputAdd.png"));
		this.btnRemove.SetImage(ButtonPainter.GetResourceImage("[f01]btnRefresh.png"));
		this.btnRemove.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.btnRemove.SetExternalToolTip(this.toolTip);
		this.btnExpand.SetImage(ButtonPainter.GetResourceImage("[f0e]btnExpand.png"));
		this.btnExpand.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
		this.btnExpand.SetExternalToolTip(this.toolTip);
	}

	public void ReloadTree()
	{
		this.LoadBindings();
	}

	public void ClearAndReload()
	{
		this.treeKeys.Nodes.Clear();
		this.LoadBindings();
	}

	public void RemoveBinding(HotKeyBinding b)
	{
		foreach (TreeNode groupNode in this.treeKeys.Nodes)
		{
			foreach (TreeNode bindingNode in groupNode.Nodes)
			{
				// The comparison is by reference to the binding object. The method returns
				// straight after removing the node, so neither enumeration continues over a
				// collection that has just changed.
				if (bindingNode.Tag != b)
				{
					continue;
				}
				groupNode.Nodes.Remove(bindingNode);
				if (groupNode.Nodes.Count == 0)
				{
					this.treeKeys.Nodes.Remove(groupNode);
				}
				return;
			}
		}
	}

	private void LoadBindings()
	{
		// Repainting is suspended while all bindings are added, and EndUpdate redraws the tree
		// once.
		this.treeKeys.BeginUpdate();
		foreach (HotKeyBinding binding in AppController.ActiveProject().GetHotkeyList())
		{
			string str = binding.ToString();
			bool found = false;
			foreach (TreeNode treeNode in this.treeKeys.Nodes)
			{
				// An existing group is reused only when the binding's ToString text equals the
				// group's tag, which holds the action's enum name. Otherwise a new group is
				// created.
				if (str.Equals(treeNode.Tag))
				{
					this.AddBindingNode(treeNode, binding);
					found = true;
					break;
				}
			}
			if (!found)
			{
				TreeNode groupNode = this.treeKeys.Nodes.Add(EnumHelper.GetDescription(binding.Action));
				groupNode.Tag = Enum.GetName(typeof(__HotKeyAction), binding.Action);
				this.AddBindingNode(groupNode, binding);
			}
		}
		this.treeKeys.EndUpdate();
	}

	private void AddBindingNode(TreeNode b, HotKeyBinding c)
	{
		bool flag = false;
		SortableItem item = null;
		foreach (TreeNode treeNode in b.Nodes)
		{
			// An existing child is updated in place when it is a SortableItem tagged with this
			// same binding, so reloading refreshes labels without adding duplicates.
			if ((treeNode.Tag != c ? true : !(treeNode is SortableItem)))
			{
				continue;
			}
			item = (SortableItem)treeNode;
			break;
		}
		if (item == null)
		{
			item = new SortableItem();
			flag = true;
		}
		// The label is the first parameter when one exists, otherwise the action's description.
		// For TimedFlash, parameters[1] is appended, so a first parameter "Red" with 250 gives
		// "Red (250ms)".
		string str = (c.GetFirstParameter() != null ? c.GetFirstParameter().ToString() : EnumHelper.GetDescription(c.Action));
		if (c.Action == __HotKeyAction.TimedFlash)
		{
			str = string.Concat(str, " (", c.parameters[1].ToString(), "ms)");
		}
		item.SortKey = KeyNames.GetKeyName(c.Key);
		item.Text = str;
		item.Tag = c;
		if (flag)
		{
			b.Nodes.Add(item);
		}
	}

	private void OnLoadForm(object b, EventArgs c)
	{
		this.LoadBindings();
	}

	private void OnCloseClick(object b, EventArgs c)
	{
		this.Close();
	}

	private void OnMainWindowClick(object b, EventArgs c)
	{
		FormManager.GetMainWindow().SetStatus("", "");
	}

	protected override void Dispose(bool b)
	{
		if (b)
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}
		base.Dispose(b);
	}

	/// <summary>
	/// Builds the controls and wires their handlers. Opening the editor, whether to add or to edit,
	/// suspends AppController.Tasks first. Removing a binding suspends the tasks only around
	/// RemoveHotkey and then prunes the node from the tree.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SettingsForm));
		this.btnExpand = new ImageToggleButton();
		this.btnRemove = new ImageToggleButton();
		this.treeKeys = new CheckableTreeView();
		this.listAddNew = new ImageToggleButton();
		this.listFixtureNew = new ImageToggleButton();
		this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
		this.flowLayoutPanel1.SuspendLayout();
		this.SuspendLayout();
		this.btnExpand.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.btnExpand.BackColor = Color.Transparent;
		this.btnExpand.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.btnExpand.SetRelativeTextArea((RectangleF)componentResourceManager.GetObject("button1.BackgroundImage"));
		this.btnExpand.SetFocusOnClick(true);
		this.btnExpand.ForeColor = Color.Transparent;
		this.btnExpand.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnExpand.SetSourceName("");
		this.btnExpand.SetTransparencyKey(Color.Transparent);
		this.btnExpand.Location = new System.Drawing.Point(292, 1);
		this.btnExpand.Margin = new System.Windows.Forms.Padding(0, 1, 6, 1);
		this.btnExpand.Name = "btnExpand";
		this.btnExpand.SetExternalToolTip(null);
		this.btnExpand.Size = new System.Drawing.Size(30, 30);
		this.btnExpand.TabIndex = 1;
		this.btnExpand.Text = "ExpandAll";
		this.btnExpand.AddClickHandler(delegate(object b, EventArgs c)
		{
			if (this.expanded)
			{
				this.expanded = false;
				this.treeKeys.CollapseAll();
				this.btnExpand.SetImage(ButtonPainter.GetResourceImage("[f0e]btnExpand.png"));
				this.btnExpand.Text = "ExpandAll";
			}
			else
			{
				this.expanded = true;
				this.treeKeys.ExpandAll();
				this.btnExpand.SetImage(ButtonPainter.GetResourceImage("[f27]btnCollapse.png"));
				this.btnExpand.Text = "CollapseAll";
			}
		});
		this.btnRemove.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.btnRemove.BackColor = Color.Transparent;
		this.btnRemove.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.btnRemove.SetRelativeTextArea((RectangleF)componentResourceManager.GetObject("button2.BackgroundImage"));
		this.btnRemove.SetFocusOnClick(true);
		this.btnRemove.ForeColor = Color.Transparent;
		this.btnRemove.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnRemove.SetSourceName("");
		this.btnRemove.SetTransparencyKey(Color.Transparent);
		this.btnRemove.Location = new System.Drawing.Point(256, 1);
		this.btnRemove.Margin = new System.Windows.Forms.Padding(0, 1, 6, 1);
		this.btnRemove.Name = "btnRemove";
		this.btnRemove.SetExternalToolTip(null);
		this.btnRemove.Size = new System.Drawing.Size(30, 30);
		this.btnRemove.TabIndex = 7;
		this.btnRemove.Text = "Remove";
		this.btnRemove.AddClickHandler(delegate(object b, EventArgs c)
		{
			if (this.treeKeys.SelectedNode != null)
			{
				// A group header's tag is its action name, so it has no binding to remove.
				HotKeyBinding tag = this.treeKeys.SelectedNode.Tag as HotKeyBinding;
				if (tag == null)
				{
					MessageDialog.ShowMessage("Error removing hotkeyDetail, no node's tag", "Remove Hotkey", "Okay", "", "", MessageDialog.IconKind.Warning);
				}
				else
				{
					string str = string.Concat("Remove hotkey assigned to ", KeyNames.GetKeyName(tag.Key), " @ ", tag.Action.ToString());
					if (tag.GetFirstParameter() != null)
					{
						str = string.Concat(str, ", ", tag.GetFirstParameter());
					}
					str = string.Concat(str, "?");
					if (MessageDialog.ShowMessage(str, "Remove Hotkey", "No", "Yes", "", MessageDialog.IconKind.Warning) == MessageDialog.MessageResult.Button2)
					{
						AppController.Tasks.SetSuspended(true);
						AppController.ActiveProject().RemoveHotkey(tag);
						AppController.Tasks.SetSuspended(false);
						this.RemoveBinding(tag);
					}
				}
			}
		});
		this.treeKeys.BackColor = Color.White;
		this.treeKeys.Dock = System.Windows.Forms.DockStyle.Fill;
		this.treeKeys.ForeColor = Color.Black;
		this.treeKeys.FullRowSelect = true;
		this.treeKeys.Location = new System.Drawing.Point(0, 32);
		this.treeKeys.Name = "treeKeys";
		this.treeKeys.lvz(true);
		this.treeKeys.lwb(6);
		this.treeKeys.SetSelectionColor(Color.FromArgb(40, 79, 63));
		this.treeKeys.Size = new System.Drawing.Size(523, 514);
		this.treeKeys.SetSmallImageList(null);
		this.treeKeys.TabIndex = 9;
		this.treeKeys.NodeMouseDoubleClick += (object b, TreeNodeMouseClickEventArgs c) => {
				if (c.Node.Parent != null)
				{
					HotKeyBinding tag = c.Node.Tag as HotKeyBinding;
					if (tag != null)
					{
						HotKeyEditorForm hotkeyForm = new HotKeyEditorForm(this, tag);
						hotkeyForm.SetParentForm(this.GetParentForm());
						AppController.Tasks.SetSuspended(true);
						hotkeyForm.Show();
					}
				}
			};
		this.listAddNew.BackColor = Color.Transparent;
		this.listAddNew.SetContentBounds(new Rectangle(3, 2, 121, 26));
		this.listAddNew.SetRelativeTextArea((RectangleF)componentResourceManager.GetObject("listAddNew.BackgroundImage"));
		this.listAddNew.SetFocusOnClick(true);
		this.listAddNew.ForeColor = Color.Transparent;
		this.listAddNew.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.listAddNew.SetSourceName("");
		this.listAddNew.SetTransparencyKey(Color.Transparent);
		this.listAddNew.Location = new System.Drawing.Point(0, 1);
		this.listAddNew.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
		this.listAddNew.Name = "listAddNew";
		this.listAddNew.SetExternalToolTip(null);
		this.listAddNew.Size = new System.Drawing.Size(127, 30);
		this.listAddNew.TabIndex = 10;
		this.listAddNew.Text = "Add New...";
		this.listAddNew.AddClickHandler(delegate(object b, EventArgs c)
		{
			HotKeyEditorForm hotkeyForm = new HotKeyEditorForm(this);
			hotkeyForm.SetParentForm(this.GetParentForm());
			AppController.Tasks.SetSuspended(true);
			hotkeyForm.Show();
		});
		this.listFixtureNew.BackColor = Color.Transparent;
		this.listFixtureNew.SetContentBounds(new Rectangle(3, 2, 121, 26));
		this.listFixtureNew.SetRelativeTextArea((RectangleF)componentResourceManager.GetObject("listFixtureNew.BackgroundImage"));
		this.listFixtureNew.SetFocusOnClick(true);
		this.listFixtureNew.ForeColor = Color.Transparent;
		this.listFixtureNew.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.listFixtureNew.SetSourceName("");
		this.listFixtureNew.SetTransparencyKey(Color.Transparent);
		this.listFixtureNew.Location = new System.Drawing.Point(128, 1);
		this.listFixtureNew.Margin = new System.Windows.Forms.Padding(0, 1, 1, 1);
		this.listFixtureNew.Name = "listFixtureNew";
		this.listFixtureNew.SetExternalToolTip(null);
		this.listFixtureNew.Size = new System.Drawing.Size(127, 30);
		this.listFixtureNew.TabIndex = 11;
		this.listFixtureNew.Text = "Apply to Fixture...";
		this.listFixtureNew.AddClickHandler(delegate(object b, EventArgs c)
		{
			HotKeyDialog dialog = new HotKeyDialog(this);
			dialog.SetParentForm(this.GetParentForm());
			dialog.Show();
		});
		this.flowLayoutPanel1.Controls.Add(this.listAddNew);
		this.flowLayoutPanel1.Controls.Add(this.listFixtureNew);
		this.flowLayoutPanel1.Controls.Add(this.btnRemove);
		this.flowLayoutPanel1.Controls.Add(this.btnExpand);
		this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
		this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
		this.flowLayoutPanel1.Name = "flowLayoutPanel1";
		this.flowLayoutPanel1.Size = new System.Drawing.Size(523, 32);
		this.flowLayoutPanel1.TabIndex = 12;
		base.AutoScaleDimensions = new SizeF(7f, 14f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.SetClientSize(new Size(523, 546));
		base.Controls.Add(this.treeKeys);
		base.Controls.Add(this.flowLayoutPanel1);
		base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
		base.Name = "formHotkeys";
		base.SetRestoredSize(new Size(527, 570));
		base.Text = "Hotkeys";
		base.Load += new EventHandler(this.OnLoadForm);
		this.flowLayoutPanel1.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}

/*
 * Lets the user pick an entry either by browsing a category tree and the entries of the chosen
 * category, or by typing into a search box that drops down a tree of matches. Selecting a node in
 * either entry tree calls SetSelection, which writes the label and key into the two custom text
 * boxes and appends the extra text from tbExtras when it is present. The host sets values with
 * SetNameText and SetCodeText, calls RestoreState to split them into base entry and extra text,
 * and calls SaveState to read edited boxes back. OK and Cancel clicks are forwarded to the
 * handlers added through the Add and Remove methods.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


// Allows user to select an entry from a category list
// or direct entry via search or text entry.
public sealed class PickerControl : Control
{
	//  Public Members
	
	// Constructor.
	public PickerControl()
	{
		// Must run first, because the styling and PopulateStandards below use controls it creates.
		InitializeComponent();

		// Styles
		pnlInfo.BackColor = ButtonPainter.GetBorderMidColor();
		ButtonPainter.ApplyBevelRegion(pnlInfo);

		PopulateStandards();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}


	// Events

	// Event is triggered when the Ok_Button is clicked.  
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddAcceptedHandler(EventHandler handler)
	{
		// The OK button's click delegate invokes this field only when it is non-null, so a click
		// with no handlers registered does nothing.
		OnOkButtonClicked += handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveAcceptedHandler(EventHandler handler)
	{
		OnOkButtonClicked -= handler;
	}

	// Event is triggered when the Cancel_Button is clicked.
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCancelledHandler(EventHandler handler)
	{
		OnCancelButtonClicked += handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCancelledHandler(EventHandler handler)
	{
		OnCancelButtonClicked -= handler;
	}


	// Commit changes.
	public void SaveState()
	{
		// Reads the boxes directly, so hand edits to either custom box become the current values.
		currentModule = tbCust.Text;
		currentExtras = tbCustDesc.Text;
	}

	// Split the stored values back into the base entry and the extra text.
	public void RestoreState()
	{
		// If this assignment changes the text, its TextChanged handler runs SetSelection with the
		// existing modifiedModule and the just-set modifiedExtras, rewriting currentModule and
		// currentExtras before the check below.
		tbExtras.Text = AttributeKeys.SplitName(currentExtras, out modifiedExtras);
		if (currentModule.EndsWith(StringDecoder.DecryptString(-580159515) + tbExtras.Text))
		{
			// Drops the extra text plus one preceding character: an 11-character value with
			// 3-character extras keeps its first 7 characters.
			modifiedModule = currentModule.Substring(0, currentModule.Length - tbExtras.Text.Length - 1);
		}
		else
		{
			modifiedModule = currentModule;
		}
		tbCust.Text = modifiedModule;
		tbCustDesc.Text = modifiedExtras;
	}
	
	// Public data access
	public void SetNameText(string module)
	{
		// Only stores the value; the text boxes change on RestoreState or SetSelection.
		currentModule = module;
	}

	public string GetNameText()
	{
		return currentModule;
	}

	public void SetCodeText(string module)
	{
		currentExtras = module;
	}

	public string GetCodeText()
	{
		return currentExtras;
	}


	//  Private Members

	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	private CheckableTreeView tvStandards;
	private Label lblModuleSelect;
	private Label lblCurrent;
	private TextBox tbModule;
	private CheckableTreeView tvModules;
	private Label lblRecommended;
	private Label lblOr;
	private CheckableTreeView tvSearch;
	private TextBox tbCust;
	private TextBox tbCustDesc;
	private Label lblCust;
	private Label lblSearch;
	private System.Windows.Forms.Panel pnlInfo;
	private ImageToggleButton btnOK;
	private ImageToggleButton btnCancel;
	private Label lblCustDesc;
	private TextBox tbExtras;
	private ToolTip tipModuleSrch;
	private HelpButton2 toolTip1;

	private EventHandler OnCancelButtonClicked;
	private EventHandler OnOkButtonClicked;

	/// <summary>
	/// current* hold values with the extra text merged in; modified* keep the bare label and key
	/// from the last selection.
	/// </summary>
	private string currentModule = string.Empty;
	private string currentExtras = string.Empty;
	private string modifiedModule = string.Empty;
	private string modifiedExtras = string.Empty;

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickerControl));
		this.tvStandards = new CheckableTreeView();
		this.lblModuleSelect = new System.Windows.Forms.Label();
		this.lblCurrent = new System.Windows.Forms.Label();
		this.tbModule = new System.Windows.Forms.TextBox();
		this.tvModules = new CheckableTreeView();
		this.lblRecommended = new System.Windows.Forms.Label();
		this.lblOr = new System.Windows.Forms.Label();
		this.tvSearch = new CheckableTreeView();
		this.tbCust = new System.Windows.Forms.TextBox();
		this.tbCustDesc = new System.Windows.Forms.TextBox();
		this.lblCust = new System.Windows.Forms.Label();
		this.lblSearch = new System.Windows.Forms.Label();
		this.pnlInfo = new System.Windows.Forms.Panel();
		this.btnOK = new ImageToggleButton();
		this.btnCancel = new ImageToggleButton();
		this.lblCustDesc = new System.Windows.Forms.Label();
		this.tbExtras = new System.Windows.Forms.TextBox();
		this.tipModuleSrch = new System.Windows.Forms.ToolTip(this.components);
		this.toolTip1 = new HelpButton2();
		this.pnlInfo.SuspendLayout();
		this.SuspendLayout();
		// 
		// tvStandards
		// 
		this.tvStandards.BackColor = System.Drawing.Color.White;
		this.tvStandards.ForeColor = System.Drawing.Color.Black;
		this.tvStandards.HideSelection = false;
		this.tvStandards.Location = new System.Drawing.Point(12, 98);
		this.tvStandards.Name = "tvStandards";
		this.tvStandards.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
		this.tvStandards.Size = new System.Drawing.Size(180, 169);
		this.tvStandards.TabIndex = 0;
		this.tvStandards.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvStandards_AfterSelect);
		// 
		// lblModuleSelect
		// 
		this.lblModuleSelect.AutoSize = true;
		this.lblModuleSelect.Location = new System.Drawing.Point(9, 81);
		this.lblModuleSelect.Name = "lblModuleSelect";
		this.lblModuleSelect.Size = new System.Drawing.Size(110, 14);
		this.lblModuleSelect.TabIndex = 1;
		this.lblModuleSelect.Text = "Choose profile/standard";
		// 
		// lblCurrent
		// 
		this.lblCurrent.AutoSize = true;
		this.lblCurrent.Location = new System.Drawing.Point(9, 9);
		this.lblCurrent.Name = "lblCurrent";
		this.lblCurrent.Size = new System.Drawing.Size(121, 14);
		this.lblCurrent.TabIndex = 2;
		this.lblCurrent.Text = "Entered module/path";
		// 
		// tbModule
		// 
		this.tbModule.Location = new System.Drawing.Point(12, 26);
		this.tbModule.Name = "tbModule";
		this.tbModule.Size = new System.Drawing.Size(510, 22);
		this.tbModule.TabIndex = 3;
		this.tbModule.TextChanged += new System.EventHandler(delegate(object sender, System.EventArgs e) { 
				if(tbModule.Text == string.Empty)
				{
					tvSearch.Visible = false;
				}
				else
				{
					tvSearch.Visible = true;
					UpdateResults(tbModule.Text);
				}
				});
		this.tbModule.Leave += new System.EventHandler(this.HideSearch);
		// 
		// tvModules
		// 
		this.tvModules.BackColor = System.Drawing.Color.White;
		this.tvModules.ForeColor = System.Drawing.Color.Black;
		this.tvModules.Location = new System.Drawing.Point(198, 98);
		this.tvModules.Name = "tvModules";
		this.tvModules.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
		this.tvModules.Size = new System.Drawing.Size(324, 169);
		this.tvModules.TabIndex = 4;
		this.tvModules.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvModules_AfterSelect);
		// 
		// lblRecommended
		// 
		this.lblRecommended.AutoSize = true;
		this.lblRecommended.Location = new System.Drawing.Point(195, 81);
		this.lblRecommended.Name = "lblRecommended";
		this.lblRecommended.Size = new System.Drawing.Size(134, 14);
		this.lblRecommended.TabIndex = 5;
		this.lblRecommended.Text = "Available modules";
		// 
		// lblOr
		// 
		this.lblOr.AutoSize = true;
		this.lblOr.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.lblOr.Location = new System.Drawing.Point(9, 58);
		this.lblOr.Name = "lblOr";
		this.lblOr.Size = new System.Drawing.Size(25, 14);
		this.lblOr.TabIndex = 6;
		this.lblOr.Text = "OR:";
		// 
		// tvSearch
		// 
		this.tvSearch.BackColor = System.Drawing.Color.White;
		this.tvSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.tvSearch.ForeColor = System.Drawing.Color.Black;
		this.tvSearch.Location = new System.Drawing.Point(12, 48);
		this.tvSearch.Name = "tvSearch";
		this.tvSearch.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
		this.tvSearch.Size = new System.Drawing.Size(510, 10);
		this.tvSearch.TabIndex = 7;
		this.tvSearch.Visible = false;
		this.tvSearch.DoubleClick += new System.EventHandler(delegate(object sender, EventArgs e) {
				tvSearch.Visible = false;
				tbModule.Text = string.Empty;
				});
		this.tvSearch.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvModules_AfterSelect);
		this.tvSearch.Leave += new System.EventHandler(this.HideSearchOnRelease);
		// 
		// tbCust
		// 
		this.tbCust.Location = new System.Drawing.Point(118, 9);
		this.tbCust.Name = "tbCust";
		this.tbCust.Size = new System.Drawing.Size(377, 22);
		this.tbCust.TabIndex = 8;
		// 
		// lblCust
		// 
		this.lblCust.AutoSize = true;
		this.lblCust.Location = new System.Drawing.Point(15, 12);
		this.lblCust.Name = "lblCust";
		this.lblCust.Size = new System.Drawing.Size(82, 14);
		this.lblCust.TabIndex = 10;
		this.lblCust.Text = "Custom module";
		// 
		// lblSearch
		// 
		this.lblSearch.AutoSize = true;
		this.lblSearch.Location = new System.Drawing.Point(15, 40);
		this.lblSearch.Name = "lblSearch";
		this.lblSearch.Size = new System.Drawing.Size(97, 14);
		this.lblSearch.TabIndex = 11;
		this.lblSearch.Text = "Custom description";
		// 
		// pnlInfo
		// 
		this.pnlInfo.BackColor = System.Drawing.Color.Gray;
		this.pnlInfo.Controls.Add(this.btnOK);
		this.pnlInfo.Controls.Add(this.btnCancel);
		this.pnlInfo.Controls.Add(this.tbCust);
		this.pnlInfo.Controls.Add(this.lblSearch);
		this.pnlInfo.Controls.Add(this.tbCustDesc);
		this.pnlInfo.Controls.Add(this.lblCust);
		this.pnlInfo.Location = new System.Drawing.Point(12, 334);
		this.pnlInfo.Name = "pnlInfo";
		this.pnlInfo.Padding = new System.Windows.Forms.Padding(12, 6, 12, 6);
		this.pnlInfo.Size = new System.Drawing.Size(510, 119);
		this.pnlInfo.TabIndex = 12;
		// 
		// btnOK
		// 
		this.btnOK.BackColor = System.Drawing.Color.Transparent;
		this.btnOK.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.btnOK.SetFocusOnClick(true);
		this.btnOK.ForeColor = System.Drawing.Color.Transparent;
		this.btnOK.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnOK.SetSourceName(string.Empty);
		this.btnOK.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btnOK.Location = new System.Drawing.Point(293, 72);
		this.btnOK.Name = "btnOK";
		this.btnOK.SetExternalToolTip(null);
		this.btnOK.Size = new System.Drawing.Size(98, 38);
		this.btnOK.TabIndex = 13;
		this.btnOK.Text = "OK";
		this.btnOK.AddClickHandler(new System.EventHandler(delegate(object sender, System.EventArgs e) {
				if(OnOkButtonClicked != null)
				{
					OnOkButtonClicked(this, new System.EventArgs());
				}
				}));
		// 
		// btnCancel
		// 
		this.btnCancel.BackColor = System.Drawing.Color.Transparent;
		this.btnCancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.btnCancel.SetFocusOnClick(true);
		this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
		this.btnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnCancel.SetSourceName(string.Empty);
		this.btnCancel.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btnCancel.Location = new System.Drawing.Point(397, 72);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.SetExternalToolTip(null);
		this.btnCancel.Size = new System.Drawing.Size(98, 38);
		this.btnCancel.TabIndex = 12;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.AddClickHandler(new System.EventHandler(delegate(object sender, System.EventArgs e) {
				if(OnCancelButtonClicked != null)
				{
					OnCancelButtonClicked(this, new System.EventArgs());
				}
				}));
		// 
		// tbCustDesc
		// 
		this.tbCustDesc.Location = new System.Drawing.Point(118, 37);
		this.tbCustDesc.Name = "tbCustDesc";
		this.tbCustDesc.Size = new System.Drawing.Size(377, 22);
		this.tbCustDesc.TabIndex = 9;
		// 
		// lblCustDesc
		// 
		this.lblCustDesc.AutoSize = true;
		this.lblCustDesc.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
		this.lblCustDesc.Location = new System.Drawing.Point(12, 281);
		this.lblCustDesc.Name = "lblCustDesc";
		this.lblCustDesc.Size = new System.Drawing.Size(105, 14);
		this.lblCustDesc.TabIndex = 13;
		this.lblCustDesc.Text = "Custom description";
		// 
		// tbExtras
		// 
		this.tbExtras.Location = new System.Drawing.Point(12, 298);
		this.tbExtras.Name = "tbExtras";
		this.tbExtras.Size = new System.Drawing.Size(105, 22);
		this.tbExtras.TabIndex = 15;
		this.tbExtras.TextChanged += delegate(object sender, EventArgs e)
		{ 
			SetSelection(modifiedModule, modifiedExtras);
		};
		// 
		// tipModuleSrch
		// 
		this.tipModuleSrch.IsBalloon = true;
		// 
		// toolTip1
		// 
		this.toolTip1.Location = new System.Drawing.Point(122, 277);
		this.toolTip1.Name = "toolTip1";
		this.toolTip1.Size = new System.Drawing.Size(24, 24);
		this.toolTip1.TabIndex = 16;
		this.toolTip1.Text = "toolTip1";
		// 
		// PickerControl
		// 
		this.Controls.Add(this.toolTip1);
		this.Controls.Add(this.tbExtras);
		this.Controls.Add(this.lblCustDesc);
		this.Controls.Add(this.pnlInfo);
		this.Controls.Add(this.tvSearch);
		this.Controls.Add(this.lblOr);
		this.Controls.Add(this.lblRecommended);
		this.Controls.Add(this.tvModules);
		this.Controls.Add(this.tbModule);
		this.Controls.Add(this.lblCurrent);
		this.Controls.Add(this.lblModuleSelect);
		this.Controls.Add(this.tvStandards);
		this.Name = "ModuleDialog";
		this.Text = "Brightwater Education Performance Solution Module Selection";
		this.pnlInfo.ResumeLayout(false);
		this.pnlInfo.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	// Fill the category tree with all known categories.
	private void PopulateStandards()
	{
		if (AttributeKeys.GetSortedCategories() == null)
			return;

		foreach (NameValuePair pair in AttributeKeys.GetSortedCategories())
		{
			// The Tag keeps the pair so tvStandards_AfterSelect can cast it back.
			TreeNode node = tvStandards.Nodes.Add(pair.Value);
			node.Tag = pair;
		}
		tvStandards.Sort();
	}

	// Is this entry already listed in the entry tree?
	private bool IsListed(ClipInfo clip)
	{
		foreach (TreeNode node in tvModules.Nodes)
		{
			ClipInfo info = node.Tag as ClipInfo;
			// Matching needs both key and label, so an entry repeated in the cache is listed once.
			if (info != null && info.key == clip.key && info.label == clip.label)
				return true;
		}
		return false;
	}

	// Fill the entry tree with the entries of the given category.
	private void FillModules(NameValuePair category)
	{
		// Clearing first means a null category leaves the tree empty.
		tvModules.Nodes.Clear();
		if (category == null)
			return;

		string name = category.Name.ToLower();
		foreach (ClipInfo clip in AppController.Cache.GetEntries())
		{
			// Compares case-insensitively, since both the category name and the key prefix are
			// lowered.
			if (AttributeKeys.GetNamePrefix(clip.key).ToLower() == name && !IsListed(clip))
			{
				TreeNode node = tvModules.Nodes.Add(clip.label + StringDecoder.DecryptString(-580161491) + clip.key + StringDecoder.DecryptString(-580161484));
				node.Tag = clip;
			}
		}
	}

	// Fill the search list with the entries matching the typed text.
	private void UpdateResults(string text)
	{
		// A clip matches on a key prefix, then on the key's suffix, then on any word of the label;
		// the else chain and the break add each clip once, so typing "ma" finds label "Basic
		// math".
		text = text.ToLower();
		tvSearch.Nodes.Clear();

		foreach (ClipInfo clip in AppController.Cache.GetEntries())
		{
			string key = clip.key.ToLower();
			if (key.StartsWith(text))
			{
				AddSearchResult(clip);
			}
			else if (AttributeKeys.GetNameSuffix(key).StartsWith(text))
			{
				AddSearchResult(clip);
			}
			else
			{
				foreach (string word in clip.label.ToLower().Split(' '))
				{
					if (word.StartsWith(text))
					{
						AddSearchResult(clip);
						break;
					}
				}
			}
		}

		// This placeholder has no Tag, so selecting it clears the selection through
		// tvModules_AfterSelect.
		if (tvSearch.Nodes.Count == 0)
			tvSearch.Nodes.Add(StringDecoder.DecryptString(-580161476));

		// Height is rows times item height, capped at the bottom of tvStandards: 3 rows of 16
		// pixels give 48.
		tvSearch.ClientSize = new Size(tbModule.ClientSize.Width, Math.Min(tvSearch.Nodes.Count * tvSearch.ItemHeight, tvStandards.Bottom - tvSearch.Top));
	}

	private void AddSearchResult(ClipInfo clip)
	{
		TreeNode node = tvSearch.Nodes.Add(AttributeKeys.GetCategoryName(clip.key) + StringDecoder.DecryptString(-580159536) + clip.label + StringDecoder.DecryptString(-580161491) + clip.key + StringDecoder.DecryptString(-580161484));
		node.Tag = clip;
	}

	// Take over the chosen entry, adding the extra text if there is one.
	private void SetSelection(string label, string key)
	{
		// The bare values are kept in modified* so a later change of tbExtras can rebuild from
		// them.
		modifiedModule = currentModule = label;
		modifiedExtras = currentExtras = key;

		if (tbExtras.Text != string.Empty)
		{
			currentModule = currentModule + StringDecoder.DecryptString(-580159515) + tbExtras.Text;
			string category = AttributeKeys.GetNamePrefix(currentExtras);
			string suffix = AttributeKeys.GetNameSuffix(currentExtras);
			// The extra text goes between the key's prefix and suffix, each joined by the same
			// fixed string.
			currentExtras = category + StringDecoder.DecryptString(-580159507) + tbExtras.Text + StringDecoder.DecryptString(-580159507) + suffix;
		}

		tbCust.Text = currentModule;
		tbCustDesc.Text = currentExtras;
	}

	private void tvStandards_AfterSelect(object sender, TreeViewEventArgs e)
	{
		if (tvStandards.SelectedNode == null)
			return;

		FillModules((NameValuePair) tvStandards.SelectedNode.Tag);
	}

	private void tvModules_AfterSelect(object sender, TreeViewEventArgs e)
	{
		// tvSearch shares this handler, so both trees select the same way.
		ClipInfo clip = e.Node.Tag as ClipInfo;
		if (clip == null)
		{
			SetSelection(string.Empty, string.Empty);
			return;
		}
		SetSelection(clip.label, clip.key);
	}

	private void HideSearchOnRelease(object sender, EventArgs e)
	{
		// Each Leave handler hides the list only if focus did not move to its partner, so the user
		// can move from the box into the results.
		if (!tbModule.Focused)
			tvSearch.Visible = false;
	}

	private void HideSearch(object sender, EventArgs e)
	{
		if (!tvSearch.Focused)
			tvSearch.Visible = false;
	}
}

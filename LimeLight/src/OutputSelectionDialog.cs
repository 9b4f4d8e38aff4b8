/*
 * Lets the user mark, on a checkable tree of attributes and fixtures, which attributes a set of
 * cue bindings fade or snap. ApplySelection stores the target bindings and turns an existing
 * FadeLevelList into check states, first for whole-attribute entries and then for per-fixture
 * leaves. On OK the tree is read back through CollectChecked into a new sorted list that is handed
 * to every binding, while Cancel leaves the bindings untouched. The legend row and the button row
 * are placed by hand rather than by layout.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Dialog that marks which attributes a set of cue bindings drives; a checked leaf means fade and,
/// under the snap attribute node, an unchecked leaf means snap.
/// </summary>
public sealed class OutputSelectionDialog : CustomFrameForm
{
	private IContainer components;
	private ColorPanelControl outputTree;
	private Label labelLegend;
	private PictureBox pictureChecked;
	private Label labelChecked;
	private Label labelUnchecked;
	private PictureBox pictureUnchecked;
	private ImageToggleButton buttonOk;
	private ImageToggleButton buttonCancel;
	/// <summary>
	/// Null until ApplySelection runs; OK writes back only when this is non-null and non-empty.
	/// </summary>
	private ArrayList targets;
	private ImageList imageList;
	public OutputSelectionDialog()
	{
		// Must run first, because it creates outputTree and the legend pictures used below.
		this.InitializeComponent();
        imageList = new System.Windows.Forms.ImageList();
        imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
        // Image order matters: index 0 is the checked legend picture and index 1 the unchecked
        // one.
        imageList.Images.Add(ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580177816)));
        // The third image comes from the same resource key as the window icon.
        imageList.Images.Add(ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580177817)));
        imageList.Images.Add(ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580182590)));
		// InitializeComponent sets the small image list to null; both lists are attached here
		// instead.
		this.outputTree.SetSmallImageList(this.imageList);
		this.outputTree.SetStateImageList(this.imageList);
		this.pictureChecked.Image = this.imageList.Images[0];
		this.pictureUnchecked.Image = this.imageList.Images[1];
		base.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580182590));
		// Runs again from each legend label's Resize event.
		this.LayoutLegend();
		// Places the buttons once before the first resize so they start below the tree.
		this.OnFormResize(this, new EventArgs());
	}
	/// <summary>
	/// Disposes the designer container before the base form.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// Besides building the controls, this wires OK to walk every second-level node: under the snap
	/// attribute node, unchecked leaves become Snap entries, and elsewhere checked leaves become
	/// Fade entries. Each target binding then gets its own Clone of the list, and the dialog closes
	/// even when there are no targets. The 28-pixel top padding leaves room for the legend row and
	/// the 42-pixel bottom padding for the buttons.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(OutputSelectionDialog));
		this.outputTree = new ColorPanelControl();
		this.labelLegend = new Label();
		this.pictureChecked = new PictureBox();
		this.labelChecked = new Label();
		this.labelUnchecked = new Label();
		this.pictureUnchecked = new PictureBox();
		this.buttonOk = new ImageToggleButton();
		this.buttonCancel = new ImageToggleButton();
		((ISupportInitialize)this.pictureChecked).BeginInit();
		((ISupportInitialize)this.pictureUnchecked).BeginInit();
		base.SuspendLayout();
		this.outputTree.BackColor = Color.White;
		this.outputTree.SetCheckBoxes(true);
		this.outputTree.Dock = DockStyle.Fill;
		this.outputTree.ForeColor = Color.Black;
		this.outputTree.FullRowSelect = true;
		this.outputTree.ImageIndex = 0;
		this.outputTree.Location = new Point(0, 28);
		this.outputTree.Name = StringDecoder.DecryptString(-580182561);
		this.outputTree.SelectedImageIndex = 0;
		this.outputTree.SetSelectionColor(Color.FromArgb(40, 79, 63));
		this.outputTree.Size = new Size(413, 326);
		this.outputTree.SetSmallImageList(null);
		this.outputTree.TabIndex = 0;
		this.labelLegend.AutoSize = true;
		this.labelLegend.Location = new Point(7, 5);
		this.labelLegend.Name = StringDecoder.DecryptString(-580161032);
		this.labelLegend.Size = new Size(152, 14);
		this.labelLegend.TabIndex = 1;
		this.labelLegend.Text = StringDecoder.DecryptString(-580182548);
		this.labelLegend.Resize += new EventHandler(this.OnLegendResize);
		this.pictureChecked.Location = new Point(160, 5);
		this.pictureChecked.Name = StringDecoder.DecryptString(-580182646);
		this.pictureChecked.Size = new Size(16, 16);
		this.pictureChecked.TabIndex = 2;
		this.pictureChecked.TabStop = false;
		this.labelChecked.AutoSize = true;
		this.labelChecked.Location = new Point(178, 5);
		this.labelChecked.Name = StringDecoder.DecryptString(-580161118);
		this.labelChecked.Size = new Size(64, 14);
		this.labelChecked.TabIndex = 3;
		this.labelChecked.Text = StringDecoder.DecryptString(-580182628);
		this.labelChecked.Resize += new EventHandler(this.OnLegendResize);
		this.labelUnchecked.AutoSize = true;
		this.labelUnchecked.Location = new Point(263, 5);
		this.labelUnchecked.Name = StringDecoder.DecryptString(-580161161);
		this.labelUnchecked.Size = new Size(16, 14);
		this.labelUnchecked.TabIndex = 4;
		this.labelUnchecked.Text = StringDecoder.DecryptString(-580182614);
		this.labelUnchecked.Resize += new EventHandler(this.OnLegendResize);
		this.pictureUnchecked.Location = new Point(243, 5);
		this.pictureUnchecked.Name = StringDecoder.DecryptString(-580182607);
		this.pictureUnchecked.Size = new Size(16, 16);
		this.pictureUnchecked.TabIndex = 5;
		this.pictureUnchecked.TabStop = false;
		this.buttonOk.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.buttonOk.BackColor = Color.Transparent;
		this.buttonOk.SetContentBounds(new Rectangle(3, 2, 92, 34));
		this.buttonOk.SetFocusOnClick(true);
		this.buttonOk.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		this.buttonOk.ForeColor = Color.Transparent;
		this.buttonOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.FileImage);
		this.buttonOk.SetSourceName(string.Empty);
		this.buttonOk.SetTransparencyKey(Color.Transparent);
		this.buttonOk.Location = new Point(286, 323);
		this.buttonOk.Name = StringDecoder.DecryptString(-580161461);
		this.buttonOk.SetExternalToolTip(null);
		this.buttonOk.Size = new Size(98, 38);
		this.buttonOk.TabIndex = 6;
		this.buttonOk.Text = StringDecoder.DecryptString(-580161441);
		this.buttonOk.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
		    if (this.targets != null && this.targets.Count > 0)
			{
				FadeLevelList levels = new FadeLevelList();
                foreach (TreeNode treeNode in this.outputTree.Nodes)
				{
					foreach (TreeNode treeNode2 in treeNode.Nodes)
					{
						if (treeNode2.Name != StringDecoder.DecryptString(-580182781))
						{
							this.CollectChecked(levels, treeNode2, CheckableTreeView.CheckState2.Checked, LimeLight.LLOutputManager.FadeMode.Fade);
						}
						else
						{
							this.CollectChecked(levels, treeNode2, CheckableTreeView.CheckState2.Unchecked, LimeLight.LLOutputManager.FadeMode.Snap);
						}
					}
				}
				foreach (CueBinding binding in this.targets)
				{
					binding.SetChildren((FadeLevelList)levels.Clone());
				}
			}
			this.Close();
		}));
		this.buttonCancel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		this.buttonCancel.BackColor = Color.Transparent;
		this.buttonCancel.SetContentBounds(new Rectangle(3, 2, 92, 34));
		this.buttonCancel.SetFocusOnClick(true);
		this.buttonCancel.ForeColor = Color.Transparent;
		this.buttonCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.FileImage);
		this.buttonCancel.SetSourceName(string.Empty);
		this.buttonCancel.SetTransparencyKey(Color.Transparent);
		this.buttonCancel.Location = new Point(182, 323);
		this.buttonCancel.Name = StringDecoder.DecryptString(-580161368);
		this.buttonCancel.SetExternalToolTip(null);
		this.buttonCancel.Size = new Size(98, 38);
		this.buttonCancel.TabIndex = 7;
		this.buttonCancel.Text = StringDecoder.DecryptString(-580161352);
		this.buttonCancel.AddClickHandler(new EventHandler(delegate(object sender, EventArgs e)
		{
			this.Close();
		}));
		this.AutoScaleDimensions = new SizeF(7f, 14f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.SetClientSize(new Size(413, 396));
		base.Controls.Add(this.buttonCancel);
		base.Controls.Add(this.buttonOk);
		base.Controls.Add(this.pictureUnchecked);
		base.Controls.Add(this.labelUnchecked);
		base.Controls.Add(this.labelChecked);
		base.Controls.Add(this.pictureChecked);
		base.Controls.Add(this.labelLegend);
		base.Controls.Add(this.outputTree);
		base.Name = StringDecoder.DecryptString(-580182717);
		base.Padding = new Padding(0, 28, 0, 42);
		this.Text = StringDecoder.DecryptString(-580182694);
		base.Resize += new EventHandler(this.OnFormResize);
		((ISupportInitialize)this.pictureChecked).EndInit();
		((ISupportInitialize)this.pictureUnchecked).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
	/// <summary>
	/// Fills the tree from the given levels; targets are kept so OK can write the result back to
	/// every binding.
	/// </summary>
	public void ApplySelection(ArrayList items, FadeLevelList levels, ArrayList targets)
	{
		// Only the reference is kept, so OK writes to the caller's bindings.
		this.targets = targets;
		this.outputTree.SetFadeLevels(levels);
		int num = this.outputTree.Nodes.IndexOfKey(StringDecoder.DecryptString(-580162413));
		if (num >= 0)
		{
			// The snap attribute node is checked first so that, by default, nothing under it is
			// collected as snap.
			int num2 = this.outputTree.Nodes[num].Nodes.IndexOfKey(StringDecoder.DecryptString(-580182781));
			if (num2 >= 0)
			{
				this.outputTree.SetCheckState(this.outputTree.Nodes[num].Nodes[num2], CheckableTreeView.CheckState2.Checked);
			}
		}
		if (levels != null)
		{
		    // Each lookup below returns -1 when a node is missing, and that entry is then skipped.
		    foreach (FixtureReference reference in levels)
			{
				// An entry with no resolved fixture but a name marks a whole attribute, so the
				// check goes on the second-level node.
				if (reference.GetFixtureIdResolved() == -1 && reference.GetFixtureName() != null && reference.GetFixtureName() != string.Empty)
				{
					// GetGroupKey maps the attribute name to the key of its top-level node.
					string text = AttributeKeys.GetGroupKey(reference.GetFixtureName());
					// Group names sharing this prefix all live under one top-level node.
					if (text.StartsWith(StringDecoder.DecryptString(-580177851)))
					{
						text = StringDecoder.DecryptString(-580177851);
					}
					int num3 = this.outputTree.Nodes.IndexOfKey(text);
					if (num3 >= 0)
					{
						int num4 = this.outputTree.Nodes[num3].Nodes.IndexOfKey(reference.GetFixtureName());
						if (num4 >= 0)
						{
							// Any mode other than Fade leaves the node unchecked.
							CheckableTreeView.CheckState2 state = CheckableTreeView.CheckState2.Unchecked;
							if (reference.GetFadeMode() == LimeLight.LLOutputManager.FadeMode.Fade)
							{
								state = CheckableTreeView.CheckState2.Checked;
							}
							this.outputTree.SetCheckState(this.outputTree.Nodes[num3].Nodes[num4], state);
						}
					}
				}
			}
			// Second pass: entries that resolve to a channel set the per-fixture leaf, keyed by
			// the fixture id as text.
			Channel channel;
			// Runs after the whole-attribute pass, so these leaf states are set later. For
			// example, a channel on fixture 12 sets the leaf keyed "12".
			foreach (FixtureReference reference2 in levels)
			{
				channel = reference2.ResolveAttribute();
				if (channel != null)
				{
					string text2 = AttributeKeys.GetGroupKey(channel.GetTitle());
					if (text2.StartsWith(StringDecoder.DecryptString(-580177851)))
					{
						text2 = StringDecoder.DecryptString(-580177851);
					}
					int num5 = this.outputTree.Nodes.IndexOfKey(text2);
					if (num5 >= 0)
					{
						int num6 = this.outputTree.Nodes[num5].Nodes.IndexOfKey(channel.GetTitle());
						if (num6 >= 0)
						{
							int num7 = this.outputTree.Nodes[num5].Nodes[num6].Nodes.IndexOfKey(channel.GetTarget().FixtureId.ToString());
							if (num7 >= 0)
							{
								CheckableTreeView.CheckState2 state2 = CheckableTreeView.CheckState2.Unchecked;
								if (reference2.GetFadeMode() == LimeLight.LLOutputManager.FadeMode.Fade)
								{
									state2 = CheckableTreeView.CheckState2.Checked;
								}
								this.outputTree.SetCheckState(this.outputTree.Nodes[num5].Nodes[num6].Nodes[num7], state2);
							}
						}
					}
				}
			}
		}
	}
	private void OnLegendResize(object sender, EventArgs e)
	{
		this.LayoutLegend();
	}
	private void LayoutLegend()
	{
		// Chains the legend items left to right, each starting where the previous ends, so text of
		// any width never overlaps.
		this.pictureChecked.Left = this.labelLegend.Right;
		this.labelChecked.Left = this.pictureChecked.Right;
		this.pictureUnchecked.Left = this.labelChecked.Right;
		this.labelUnchecked.Left = this.pictureUnchecked.Right;
	}
	/// <summary>
	/// Adds a reference for every child of attributeNode whose state equals wanted; children whose
	/// name is not a number, or whose fixture or attribute is not found, are skipped.
	/// </summary>
	private void CollectChecked(FadeLevelList levels, TreeNode attributeNode, CheckableTreeView.CheckState2 wanted, LimeLight.LLOutputManager.FadeMode mode)
	{
		// The attribute node's Name is the attribute key passed to GetAttrib below.
		this.outputTree.GetCheckState(attributeNode);
		foreach (TreeNode treeNode in attributeNode.Nodes)
		{
			CheckableTreeView.CheckState2 checkState = this.outputTree.GetCheckState(treeNode);
			if (checkState == wanted)
			{
				int num = -1;
				LimeLight.LLDataStructure.Fixture fixture = null;
				Channel channel = null;
				// For example, a leaf named "7" looks up fixture 7 in the active project and takes
				// its channel for this node's attribute.
				if (int.TryParse(treeNode.Name, out num) && (fixture = AppController.ActiveProject().FindFixtureById(num)) != null && (channel = fixture.GetAttrib(attributeNode.Name)) != null)
				{
					FixtureReference reference = new FixtureReference(channel.Position, channel.GetTitle());
					reference.SetFadeMode(mode);
					// AddSorted keeps the list ordered however the tree is walked.
					levels.AddSorted(reference);
				}
			}
		}
	}
	/// <summary>
	/// With the tree docked Fill inside the padding, a 396-pixel client height puts the tree bottom
	/// at 354 and OK at 356, so the 38-pixel buttons end at 394.
	/// </summary>
	private void OnFormResize(object sender, EventArgs e)
	{
		// The OK button sits 2 pixels below the tree and Cancel shares its row.
		this.buttonOk.Top = this.outputTree.Bottom + 2;
		this.buttonCancel.Top = this.buttonOk.Top;
	}
}

/*
 * Collects settings for a generated shape effect and hands them to PreviewJobRunner as a preview
 * or a generate job. The settings are a fixture group, an attribute or colour, a shape plugin,
 * layout modifiers, start and end actions, and opacity. The constructor fills the combo boxes. The
 * Load handler then sets slider ranges and selects the first shape and group, which drives
 * onGroupChanged, then UpdateSliderMaximums and FillAttributes, and finally onAttributeChanged,
 * which swaps the action and colour panels. Preview and Generate run the same validation chain,
 * then BuildShapeData copies the controls into a ShapeData whose Layout field carries
 * onPreviewStatusChanged back to the runner. selectedGroup is the shared state, and its
 * MembersChanged subscription moves with the selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using LimeLight;
using LimeLight.LLDataStructure;
using LimeLight.LLShapeGen;

public sealed class ShapeGeneratorForm : CustomFrameForm
{
	/// <summary>
	/// Status the job runner reports through onPreviewStatusChanged. Any value other than
	/// Previewing ends preview mode, and Normal also removes the overlay.
	/// </summary>
	public enum PreviewStatus
	{
		Normal,
		Previewing,
		PreviewFailed,
		GenerateFailed
	}

	/// <summary>
	/// Signature of the status callback stored in ShapeData.Layout.
	/// </summary>
	public delegate void PreviewStatusHandler(ShapeGeneratorForm.PreviewStatus status);

	/// <summary>
	/// Holds the last value parsed from startActionComboBox by its inline SelectedIndexChanged
	/// handler; BuildShapeData passes it on only for channel attributes.
	/// </summary>
	private __Action startAction;

	/// <summary>
	/// Holds the last value parsed by onEndActionChanged; read together with startAction.
	/// </summary>
	private __Action endAction;

	/// <summary>
	/// Changed only in SetPreviewing; onPreviewClick reads it so the preview button toggles between
	/// starting and stopping.
	/// </summary>
	private bool isPreviewing;

	/// <summary>
	/// Null whenever no overlay is shown; ShowOverlay replaces it and HideOverlay clears it.
	/// </summary>
	private PictureBox overlayPicture;

	private IContainer components;

	private ValueSlider opacitySlider;

	private ImageToggleButton closeButton;

	private ImageToggleButton generateButton;

	/// <summary>
	/// Images are picked by orderComboBox index, so the list must stay in the same order as the
	/// entries added in FillOrders.
	/// </summary>
	private ImageList orderImageList;

	private Panel groupPanel;

	private Label groupHeaderLabel;

	private Label groupLabel;

	/// <summary>
	/// Item 0 is always the project's root group, followed by the project's fixture groups.
	/// </summary>
	private OwnerDrawComboBox groupComboBox;

	private Label attributeLabel;

	/// <summary>
	/// Holds SortableItem4 entries for channels plus, optionally, a plain string entry for colour;
	/// the item's type decides which panel and ShapeData branch apply.
	/// </summary>
	private OwnerDrawComboBox attributeComboBox;

	private Panel shapePanel;

	private Label shapeHeaderLabel;

	private RichTextBox description3dTextBox;

	private RichTextBox descriptionTextBox;

	private Label shapeLabel;

	/// <summary>
	/// Holds PluginReference items; BuildShapeData and the validation chain cast SelectedItem to
	/// that type.
	/// </summary>
	private OwnerDrawComboBox shapeComboBox;

	private Panel layoutPanel;

	private Label orderLabel;

	private OwnerDrawComboBox orderComboBox;

	private CheckBox hiddenCheckBox;

	private CheckBox reversedCheckBox;

	private ValueSlider lengthSlider;

	private CheckBox invertedCheckBox;

	private CheckBox mirroredCheckBox;

	private ValueSlider modifier2Slider;

	private ValueSlider modifier1Slider;

	private Panel actionPanel;

	private Label actionHeaderLabel;

	private ValueSlider fadeOutSlider;

	private ValueSlider startValueSlider;

	private ValueSlider endValueSlider;

	private Label endActionLabel;

	private OwnerDrawComboBox endActionComboBox;

	private Label startActionLabel;

	private OwnerDrawComboBox startActionComboBox;

	private Panel opacityPanel;

	private Label opacityHeaderLabel;

	private Panel previewFramePanel;

	private PictureBox orderPreviewPicture;

	private Panel colourPanel;

	private Label colourHeaderLabel;

	private GroupColorButton startColourButton;

	private GroupColorButton endColourButton;

	private ImageToggleButton previewButton;

	private Label endColourLabel;

	private Label startColourLabel;

	private ValueSlider fadeInSlider;

	private HelpButton helpButton;

	/// <summary>
	/// The constructor overwrites this with the root group. After that it follows groupComboBox and
	/// becomes null if the combo's selected item is not a fixtureGroup.
	/// </summary>
	private fixtureGroup selectedGroup = new fixtureGroup(AppController.ActiveProject().GetNextFixtureGroupNumber());

	/// <summary>
	/// InitializeComponent runs first so every control exists before the Fill methods and
	/// subscriptions touch them. The Size set here replaces the client size set inside
	/// InitializeComponent.
	/// </summary>
	public ShapeGeneratorForm()
	{
		this.InitializeComponent();
		this.Size = new Size(654, 491);
		this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580177912));
		this.shapeComboBox.Items.Clear();
		this.selectedGroup = AppController.ActiveProject().RootGroup;
		this.FillGroups();
		this.FillActions();
		this.FillShapes();
		this.FillOrders();
		// Routes root-group membership changes to ResetSliders, which resets values as well as
		// ranges.
		AppController.ActiveProject().RootGroup.MembersChanged += new EventHandler(this.onAllFixturesMembersChanged);
		this.lengthSlider.Click += new EventHandler(this.onLengthSliderClick);
	}

	/// <summary>
	/// Clamps each modifier value to the new length before lowering the maximums. Example: with
	/// length 6 and modifier1 at 8, modifier1 becomes 6 and both maximums become 6.
	/// </summary>
	private void onLengthSliderClick(object sender, EventArgs e)
	{
		float length = this.lengthSlider.GetValue();
		bool modifier1TooLarge = this.modifier1Slider.GetValue() > length;
		if (modifier1TooLarge)
		{
			this.modifier1Slider.SetValue(length);
		}
		bool modifier2TooLarge = this.modifier2Slider.GetValue() > length;
		if (modifier2TooLarge)
		{
			this.modifier2Slider.SetValue(length);
		}
		this.modifier1Slider.SetMaximum(length);
		this.modifier2Slider.SetMaximum(length);
	}

	private void onAllFixturesMembersChanged(object sender, EventArgs e)
	{
		this.ResetSliders();
	}

	/// <summary>
	/// Sets both modifiers and the length slider to whole steps from 1 to the group's fixture
	/// count, with modifier2 at count−1 and length at count. Example: 8 fixtures gives modifier2 7
	/// and length 8. It requires selectedGroup to be non-null.
	/// </summary>
	private void ResetSliders()
	{
		int fixtureCount = this.selectedGroup.fixtureCount;
		this.modifier1Slider.Text = StringDecoder.DecryptString(-580175876);
		this.modifier1Slider.SetMaximum(fixtureCount);
		this.modifier1Slider.SetMinimum(1f);
		this.modifier1Slider.SetStepSize(1f);
		this.modifier1Slider.SetSnapToStep(true);
		this.modifier2Slider.Text = StringDecoder.DecryptString(-580175989);
		this.modifier2Slider.SetMinimum(1f);
		this.modifier2Slider.SetMaximum(fixtureCount);
		this.modifier2Slider.SetSnapToStep(true);
		this.modifier2Slider.SetStepSize(1f);
		this.modifier2Slider.SetValue((float)(fixtureCount - 1));
		this.lengthSlider.Text = StringDecoder.DecryptString(-580175974);
		this.lengthSlider.SetMinimum(1f);
		this.lengthSlider.SetMaximum(fixtureCount);
		this.lengthSlider.SetSnapToStep(true);
		this.lengthSlider.SetStepSize(1f);
		this.lengthSlider.SetValue((float)fixtureCount);
	}

	/// <summary>
	/// The root group goes in first and is given a display name, so Load's selection of index 0
	/// picks it by default.
	/// </summary>
	private void FillGroups()
	{
		AppController.ActiveProject().RootGroup.SetDisplayName(StringDecoder.DecryptString(-580175952));
		this.groupComboBox.Items.Add(AppController.ActiveProject().RootGroup);
		for (int i = 0; i < AppController.ActiveProject().FixtureGroupCount(); i++)
		{
			this.groupComboBox.Items.Add(AppController.ActiveProject().GetFixtureGroupAt(i));
		}
	}

	/// <summary>
	/// Rebuilds the attribute list from selectedGroup. Each of the three AttributeKeys channels is
	/// added only if the group has it, and the colour string is added if the group has a colour
	/// attribute. A null group leaves the list empty.
	/// </summary>
	private void FillAttributes()
	{
		SortableItem4 previous = this.attributeComboBox.SelectedItem as SortableItem4;
		this.attributeComboBox.Items.Clear();
		bool hasGroup = this.selectedGroup != null;
		if (hasGroup)
		{
			Channel firstChannel = this.selectedGroup.getAttribByType(AttributeKeys.FirstAttributeType(), AttributeKeys.FirstAttributeName());
			bool hasFirst = firstChannel != null;
			if (hasFirst)
			{
				this.attributeComboBox.Items.Add(new SortableItem4(firstChannel));
			}
			Channel secondChannel = this.selectedGroup.getAttribByType(AttributeKeys.SecondAttributeType(), AttributeKeys.SecondAttributeName());
			bool hasSecond = secondChannel != null;
			if (hasSecond)
			{
				this.attributeComboBox.Items.Add(new SortableItem4(secondChannel));
			}
			Channel thirdChannel = this.selectedGroup.getAttribByType(AttributeKeys.ThirdAttributeType(), AttributeKeys.ThirdAttributeName());
			bool hasThird = thirdChannel != null;
			if (hasThird)
			{
				this.attributeComboBox.Items.Add(new SortableItem4(thirdChannel));
			}
			bool hasColour = this.selectedGroup.getAttrib(AttributeKeys.GetColourKind()) != null;
			if (hasColour)
			{
				this.attributeComboBox.Items.Add(StringDecoder.DecryptString(-580170597));
			}
		}
		// New SortableItem4 instances are created on every rebuild, so the previous choice is
		// found again by matching channel kind and title rather than by reference; a previous
		// colour entry is not matched here.
		bool hadSelection = previous != null && previous.item != null;
		if (hadSelection)
		{
			foreach (object entry in this.attributeComboBox.Items)
			{
				SortableItem4 candidate = entry as SortableItem4;
				bool isSame = candidate != null && candidate.item.GetKind() == previous.item.GetKind() && candidate.item.GetTitle() == previous.item.GetTitle();
				if (isSame)
				{
					this.attributeComboBox.SelectedItem = candidate;
					return;
				}
			}
		}
		// The first entry is the fallback when there was no previous selection or it no longer
		// exists; an empty list leaves nothing selected.
		bool hasItems = this.attributeComboBox.Items.Count > 0;
		if (hasItems)
		{
			this.attributeComboBox.SelectedIndex = 0;
		}
	}

	/// <summary>
	/// Adds every plugin reference on the bus; Load selects index 0, which raises onShapeChanged.
	/// </summary>
	private void FillShapes()
	{
		foreach (PluginReference current in AppController.Bus.plugins)
		{
			this.shapeComboBox.Items.Add(current);
		}
	}

	/// <summary>
	/// Each __Action name goes into both combos, so Enum.Parse in the change handlers can turn the
	/// selected text straight back into the enum. Index 1 selects the second enum name for both
	/// combos and fires those handlers.
	/// </summary>
	private void FillActions()
	{
		foreach (string text in Enum.GetNames(typeof(__Action)))
		{
			this.startActionComboBox.Items.Add(text);
			this.endActionComboBox.Items.Add(text);
		}
		this.startActionComboBox.SelectedIndex = 1;
		this.endActionComboBox.SelectedIndex = 1;
	}

	/// <summary>
	/// The entry index is cast directly to PreviewJobRunner.__ThreeDOrder and also used as an image
	/// index, so the three entries must keep the enum's order.
	/// </summary>
	private void FillOrders()
	{
		this.orderComboBox.Items.Add(StringDecoder.DecryptString(-580176056));
		this.orderComboBox.Items.Add(StringDecoder.DecryptString(-580176035));
		this.orderComboBox.Items.Add(StringDecoder.DecryptString(-580176021));
		this.orderComboBox.SelectedIndex = 0;
	}

	private void UpdateColourButtons()
	{
		this.startColourButton.SetFixtureGroup(this.selectedGroup);
		this.endColourButton.SetFixtureGroup(this.selectedGroup);
	}

	/// <summary>
	/// When leaving the root group, its ResetSliders subscription is removed, and
	/// onGroupMembersChanged moves from the old group to the new one. When Load first selects index
	/// 0, selectedGroup is already the root, so this removes the constructor's subscription.
	/// FillAttributes runs again here so a null group still clears the attribute list, because
	/// UpdateSliderMaximums skips that case.
	/// </summary>
	private void onGroupChanged(object sender, EventArgs e)
	{
		bool isAllFixtures = this.selectedGroup == AppController.ActiveProject().RootGroup;
		if (isAllFixtures)
		{
			AppController.ActiveProject().RootGroup.MembersChanged -= new EventHandler(this.onAllFixturesMembersChanged);
		}
		bool hadGroup = this.selectedGroup != null;
		if (hadGroup)
		{
			this.selectedGroup.MembersChanged -= new EventHandler(this.onGroupMembersChanged);
		}
		this.selectedGroup = (this.groupComboBox.SelectedItem as fixtureGroup);
		bool hasGroup = this.selectedGroup != null;
		if (hasGroup)
		{
			this.selectedGroup.MembersChanged += new EventHandler(this.onGroupMembersChanged);
		}
		this.UpdateSliderMaximums();
		this.FillAttributes();
		this.UpdateColourButtons();
	}

	/// <summary>
	/// Shows one panel directly below shapePanel. Example: shapePanel Bottom is 108 + 157 = 265,
	/// and the two 4-pixel margins put the panel at y 273, the action panel's designer position.
	/// The colour panel's designer y of 477 is replaced the same way.
	/// </summary>
	private void onAttributeChanged(object sender, EventArgs e)
	{
		bool isChannelItem = this.attributeComboBox.SelectedItem is SortableItem4;
		if (isChannelItem)
		{
			this.colourPanel.Visible = false;
			this.actionPanel.Location = new Point(this.shapePanel.Left, this.shapePanel.Bottom + this.shapePanel.Margin.Bottom + this.colourPanel.Margin.Top);
			this.actionPanel.Visible = true;
		}
		else
		{
			bool isColourItem = this.attributeComboBox.SelectedItem.ToString() == StringDecoder.DecryptString(-580170597);
			if (isColourItem)
			{
				this.actionPanel.Visible = false;
				this.colourPanel.Location = new Point(this.shapePanel.Left, this.shapePanel.Bottom + this.shapePanel.Margin.Bottom + this.actionPanel.Margin.Top);
				this.colourPanel.Visible = true;
				this.UpdateColourButtons();
			}
		}
	}

	/// <summary>
	/// A modifier slider is shown only when the plugin gives it a non-empty name. Its maximum comes
	/// from the plugin, given the length slider's maximum truncated to int, which replaces the
	/// fixture-count maximum until UpdateSliderMaximums or a length click sets it again.
	/// </summary>
	private void onShapeChanged(object sender, EventArgs e)
	{
		PluginReference pluginReference = (PluginReference)this.shapeComboBox.SelectedItem;
		bool hasPlugin = pluginReference != null && pluginReference.Plugin != null;
		if (hasPlugin)
		{
			this.descriptionTextBox.Text = ((LLPluginBase.ILLPlugin)pluginReference.Plugin).Description;
			this.description3dTextBox.Text = pluginReference.Plugin.Description3d;
			this.modifier1Slider.Visible = (pluginReference.Plugin.Modifier1Name != string.Empty);
			this.modifier2Slider.Visible = (pluginReference.Plugin.Modifier2Name != string.Empty);
			this.modifier1Slider.Text = pluginReference.Plugin.Modifier1Name;
			this.modifier2Slider.Text = pluginReference.Plugin.Modifier2Name;
			this.modifier1Slider.SetMaximum((float)pluginReference.Plugin.GetMod1Max((int)this.lengthSlider.GetMaximum()));
			this.modifier2Slider.SetMaximum((float)pluginReference.Plugin.GetMod2Max((int)this.lengthSlider.GetMaximum()));
		}
	}

	private void onEndActionChanged(object sender, EventArgs e)
	{
		this.endAction = (__Action)Enum.Parse(typeof(__Action), this.endActionComboBox.SelectedItem.ToString());
	}

	/// <summary>
	/// Rotates a copy of the order image so the list entry stays unchanged. The result depends only
	/// on the order index and the reversed, inverted and hidden boxes. Example: reversed alone
	/// gives Rotate90FlipX, and hidden alone gives Rotate180FlipX.
	/// </summary>
	private void onOrderChanged(object sender, EventArgs e)
	{
		PreviewJobRunner.__ThreeDOrder threeDOrder = (PreviewJobRunner.__ThreeDOrder)this.orderComboBox.SelectedIndex;
		Bitmap bitmap = new Bitmap(this.orderImageList.Images[(int)threeDOrder]);
		bool reversed = this.reversedCheckBox.Checked;
		RotateFlipType flipType;
		if (reversed)
		{
			bool inverted = this.invertedCheckBox.Checked;
			if (inverted)
			{
				bool hidden = this.hiddenCheckBox.Checked;
				if (hidden)
				{
					flipType = RotateFlipType.Rotate270FlipX;
				}
				else
				{
					flipType = RotateFlipType.Rotate90FlipNone;
				}
			}
			else
			{
				bool hidden = this.hiddenCheckBox.Checked;
				if (hidden)
				{
					flipType = RotateFlipType.Rotate270FlipNone;
				}
				else
				{
					flipType = RotateFlipType.Rotate90FlipX;
				}
			}
		}
		else
		{
			bool inverted = this.invertedCheckBox.Checked;
			if (inverted)
			{
				bool hidden = this.hiddenCheckBox.Checked;
				if (hidden)
				{
					flipType = RotateFlipType.Rotate180FlipNone;
				}
				else
				{
					flipType = RotateFlipType.RotateNoneFlipX;
				}
			}
			else
			{
				bool hidden = this.hiddenCheckBox.Checked;
				if (hidden)
				{
					flipType = RotateFlipType.Rotate180FlipX;
				}
				else
				{
					flipType = RotateFlipType.RotateNoneFlipNone;
				}
			}
		}
		bitmap.RotateFlip(flipType);
		this.orderPreviewPicture.Image = bitmap;
	}

	/// <summary>
	/// Called by the job runner and by the generate handler's error path. Previewing re-enables
	/// both buttons that SetPreviewing(true) disabled, so the user can stop the preview. Any other
	/// status goes through SetPreviewing(false), which cancels, hides the overlay and restores the
	/// labels. DoEvents repaints at once.
	/// </summary>
	public void onPreviewStatusChanged(ShapeGeneratorForm.PreviewStatus status)
	{
		bool notPreviewing = status != ShapeGeneratorForm.PreviewStatus.Previewing;
		if (notPreviewing)
		{
			this.SetPreviewing(false);
		}
		bool notFailed = status != ShapeGeneratorForm.PreviewStatus.PreviewFailed && status != ShapeGeneratorForm.PreviewStatus.GenerateFailed;
		if (notFailed)
		{
			this.generateButton.Enabled = true;
			this.previewButton.Enabled = true;
		}
		bool isNormal = status == ShapeGeneratorForm.PreviewStatus.Normal;
		if (isNormal)
		{
			this.HideOverlay();
		}
		Application.DoEvents();
	}

	/// <summary>
	/// Callers must validate first: selectedGroup must be non-null, and the attribute must be a
	/// channel or the colour entry. Modifier1, modifier2 and length are truncated to int and stored
	/// in Channel, Universe and Address. Fixtures receives a clone of the group taken at this
	/// moment.
	/// </summary>
	private ShapeData BuildShapeData()
	{
		ShapeData result = default(ShapeData);
		result.Layout = new ShapeGeneratorForm.PreviewStatusHandler(this.onPreviewStatusChanged);
		result.Channel = (int)this.modifier1Slider.GetValue();
		result.Universe = (int)this.modifier2Slider.GetValue();
		result.Address = (int)this.lengthSlider.GetValue();
		result.Opacity = this.opacitySlider.GetTrackFraction();
		result.Shape = (PluginReference)this.shapeComboBox.SelectedItem;
		result.Fixtures = this.selectedGroup.Clone();
		bool isChannelItem = this.attributeComboBox.SelectedItem is SortableItem4;
		if (isChannelItem)
		{
			result.Values = new object[2];
			result.Values[0] = this.startValueSlider.GetValue();
			result.Values[1] = this.endValueSlider.GetValue();
			result.Visible = false;
			result.Title = string.Empty;
			result.Comment = string.Empty;
			result.Tag = ((SortableItem4)this.attributeComboBox.SelectedItem).item.GetTitle();
			result.StartAction = this.startAction;
			result.EndAction = this.endAction;
		}
		else
		{
			// Each colour value is the button's preset index when it is 0 or above, otherwise its
			// raw colour, so Values holds an int or a Color.
			bool isColourItem = this.attributeComboBox.GetTypedText() == StringDecoder.DecryptString(-580170597);
			if (isColourItem)
			{
				result.Values = new object[2];
				bool noStartPreset = this.startColourButton.GetPresetIndex() < 0;
				if (noStartPreset)
				{
					result.Values[0] = this.startColourButton.GetGroupColor();
				}
				else
				{
					result.Values[0] = this.startColourButton.GetPresetIndex();
				}
				bool noEndPreset = this.endColourButton.GetPresetIndex() < 0;
				if (noEndPreset)
				{
					result.Values[1] = this.endColourButton.GetGroupColor();
				}
				else
				{
					result.Values[1] = this.endColourButton.GetPresetIndex();
				}
				result.Visible = true;
				result.Title = StringDecoder.DecryptString(-580176440);
				result.Comment = StringDecoder.DecryptString(-580176424);
				result.Tag = StringDecoder.DecryptString(-580176408);
				result.StartAction = __Action.ColourFade;
				result.EndAction = __Action.DoNothing;
				// Converts the 0–100 fade-in slider to a fraction, for example 40 becomes 0.4;
				// this is set only in the colour branch.
				result.FadeIn = this.fadeInSlider.GetValue() / 100f;
			}
		}
		// Dividing by the slider's own maximum of 100 gives the same fraction scale as FadeIn.
		result.FadeOut = this.fadeOutSlider.GetValue() / this.fadeOutSlider.GetMaximum();
		result.Order = (PreviewJobRunner.__ThreeDOrder)this.orderComboBox.SelectedIndex;
		result.Mirrored = this.mirroredCheckBox.Checked;
		result.Inverted = this.invertedCheckBox.Checked;
		result.Hidden = this.hiddenCheckBox.Checked;
		result.Reversed = this.reversedCheckBox.Checked;
		result.IsSelected = true;
		return result;
	}

	/// <summary>
	/// Checks, in order, the group, shape item, plugin, start action, end action and attribute; the
	/// first failure shows a warning and nothing is queued. The generate handler repeats this
	/// chain.
	/// </summary>
	private void onPreviewClick(object sender, EventArgs e)
	{
		bool previewing = this.isPreviewing;
		if (previewing)
		{
			this.SetPreviewing(false);
		}
		else
		{
			bool noGroup = this.selectedGroup == null;
			if (noGroup)
			{
				this.ShowWarning(StringDecoder.DecryptString(-580176122));
			}
			else
			{
				bool noShape = !(this.shapeComboBox.SelectedItem is PluginReference);
				if (noShape)
				{
					this.ShowWarning(StringDecoder.DecryptString(-580176080));
				}
				else
				{
					bool noPlugin = ((PluginReference)this.shapeComboBox.SelectedItem).Plugin == null;
					if (noPlugin)
					{
						this.ShowWarning(StringDecoder.DecryptString(-580176165));
					}
					else
					{
						bool noStartAction = (string)this.startActionComboBox.SelectedItem == string.Empty;
						if (noStartAction)
						{
							this.ShowWarning(StringDecoder.DecryptString(-580176208));
						}
						else
						{
							bool noEndAction = (string)this.endActionComboBox.SelectedItem == string.Empty;
							if (noEndAction)
							{
								this.ShowWarning(StringDecoder.DecryptString(-580176296));
							}
							else
							{
								bool noAttribute = !(this.attributeComboBox.SelectedItem is SortableItem4) && this.attributeComboBox.GetTypedText() != StringDecoder.DecryptString(-580170597);
								if (noAttribute)
								{
									this.ShowWarning(StringDecoder.DecryptString(-580176370));
								}
								else
								{
									this.SetPreviewing(true);
								}
							}
						}
					}
				}
			}
		}
	}

	private void onGroupMembersChanged(object sender, EventArgs e)
	{
		this.UpdateSliderMaximums();
	}

	/// <summary>
	/// Lowers or raises only the maximums and keeps the current values. It then rebuilds the
	/// attributes, because a change of members can change which channels the group has.
	/// </summary>
	private void UpdateSliderMaximums()
	{
		bool noGroup = this.selectedGroup == null;
		if (!noGroup)
		{
			int fixtureCount = this.selectedGroup.fixtureCount;
			this.modifier1Slider.SetMaximum((float)fixtureCount);
			this.modifier2Slider.SetMaximum((float)fixtureCount);
			this.lengthSlider.SetMaximum((float)fixtureCount);
			this.FillAttributes();
		}
	}

	/// <summary>
	/// Modal, so the calling handler waits until the user closes the message box.
	/// </summary>
	private void ShowWarning(string message)
	{
		MessageBox.Show(message, StringDecoder.DecryptString(-580176392), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	}

	/// <summary>
	/// Snapshots the whole form, crops it to the content area at client size, and darkens it with
	/// the border colour at alpha 127. The result is laid as a picture over every control. The new
	/// overlay is added before the old one is removed, so the form is never left uncovered. The
	/// four action buttons are raised above it so they stay clickable.
	/// </summary>
	private void ShowOverlay()
	{
		Bitmap snapshot = new Bitmap(this.Width, this.Height);
		Rectangle destRect = new Rectangle(new Point(0, 0), this.Size);
		this.DrawToBitmap(snapshot, destRect);
		Size size = this.GetClientSize();
		Bitmap overlayImage = new Bitmap(size.Width, this.GetClientSize().Height);
		using (Graphics graphics = Graphics.FromImage(overlayImage))
		{
			graphics.DrawImage(snapshot, this.GetBoundsAtOrigin(), this.GetContentBounds(), GraphicsUnit.Pixel);
			graphics.FillRectangle(new SolidBrush(Color.FromArgb(127, ButtonPainter.GetBorderDarkColor())), 0, 0, overlayImage.Width, overlayImage.Height);
		}
		PictureBox previousOverlay = this.overlayPicture;
		this.overlayPicture = new PictureBox();
		this.overlayPicture.Image = overlayImage;
		this.overlayPicture.Location = new Point(0, 0);
		this.overlayPicture.Size = this.GetClientSize();
		base.Controls.Add(this.overlayPicture);
		this.overlayPicture.BringToFront();
		bool hadOverlay = previousOverlay != null;
		if (hadOverlay)
		{
			base.Controls.Remove(previousOverlay);
		}
		this.previewButton.BringToFront();
		this.generateButton.BringToFront();
		this.closeButton.BringToFront();
		this.helpButton.BringToFront();
	}

	private void HideOverlay()
	{
		base.Controls.Remove(this.overlayPicture);
		this.overlayPicture = null;
	}

	/// <summary>
	/// Starting shows the overlay, builds the data and queues the preview, then disables both
	/// buttons until the runner reports a status. Stopping cancels the queued preview, removes the
	/// overlay and restores the idle labels and bold preview font.
	/// </summary>
	private void SetPreviewing(bool previewing)
	{
		if (previewing)
		{
			this.isPreviewing = true;
			this.ShowOverlay();
			ShapeData shapeData = this.BuildShapeData();
			PreviewJobRunner.QueuePreview(shapeData);
			this.generateButton.Text = StringDecoder.DecryptString(-580176494);
			this.previewButton.Text = StringDecoder.DecryptString(-580176477);
			this.generateButton.Enabled = false;
			this.previewButton.Enabled = false;
			this.previewButton.Font = new Font(this.previewButton.Font, FontStyle.Regular);
		}
		else
		{
			this.isPreviewing = false;
			PreviewJobRunner.CancelPreview(0);
			this.HideOverlay();
			this.generateButton.Text = StringDecoder.DecryptString(-580176450);
			this.previewButton.Text = StringDecoder.DecryptString(-580176561);
			this.previewButton.Font = new Font(this.previewButton.Font, FontStyle.Bold);
			this.generateButton.Enabled = true;
			this.previewButton.Enabled = true;
		}
	}

	/// <summary>
	/// Prefix-matches the command. The length command sets the length slider to the value. The help
	/// prefix passes the command, minus its first two characters, to the main window status. It
	/// returns true only when a prefix matched.
	/// </summary>
	private bool HandleCommand(string command, int value)
	{
		bool isLengthCommand = command.StartsWith(StringDecoder.DecryptString(-580176559));
		bool result;
		if (isLengthCommand)
		{
			this.lengthSlider.SetValue((float)value);
			result = true;
		}
		else
		{
			bool isHelpCommand = command.StartsWith(StringDecoder.DecryptString(-580176552));
			if (isHelpCommand)
			{
				FormManager.GetMainWindow().SetStatus(command.Remove(0, 2), StringDecoder.DecryptString(-580164307));
				result = true;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	private void onModifier1Scroll(object sender, ScrollEventArgs e)
	{
	}

	private void onModifier2Scroll(object sender, ScrollEventArgs e)
	{
	}

	private void onLengthScroll(object sender, ScrollEventArgs e)
	{
	}

	public override string GetName()
	{
		return StringDecoder.DecryptString(-580176529);
	}

	/// <summary>
	/// Releases the designer container, which owns orderImageList.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		bool disposeComponents = disposing && this.components != null;
		if (disposeComponents)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds and lays out the controls and wires the events. The close button stops any preview
	/// before closing. The generate button runs the preview validation, then shows the overlay,
	/// disables both buttons and calls DoEvents so the overlay paints before StartGenerate blocks.
	/// An ArgumentException reports Normal to restore the form. On Load, the sliders are reset and
	/// value defaults set, the opacity range is taken from a non-bipolar ParameterRange, the first
	/// shape and group are selected, and onGroupChanged is called explicitly.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ShapeGeneratorForm));
		this.opacitySlider = new ValueSlider();
		this.closeButton = new ImageToggleButton();
		this.generateButton = new ImageToggleButton();
		this.orderImageList = new ImageList(this.components);
		this.groupPanel = new Panel();
		this.groupHeaderLabel = new Label();
		this.groupLabel = new Label();
		this.groupComboBox = new OwnerDrawComboBox();
		this.attributeLabel = new Label();
		this.attributeComboBox = new OwnerDrawComboBox();
		this.shapePanel = new Panel();
		this.shapeHeaderLabel = new Label();
		this.description3dTextBox = new RichTextBox();
		this.descriptionTextBox = new RichTextBox();
		this.shapeLabel = new Label();
		this.shapeComboBox = new OwnerDrawComboBox();
		this.layoutPanel = new Panel();
		this.previewFramePanel = new Panel();
		this.orderPreviewPicture = new PictureBox();
		this.orderLabel = new Label();
		this.orderComboBox = new OwnerDrawComboBox();
		this.hiddenCheckBox = new CheckBox();
		this.reversedCheckBox = new CheckBox();
		this.lengthSlider = new ValueSlider();
		this.invertedCheckBox = new CheckBox();
		this.mirroredCheckBox = new CheckBox();
		this.modifier2Slider = new ValueSlider();
		this.modifier1Slider = new ValueSlider();
		this.actionPanel = new Panel();
		this.actionHeaderLabel = new Label();
		this.fadeOutSlider = new ValueSlider();
		this.startValueSlider = new ValueSlider();
		this.endValueSlider = new ValueSlider();
		this.endActionLabel = new Label();
		this.endActionComboBox = new OwnerDrawComboBox();
		this.startActionLabel = new Label();
		this.startActionComboBox = new OwnerDrawComboBox();
		this.opacityPanel = new Panel();
		this.opacityHeaderLabel = new Label();
		this.colourPanel = new Panel();
		this.fadeInSlider = new ValueSlider();
		this.endColourLabel = new Label();
		this.startColourLabel = new Label();
		this.endColourButton = new GroupColorButton();
		this.startColourButton = new GroupColorButton();
		this.colourHeaderLabel = new Label();
		this.previewButton = new ImageToggleButton();
		this.helpButton = new HelpButton();
		this.groupPanel.SuspendLayout();
		this.shapePanel.SuspendLayout();
		this.layoutPanel.SuspendLayout();
		this.previewFramePanel.SuspendLayout();
		((ISupportInitialize)this.orderPreviewPicture).BeginInit();
		this.actionPanel.SuspendLayout();
		this.opacityPanel.SuspendLayout();
		this.colourPanel.SuspendLayout();
		base.SuspendLayout();
		this.opacitySlider.SetOrientation(Orientation.Horizontal);
		this.opacitySlider.Location = new Point(11, 32);
		this.opacitySlider.SetMaximum(1f);
		this.opacitySlider.SetMinimum(0f);
		this.opacitySlider.Name = StringDecoder.DecryptString(-580176519);
		this.opacitySlider.SetSnapToStep(false);
		this.opacitySlider.SetShowValueText(true);
		this.opacitySlider.Size = new Size(282, 25);
		this.opacitySlider.TabIndex = 16;
		this.opacitySlider.SetUnitText(StringDecoder.DecryptString(-580176618));
		this.opacitySlider.SetValueLabel(null);
		this.opacitySlider.SetValue(0f);
		this.closeButton.BackColor = Color.Transparent;
		this.closeButton.SetContentBounds(new Rectangle(3, 2, 96, 31));
		this.closeButton.SetFocusOnClick(true);
		this.closeButton.ForeColor = Color.Transparent;
		this.closeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Close);
		this.closeButton.SetSourceName(string.Empty);
		this.closeButton.SetTransparencyKey(Color.Transparent);
		this.closeButton.Location = new Point(536, 414);
		this.closeButton.Name = StringDecoder.DecryptString(-580176613);
		this.closeButton.SetExternalToolTip(null);
		this.closeButton.Size = new Size(102, 35);
		this.closeButton.TabIndex = 18;
		this.closeButton.Text = StringDecoder.DecryptString(-580176595);
		this.closeButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			this.SetPreviewing(false);
			this.Close();
		});
		this.generateButton.BackColor = Color.Transparent;
		this.generateButton.SetContentBounds(new Rectangle(3, 2, 96, 31));
		this.generateButton.SetFocusOnClick(true);
		this.generateButton.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		this.generateButton.ForeColor = Color.Transparent;
		this.generateButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Close);
		this.generateButton.SetSourceName(string.Empty);
		this.generateButton.SetTransparencyKey(Color.Transparent);
		this.generateButton.Location = new Point(428, 414);
		this.generateButton.Name = StringDecoder.DecryptString(-580176590);
		this.generateButton.SetExternalToolTip(null);
		this.generateButton.Size = new Size(102, 35);
		this.generateButton.TabIndex = 17;
		this.generateButton.Text = StringDecoder.DecryptString(-580176450);
		this.generateButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			bool noGroup = this.selectedGroup == null;
			if (noGroup)
			{
				this.ShowWarning(StringDecoder.DecryptString(-580176122));
			}
			else
			{
				bool noShape = !(this.shapeComboBox.SelectedItem is PluginReference);
				if (noShape)
				{
					this.ShowWarning(StringDecoder.DecryptString(-580176080));
				}
				else
				{
					bool noPlugin = ((PluginReference)this.shapeComboBox.SelectedItem).Plugin == null;
					if (noPlugin)
					{
						this.ShowWarning(StringDecoder.DecryptString(-580176165));
					}
					else
					{
						bool noStartAction = (string)this.startActionComboBox.SelectedItem == string.Empty;
						if (noStartAction)
						{
							this.ShowWarning(StringDecoder.DecryptString(-580176208));
						}
						else
						{
							bool noEndAction = (string)this.endActionComboBox.SelectedItem == string.Empty;
							if (noEndAction)
							{
								this.ShowWarning(StringDecoder.DecryptString(-580176296));
							}
							else
							{
								bool noAttribute = !(this.attributeComboBox.SelectedItem is SortableItem4) && this.attributeComboBox.GetTypedText() != StringDecoder.DecryptString(-580170597);
								if (noAttribute)
								{
									this.ShowWarning(StringDecoder.DecryptString(-580176370));
								}
								else
								{
									try
									{
										this.ShowOverlay();
										this.generateButton.Enabled = false;
										this.previewButton.Enabled = false;
										Application.DoEvents();
										PreviewJobRunner.StartGenerate(this.BuildShapeData());
									}
									catch (System.ArgumentException)
									{
										this.onPreviewStatusChanged(ShapeGeneratorForm.PreviewStatus.Normal);
									}
								}
							}
						}
					}
				}
			}
		});
		this.orderImageList.ImageStream = (ImageListStreamer)componentResourceManager.GetObject(StringDecoder.DecryptString(-580176704));
		this.orderImageList.TransparentColor = Color.White;
		this.orderImageList.Images.SetKeyName(0, StringDecoder.DecryptString(-580176670));
		this.orderImageList.Images.SetKeyName(1, StringDecoder.DecryptString(-580176653));
		this.orderImageList.Images.SetKeyName(2, StringDecoder.DecryptString(-580176764));
		this.groupPanel.BackColor = Color.DarkGray;
		this.groupPanel.Controls.Add(this.groupHeaderLabel);
		this.groupPanel.Controls.Add(this.groupLabel);
		this.groupPanel.Controls.Add(this.groupComboBox);
		this.groupPanel.Controls.Add(this.attributeLabel);
		this.groupPanel.Controls.Add(this.attributeComboBox);
		this.groupPanel.Location = new Point(12, 12);
		this.groupPanel.Margin = new Padding(4);
		this.groupPanel.Name = StringDecoder.DecryptString(-580176739);
		this.groupPanel.Size = new Size(303, 88);
		this.groupPanel.TabIndex = 45;
		this.groupHeaderLabel.AutoSize = true;
		this.groupHeaderLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		this.groupHeaderLabel.Location = new Point(8, 2);
		this.groupHeaderLabel.Name = StringDecoder.DecryptString(-580161287);
		this.groupHeaderLabel.Size = new Size(87, 14);
		this.groupHeaderLabel.TabIndex = 40;
		this.groupHeaderLabel.Text = StringDecoder.DecryptString(-580176723);
		this.groupLabel.AutoSize = true;
		this.groupLabel.Location = new Point(8, 30);
		this.groupLabel.Name = StringDecoder.DecryptString(-580161118);
		this.groupLabel.Size = new Size(85, 14);
		this.groupLabel.TabIndex = 39;
		this.groupLabel.Text = StringDecoder.DecryptString(-580176710);
		this.groupComboBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.groupComboBox.ForeColor = Color.FromArgb(127, 127, 127);
		this.groupComboBox.FormattingEnabled = true;
		this.groupComboBox.Location = new Point(123, 27);
		this.groupComboBox.Name = StringDecoder.DecryptString(-580176810);
		this.groupComboBox.Size = new Size(170, 23);
		this.groupComboBox.TabIndex = 0;
		this.groupComboBox.SelectedIndexChanged += new EventHandler(this.onGroupChanged);
		this.attributeLabel.AutoSize = true;
		this.attributeLabel.Location = new Point(8, 58);
		this.attributeLabel.Name = StringDecoder.DecryptString(-580176798);
		this.attributeLabel.Size = new Size(102, 14);
		this.attributeLabel.TabIndex = 37;
		this.attributeLabel.Text = StringDecoder.DecryptString(-580176769);
		this.attributeComboBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.attributeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.attributeComboBox.ForeColor = Color.FromArgb(127, 127, 127);
		this.attributeComboBox.FormattingEnabled = true;
		this.attributeComboBox.Location = new Point(123, 55);
		this.attributeComboBox.Name = StringDecoder.DecryptString(-580176873);
		this.attributeComboBox.Size = new Size(170, 23);
		this.attributeComboBox.TabIndex = 1;
		this.attributeComboBox.SelectedIndexChanged += new EventHandler(this.onAttributeChanged);
		this.shapePanel.BackColor = Color.DarkGray;
		this.shapePanel.Controls.Add(this.shapeHeaderLabel);
		this.shapePanel.Controls.Add(this.description3dTextBox);
		this.shapePanel.Controls.Add(this.descriptionTextBox);
		this.shapePanel.Controls.Add(this.shapeLabel);
		this.shapePanel.Controls.Add(this.shapeComboBox);
		this.shapePanel.Location = new Point(12, 108);
		this.shapePanel.Margin = new Padding(4);
		this.shapePanel.Name = StringDecoder.DecryptString(-580176858);
		this.shapePanel.Size = new Size(313, 157);
		this.shapePanel.TabIndex = 46;
		this.shapeHeaderLabel.AutoSize = true;
		this.shapeHeaderLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		this.shapeHeaderLabel.Location = new Point(8, 2);
		this.shapeHeaderLabel.Name = StringDecoder.DecryptString(-580161434);
		this.shapeHeaderLabel.Size = new Size(100, 14);
		this.shapeHeaderLabel.TabIndex = 41;
		this.shapeHeaderLabel.Text = StringDecoder.DecryptString(-580176845);
		this.description3dTextBox.BackColor = Color.DarkGray;
		this.description3dTextBox.BorderStyle = BorderStyle.None;
		this.description3dTextBox.Location = new Point(11, 105);
		this.description3dTextBox.Name = StringDecoder.DecryptString(-580174898);
		this.description3dTextBox.ReadOnly = true;
		this.description3dTextBox.Size = new Size(282, 44);
		this.description3dTextBox.TabIndex = 35;
		this.description3dTextBox.Text = string.Empty;
		this.descriptionTextBox.BackColor = Color.DarkGray;
		this.descriptionTextBox.BorderStyle = BorderStyle.None;
		this.descriptionTextBox.Location = new Point(11, 55);
		this.descriptionTextBox.Name = StringDecoder.DecryptString(-580174882);
		this.descriptionTextBox.ReadOnly = true;
		this.descriptionTextBox.Size = new Size(282, 44);
		this.descriptionTextBox.TabIndex = 34;
		this.descriptionTextBox.Text = string.Empty;
		this.shapeLabel.AutoSize = true;
		this.shapeLabel.Location = new Point(8, 30);
		this.shapeLabel.Name = StringDecoder.DecryptString(-580161032);
		this.shapeLabel.Size = new Size(42, 14);
		this.shapeLabel.TabIndex = 33;
		this.shapeLabel.Text = StringDecoder.DecryptString(-580174865);
		this.shapeComboBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.shapeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.shapeComboBox.ForeColor = Color.FromArgb(127, 127, 127);
		this.shapeComboBox.FormattingEnabled = true;
		this.shapeComboBox.Location = new Point(123, 27);
		this.shapeComboBox.Name = StringDecoder.DecryptString(-580174862);
		this.shapeComboBox.Size = new Size(170, 23);
		this.shapeComboBox.TabIndex = 2;
		this.shapeComboBox.SelectedIndexChanged += new EventHandler(this.onShapeChanged);
		this.layoutPanel.BackColor = Color.DarkGray;
		this.layoutPanel.Controls.Add(this.previewFramePanel);
		this.layoutPanel.Controls.Add(this.orderLabel);
		this.layoutPanel.Controls.Add(this.orderComboBox);
		this.layoutPanel.Controls.Add(this.hiddenCheckBox);
		this.layoutPanel.Controls.Add(this.reversedCheckBox);
		this.layoutPanel.Controls.Add(this.lengthSlider);
		this.layoutPanel.Controls.Add(this.invertedCheckBox);
		this.layoutPanel.Controls.Add(this.mirroredCheckBox);
		this.layoutPanel.Controls.Add(this.modifier2Slider);
		this.layoutPanel.Controls.Add(this.modifier1Slider);
		this.layoutPanel.Location = new Point(323, 12);
		this.layoutPanel.Margin = new Padding(4);
		this.layoutPanel.Name = StringDecoder.DecryptString(-580174973);
		this.layoutPanel.Size = new Size(315, 253);
		this.layoutPanel.TabIndex = 47;
		this.previewFramePanel.BackColor = Color.Gray;
		this.previewFramePanel.Controls.Add(this.orderPreviewPicture);
		this.previewFramePanel.Location = new Point(184, 151);
		this.previewFramePanel.Name = StringDecoder.DecryptString(-580174960);
		this.previewFramePanel.Size = new Size(88, 88);
		this.previewFramePanel.TabIndex = 65;
		this.orderPreviewPicture.BackColor = Color.DarkGray;
		this.orderPreviewPicture.Location = new Point(12, 12);
		this.orderPreviewPicture.Name = StringDecoder.DecryptString(-580174941);
		this.orderPreviewPicture.Size = new Size(64, 64);
		this.orderPreviewPicture.TabIndex = 62;
		this.orderPreviewPicture.TabStop = false;
		this.orderLabel.AutoSize = true;
		this.orderLabel.Location = new Point(5, 100);
		this.orderLabel.Name = StringDecoder.DecryptString(-580161161);
		this.orderLabel.Size = new Size(104, 14);
		this.orderLabel.TabIndex = 64;
		this.orderLabel.Text = StringDecoder.DecryptString(-580174924);
		this.orderComboBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.orderComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.orderComboBox.ForeColor = Color.FromArgb(127, 127, 127);
		this.orderComboBox.FormattingEnabled = true;
		this.orderComboBox.Location = new Point(8, 123);
		this.orderComboBox.Name = StringDecoder.DecryptString(-580175028);
		this.orderComboBox.Size = new Size(170, 23);
		this.orderComboBox.TabIndex = 6;
		this.orderComboBox.SelectedIndexChanged += new EventHandler(this.onOrderChanged);
		this.hiddenCheckBox.AutoSize = true;
		this.hiddenCheckBox.Location = new Point(8, 199);
		this.hiddenCheckBox.Name = StringDecoder.DecryptString(-580175001);
		this.hiddenCheckBox.Size = new Size(55, 18);
		this.hiddenCheckBox.TabIndex = 9;
		this.hiddenCheckBox.Text = StringDecoder.DecryptString(-580174986);
		this.hiddenCheckBox.UseVisualStyleBackColor = true;
		this.hiddenCheckBox.CheckedChanged += new EventHandler(this.onOrderChanged);
		this.reversedCheckBox.AutoSize = true;
		this.reversedCheckBox.Location = new Point(8, 151);
		this.reversedCheckBox.Name = StringDecoder.DecryptString(-580174983);
		this.reversedCheckBox.Size = new Size(103, 18);
		this.reversedCheckBox.TabIndex = 7;
		this.reversedCheckBox.Text = StringDecoder.DecryptString(-580175081);
		this.reversedCheckBox.UseVisualStyleBackColor = true;
		this.reversedCheckBox.CheckedChanged += new EventHandler(this.onOrderChanged);
		this.lengthSlider.SetOrientation(Orientation.Horizontal);
		this.lengthSlider.Location = new Point(8, 70);
		this.lengthSlider.SetMaximum(1f);
		this.lengthSlider.SetMinimum(0f);
		this.lengthSlider.Name = StringDecoder.DecryptString(-580175068);
		this.lengthSlider.SetSnapToStep(true);
		this.lengthSlider.SetDecimalPlaces(0);
		this.lengthSlider.SetShowValueText(true);
		this.lengthSlider.Size = new Size(300, 25);
		this.lengthSlider.TabIndex = 5;
		this.lengthSlider.SetValueLabel(null);
		this.lengthSlider.SetValue(0f);
		this.lengthSlider.AddSecondaryScrollHandler(new ScrollEventHandler(this.onLengthScroll));
		this.invertedCheckBox.AutoSize = true;
		this.invertedCheckBox.Location = new Point(8, 175);
		this.invertedCheckBox.Name = StringDecoder.DecryptString(-580175052);
		this.invertedCheckBox.Size = new Size(54, 18);
		this.invertedCheckBox.TabIndex = 8;
		this.invertedCheckBox.Text = StringDecoder.DecryptString(-580175165);
		this.invertedCheckBox.UseVisualStyleBackColor = true;
		this.invertedCheckBox.CheckedChanged += new EventHandler(this.onOrderChanged);
		this.mirroredCheckBox.AutoSize = true;
		this.mirroredCheckBox.Location = new Point(8, 223);
		this.mirroredCheckBox.Name = StringDecoder.DecryptString(-580175146);
		this.mirroredCheckBox.Size = new Size(149, 18);
		this.mirroredCheckBox.TabIndex = 10;
		this.mirroredCheckBox.Text = StringDecoder.DecryptString(-580175132);
		this.mirroredCheckBox.UseVisualStyleBackColor = true;
		this.mirroredCheckBox.CheckedChanged += new EventHandler(this.onOrderChanged);
		this.modifier2Slider.SetOrientation(Orientation.Horizontal);
		this.modifier2Slider.Location = new Point(8, 39);
		this.modifier2Slider.SetMaximum(1f);
		this.modifier2Slider.SetMinimum(0f);
		this.modifier2Slider.Name = StringDecoder.DecryptString(-580175111);
		this.modifier2Slider.SetSnapToStep(true);
		this.modifier2Slider.SetDecimalPlaces(0);
		this.modifier2Slider.SetShowValueText(true);
		this.modifier2Slider.Size = new Size(300, 25);
		this.modifier2Slider.TabIndex = 4;
		this.modifier2Slider.SetValueLabel(null);
		this.modifier2Slider.SetValue(0f);
		this.modifier2Slider.AddSecondaryScrollHandler(new ScrollEventHandler(this.onModifier2Scroll));
		this.modifier1Slider.SetOrientation(Orientation.Horizontal);
		this.modifier1Slider.Location = new Point(8, 8);
		this.modifier1Slider.SetMaximum(1f);
		this.modifier1Slider.SetMinimum(0f);
		this.modifier1Slider.Name = StringDecoder.DecryptString(-580175221);
		this.modifier1Slider.SetSnapToStep(true);
		this.modifier1Slider.SetDecimalPlaces(0);
		this.modifier1Slider.SetShowValueText(true);
		this.modifier1Slider.Size = new Size(300, 25);
		this.modifier1Slider.TabIndex = 3;
		this.modifier1Slider.SetValueLabel(null);
		this.modifier1Slider.SetValue(0f);
		this.modifier1Slider.AddSecondaryScrollHandler(new ScrollEventHandler(this.onModifier1Scroll));
		this.actionPanel.BackColor = Color.DarkGray;
		this.actionPanel.Controls.Add(this.actionHeaderLabel);
		this.actionPanel.Controls.Add(this.fadeOutSlider);
		this.actionPanel.Controls.Add(this.startValueSlider);
		this.actionPanel.Controls.Add(this.endValueSlider);
		this.actionPanel.Controls.Add(this.endActionLabel);
		this.actionPanel.Controls.Add(this.endActionComboBox);
		this.actionPanel.Controls.Add(this.startActionLabel);
		this.actionPanel.Controls.Add(this.startActionComboBox);
		this.actionPanel.Location = new Point(12, 273);
		this.actionPanel.Margin = new Padding(4);
		this.actionPanel.Name = StringDecoder.DecryptString(-580175203);
		this.actionPanel.Size = new Size(626, 93);
		this.actionPanel.TabIndex = 48;
		this.actionPanel.Paint += new PaintEventHandler(delegate(object sender, PaintEventArgs e)
		{
		});
		this.actionHeaderLabel.AutoSize = true;
		this.actionHeaderLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		this.actionHeaderLabel.Location = new Point(8, 4);
		this.actionHeaderLabel.Name = StringDecoder.DecryptString(-580162640);
		this.actionHeaderLabel.Size = new Size(84, 14);
		this.actionHeaderLabel.TabIndex = 44;
		this.actionHeaderLabel.Text = StringDecoder.DecryptString(-580175187);
		this.fadeOutSlider.SetOrientation(Orientation.Horizontal);
		this.fadeOutSlider.Location = new Point(319, 70);
		this.fadeOutSlider.SetMaximum(100f);
		this.fadeOutSlider.SetMinimum(0f);
		this.fadeOutSlider.Name = StringDecoder.DecryptString(-580175174);
		this.fadeOutSlider.SetSnapToStep(false);
		this.fadeOutSlider.SetDecimalPlaces(1);
		this.fadeOutSlider.SetShowValueText(true);
		this.fadeOutSlider.Size = new Size(300, 25);
		this.fadeOutSlider.TabIndex = 15;
		this.fadeOutSlider.SetUnitText(StringDecoder.DecryptString(-580175285));
		this.fadeOutSlider.SetValueLabel(null);
		this.fadeOutSlider.SetValue(0f);
		this.fadeOutSlider.Visible = false;
		this.startValueSlider.SetOrientation(Orientation.Horizontal);
		this.startValueSlider.Location = new Point(319, 52);
		this.startValueSlider.SetMaximum(1f);
		this.startValueSlider.SetMinimum(0f);
		this.startValueSlider.Name = StringDecoder.DecryptString(-580175277);
		this.startValueSlider.SetSnapToStep(false);
		this.startValueSlider.SetDecimalPlaces(1);
		this.startValueSlider.SetShowValueText(true);
		this.startValueSlider.Size = new Size(300, 25);
		this.startValueSlider.TabIndex = 14;
		this.startValueSlider.SetValueLabel(null);
		this.startValueSlider.SetValue(0f);
		this.endValueSlider.SetOrientation(Orientation.Horizontal);
		this.endValueSlider.Location = new Point(319, 21);
		this.endValueSlider.SetMaximum(1f);
		this.endValueSlider.SetMinimum(0f);
		this.endValueSlider.Name = StringDecoder.DecryptString(-580175261);
		this.endValueSlider.SetSnapToStep(false);
		this.endValueSlider.SetDecimalPlaces(1);
		this.endValueSlider.SetShowValueText(true);
		this.endValueSlider.Size = new Size(300, 25);
		this.endValueSlider.TabIndex = 13;
		this.endValueSlider.SetValueLabel(null);
		this.endValueSlider.SetValue(0f);
		this.endActionLabel.AutoSize = true;
		this.endActionLabel.Location = new Point(8, 63);
		this.endActionLabel.Name = StringDecoder.DecryptString(-580161318);
		this.endActionLabel.Size = new Size(109, 14);
		this.endActionLabel.TabIndex = 40;
		this.endActionLabel.Text = StringDecoder.DecryptString(-580175245);
		this.endActionComboBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.endActionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.endActionComboBox.ForeColor = Color.FromArgb(127, 127, 127);
		this.endActionComboBox.FormattingEnabled = true;
		this.endActionComboBox.Location = new Point(123, 60);
		this.endActionComboBox.Name = StringDecoder.DecryptString(-580175349);
		this.endActionComboBox.Size = new Size(170, 23);
		this.endActionComboBox.TabIndex = 12;
		this.endActionComboBox.SelectedIndexChanged += new EventHandler(this.onEndActionChanged);
		this.startActionLabel.AutoSize = true;
		this.startActionLabel.Location = new Point(8, 32);
		this.startActionLabel.Name = StringDecoder.DecryptString(-580161251);
		this.startActionLabel.Size = new Size(92, 14);
		this.startActionLabel.TabIndex = 38;
		this.startActionLabel.Text = StringDecoder.DecryptString(-580175331);
		this.startActionComboBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.startActionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.startActionComboBox.ForeColor = Color.FromArgb(127, 127, 127);
		this.startActionComboBox.FormattingEnabled = true;
		this.startActionComboBox.Location = new Point(123, 29);
		this.startActionComboBox.Name = StringDecoder.DecryptString(-580175305);
		this.startActionComboBox.Size = new Size(170, 23);
		this.startActionComboBox.TabIndex = 11;
		this.startActionComboBox.SelectedIndexChanged += new EventHandler(delegate(object sender, EventArgs e)
		{
			this.startAction = (__Action)Enum.Parse(typeof(__Action), this.startActionComboBox.SelectedItem.ToString());
		});
		this.opacityPanel.BackColor = Color.DarkGray;
		this.opacityPanel.Controls.Add(this.opacityHeaderLabel);
		this.opacityPanel.Controls.Add(this.opacitySlider);
		this.opacityPanel.Location = new Point(12, 374);
		this.opacityPanel.Margin = new Padding(4);
		this.opacityPanel.Name = StringDecoder.DecryptString(-580175301);
		this.opacityPanel.Size = new Size(303, 75);
		this.opacityPanel.TabIndex = 49;
		this.opacityHeaderLabel.AutoSize = true;
		this.opacityHeaderLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		this.opacityHeaderLabel.Location = new Point(8, 2);
		this.opacityHeaderLabel.Name = StringDecoder.DecryptString(-580162885);
		this.opacityHeaderLabel.Size = new Size(87, 14);
		this.opacityHeaderLabel.TabIndex = 45;
		this.opacityHeaderLabel.Text = StringDecoder.DecryptString(-580175413);
		this.colourPanel.BackColor = Color.DarkGray;
		this.colourPanel.Controls.Add(this.fadeInSlider);
		this.colourPanel.Controls.Add(this.endColourLabel);
		this.colourPanel.Controls.Add(this.startColourLabel);
		this.colourPanel.Controls.Add(this.endColourButton);
		this.colourPanel.Controls.Add(this.startColourButton);
		this.colourPanel.Controls.Add(this.colourHeaderLabel);
		this.colourPanel.Location = new Point(12, 477);
		this.colourPanel.Margin = new Padding(4);
		this.colourPanel.Name = StringDecoder.DecryptString(-580175400);
		this.colourPanel.Size = new Size(626, 93);
		this.colourPanel.TabIndex = 50;
		this.colourPanel.Visible = false;
		this.fadeInSlider.SetOrientation(Orientation.Horizontal);
		this.fadeInSlider.Location = new Point(416, 34);
		this.fadeInSlider.SetMaximum(100f);
		this.fadeInSlider.SetMinimum(0f);
		this.fadeInSlider.Name = StringDecoder.DecryptString(-580175369);
		this.fadeInSlider.SetSnapToStep(false);
		this.fadeInSlider.SetDecimalPlaces(0);
		this.fadeInSlider.SetShowValueText(true);
		this.fadeInSlider.Size = new Size(203, 25);
		this.fadeInSlider.TabIndex = 49;
		this.fadeInSlider.SetStepSize(1f);
		this.fadeInSlider.SetUnitText(StringDecoder.DecryptString(-580175285));
		this.fadeInSlider.SetValueLabel(null);
		this.fadeInSlider.SetValue(0f);
		this.endColourLabel.AutoSize = true;
		this.endColourLabel.Location = new Point(67, 76);
		this.endColourLabel.Name = StringDecoder.DecryptString(-580175482);
		this.endColourLabel.Size = new Size(52, 14);
		this.endColourLabel.TabIndex = 48;
		this.endColourLabel.Text = StringDecoder.DecryptString(-580175480);
		this.startColourLabel.AutoSize = true;
		this.startColourLabel.Location = new Point(11, 76);
		this.startColourLabel.Name = StringDecoder.DecryptString(-580175463);
		this.startColourLabel.Size = new Size(52, 14);
		this.startColourLabel.TabIndex = 47;
		this.startColourLabel.Text = StringDecoder.DecryptString(-580175445);
		this.endColourButton.BackColor = SystemColors.ButtonFace;
		this.endColourButton.SetContentBounds(new Rectangle(3, 2, 44, 46));
		this.endColourButton.SetFocusHighlight(true);
		this.endColourButton.SetFixtureGroup(null);
		this.endColourButton.ForeColor = Color.Transparent;
		this.endColourButton.SetSourceName(string.Empty);
		this.endColourButton.SetTransparencyKey(Color.Transparent);
		this.endColourButton.Location = new Point(67, 23);
		this.endColourButton.Name = StringDecoder.DecryptString(-580175428);
		this.endColourButton.SetExternalToolTip(null);
		this.endColourButton.SetGroupColor(Color.Transparent);
		this.endColourButton.Size = new Size(50, 50);
		this.endColourButton.TabIndex = 46;
		this.endColourButton.Text = StringDecoder.DecryptString(-580175531);
		this.startColourButton.BackColor = SystemColors.ButtonFace;
		this.startColourButton.SetContentBounds(new Rectangle(3, 2, 44, 46));
		this.startColourButton.SetFocusHighlight(true);
		this.startColourButton.SetFixtureGroup(null);
		this.startColourButton.ForeColor = Color.Transparent;
		this.startColourButton.SetSourceName(string.Empty);
		this.startColourButton.SetTransparencyKey(Color.Transparent);
		this.startColourButton.Location = new Point(11, 23);
		this.startColourButton.Name = StringDecoder.DecryptString(-580175528);
		this.startColourButton.SetExternalToolTip(null);
		this.startColourButton.SetGroupColor(Color.Transparent);
		this.startColourButton.Size = new Size(50, 50);
		this.startColourButton.TabIndex = 45;
		this.startColourButton.Text = StringDecoder.DecryptString(-580175531);
		this.colourHeaderLabel.AutoSize = true;
		this.colourHeaderLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		this.colourHeaderLabel.Location = new Point(8, 2);
		this.colourHeaderLabel.Name = StringDecoder.DecryptString(-580158624);
		this.colourHeaderLabel.Size = new Size(93, 14);
		this.colourHeaderLabel.TabIndex = 44;
		this.colourHeaderLabel.Text = StringDecoder.DecryptString(-580175503);
		this.previewButton.BackColor = Color.Transparent;
		this.previewButton.SetContentBounds(new Rectangle(3, 2, 96, 31));
		this.previewButton.SetFocusOnClick(true);
		this.previewButton.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
		this.previewButton.ForeColor = Color.Transparent;
		this.previewButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Close);
		this.previewButton.SetSourceName(string.Empty);
		this.previewButton.SetTransparencyKey(Color.Transparent);
		this.previewButton.Location = new Point(320, 414);
		this.previewButton.Name = StringDecoder.DecryptString(-580175603);
		this.previewButton.SetExternalToolTip(null);
		this.previewButton.Size = new Size(102, 35);
		this.previewButton.TabIndex = 51;
		this.previewButton.Text = StringDecoder.DecryptString(-580176561);
		this.previewButton.AddClickHandler(new EventHandler(this.onPreviewClick));
		this.helpButton.BackColor = Color.Transparent;
		this.helpButton.SetContentBounds(new Rectangle(3, 2, 96, 31));
		this.helpButton.SetFocusOnClick(true);
		this.helpButton.ForeColor = Color.Transparent;
		this.helpButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Close);
		this.helpButton.SetSourceName(string.Empty);
		this.helpButton.SetImage((Image)componentResourceManager.GetObject(StringDecoder.DecryptString(-580175588)));
		this.helpButton.SetTransparencyKey(Color.Transparent);
		this.helpButton.Location = new Point(536, 373);
		this.helpButton.Name = StringDecoder.DecryptString(-580175576);
		this.helpButton.SetExternalToolTip(null);
		this.helpButton.Size = new Size(102, 35);
		this.helpButton.TabIndex = 52;
		this.helpButton.Text = StringDecoder.DecryptString(-580175558);
		this.helpButton.SetHelpTopic(270);
		base.AutoScaleDimensions = new SizeF(7f, 14f);
		base.AutoScaleMode = AutoScaleMode.Font;
		this.SetClientSize(new Size(669, 731));
		base.Controls.Add(this.helpButton);
		base.Controls.Add(this.previewButton);
		base.Controls.Add(this.colourPanel);
		base.Controls.Add(this.opacityPanel);
		base.Controls.Add(this.actionPanel);
		base.Controls.Add(this.layoutPanel);
		base.Controls.Add(this.shapePanel);
		base.Controls.Add(this.groupPanel);
		base.Controls.Add(this.generateButton);
		base.Controls.Add(this.closeButton);
		this.SetBorderStyle(FormBorderStyle.FixedDialog);
		this.Name = StringDecoder.DecryptString(-580175665);
		this.Text = StringDecoder.DecryptString(-580175652);
		base.Load += new EventHandler(delegate(object sender, EventArgs e)
		{
			this.ResetSliders();
			this.endValueSlider.Text = StringDecoder.DecryptString(-580177896);
			this.endValueSlider.SetValue(1f);
			this.startValueSlider.Text = StringDecoder.DecryptString(-580177867);
			this.startValueSlider.SetValue(0f);
			this.fadeOutSlider.Text = StringDecoder.DecryptString(-580175936);
			this.fadeInSlider.Text = StringDecoder.DecryptString(-580175905);
			ParameterRange range = ParameterRange.CreateBipolar(false);
			this.opacitySlider.Text = StringDecoder.DecryptString(-580175891);
			this.opacitySlider.SetMinimum(range.OutputMin);
			this.opacitySlider.SetMaximum(range.OutputMax);
			this.opacitySlider.SetStepSize(range.Increment);
			this.opacitySlider.SetSnapToStep(true);
			this.opacitySlider.SetValue(10f);
			this.shapeComboBox.SelectedIndex = 0;
			this.groupComboBox.SelectedIndex = 0;
			bool hasAttributes = this.attributeComboBox.Items.Count > 0;
			if (hasAttributes)
			{
				this.attributeComboBox.SelectedIndex = 0;
			}
			this.onGroupChanged(this, new EventArgs());
		});
		this.groupPanel.ResumeLayout(false);
		this.groupPanel.PerformLayout();
		this.shapePanel.ResumeLayout(false);
		this.shapePanel.PerformLayout();
		this.layoutPanel.ResumeLayout(false);
		this.layoutPanel.PerformLayout();
		this.previewFramePanel.ResumeLayout(false);
		((ISupportInitialize)this.orderPreviewPicture).EndInit();
		this.actionPanel.ResumeLayout(false);
		this.actionPanel.PerformLayout();
		this.opacityPanel.ResumeLayout(false);
		this.opacityPanel.PerformLayout();
		this.colourPanel.ResumeLayout(false);
		this.colourPanel.PerformLayout();
		base.ResumeLayout(false);
	}
}

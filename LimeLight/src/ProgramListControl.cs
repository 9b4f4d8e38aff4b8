/*
 * Shows the active project's scenes in a list box, which each of its two buttons rebuilds from
 * scratch when a project is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ProgramListControl : UserControl {
	private IContainer components;
	private ImageToggleButton loadScenesButton;
	private ImageToggleButton refreshButton;
	private ListBox sceneListBox;

	public ProgramListControl() {
		InitializeComponent();
	}

	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		loadScenesButton = new ImageToggleButton();
		refreshButton = new ImageToggleButton();
		sceneListBox = new ListBox();
		this.SuspendLayout();
		// 
		// loadScenesButton
		// 
		loadScenesButton.BackColor = Color.Transparent;
		loadScenesButton.SetContentBounds(new Rectangle(3, 2, 96, 31));
		loadScenesButton.SetFocusOnClick(true);
		loadScenesButton.ForeColor = Color.Transparent;
		loadScenesButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		loadScenesButton.SetSourceName(string.Empty);
		loadScenesButton.SetTransparencyKey(Color.Transparent);
		loadScenesButton.Location = new Point(168, 221);
		loadScenesButton.Name = StringDecoder.DecryptString(-580227695);
		loadScenesButton.SetExternalToolTip(null);
		loadScenesButton.Size = new Size(102, 35);
		loadScenesButton.TabIndex = 27;
		loadScenesButton.Text = StringDecoder.DecryptString(-580227679);
		loadScenesButton.AddClickHandler(new EventHandler((sender, e) => {
			ShowData show = AppController.ActiveProject();
			if (show == null) {
				return;
			}
			sceneListBox.Items.Clear();
			for (int i = 0; i < show.SceneCount(); i++) {
				FixtureGroup2 scene = show.GetScene(i + 1);
				if (scene != null) {
					sceneListBox.Items.Add(scene);
				} else {
					sceneListBox.Items.Add(StringDecoder.DecryptString(-580227721) + (i + 1).ToString());
				}
			}
		}));
		// 
		// refreshButton
		// 
		refreshButton.BackColor = Color.Transparent;
		refreshButton.SetContentBounds(new Rectangle(3, 2, 116, 31));
		refreshButton.SetFocusOnClick(true);
		refreshButton.ForeColor = Color.Transparent;
		refreshButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		refreshButton.SetSourceName(string.Empty);
		refreshButton.SetTransparencyKey(Color.Transparent);
		refreshButton.Location = new Point(3, 221);
		refreshButton.Name = StringDecoder.DecryptString(-580131866);
		refreshButton.SetExternalToolTip(null);
		refreshButton.Size = new Size(122, 35);
		refreshButton.TabIndex = 26;
		refreshButton.Text = StringDecoder.DecryptString(-580227651);
		refreshButton.AddClickHandler(new EventHandler(RefreshButtonClick));
		// 
		// sceneListBox
		// 
		sceneListBox.FormattingEnabled = true;
		sceneListBox.Location = new Point(3, 3);
		sceneListBox.Name = StringDecoder.DecryptString(-580227761);
		sceneListBox.Size = new Size(267, 212);
		sceneListBox.TabIndex = 25;
		// 
		// ProgramListControl
		// 
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(loadScenesButton);
		this.Controls.Add(refreshButton);
		this.Controls.Add(sceneListBox);
		this.Name = StringDecoder.DecryptString(-580227760);
		this.Size = new Size(479, 310);
		this.ResumeLayout(false);
	}

	private void RefreshButtonClick(object sender, EventArgs e) {
		// Clears first so repeated clicks do not duplicate entries.
		sceneListBox.Items.Clear();
		if (AppController.ActiveProject() != null) {
			// Scenes are fetched here by 0-based position and null ones are skipped, while the
			// load button asks GetScene by 1-based number and adds a numbered text entry for each
			// missing scene.
			for (int i = 0; i < AppController.ActiveProject().SceneCount(); i++) {
				FixtureGroup2 scene = AppController.ActiveProject().GetSceneAt(i);
				if (scene != null) {
					sceneListBox.Items.Add(scene);
				}
			}
		}
	}
}

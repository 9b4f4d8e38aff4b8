/*
 * A panel button that shows and edits a fixture group's colour choice. A click opens the fixture
 * picker with the current choice and applies whatever comes back: a ColorSwatch preset, a plain
 * HsvColor, or a ChannelGroup, which is kept only as a slot index. Color.Transparent marks "no
 * colour", and in that case the panel shows its default back colour.
 */
using System.Windows.Forms;
using System.Drawing;
using LimeLight.LLDataStructure;
using LimeLight;

public sealed class GroupColorButton : FocusablePanel
{
	private ColorSwatch preset;
	private ContextMenu contextMenu;
	private fixtureGroup fixtureGroup;
	private Color defaultBackColor = SystemColors.ButtonFace;
	private Color groupColor = Color.Transparent;
	private int presetIndex = -1;

	public GroupColorButton()
	{
		this.Text = string.Empty;
		this.contextMenu = new ContextMenu();
		this.UpdateBackColor();
	}
	/// <summary>
	/// Nothing happens until a fixture group has been set. The picker is anchored at the button's
	/// top-right corner in screen coordinates.
	/// </summary>
	protected override void OnMouseClick(MouseEventArgs e)
	{
		if (this.fixtureGroup != null)
		{
			Point point = new Point(base.Width, 0);
			point = base.PointToScreen(point);
			object selection;
			// The current choice is passed in with precedence preset, then slot index, then
			// colour, otherwise null.
			if (this.preset != null)
			{
				selection = this.preset;
			}
			else if (this.presetIndex >= 0)
			{
				selection = AppController.ActiveProject().GetSlotSettings(this.presetIndex);
			}
			else if (this.groupColor != Color.Transparent)
			{
				selection = new HsvColor(this.groupColor);
			}
			else
			{
				selection = null;
			}
			if (FixtureSelectionForm.ShowPicker(this.fixtureGroup, point, ref selection) == DialogResult.OK)
			{
				ColorSwatch swatch = selection as ColorSwatch;
				if (swatch != null)
				{
					this.preset = swatch;
					this.presetIndex = -1;
					this.SetGroupColor(swatch.GetDisplayColor());
					base.Text = swatch.ToString();
				}
				else
				{
					HsvColor hsvColor = selection as HsvColor;
					if (hsvColor != null)
					{
						this.preset = null;
						this.presetIndex = -1;
						this.SetGroupColor(hsvColor.ToColor());
						base.Text = hsvColor.ToString();
					}
					else
					{
						ChannelGroup channelGroup = selection as ChannelGroup;
						if (channelGroup != null)
						{
							this.preset = null;
							// A slot choice clears the colour, so the panel falls back to its
							// default back colour and shows the slot name.
							this.presetIndex = channelGroup.channelId;
							this.SetGroupColor(Color.Transparent);
							base.Text = channelGroup.channelName;
						}
					}
				}
			}
		}
		base.OnMouseClick(e);
	}
	private void UpdateBackColor()
	{
		if (this.groupColor == Color.Transparent)
		{
			base.BackColor = this.defaultBackColor;
			return;
		}
		base.BackColor = this.groupColor;
	}
	public void SetFixtureGroup(fixtureGroup group)
	{
		this.fixtureGroup = group;
	}
	public fixtureGroup GetFixtureGroup()
	{
		return this.fixtureGroup;
	}
	public void SetGroupColor(Color color)
	{
		this.groupColor = color;
		this.UpdateBackColor();
	}
	public Color GetGroupColor()
	{
		return this.groupColor;
	}
	public ColorSwatch GetPreset()
	{
		return this.preset;
	}
	public int GetPresetIndex()
	{
		return this.presetIndex;
	}
	public void SetDefaultBackColor(Color color)
	{
		this.defaultBackColor = color;
		this.UpdateBackColor();
	}
	public Color GetDefaultBackColor()
	{
		return this.defaultBackColor;
	}
}

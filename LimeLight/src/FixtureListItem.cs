/*
 * Draws a fixture group as a two-column list entry. The left half shows the group's display name
 * in bold above its mode label. Once a fixture is set, the right half shows Default, High and Low
 * rows holding the group's attribute values 0, 1 and 2 for that fixture. SetItemData and
 * SetFixture only store the objects that OnPaint reads and do not repaint, so new data appears on
 * the next paint. The Text property ignores writes, so the base text stays empty.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LimeLight.LLDataStructure;

/// <summary>
/// List item that shows a fixture group with its default, high and low values.
/// </summary>
internal sealed class FixtureListItem : ImageLabel
{
	
	
	private FixtureGroup2 AAttrib;

	private Fixture fixture = null;


	#region constructor:[FixtureListItem]
	public FixtureListItem()
	{
		base.Text = String.Empty;
	}

	#endregion constructor:[FixtureListItem]


	#region OnPaint_[FixtureListItem]

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint (e);
		
		// Nothing beyond the base painting is drawn until SetItemData has supplied a group.
		if(AAttrib != null)
		{
			Graphics g = e.Graphics;
			StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Near;
					
			Font F = new Font(base.Font, FontStyle.Bold);
			// Example: with a padding rectangle at (0,0) sized 200 by 60, the name fills x 0 to
			// 100 and y 0 to 30, and the mode fills x 0 to 100 and y 30 to 60. Integer division
			// drops any odd remainder.
			g.DrawString(this.AAttrib.GetDisplayName(), F, ButtonPainter.GetBlackBrush(), 
				new RectangleF(GetContentPadding().X,GetContentPadding().Y,GetContentPadding().Width / 2, (GetContentPadding().Height/2)),sf);
			g.DrawString(EffectPreset.GetLabel(AAttrib.Mode), 
				Font, ButtonPainter.GetBlackBrush(), 
				new RectangleF(GetContentPadding().X,GetContentPadding().Y + GetContentPadding().Height/2,GetContentPadding().Width / 2, (GetContentPadding().Height/2)),sf);

			if(fixture != null)//if we have a selected fixture
			{
				//get the button size based on the word "Default"
				SizeF button_Size_Array_Name_;
				button_Size_Array_Name_ = g.MeasureString("Default",Font);
				Image Grid_Default_ = ButtonPainter.GetResourceImage("LL_Grid_Weighted_Default_");
				// Centres the grid image vertically against the height of the word Default. The
				// value goes negative when the image is taller than the text, which lifts the
				// image above the row top.
				float draw_Pad_Height = button_Size_Array_Name_.Height / 2f - Grid_Default_.Height/2f;
				string Default_Value = AAttrib.GetAttributeValue(0, fixture);
				// Every row uses the width of the word Default rather than the width of its own
				// label, so the three values start at the same x: label width plus image width
				// plus 2.
				float Grid_Width =  button_Size_Array_Name_.Width + Grid_Default_.Width  + 2;
				
				
				if(Default_Value != String.Empty)//if there is a default value
				{	

					// Rows occupy fixed thirds of the right half, so a row skipped for an empty
					// value leaves a gap. In the 200 by 60 example the rows start at x 100 and at
					// y 0, 20 and 40, each 20 high.
					RectangleF default_Rect = (RectangleF)(new Rectangle(GetContentPadding().X + GetContentPadding().Width / 2 , GetContentPadding().Y, GetContentPadding().Width/2, (GetContentPadding().Height/3)));
					RectangleF default_Rect_Text= new RectangleF(default_Rect.Left + Grid_Width , default_Rect.Y, default_Rect.Width - Grid_Width, default_Rect.Height);
					
					g.DrawString("Default", Font, ButtonPainter.GetBlackBrush(), 
						default_Rect, sf);
					g.DrawImage(Grid_Default_, default_Rect.Left + button_Size_Array_Name_.Width + 1, default_Rect.Top + draw_Pad_Height, Grid_Default_.Width, Grid_Default_.Height);
					g.DrawString(Default_Value,Font,ButtonPainter.GetBlackBrush(),
						default_Rect_Text, sf);
				}

				string High_Value = AAttrib.GetAttributeValue(1, fixture);
				if(High_Value != String.Empty)//if there is a high value
				{	

					RectangleF high_Rect = (RectangleF)(new Rectangle(GetContentPadding().X + GetContentPadding().Width / 2 , GetContentPadding().Y + GetContentPadding().Height/3, GetContentPadding().Width/2, (GetContentPadding().Height/3)));
					RectangleF high_Rect_Text= new RectangleF(high_Rect.Left + Grid_Width , high_Rect.Y, high_Rect.Width - Grid_Width, high_Rect.Height);
					
					g.DrawString("High", Font, ButtonPainter.GetBlackBrush(), 
						high_Rect, sf);
					g.DrawImage(Grid_Default_, high_Rect.Left + button_Size_Array_Name_.Width + 1, high_Rect.Top + draw_Pad_Height, Grid_Default_.Width, Grid_Default_.Height);
					g.DrawString(High_Value,Font,ButtonPainter.GetBlackBrush(),
						high_Rect_Text, sf);
				}
												
				string Low_Value = AAttrib.GetAttributeValue(2, fixture);
				if(Low_Value != String.Empty)//if there is a low value
				{	
			
					RectangleF low_Rect = (RectangleF)(new Rectangle(GetContentPadding().X + GetContentPadding().Width / 2 , GetContentPadding().Y + 2 * GetContentPadding().Height/3, GetContentPadding().Width/2, (GetContentPadding().Height/3)));
					RectangleF low_Rect_Text= new RectangleF(low_Rect.Left + Grid_Width , low_Rect.Y, low_Rect.Width - Grid_Width, low_Rect.Height);
					
					g.DrawString("Low", Font, ButtonPainter.GetBlackBrush(), 
						low_Rect, sf);
					g.DrawImage(Grid_Default_, low_Rect.Left + button_Size_Array_Name_.Width + 1, low_Rect.Top + draw_Pad_Height, Grid_Default_.Width, Grid_Default_.Height);
					g.DrawString(Low_Value,Font,ButtonPainter.GetBlackBrush(),
						low_Rect_Text, sf);
				}
			}

		}//if(AAttrib != null)
	}
	#endregion OnPaint_[FixtureListItem]


	#region Text_[FixtureListItem]

	/// <summary>
	/// Assignments through Text are discarded, so only base.Text, which the constructor sets empty,
	/// is ever seen.
	/// </summary>
	public override string Text
	{
		get{return base.Text;}
		set{}
	}
			


	#endregion Text_[FixtureListItem]


	#region SetItemData_[FixtureListItem]
	/// <summary>
	/// This routine sets the fixture group information
	/// </summary>
	/// <param name="AAttrib"></param>
	public void SetItemData(FixtureGroup2 AAttrib)
	{
		this.AAttrib = AAttrib;
	}
	#endregion SetItemData_[FixtureListItem]


	#region GetFixture_[FixtureListItem]
	
	public Fixture GetFixture()
	{
		return fixture;
	}

	#endregion GetFixture_[FixtureListItem]


	#region SetFixture_[FixtureListItem]
	
	public void SetFixture(Fixture T_Fixture)
	{
		fixture = T_Fixture;
	}

	#endregion SetFixture_[FixtureListItem]


	#region GetItemData_[FixtureListItem]
	
	public FixtureGroup2 GetItemData()
	{
		return AAttrib;
	}
	#endregion GetItemData_[FixtureListItem]
}

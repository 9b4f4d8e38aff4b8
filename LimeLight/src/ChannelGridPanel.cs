/*
 * Draws a scrollable grid of channel cells, one per channel of each universe in the active
 * project, with a labelled bar behind the cells of each fixture. LayoutCells positions only the
 * rows visible at the current scroll offset, gives each cell its fixture channel name, and builds
 * one bar per fixture per row. RedrawBuffer paints bars and cells into an off-screen bitmap that
 * OnPaint copies to the screen, while RedrawLevels repaints only the level boxes. A left click
 * selects a cell and raises selectionChanged. RefreshView raises levelChanged when the selected
 * cell's level differs from the last one seen.
 */
using System;
using System.Collections.Generic;
using LimeLight.LLDataStructure;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using LimeLight;

internal sealed class ChannelGridPanel : UserControl
{
	/// <summary>
	/// One rounded background strip for a fixture within a single grid row, placed at
	/// OffsetX/OffsetY. Its shape exists only after SetSpanCount has been called.
	/// </summary>
	private sealed class FixtureBar
	{
		public int OffsetX;
		public int OffsetY;
		private GraphicsPath path;
		private FixtureItem owner;
		private int width;
		private int spanCount = 1;
		public static int TextOffsetY = 4;
		public static Color BarColor = Color.FromArgb(96, 96, 96);
		public static Color TextColor = Color.FromArgb(192, 192, 192);
		public FixtureBar()
		{
		}
		public FixtureBar(FixtureItem owner, int offsetX, int offsetY)
		{
			this.owner = owner;
			this.OffsetX = offsetX;
			this.OffsetY = offsetY;
		}
		public Fixture GetFixture()
		{
			return this.owner.Fixture;
		}
		public int GetBaseAddress()
		{
			return this.GetFixture().BaseAddress;
		}
		public int GetUniverseId()
		{
			return this.GetFixture().FixtUniverse;
		}
		/// <summary>
		/// Fills the bar shape at its offset, then draws the fixture text in a 16-pixel-high box
		/// inset 4 pixels from each side, TextOffsetY below the top of the bar.
		/// </summary>
		public void Draw(Graphics graphics, Font font)
		{
			Region region = new Region(this.path);
			region.Translate(this.OffsetX, this.OffsetY);
			graphics.FillRegion(new SolidBrush(FixtureBar.BarColor), region);
			StringFormat format = new StringFormat();
			string text = this.GetFixture().ToString();
			// Text wider than the inset box is left-aligned so its start stays visible. Centred
			// text would be clipped at both ends.
			if (graphics.MeasureString(text, font).Width > (float)(this.width - 8))
			{
				format.Alignment = StringAlignment.Near;
			}
			else
			{
				format.Alignment = StringAlignment.Center;
			}
			graphics.DrawString(text, font, new SolidBrush(FixtureBar.TextColor), new Rectangle(this.OffsetX + 4, this.OffsetY + FixtureBar.TextOffsetY, this.width - 8, 16), format);
		}
		public void SetSpanCount(int count)
		{
			this.spanCount = count;
			// The bar covers span cells plus 2 pixels on each side. For span 3 the width is 4 +
			// 3·46 − 6 = 136, and the cells occupy 132 pixels from the bar origin plus 2. The
			// height of 64 combines with the origin 22 above the cell top, leaving a 22-pixel text
			// band above the cells.
			this.width = 4 + this.spanCount * (ChannelCell.CellWidth + 6) - 6;
			this.path = ChannelGridPanel.CreateRoundedRectangle(0, 0, this.width, ChannelCell.CellHeight + 24, 6);
		}
		public int GetSpanCount()
		{
			return this.spanCount;
		}
	}
	/// <summary>
	/// Pairs a fixture with the bars it got in the last layout. A fixture that wraps across rows
	/// gets one bar per row: ResetBar ends the current bar, so the next GetOrCreateBar starts a new
	/// one at the latest origin.
	/// </summary>
	private sealed class FixtureItem : IComparable
	{
		public Fixture Fixture;
		private FixtureBar currentBar;
		private int barX;
		private int barY;
		public List<FixtureBar> bars = new List<FixtureBar>();
		public FixtureItem(Fixture fixture)
		{
			this.Fixture = fixture;
		}
		public void ClearBars()
		{
			this.bars.Clear();
			this.currentBar = null;
		}
		/// <summary>
		/// Sorting relies on this, so the fixture list must hold only FixtureItem entries with
		/// non-null fixtures, or Sort throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			FixtureItem other = obj as FixtureItem;
			if (other == null)
			{
				throw new Exception(StringDecoder.DecryptString(-580175862));
			}
			if (this.Fixture == null || other.Fixture == null)
			{
				throw new Exception(StringDecoder.DecryptString(-580175816));
			}
			return this.Fixture.CompareByAddress(other.Fixture);
		}
		public void ResetBar()
		{
			this.currentBar = null;
		}
		/// <summary>
		/// A bar is created at the origin stored when it is first requested. LayoutCells therefore
		/// calls SetBarOrigin at a segment's first cell before asking for the bar at the segment's
		/// end.
		/// </summary>
		public FixtureBar GetOrCreateBar()
		{
			if (this.currentBar == null)
			{
				this.currentBar = new FixtureBar(this, this.barX, this.barY);
				this.bars.Add(this.currentBar);
			}
			return this.currentBar;
		}
		public void DrawBars(Graphics graphics, Font font)
		{
			foreach (FixtureBar bar in this.bars)
			{
				bar.Draw(graphics, font);
			}
		}
		public void SetBarOrigin(int x, int y)
		{
			this.barX = x;
			this.barY = y;
		}
		public override string ToString()
		{
			string text = StringDecoder.DecryptString(-580173830);
			text += ((this.Fixture == null) ? StringDecoder.DecryptString(-580173950) : this.Fixture.ToString());
			return string.Concat(new object[]
			{
				text,
				StringDecoder.DecryptString(-580173935),
				this.bars.Count,
				StringDecoder.DecryptString(-580173913),
				(this.bars.Count == 1) ? string.Empty : StringDecoder.DecryptString(-580173908),
				StringDecoder.DecryptString(-580167771)
			});
		}
	}
	/// <summary>
	/// One channel square of a universe. Left and Top are rewritten by each layout, and only cells
	/// in the visible range get current positions.
	/// </summary>
	public sealed class ChannelCell
	{
		public int Left;
		public int Top;
		public Universe universe;
		public int channelIndex;
		public string label = string.Empty;
		public ChannelCell()
		{
		}
		public ChannelCell(Universe universe, int channelIndex)
		{
			this.universe = universe;
			this.channelIndex = channelIndex;
		}
		public static int CellWidth = 40;
		public static int CellHeight = 40;
		public static int numberX = CellWidth / 2;
		public static int numberTop = 4;
		public static int LabelOffsetY = 0;
		public static int LabelRectY = 11;
		public static int levelX = CellWidth / 2;
		public static int levelY = 23;
		/// <summary>
		/// The level box sits in the lower part of the cell. Draw cuts it out of the filled shape
		/// and DrawLevel paints it black.
		/// </summary>
		private static Rectangle levelRect = new Rectangle(4, 22, CellWidth - 8, 14);
		private static GraphicsPath cellPath = ChannelGridPanel.CreateRoundedRectangle(0, 0, CellWidth, CellHeight, 4);
		public static Color CellColor = Color.FromArgb(48, 48, 48);
		public static Color SelectedColor = ButtonPainter.GetGreenColor();
		public static Color NumberColor = Color.FromArgb(192, 192, 192);
		public static Color LabelColor = Color.FromArgb(224, 224, 224);
		public static int LevelBase = 127;
		public static int LevelRange = 128;
		public byte GetLevel()
		{
			return this.universe.GetLevel(this.channelIndex);
		}
		public bool Contains(Point point)
		{
			// The bounds are half-open, so a point on the right or bottom edge belongs to no cell.
			return point.X >= this.Left && point.X < this.Left + ChannelCell.CellWidth && point.Y >= this.Top && point.Y < this.Top + ChannelCell.CellHeight;
		}
		public void Draw(Graphics graphics, Font font, bool selected)
		{
			Region region = new Region(ChannelCell.cellPath);
			region.Translate(this.Left, this.Top);
			region.Exclude(new Rectangle(this.Left + ChannelCell.levelRect.X, this.Top + ChannelCell.levelRect.Y, ChannelCell.levelRect.Width, ChannelCell.levelRect.Height));
			graphics.FillRegion(new SolidBrush(selected ? ChannelCell.SelectedColor : ChannelCell.CellColor), region);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.Trimming = StringTrimming.None;
			format.FormatFlags = (StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
			// Without a label the channel number sits 4 pixels down. With a label it moves to the
			// top edge, which leaves room for the label box at 11.
			int y = (this.label == string.Empty) ? (this.Top + ChannelCell.numberTop) : (this.Top + ChannelCell.LabelOffsetY);
			// Channels are stored zero-based but shown one-based: channelIndex 0 is drawn as "1".
			graphics.DrawString((this.channelIndex + 1).ToString(), font, new SolidBrush(ChannelCell.NumberColor), (float)(this.Left + ChannelCell.numberX), (float)y, format);
			this.DrawLevel(graphics, font);
			if (this.label != string.Empty)
			{
				Font labelFont = new Font(font.FontFamily, 7f, FontStyle.Regular);
				SizeF size = graphics.MeasureString(this.label, labelFont);
				if (size.Width > ChannelCell.CellWidth - 8)
				{
					format.Alignment = StringAlignment.Near;
				}
				else
				{
					format.Alignment = StringAlignment.Center;
				}
				graphics.DrawString(this.label, labelFont, new SolidBrush(ChannelCell.LabelColor), new Rectangle(this.Left + 3, this.Top + ChannelCell.LabelRectY, ChannelCell.CellWidth - 8, 10), format);
			}
		}
		public void DrawLevel(Graphics graphics, Font font)
		{
			graphics.FillRectangle(Brushes.Black, this.Left + ChannelCell.levelRect.X, this.Top + ChannelCell.levelRect.Y, ChannelCell.levelRect.Width, ChannelCell.levelRect.Height);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			byte level = this.universe.GetLevel(this.channelIndex);
			// Maps the level to a grey between LevelBase and LevelBase + LevelRange. Level 0 gives
			// 127, 128 gives about 191, and 255 gives 255, so higher levels are drawn brighter.
			int shade = ChannelCell.LevelBase + (int)((float)level / 255f * (float)ChannelCell.LevelRange);
			graphics.DrawString(level.ToString(), font, new SolidBrush(Color.FromArgb(shade, shade, shade)), (float)(this.Left + ChannelCell.levelX), (float)(this.Top + ChannelCell.levelY), format);
		}
	}
	private delegate void RefreshAction();
	private event EventHandler selectionChanged;
	private event EventHandler levelChanged;
	/// <summary>
	/// The top margin of 26 leaves space for the first row's fixture bar text.
	/// </summary>
	private static Padding GridMargin = new Padding(6, 26, 22, 6);
	private Bitmap buffer;
	private List<ChannelCell> cells = new List<ChannelCell>();
	private List<FixtureItem> fixtures = new List<FixtureItem>();
	private int columns = 1;
	private int rows = 1;
	/// <summary>
	/// Pixel offset into the full grid, taken from the scroll bar value.
	/// </summary>
	private int scrollOffset;
	/// <summary>
	/// firstVisible and endVisible bound the cell indices placed by the last layout. Drawing, level
	/// repaint and hit testing iterate only this range.
	/// </summary>
	private int firstVisible;
	private int endVisible;
	private VScrollBar scrollBar;
	/// <summary>
	/// Range of fixture indices that got bars in the last layout, or −1 when no visible cell
	/// belongs to a fixture.
	/// </summary>
	private int firstFixture = -1;
	private int lastFixture = -1;
	private int selectedIndex = -1;
	/// <summary>
	/// The level of the selected cell at the last check. It starts at −1, so the first check with a
	/// selection raises levelChanged.
	/// </summary>
	private int lastLevel = -1;
	private RefreshAction refreshAction;
	public ChannelGridPanel()
	{
		// Kept as a delegate so RefreshView can marshal itself to the UI thread.
		this.refreshAction = new RefreshAction(this.RefreshView);
		this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		// InitializeComponent must run first, because LayoutCells, reached through LoadItems, uses
		// the scroll bar.
		this.InitializeComponent();
		// One scroll-arrow step is one row pitch: a 40-pixel cell plus a 26-pixel gap.
		this.scrollBar.SmallChange = ChannelCell.CellHeight + 26;
		this.LoadItems();
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSelectionChanged(EventHandler handler)
	{
		this.selectionChanged += handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSelectionChanged(EventHandler handler)
	{
		this.selectionChanged -= handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddLevelChanged(EventHandler handler)
	{
		this.levelChanged += handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveLevelChanged(EventHandler handler)
	{
		this.levelChanged -= handler;
	}
	/// <summary>
	/// Returns the first fixture in list order whose universe matches and whose channels
	/// BaseAddress through BaseAddress + ChanCount − 1 contain the given channel. The channel is
	/// compared as a zero-based cell index.
	/// </summary>
	public int FindFixtureIndex(int channel, int universeId)
	{
		for (int i = 0; i < this.fixtures.Count; i++)
		{
			FixtureItem item = this.fixtures[i];
			if (item.Fixture.FixtUniverse == universeId && (channel == item.Fixture.BaseAddress || (channel > item.Fixture.BaseAddress && channel < item.Fixture.BaseAddress + item.Fixture.ChanCount)))
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Appends cells and fixtures, and sorts the fixtures after each universe. The grid order is
	/// therefore universe order, then channel order.
	/// </summary>
	public void LoadItems()
	{
		if (AppController.ActiveProject() != null)
		{
			for (int i = 0; i < AppController.ActiveProject().GetUniverseCount(); i++)
			{
				Universe universe = AppController.ActiveProject().GetFirstUniverse(i);
				if (universe != null)
				{
					for (int j = 0; j < universe.ChannelCount; j++)
					{
						this.cells.Add(new ChannelCell(universe, j));
					}
					foreach (Fixture fixture in universe.Fixtures)
					{
						this.fixtures.Add(new FixtureItem(fixture));
					}
					this.fixtures.Sort();
				}
			}
		}
		this.LayoutCells();
	}
	protected override void OnPaint(PaintEventArgs e)
	{
		if (this.buffer == null)
		{
			this.RedrawBuffer();
		}
		if (this.buffer != null)
		{
			e.Graphics.DrawImageUnscaled(this.buffer, 0, 0);
		}
	}
	/// <summary>
	/// The bitmap is rebuilt at the new size, and RedrawBuffer triggers a new layout whenever the
	/// size changes.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		if (base.Width > 0 && base.Height > 0)
		{
			if (this.scrollBar != null)
			{
				this.scrollBar.Left = base.Width - this.scrollBar.Width;
				this.scrollBar.Height = base.Height;
			}
			this.RedrawBuffer();
			this.Refresh();
		}
	}
	private void LayoutCells()
	{
		// Integer division truncates toward zero. At scrollOffset 0, firstRow = −26 / 66 = 0 and
		// rowRemainder = −26, so the first row is drawn 26 pixels down at the margin. At 100,
		// firstRow = 1 and rowRemainder = 8, so row 1 starts 8 pixels above the top.
		int firstRow = (this.scrollOffset - ChannelGridPanel.GridMargin.Top) / (ChannelCell.CellHeight + 26);
		int rowRemainder = this.scrollOffset - ChannelGridPanel.GridMargin.Top - firstRow * (ChannelCell.CellHeight + 26);
		// Fits as many 46-pixel column pitches as the width allows after the margins, adding back
		// the gap that the last column does not need. A width of 500 gives 478 / 46 = 10.
		this.columns = (base.Width - ChannelGridPanel.GridMargin.Horizontal + 6) / (ChannelCell.CellWidth + 6);
		if (this.columns < 1)
		{
			this.columns = 1;
		}
		// One extra row covers a partly visible row at the bottom. A height of 300 at offset 0
		// gives 274 / 66 + 1 = 5 rows.
		this.rows = (base.Height + 26 + rowRemainder) / (ChannelCell.CellHeight + 26) + 1;
		if (this.rows < 1)
		{
			this.rows = 1;
		}
		int index = this.firstVisible = firstRow * this.columns;
		this.endVisible = this.firstVisible + this.columns * this.rows;
		int y = -rowRemainder;
		int fixtureIndex = -1;
		int lastChannel = 0;
		int span = 0;
		this.firstFixture = -1;
		this.lastFixture = -1;
		for (int row = 0; row < this.rows; row++)
		{
			int x = ChannelGridPanel.GridMargin.Left;
			for (int column = 0; column < this.columns; column++)
			{
				if (index >= this.cells.Count)
				{
					break;
				}
				this.cells[index].Left = x;
				this.cells[index].Top = y;
				// A fixture is looked up only when no segment is open. The first visible cell
				// therefore finds a fixture that began in an earlier, scrolled-off row.
				if (fixtureIndex < 0)
				{
					fixtureIndex = this.FindFixtureIndex(this.cells[index].channelIndex, this.cells[index].universe.UniID);
					if (fixtureIndex >= 0)
					{
						// Drops the bars from the previous layout before this pass adds new ones.
						this.fixtures[fixtureIndex].ClearBars();
						Fixture fixture = this.fixtures[fixtureIndex].Fixture;
						lastChannel = fixture.BaseAddress + fixture.ChanCount - 1;
					}
				}
				if (fixtureIndex >= 0)
				{
					if (this.firstFixture < 0)
					{
						this.firstFixture = fixtureIndex;
					}
					this.lastFixture = fixtureIndex;
					Fixture current = this.fixtures[fixtureIndex].Fixture;
					// The channel name index is the cell's position inside the fixture, counted
					// from its base address.
					this.cells[index].label = current.GetChannelName(this.cells[index].channelIndex - current.BaseAddress);
					if (span == 0)
					{
						this.fixtures[fixtureIndex].SetBarOrigin(x + -2, y + -22);
					}
					span++;
					// The fixture's last channel closes the segment and sizes its bar. Cleared
					// state lets the next cell start a new lookup.
					if (this.cells[index].channelIndex >= lastChannel)
					{
						this.fixtures[fixtureIndex].GetOrCreateBar().SetSpanCount(span);
						fixtureIndex = -1;
						span = 0;
					}
				}
				x += ChannelCell.CellWidth + 6;
				index++;
			}
			y += ChannelCell.CellHeight + 26;
			// A fixture still open at the row end gets its bar closed here. It continues on the
			// next row with a new bar and a new origin.
			if (fixtureIndex >= 0)
			{
				this.fixtures[fixtureIndex].GetOrCreateBar().SetSpanCount(span);
				this.fixtures[fixtureIndex].ResetBar();
				span = 0;
			}
			if (index >= this.cells.Count)
			{
				break;
			}
		}
		// Ceiling of cells / columns. 512 cells in 10 columns give 52 rows.
		int totalRows = this.cells.Count / this.columns;
		if (this.cells.Count % this.columns > 0)
		{
			totalRows++;
		}
		// Content height with no gap after the last row. 52 rows give 52·66 − 26 + 32 = 3438.
		int totalHeight = totalRows * (ChannelCell.CellHeight + 26) - 26 + ChannelGridPanel.GridMargin.Vertical;
		if (totalHeight <= base.Height)
		{
			this.scrollBar.Enabled = false;
			// Everything fits, so a leftover offset would leave the grid shifted. The layout is
			// redone at offset 0, and this recursion ends because the offset is then 0.
			if (this.scrollOffset != 0)
			{
				this.scrollOffset = 0;
				this.scrollBar.Value = 0;
				this.LayoutCells();
			}
			return;
		}
		this.scrollBar.Enabled = true;
		// Keeps Value within the new Maximum. The range runs in pixels, and LargeChange is one
		// screen height.
		if (this.scrollBar.Value > totalHeight)
		{
			this.scrollBar.Value = totalHeight;
		}
		this.scrollBar.Maximum = totalHeight;
		this.scrollBar.LargeChange = base.Height;
	}
	private void RedrawBuffer()
	{
		// Layout is redone only when the bitmap is missing or the control size has changed. Scroll
		// changes call LayoutCells themselves.
		if (this.buffer == null || this.buffer.Width != base.Width || this.buffer.Height != base.Height)
		{
			this.LayoutCells();
			this.buffer = new Bitmap(base.Width, base.Height);
		}
		using (Graphics graphics = Graphics.FromImage(this.buffer))
		{
			graphics.Clear(Color.Black);
			Font font = new Font(this.Font.FontFamily, 8f, FontStyle.Bold);
			// Bars are painted before cells, so the cells cover the bar body and only the text
			// band and edges show.
			if (this.firstFixture >= 0 && this.lastFixture >= 0)
			{
				for (int i = this.firstFixture; i <= this.lastFixture; i++)
				{
					this.fixtures[i].DrawBars(graphics, font);
				}
			}
			for (int j = this.firstVisible; j < this.endVisible; j++)
			{
				if (j >= this.cells.Count)
				{
					break;
				}
				this.cells[j].Draw(graphics, font, j == this.selectedIndex);
			}
		}
	}
	/// <summary>
	/// Only the level boxes change here, so the rest of the buffer is kept and a full redraw
	/// happens only when no buffer exists yet.
	/// </summary>
	private void RedrawLevels()
	{
		if (this.buffer == null)
		{
			this.RedrawBuffer();
			return;
		}
		using (Graphics graphics = Graphics.FromImage(this.buffer))
		{
			Font font = new Font(this.Font.FontFamily, 8f, FontStyle.Bold);
			for (int i = this.firstVisible; i < this.endVisible; i++)
			{
				if (i >= this.cells.Count)
				{
					break;
				}
				this.cells[i].DrawLevel(graphics, font);
			}
		}
	}
	private void CheckLevelChanged()
	{
		if (this.selectedIndex >= 0)
		{
			int level = (int)this.cells[this.selectedIndex].GetLevel();
			if (this.lastLevel != level && this.levelChanged != null)
			{
				this.levelChanged(this, new EventArgs());
			}
			this.lastLevel = level;
		}
	}
	/// <summary>
	/// A hit reselects, repaints and raises selectionChanged. The scan stops silently at the end of
	/// the cell list.
	/// </summary>
	protected override void OnMouseClick(MouseEventArgs e)
	{
		base.OnMouseClick(e);
		if (e.Button == MouseButtons.Left)
		{
			for (int i = this.firstVisible; i < this.endVisible; i++)
			{
				if (i >= this.cells.Count)
				{
					return;
				}
				if (this.cells[i].Contains(e.Location))
				{
					this.selectedIndex = i;
					this.RedrawBuffer();
					this.Refresh();
					if (this.selectionChanged != null)
					{
						this.selectionChanged(this, new EventArgs());
					}
				}
			}
		}
	}
	public void RefreshView()
	{
		// Levels may be updated off the UI thread. In that case the whole refresh is posted rather
		// than run directly.
		if (base.InvokeRequired)
		{
			base.BeginInvoke(this.refreshAction);
			return;
		}
		this.RedrawLevels();
		this.Refresh();
		this.CheckLevelChanged();
	}
	public ChannelCell GetSelectedCell()
	{
		if (this.selectedIndex < 0)
		{
			return null;
		}
		return this.cells[this.selectedIndex];
	}
	/// <summary>
	/// Builds a closed path with a quarter-circle arc at each corner and straight edges between
	/// them. Each arc's bounding square has a side of twice the radius.
	/// </summary>
	private static GraphicsPath CreateRoundedRectangle(int x, int y, int width, int height, int radius)
	{
		int right = x + width;
		int bottom = y + height;
		int innerRight = right - radius;
		int innerBottom = bottom - radius;
		int innerLeft = x + radius;
		int innerTop = y + radius;
		int diameter = radius * 2;
		int arcRight = right - diameter;
		int arcBottom = bottom - diameter;
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.StartFigure();
		graphicsPath.AddArc(x, y, diameter, diameter, 180f, 90f);
		graphicsPath.AddLine(innerLeft, y, innerRight, y);
		graphicsPath.AddArc(arcRight, y, diameter, diameter, 270f, 90f);
		graphicsPath.AddLine(right, innerTop, right, innerBottom);
		graphicsPath.AddArc(arcRight, arcBottom, diameter, diameter, 0f, 90f);
		graphicsPath.AddLine(innerRight, bottom, innerLeft, bottom);
		graphicsPath.AddArc(x, arcBottom, diameter, diameter, 90f, 90f);
		graphicsPath.AddLine(x, innerBottom, x, innerTop);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
	protected override void OnMouseWheel(MouseEventArgs e)
	{
		base.OnMouseWheel(e);
		if (this.scrollBar.Enabled)
		{
			int value = this.scrollBar.Value - e.Delta;
			// The highest value a user can scroll to is Maximum − LargeChange + 1. The new value
			// is clamped to this and to Minimum, and a wheel notch moves the view by Delta pixels.
			int maxValue = this.scrollBar.Maximum - this.scrollBar.LargeChange + 1;
			if (value < this.scrollBar.Minimum)
			{
				this.scrollBar.Value = this.scrollBar.Minimum;
				return;
			}
			if (value > maxValue)
			{
				this.scrollBar.Value = maxValue;
				return;
			}
			this.scrollBar.Value = value;
		}
	}
	/// <summary>
	/// Focus on hover lets the wheel scroll the grid without a click first.
	/// </summary>
	protected override void OnMouseHover(EventArgs e)
	{
		base.OnMouseHover(e);
		this.Focus();
	}
	/// <summary>
	/// The scroll bar's ValueChanged handler turns every value change into a new offset, layout and
	/// full repaint.
	/// </summary>
	private void InitializeComponent()
	{
		this.scrollBar = new VScrollBar();
		this.SuspendLayout();
		this.scrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.scrollBar.Location = new Point(134, 0);
		this.scrollBar.Name = StringDecoder.DecryptString(-580173901);
		this.scrollBar.Size = new Size(16, 126);
		this.scrollBar.TabIndex = 0;
		this.scrollBar.ValueChanged += delegate(object sender, EventArgs args)
		{
			this.scrollOffset = this.scrollBar.Value;
			this.LayoutCells();
			this.RedrawBuffer();
			this.Refresh();
		};
		base.Controls.Add(this.scrollBar);
		base.Name = StringDecoder.DecryptString(-580174013);
		this.ResumeLayout(false);
	}
}

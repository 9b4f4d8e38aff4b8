/*
 * Draws a LevelTrack as a row of 40-pixel swatches with a marker image at the current position,
 * and turns clicks and left-button drags into a selection of item index plus fraction.
 * ComputeSelection stores the selection and marker offset, DoIt repaints, and RaiseValueChanged
 * sends the swatch palette's interpolated level to handlers added through AddValueChanged.
 * SetSelection sets the same state from code; SetBoundsCore sizes the control to the item count,
 * and DoIt posts repaints through BeginInvoke when called off the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LimeLight.LLDataStructure;

public class SequenceStrip : FocusablePanel
{
	#region Data
	private EventHandler ValueChangedEvent;		// event handler
	public bool isFrozen;
	public bool snapEnabled;
	protected int PaintOffset;
	protected int DrawnCount;
	protected NameValuePair ColorScheme;
	protected int HorizontalPadding;
	protected int VerticalPadding;
	private int lastError;
	private LevelTrack sequence;
	private bool markerHidden;
	private RefreshDelegate refreshDelegate;
	private IContainer components;
	/// <summary>
	/// -1 means no selection yet; with animLevel it lets SetSelection skip repainting an unchanged
	/// selection.
	/// </summary>
	private int selectedIndex = -1;

	/// <summary>
	/// Fraction through the selected item, 0 to 1, or -1 before any selection.
	/// </summary>
	private float animLevel = -1; 
	private volatile bool canDraw = true;
	#endregion

	#region Constructors
	public SequenceStrip()
	{
		refreshDelegate = new RefreshDelegate(Refresh);
		Skin.SkipFill = true;
		InitializeComponent();
		SetSequence(null);
		ColorScheme = AttributeKeys.GetFileCategory();
		PaintOffset = 0;
		isFrozen = false;
	}
	#endregion

	#region Delegates
	private delegate void RefreshDelegate();
	#endregion

	#region Public Methods
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddValueChanged(EventHandler handler)
	{
		ValueChangedEvent += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveValueChanged(EventHandler handler)
	{
		ValueChangedEvent -= handler;
	}

	/// <summary>
	/// Exceptions from computing the level or from a handler are logged and not rethrown.
	/// </summary>
	public void RaiseValueChanged(int index, float fraction)
	{
		try
		{
			float level = GetLevelAt(index, fraction);
			if (ValueChangedEvent != null)
				ValueChangedEvent(this, new ValueEventArgs2(level));
		}
		catch (Exception ex)
		{
			AppController.TryLog(this, ex.Message, StringDecoder.DecryptString(-580181145));
			lastError = 0;
		}
	}

	public void SetSelection(int index, float fraction)
	{
		if (index < 0 || index >= sequence.GetItemCount())
			return;
		if (fraction < 0f)
			fraction = 0f;
		else if (fraction > 1f)
			fraction = 1f;
		// No repaint when the selection is unchanged and the marker already shows.
		if (index == selectedIndex && fraction == animLevel && !markerHidden)
			return;
		markerHidden = false;
		selectedIndex = index;
		animLevel = fraction;
		// Marker offset in pixels; for a scroll palette the fraction moves it across the gap
		// between this swatch's third channel and the next one's, or UpperBound after the last
		// item: index 2, fraction 0.5, channels 10 and 30 give 80 + 10 = 90.
		int offset = index * ItemSize();
		if (sequence.GetPaletteType() == __palType.scroll && fraction > 0f)
		{
			int start, end;
			ColorSwatch current = sequence.GetItemChecked(index);
			start = current.GetThirdChannel();
			int nextIndex = index + 1;
			if (nextIndex < sequence.GetItemCount())
			{
				ColorSwatch next = sequence.GetItemChecked(nextIndex);
				end = next.GetThirdChannel();
			}
			else
			{
				end = sequence.UpperBound;
			}
			offset += (int)(fraction * (end - start));
		}
		PaintOffset = offset;
		DoIt();
	}

	public void HideMarker()
	{
		markerHidden = true;
		// On the UI thread no repaint is forced; the marker disappears at the next paint.
		if (InvokeRequired)
			DoIt();
	}

	public LevelTrack GetSequence()
	{
		return sequence;
	}

	public void SetSequence(LevelTrack track)
	{
		sequence = track;
		// Assigning Size runs SetBoundsCore, which replaces 0x0 with the size for the new item
		// count.
		Size = new Size(0, 0);
		DoIt();
	}

	public int GetLastError()
	{
		if (GetSequence() == null)
			return 0;
		return lastError;
	}
	#endregion

	#region Overridden Methods

	protected int ItemSize()
	{
		return 40;
	}

	/// <summary>
	/// Requested width and height are ignored: width is item count times 40 plus the width not used
	/// by content, height 40 plus the same vertical amount, e.g. 5 items with 6 pixels padding give
	/// 206.
	/// </summary>
	protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
	{
		HorizontalPadding = Width - GetContentPadding().Width;
		VerticalPadding = Height - GetContentPadding().Height;
		int newWidth;
		if (GetSequence() != null)
			newWidth = GetSequence().GetItemCount() * ItemSize() + HorizontalPadding;
		else
			newWidth = ItemSize() + HorizontalPadding;
		base.SetBoundsCore(x, y, newWidth, ItemSize() + VerticalPadding, specified);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		if (GetSequence() == null || PaintOffset < 0 || isFrozen)
			return;
		canDraw = false;
		Graphics g = e.Graphics;
		Brush brush;
		int pos = 0;
		DrawnCount = 0;
		ImageSwatch imageSwatch;
		foreach (ColorSwatch swatch in GetSequence())
		{
			DrawnCount++;
			// One color format marks image swatches; they are cast to ImageSwatch and drawn from
			// their bitmap, or as a gray square if it has none.
			if (swatch.GetColorFormat() != StringDecoder.DecryptString(-580167249))
			{
				brush = new SolidBrush(swatch.GetDisplayColor());
				g.FillRectangle(brush, GetContentPadding().Left + pos++ * ItemSize(), GetContentPadding().Top, ItemSize(), ItemSize());
			}
			else
			{
				imageSwatch = (ImageSwatch)swatch;
				if (imageSwatch.GetBitmap() != null)
				{
					Bitmap bitmap = imageSwatch.GetBitmap();
					lock (bitmap)
					{
						g.DrawImage(imageSwatch.GetBitmap(), GetContentPadding().Left + pos++ * ItemSize(), GetContentPadding().Top, ItemSize(), ItemSize());
						continue;
					}
				}
				g.FillRectangle(Brushes.Gray, GetContentPadding().Left + pos++ * ItemSize(), GetContentPadding().Top, ItemSize(), ItemSize());
			}
		}
		DrawCursorImage(g);
		canDraw = true;
	}

	protected void DrawCursorImage(Graphics g)
	{
		if (!markerHidden)
			g.DrawImageUnscaled(ButtonPainter.GetShadowImage(), new Point(PaintOffset + GetContentPadding().Left - 4, 0));
	}

	protected void DoIt()
	{
		if (InvokeRequired)
			BeginInvoke(refreshDelegate);
		else
			Refresh();
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		canDraw = false;
		int index;
		float fraction;
		if (ComputeSelection(e, out index, out fraction) >= 0)
		{
			DoIt();
			RaiseValueChanged(index, fraction);
		}
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left)
		{
			// Dragging reuses the click logic, so the selection and reported level follow the
			// pointer.
			OnMouseDown(e);
			if (FormManager.GetMainWindow() != null && sequence != null && selectedIndex >= 0 && selectedIndex < sequence.GetItemCount())
			{
				string text = GetStatusText(selectedIndex);
				FormManager.GetMainWindow().showStatusWithIcon(text, StringDecoder.DecryptString(-580172388));
				return;
			}
		}
		else
		{
			int index;
			// Hovering only reads the index under the pointer for the status line; a -1 result
			// means no sequence and stops evaluation before GetItemCount.
			if (ComputeSnapPosition(e, out index) >= 0 && index >= 0 && index < sequence.GetItemCount() && FormManager.GetMainWindow() != null)
			{
				string text = GetStatusText(index);
				FormManager.GetMainWindow().showStatusWithIcon(text, StringDecoder.DecryptString(-580172388));
			}
		}
	}

	protected int ComputeSnapPosition(MouseEventArgs e, out int index)
	{
		if (GetSequence() == null)
		{
			AppController.LogNormal(this, StringDecoder.DecryptString(-580174737));
			index = 0;
			return -1;
		}
		markerHidden = false;
		int xpos = e.X - GetContentPadding().Left;
		// The pointer is treated as the centre of a 40-pixel item and clamped to the content
		// width.
		int pos = xpos - ItemSize() / 2;
		int max = GetContentPadding().Width - ItemSize();
		if (pos < 0)
			pos = 0;
		else if (pos > max)
			pos = max;
		if (GetSequence().GetPaletteType() == __palType.snap || snapEnabled)
		{
			index = xpos / ItemSize();
			pos = index * ItemSize();
		}
		else
		{
			index = pos / ItemSize();
		}
		return pos;
	}

	protected int ComputeSelection(MouseEventArgs e, out int index, out float fraction)
	{
		if (GetSequence() == null)
		{
			AppController.LogNormal(this, StringDecoder.DecryptString(-580174737));
			index = 0;
			fraction = 0f;
			return -1;
		}
		markerHidden = false;
		int xpos = e.X - GetContentPadding().Left;
		int pos = xpos - ItemSize() / 2;
		int max = GetContentPadding().Width - ItemSize();
		if (pos < 0)
			pos = 0;
		else if (pos > max)
			pos = max;
		// Example with content starting at x 0, width 200, pointer at 130: free mode gives pos
		// 110, index 2, fraction 0.75; snap mode gives index 3, pos 120, fraction 0, with the
		// index capped at the last item.
		if (GetSequence().GetPaletteType() == __palType.snap || snapEnabled)
		{
			index = Math.Min(xpos / ItemSize(), GetSequence().GetItemCount() - 1);
			fraction = 0f;
			pos = index * ItemSize();
		}
		else
		{
			index = pos / ItemSize();
			fraction = (float)pos / (float)ItemSize() - index;
		}
		// Stored so the next paint places the marker at pos and SetSelection sees the current
		// selection.
		selectedIndex = index;
		animLevel = fraction;
		PaintOffset = pos;
		return pos;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// The level comes from the item's palette interpolated at the fraction; 0 is returned, after
	/// logging, when no sequence is set.
	/// </summary>
	private float GetLevelAt(int index, float fraction)
	{
		if (sequence == null)
		{
			AppController.LogNormal(this, StringDecoder.DecryptString(-580174796));
			return 0f;
		}
		ColorSwatch swatch = sequence.GetItemChecked(index);
		return swatch.Palette.Interpolate(fraction);
	}

	private string GetStatusText(int index)
	{
		if (sequence == null)
		{
			AppController.LogNormal(this, StringDecoder.DecryptString(-580180999));
			return string.Empty;
		}
		ColorSwatch swatch = sequence.GetItemChecked(index);
		if (swatch is ImageSwatch)
			return StringDecoder.DecryptString(-580181181) + swatch.GetColorValue();
		return StringDecoder.DecryptString(-580181162) + swatch.GetColorValue();
	}

	#endregion

	private void InitializeComponent()
	{
		SuspendLayout();
		Name = StringDecoder.DecryptString(-580181238);
		Size = new Size(703, 97);
		ResumeLayout(false);
	}
}

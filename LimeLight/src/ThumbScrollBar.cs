/*
 * Custom-drawn scroll bar that renders its arrows, track and thumb into one cached bitmap and
 * paints that bitmap. Mouse presses, drags and the public setters route each new position through
 * SetPos, which raises the scroll event before storing the value. InitTrack then rebuilds the
 * bitmap, queuing the work on the owner control when called off the UI thread. Range setters pull
 * the position and step sizes back into the new range.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal sealed class ThumbScrollBar : Control
{
	/// <summary>
	/// Raised by OnScroll; listeners are added and removed under a lock on this instance.
	/// </summary>
	private event ScrollEventHandler _evtScroll;


	private Orientation _enmOrientation;

	/// <summary>
	/// Length along the scroll axis in pixels; the cross axis is always 16.
	/// </summary>
	private int _intScrollLength = 200;
	private int _intMin = 0;
	private int _intMax = 255;
	private int _intPos = 0;
	private int _intLargeChange = 10;
	private int _intSmallChange = 1;

	// Track bitmap
	private Bitmap _imgTrack;

	// Client bounding rectangles
	private Rectangle _rctThumbTrack = new Rectangle();
	/// <summary>
	/// Hit-test areas in bitmap coordinates, rebuilt on each redraw; the back arrow is always the
	/// 14-pixel square at the top-left corner.
	/// </summary>
	private Rectangle _rctThumb = new Rectangle();
	private Rectangle _rctArrowHead = new Rectangle();
	private Rectangle _rctArrowBack = new Rectangle();

	// Thumb dragging point
	private Point _pntThumbDrag = new Point();

	// Scroll bar location
	private Point _pntScrollBar = new Point();

	// Scrollbar track length in pixels
	private int _intTrackLength;

	// Thread-safe delegates
	private delegate void DrawAction();
	private DrawAction _mtdInitTrack;

	// Transform target control
	private Control _ctlTransformOwner;

	public ThumbScrollBar()
		: this(null)
	{
		// Empty
	}

	public ThumbScrollBar(Control owner)
	{
		_mtdInitTrack = new DrawAction(this.InitTrackHelper);
		_ctlTransformOwner = owner;
	}

	// Synchronized
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddScrollListener(ScrollEventHandler evt)
	{
		_evtScroll += evt;
	}

	// Synchronized
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveScrollListener(ScrollEventHandler evt)
	{
		_evtScroll -= evt;
	}

	private int GetPos()
	{
		return _intPos;
	}

	private void SetPos(int pos)
	{
		SetPos(pos, null);
	}

	private void SetPos(int pos, object source)
	{
		// Listeners run while _intPos still holds the old value; the new one is stored only after
		// they return.
		OnScroll(_intPos, pos, source);
		_intPos = pos;
	}

	private void InitTrack()
	{
		// Custom cross control invocation
		if (InvokeRequired)
		{
			// Off the UI thread the redraw is only queued and has not happened when InitTrack
			// returns; with no owner the call throws.
			if (_ctlTransformOwner != null)
			{
				_ctlTransformOwner.BeginInvoke(_mtdInitTrack);
			}
			else
			{
				throw new LightingException(StringDecoder.DecryptString(-580237544));
			}
		}
		else
		{
			InitTrackHelper();
		}
	}


	public void SetLargeChange(int change)
	{
		// Caps the step at the range width, so with range 0..255 a request of 300 becomes 255.
		if (change > (_intMax - _intMin))
		{
			_intLargeChange = _intMax - _intMin;
		}
		else
		{
			_intLargeChange = change;
		}
	}

	public int GetLargeChange()
	{
		return _intLargeChange;
	}

	public void SetSmallChange(int change)
	{
		if (change > (_intMax - _intMin))
		{
			_intSmallChange = _intMax - _intMin;
		}
		else
		{
			_intSmallChange = change;
		}
	}

	public int GetSmallChange()
	{
		return _intSmallChange;
	}

	private void InitTrackHelper()
	{
		int intTrackWidth, intTrackHeight;

		// Scroll bar specification
		if (_enmOrientation == Orientation.Horizontal)
		{
			intTrackWidth = _intScrollLength;
			intTrackHeight = 16;
		}
		else
		{
			intTrackWidth = 16;
			intTrackHeight = _intScrollLength;
		}

		// Create new one, if none or size changed
		if (_imgTrack != null)
		{
			// A new bitmap is made, and the control resized to it, only when the required size
			// differs.
			if (_imgTrack.Width != intTrackWidth || _imgTrack.Height != intTrackHeight)
			{
				_imgTrack = new Bitmap
					(intTrackWidth, intTrackHeight);
				Size = _imgTrack.Size;
			}
		}
		else
		{
			_imgTrack = new Bitmap
				(intTrackWidth, intTrackHeight);
			Size = _imgTrack.Size;
		}

		// Rendering scroll bar
		using (Graphics grpTrack = Graphics.FromImage(_imgTrack))
		{
			grpTrack.Clear(ButtonPainter.GetForeColor());

			Brush brhArrow =
				ButtonPainter.GetForeBrush();
			Brush brhTrack =
				ButtonPainter.GetDarkSlateBrush();

			PointF[] pntsForward = new PointF[3];
			PointF[] pntsBackward = new PointF[3];
			// Start of the far arrow cell; with the default length 200 it begins at 184.
			int intArray = _intScrollLength - 16;
			int intArrowX, intArrowY;

			if (_enmOrientation == Orientation.Horizontal)
			{
				// Construct arrow point array

				intArrowX = _intScrollLength - 16 + 1;
				intArrowY = 1;

				pntsBackward[0] = new PointF(16.0f * 2.0f / 3.0f, 4.0f);
				pntsBackward[1] = new PointF(16.0f * 2.0f / 3.0f, 12.0f);
				pntsBackward[2] = new PointF(16.0f / 3.0f, 8.0f);

				pntsForward[0] = new PointF(intArray + 16.0f / 3.0f, 4.0f);
				pntsForward[1] = new PointF(intArray + 16.0f / 3.0f, 12.0f);
				pntsForward[2] = new PointF(intArray + 16.0f * 2.0f / 3.0f, 8.0f);
			}
			else
			{
				intArrowX = 1;
				intArrowY = _intScrollLength - 16 + 1;

				pntsBackward[0] = new PointF(4.0f, 16.0f * 2.0f / 3.0f);
				pntsBackward[1] = new PointF(12.0f, 16.0f * 2.0f / 3.0f);
				pntsBackward[2] = new PointF(8.0f, 16.0f / 3.0f);

				pntsForward[0] = new PointF(4.0f, intArray + 16.0f / 3.0f);
				pntsForward[1] = new PointF(12.0f, intArray + 16.0f / 3.0f);
				pntsForward[2] = new PointF(8.0f, intArray + 16.0f * 2.0f / 3.0f);
			}

			// Convert point array to region.

			GraphicsPath pathUp = new GraphicsPath();

			pathUp.AddLines(pntsBackward);
			Region regUp = new Region(pathUp);

			GraphicsPath pathDown = new GraphicsPath();

			pathDown.AddLines(pntsForward);
			Region regDown = new Region(pathDown);

			// Drawing arrow
			_rctArrowBack = new Rectangle(1, 1, 14, 14);
			_rctArrowHead = new Rectangle(intArrowX, intArrowY, 14, 14);
			grpTrack.FillRectangle(brhTrack, _rctArrowBack);
			grpTrack.FillRectangle(brhTrack, _rctArrowHead);

			// Fill region
			grpTrack.FillRegion(brhArrow, regUp);
			grpTrack.FillRegion(brhArrow, regDown);

			// Set track scroll bar length
			_intTrackLength = _intScrollLength - 32 - 2;

			// Thumb length is the large change's share of large change plus range, at least 7: 10
			// / 265 * 166 gives 6, raised to 7.
			int intThumbLen = Math.Max
				(7, (int)
					(((float)(GetLargeChange()) /
					(float)(GetLargeChange() + _intMax - _intMin)) * _intTrackLength)
				);

			// Position fraction times the free track, offset past the first arrow cell and a
			// border pixel: position 128 of 0..255 gives 128 / 255 * 159 = 79, plus 17 = 96.
			int intProportion = (int)
				(((float)(GetPos() - _intMin)
				/ (float)(_intMax - _intMin))
				* (_intTrackLength - intThumbLen)) + 16 + 1;

			if (_enmOrientation == Orientation.Horizontal)
			{
				_rctThumb = new Rectangle(intProportion, 1, intThumbLen, 14);
				_rctThumbTrack = new Rectangle(16, 0, _intTrackLength, 16);
			}
			else
			{
				_rctThumb = new Rectangle(1, intProportion, 14, intThumbLen);
				_rctThumbTrack = new Rectangle(0, 16, 16, _intTrackLength);
			}

			grpTrack.FillRectangle(brhTrack, _rctThumb);
		}
	}

	public Bitmap GetBitmap()
	{
		return _imgTrack;
	}

	public void PaintTo(Graphics grp)
	{
		if (_imgTrack != null)
		{
			grp.DrawImageUnscaled(_imgTrack, Location);
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		// If InitTrack only queued the build, this paint draws nothing and a later paint shows the
		// bitmap.
		if (_imgTrack == null)
		{
			InitTrack();
		}
		if (_imgTrack != null)
		{
			e.Graphics.DrawImageUnscaled(_imgTrack, new Point(0, 0));
		}
		base.OnPaint(e);
	}

	private void OnScroll(int old, int pos, object source)
	{
		// Every notification carries ScrollEventType.First, whatever caused it, plus the optional
		// source tag.
		TaggedScrollEventArgs evt = new TaggedScrollEventArgs
		(ScrollEventType.First, old, pos, source);
		if (_evtScroll != null)
		{
			_evtScroll(this, evt);
		}
	}

	public void SimulateMouseDown(MouseEventArgs e)
	{
		OnMouseDown(e);
	}

	public void SimulateMouseMove(MouseEventArgs e)
	{
		OnMouseMove(e);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left)
		{
			if (_rctThumb.Contains(e.Location))
			{
				// Keeps the grab offset inside the thumb so a drag moves it without jumping.
				_pntThumbDrag.X = e.X - _rctThumb.X;
				_pntThumbDrag.Y = e.Y - _rctThumb.Y;
			}
			else if (_rctThumbTrack.Contains(e.Location))
			{
				// A track press centres the thumb on the pointer and jumps there at once.
				_pntThumbDrag.X = _rctThumb.Width / 2;
				_pntThumbDrag.Y = _rctThumb.Height / 2;

				ThumbMove_LLDriver(
					e.Location,
					_pntThumbDrag);
			}
			else if (_rctArrowBack.Contains(e.Location))
			{
				// Steps down by the small change, clamped to the range.
				int intTemp = GetPos() - GetSmallChange();
				if (intTemp < _intMin)
				{
					SetPos(_intMin);
				}
				else if (intTemp > _intMax)
				{
					SetPos(_intMax);
				}
				else
				{
					SetPos(intTemp);
				}
				InitTrack();
				Refresh();
			}
			else if (_rctArrowHead.Contains(e.Location))
			{
				int intTemp = GetPos() + GetSmallChange();
				if (intTemp < _intMin)
				{
					SetPos(_intMin);
				}
				else if (intTemp > _intMax)
				{
					SetPos(_intMax);
				}
				else
				{
					SetPos(intTemp);
				}
				InitTrack();
				Refresh();
			}
			// OnMouseMove checks this press point to decide whether the drag began on the track.
			_pntScrollBar = e.Location;
		}
		base.OnMouseDown(e);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		// Only a press on the thumb or the track drags the thumb; a press on an arrow does not.
		if (e.Button == MouseButtons.Left && _rctThumbTrack.Contains(_pntScrollBar))
		{
			ThumbMove_LLDriver(
				e.Location,
				_pntThumbDrag);
		}
		base.OnMouseMove(e);
	}

	private void ThumbMove_LLDriver(Point pntMove, Point pntThumb)
	{

		int intValue;
		if (_enmOrientation == Orientation.Horizontal)
		{
			// Inverts the thumb layout: a pointer at 96 with grab offset 0, track 166 and thumb 7
			// gives 79 / 159 * 255 = 126 for range 0..255.
			intValue = (int)
				(((float)(pntMove.X - pntThumb.X - 16 - 1) /
				(float)(_intTrackLength - _rctThumb.Width))
				* (_intMax - _intMin)) + _intMin;
		}
		else
		{
			intValue = (int)
				(((float)(pntMove.Y - pntThumb.Y - 16 - 1) /
				(float)(_intTrackLength - _rctThumb.Height))
				* (_intMax - _intMin)) + _intMin;
		}
		// A pointer past either end of the track clamps to the range ends.
		if (intValue < _intMin)
		{
			intValue = _intMin;
		}
		else if (intValue > _intMax)
		{
			intValue = _intMax;
		}
		SetPos(intValue);
		InitTrack();
		Refresh();
	}

	public void SetThickness(int length)
	{
		_intScrollLength = length;
		// 48 leaves room for two 16-pixel arrow cells and a track of 14.
		if (_intScrollLength < 48)
		{
			_intScrollLength = 48;
		}
		InitTrack();
	}

	public int GetThickness()
	{
		return _intScrollLength;
	}


	public void SetOrientation(Orientation orientation)
	{
		_enmOrientation = orientation;
		InitTrack();
	}

	public Orientation GetOrientation()
	{
		return _enmOrientation;
	}


	/// <summary>
	/// A position left outside a new range moves to its nearer end. It is stored before the
	/// listeners are told, so one that sets the range again finds it inside.
	/// </summary>
	private void MoveIntoRange()
	{
		// With range 0..100 and position 150, the position becomes 100.
		int pos = Math.Max(_intMin, Math.Min(_intMax, _intPos));
		if (pos != _intPos)
		{
			int old = _intPos;
			_intPos = pos;
			OnScroll(old, pos, null);
		}
	}

	public void SetMinimum(int min)
	{
		_intMin = min;
		MoveIntoRange();
		// Reapplying the step sizes caps them at the new range width; they are not raised back
		// when the range later grows.
		SetLargeChange(GetLargeChange());
		SetSmallChange(GetSmallChange());
		InitTrack();
	}

	public int GetMinimum()
	{
		return _intMin;
	}

	public void SetMaximum(int max)
	{
		_intMax = max;
		MoveIntoRange();
		SetLargeChange(GetLargeChange());
		SetSmallChange(GetSmallChange());
		InitTrack();
	}

	public int GetMaximum()
	{
		return _intMax;
	}

	public void SetValue(int pos)
	{
		SetClampedValue(pos, null);
	}

	public int GetValue()
	{
		return GetPos();
	}

	public void SetClampedValue(int pos, object source)
	{
		// Out-of-range values clamp to the nearer end before listeners are told; the bitmap is
		// rebuilt afterwards.
		if (pos < _intMin)
		{
			SetPos(_intMin, source);
		}
		else if (pos > _intMax)
		{
			SetPos(_intMax, source);
		}
		else
		{
			SetPos(pos, source);
		}
		InitTrack();
	}
}

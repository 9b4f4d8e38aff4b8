/*
 * Models one editable cubic Bezier segment. Its four points are kept both as absolute integers
 * local to an origin and as fractions of a scale, and Recompute turns them into polynomial
 * coefficients after each change for Evaluate, DrawCurve and hit testing. Segments link into a
 * chain through previous and next and share end points. Depth decides which segment takes a click
 * and which one raises the changed event. A drag runs HitTestPoint to grab a handle and activate
 * the curve, then MoveHandleTo for each move, then EndDrag. XML stores only the relative points,
 * so SetScale followed by UpdateAbsolutePoints re-projects the curve at a new size.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using System;
using System.Linq;
using System.Xml.Linq;

public sealed class BezierCurve
{
	/// <summary>
	/// Absolute points in local coordinates, before origin is added: indexes 0 and 3 are the end
	/// points, 1 and 2 the control points.
	/// </summary>
	private System.Drawing.Point[] points = new System.Drawing.Point[4];

	/// <summary>
	/// Each point divided by scaleWidth and scaleHeight; these are what WriteXml saves and ReadXml
	/// loads.
	/// </summary>
	private System.Drawing.PointF[] relativePoints = new System.Drawing.PointF[4];

	/// <summary>
	/// Converts between relative and absolute points; changing it alone moves nothing until
	/// UpdateAbsolutePoints runs.
	/// </summary>
	private int scaleWidth = 200;

	private int scaleHeight = 200;

	/// <summary>
	/// 10 by 10 hit and drawing rectangles centred on each point, rebuilt by Recompute and moved by
	/// SetHandle.
	/// </summary>
	private Rectangle[] handles = new Rectangle[4];

	/// <summary>
	/// Added when drawing and subtracted from mouse coordinates before hit testing and dragging.
	/// </summary>
	private Point origin = new Point(0, 0);

	private EventHandler changed;

	private EventHandler selected;
	
	/// <summary>
	/// Coefficients of the curve as a cubic polynomial in t for each axis, filled by Recompute and
	/// read by Evaluate.
	/// </summary>
	private double xCubic;

	private double xQuadratic;

	private double xLinear;

	private double xConstant;

	private double yCubic;

	private double yQuadratic;

	private double yLinear;

	private double yConstant;

	private bool active;

	/// <summary>
	/// Sampling interval for drawing and curve hit tests, giving about a hundred segments.
	/// </summary>
	private double step = 0.01;

	/// <summary>
	/// Neighbouring segments of a chain; MoveHandleTo keeps the end point of one on the start point
	/// of the next.
	/// </summary>
	private BezierCurve previous;

	private BezierCurve next;

	/// <summary>
	/// Position in the chain: hit testing only passes on to a deeper next curve, and change events
	/// climb to a shallower previous one.
	/// </summary>
	private int depth = -1;

	/// <summary>
	/// While true, RaiseChanged on this curve fires nothing.
	/// </summary>
	private bool frozen;

	/// <summary>
	/// Where inside the grabbed handle rectangle the mouse went down, subtracted on each move.
	/// </summary>
	private Point grabOffset = new Point();

	/// <summary>
	/// Index of the handle being dragged, or -1 for none.
	/// </summary>
	private int grabbedHandle = -1;

	/// <summary>
	/// Half width in pixels of the square box IsNear accepts.
	/// </summary>
	private int tolerance = 2;

	public BezierCurve()
	{
	}

	/// <summary>
	/// Puts the control points one third and two thirds of the way along the straight line, so the
	/// curve starts straight. Integer division truncates, so start (0,0) and end (10,20) give
	/// controls (3,6) and (6,12).
	/// </summary>
	public BezierCurve(Point start, Point end)
	{
		int num = (end.X - start.X) / 3;
		int num2 = (end.Y - start.Y) / 3;
		Point point = new Point(start.X + num, start.Y + num2);
		Point point2 = new Point(start.X + 2 * num, start.Y + 2 * num2);
		this.points[0] = start;
		this.points[1] = point;
		this.points[2] = point2;
		this.points[3] = end;
		Recompute();
	}

	public BezierCurve(Point start, Point control1, Point control2, Point end)
	{
		this.points[0] = start;
		this.points[1] = control1;
		this.points[2] = control2;
		this.points[3] = end;
		Recompute();
	}

	public BezierCurve(XmlNode node)
	{
		ReadXml(node);
	}
	
	/// <summary>
	/// Synchronized locks on this instance, so the four listener methods cannot interleave their
	/// delegate updates.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChangedListener(EventHandler handler)
	{
		this.changed += handler;
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChangedListener(EventHandler handler)
	{
		this.changed -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSelectedListener(EventHandler handler)
	{
		this.selected += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSelectedListener(EventHandler handler)
	{
		this.selected -= handler;
	}
	
	public void WriteXml(XmlTextWriter writer)
	{
		// Each point writes a pair of attributes whose names are a prefix string plus the index 0
		// to 3, holding its relative coordinates.
		writer.WriteStartElement(StringDecoder.DecryptString(-580241082));
		for (int i = 0; i <= 3; i++)
		{
			PointF pointF = this.relativePoints[i];
			writer.WriteAttributeString(StringDecoder.DecryptString(-580179046) + i.ToString(), pointF.X.ToString());
			writer.WriteAttributeString(StringDecoder.DecryptString(-580147063) + i.ToString(), pointF.Y.ToString());
		}
		writer.WriteEndElement();
	}
	
	public void ReadXml(XmlNode node)
	{
		// Bit i records the x of point i and bit i+4 its y, so 255 means all eight coordinates
		// were read. Names match case-insensitively and must be two characters with a digit
		// second; a repeated name overwrites the earlier value.
		byte found = 0;
		foreach (XmlAttribute xmlAttribute in node.Attributes)
		{
			string text = xmlAttribute.Name.ToLower();
			if (text.Length == 2)
			{
				int index = (int)char.GetNumericValue(text[1]);
				if (index >= 0 && index <= 3)
				{
					if (text[0] == 'x')
					{
						float value;
						if (float.TryParse(xmlAttribute.InnerText, out value))
						{
							this.relativePoints[index].X = value;
							found |= (byte)Math.Pow(2.0, (double)index);
						}
					}
					else
					{
						if (text[0] == 'y')
						{
							float value;
							if (float.TryParse(xmlAttribute.InnerText, out value))
							{
								this.relativePoints[index].Y = value;
								found |= (byte)Math.Pow(2.0, (double)(index + 4));
							}
						}
					}
				}
			}
		}
		// A missing or unparsable coordinate leaves its bit clear and fails the whole read, though
		// values already parsed stay in relativePoints.
		if (found != 255)
		{
			throw new LightingException(StringDecoder.DecryptString(-580191238));
		}
		// Absolute points come from the loaded fractions at the current scale, which in the
		// XmlNode constructor is the default 200 by 200.
		UpdateAbsolutePoints();
		Recompute();
	}
	
	public Point GetScale()
	{
		return new Point(this.scaleWidth, this.scaleHeight);
	}
	
	/// <summary>
	/// Does not move the curve; UpdateAbsolutePoints must run afterwards to re-project the stored
	/// fractions at the new size.
	/// </summary>
	public void SetScale(Point scale)
	{
		this.scaleWidth = scale.X;
		this.scaleHeight = scale.Y;
	}
	
	private void UpdateRelativePoints()
	{
		for (int i = 0; i < 4; i++)
		{
			this.relativePoints[i].X = (float)this.points[i].X / (float)this.scaleWidth;
			this.relativePoints[i].Y = (float)this.points[i].Y / (float)this.scaleHeight;
		}
	}
	
	/// <summary>
	/// Truncates to int: 0.5 at width 200 gives 100, and 0.333 gives 66.
	/// </summary>
	public void UpdateAbsolutePoints()
	{
		for (int i = 0; i < 4; i++)
		{
			this.points[i].X = (int)(this.relativePoints[i].X * (float)this.scaleWidth);
			this.points[i].Y = (int)(this.relativePoints[i].Y * (float)this.scaleHeight);
		}
		Recompute();
	}
	
	public bool HitTest(int x, int y)
	{
		return HitTestPoint(new Point(x, y));
	}
	
	public bool HitTestPoint(Point point)
	{
		return HitTestCore(point, true);
	}
	
	/// <summary>
	/// point is made local to this curve while raw is kept for neighbours, which subtract their own
	/// origin. direct is false when a neighbour asks about a shared end point; such calls may grab
	/// a handle but never select the curve. A true result means the chain owns the click and may
	/// have set grabbedHandle, grabOffset and the active state.
	/// </summary>
	private bool HitTestCore(Point point, bool direct)
	{
		Point raw = point;
		point.X -= this.origin.X;
		point.Y -= this.origin.Y;
		bool flag =false;
		// A shared end handle goes to the deeper next curve first, so its start point is grabbed
		// rather than this end point.
		if (this.next != null && this.handles[3].Contains(point) && this.next.depth > this.depth)
		{
			if (this.next.HitTestCore(raw, false))
			{
				return true;
			}
		}
		else
		{
			// The first curve of a chain, while inactive, lets its previous curve claim a click on
			// its start handle.
			if (this.depth == 0 && !this.active && this.previous != null && this.handles[0].Contains(point) && this.previous.HitTestCore(raw, false))
			{
				return true;
			}
		}
		for (int i = 0; i < this.handles.Length; i++)
		{
			if (this.handles[i].Contains(point))
			{
				// An inactive curve only reacts to a direct hit on an end point; its control
				// handles are ignored and neighbour requests grab nothing.
				if (!this.active && (i != 0 && i != 3 || !direct))
				{
					break;
				}
				this.grabbedHandle = i;
				// Stores the click relative to the handle corner: a click at (103,97) on a handle
				// at (95,95) stores (8,2).
				this.grabOffset = new Point(point.X - this.handles[i].X, point.Y - this.handles[i].Y);
				flag = true;
				break;
			}
		}
		if (!this.active)
		{
			if (direct)
			{
				if (flag)
				{
					SetActive(true);
					if (this.selected != null)
					{
						this.selected(this, new EventArgs());
					}
					return true;
				}
				// No handle was hit, so the curve is sampled and selected if the click lies within
				// tolerance of any sample.
				for (double num = 0.0; num + this.step <= 1.0; num += this.step)
				{
					if (IsNear(point, Evaluate(num, false)))
					{
						SetActive(true);
						if (this.selected != null)
						{
							this.selected(this, new EventArgs());
						}
						return true;
					}
				}
			}
		}
		if (!flag)
		{
			// Nothing was grabbed here, so the click is offered to a deeper next curve as a direct
			// hit.
			return this.next != null && this.next.depth > this.depth && this.next.HitTestCore(raw, true);
		}
		return true;
	}
	
	public bool DragTo(Point point, SelectionCanvas canvas, int gridSize)
	{
		return MoveHandleTo(point.X, point.Y, canvas, gridSize);
	}
	
	/// <summary>
	/// Acts only while the curve is active and a handle is grabbed. The origin and grab offset come
	/// off the coordinates, which are snapped to the canvas grid when gridSize is positive. Moving
	/// an end point also moves the matching end point of the neighbour, so the chain stays joined.
	/// </summary>
	public bool MoveHandleTo(int x, int y, SelectionCanvas canvas, int gridSize)
	{
		if (this.active && this.grabbedHandle > -1)
		{
			x -= this.origin.X + this.grabOffset.X;
			y -= this.origin.Y + this.grabOffset.Y;
			if (gridSize > 0)
			{
				Point snapped = canvas.MapToGridCell(new Point(x, y), gridSize);
				x = snapped.X;
				y = snapped.Y;
			}
			this.MoveHandle(this.grabbedHandle, x, y);
			if (this.grabbedHandle == 0 && this.previous != null)
			{
				this.previous.MoveHandle(3, x, y);
			}
			else
			{
				if (this.grabbedHandle == 3 && this.next != null)
				{
					this.next.MoveHandle(0, x, y);
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Stores the final points as fractions and releases the grab, so later MoveHandleTo calls do
	/// nothing.
	/// </summary>
	public void EndDrag()
	{
		this.UpdateRelativePoints();
		this.grabbedHandle = -1;
	}
	
	/// <summary>
	/// Moving an end point drags its control point by the same offset, keeping the tangent: an end
	/// handle moved from (95,95) to (105,95) shifts control 1 by 10 in x.
	/// </summary>
	private void MoveHandle(int index, int x, int y)
	{
		Point location = this.handles[index].Location;
		this.SetHandle(index, x, y);
		int num = -1;
		if (index == 0)
		{
			num = 1;
		}
		else
		{
			if (index == 3)
			{
				num = 2;
			}
		}
		if (num > -1)
		{
			this.SetHandle(num, this.points[num].X + this.handles[index].X - location.X, this.points[num].Y + this.handles[index].Y - location.Y);
		}
		Recompute();
	}
	
	private void SetHandle(int index, int x, int y)
	{
		// Keeps the handle rectangle centred on the point, matching GetHandleRect.
		this.handles[index].X = x - 5;
		this.handles[index].Y = y - 5;
		this.points[index] = new Point(x, y);
	}
	
	private bool IsNear(System.Drawing.Point point, System.Drawing.Point target)
	{
		// Inclusive square box: target (50,50) with tolerance 2 accepts x and y from 48 to 52.
		return point.X >= target.X - this.tolerance && point.X <= target.X + this.tolerance && point.Y >= target.Y - this.tolerance && point.Y <= target.Y + this.tolerance;
	}
	
	public PointF[] GetNormalizedPoints()
	{
		// Returns the internal array itself, so changes made through it alter this curve's stored
		// fractions.
		return this.relativePoints;
	}

	public void Recompute()
	{
		// Refreshes the fractions first so they match the absolute points.
		UpdateRelativePoints();
		// Cubic Bezier in power form: (-P0+3P1-3P2+P3)t^3 + (3P0-6P1+3P2)t^2 + (-3P0+3P1)t + P0
		// per axis. For x values 0, 3, 6, 10 this gives 1, 0, 9 and 0.
		this.xCubic = (double)(-(double)this.points[0].X + 3.0 * (double)this.points[1].X - 3.0 * (double)this.points[2].X + (double)this.points[3].X);
		this.xQuadratic = (double)(3.0 * (double)this.points[0].X - 6.0 * (double)this.points[1].X + 3.0 * (double)this.points[2].X);
		this.xLinear = (double)(-3.0 * (double)this.points[0].X + 3.0 * (double)this.points[1].X);
		this.xConstant = (double)this.points[0].X;
		this.yCubic = (double)(-(double)this.points[0].Y + 3.0 * (double)this.points[1].Y - 3.0 * (double)this.points[2].Y + (double)this.points[3].Y);
		this.yQuadratic = (double)(3.0 * (double)this.points[0].Y - 6.0 * (double)this.points[1].Y + 3.0 * (double)this.points[2].Y);
		this.yLinear = (double)(-3.0 * (double)this.points[0].Y + 3.0 * (double)this.points[1].Y);
		this.yConstant = (double)this.points[0].Y;
		for (int i = 0; i < this.points.Length; i++)
		{
			this.handles[i] = GetHandleRect(this.points[i]);
		}
		// Recompute ends every edit, so listeners hear of each change unless the curve that raises
		// the event is frozen.
		RaiseChanged();
	}
	
	/// <summary>
	/// Evaluates the polynomial and truncates to int; t = 0 gives P0 and t = 1 gives P3.
	/// </summary>
	private Point Evaluate(double t, bool withOrigin)
	{
		Point result = default(System.Drawing.Point);
		double num = Math.Pow(t, 3.0);
		double num2 = Math.Pow(t, 2.0);
		result.X = (int)(this.xCubic * num + this.xQuadratic * num2 + this.xLinear * t + this.xConstant);
		result.Y = (int)(this.yCubic * num + this.yQuadratic * num2 + this.yLinear * t + this.yConstant);
		if (withOrigin)
		{
			result.X += this.origin.X;
			result.Y += this.origin.Y;
		}
		return result;
	}
	
	/// <summary>
	/// The origin is added when withOrigin is true, before dividing by the scale.
	/// </summary>
	public PointF EvaluateNormalized(double t, bool withOrigin)
	{
		PointF pointF = this.Evaluate(t, withOrigin);
		pointF.X /= (float)this.scaleWidth;
		pointF.Y /= (float)this.scaleHeight;
		return pointF;
	}
	
	public void DrawCurve(Graphics graphics, Color color, Color activeColor)
	{
		Pen pen = new Pen(this.active ? activeColor : color, 3f);
		// Joins consecutive samples with straight lines in window coordinates.
		for (double num = 0.0; num + this.step <= 1.0; num += this.step)
		{
			Point point = this.Evaluate(num, true);
			Point point2 = this.Evaluate(num + this.step, true);
			graphics.DrawLine(pen, point, point2);
		}
	}
	
	public void DrawHandles(Graphics graphics)
	{
		if (this.active)
		{
			// Points and handles are local, so the graphics is shifted by the origin and shifted
			// back afterwards.
			graphics.TranslateTransform(this.origin.X, this.origin.Y);
			// Tangent lines run from each end point to its control; end points draw as squares and
			// control points as circles.
			graphics.DrawLine(Pens.Black, this.points[0], this.points[1]);
			graphics.DrawLine(Pens.Black, this.points[2], this.points[3]);
			graphics.FillRectangle(Brushes.White, this.handles[0]);
			graphics.FillEllipse(Brushes.White, this.handles[1]);
			graphics.FillEllipse(Brushes.White, this.handles[2]);
			graphics.FillRectangle(Brushes.White, this.handles[3]);
			graphics.DrawRectangle(Pens.Black, this.handles[0]);
			graphics.DrawEllipse(Pens.Black, this.handles[1]);
			graphics.DrawEllipse(Pens.Black, this.handles[2]);
			graphics.DrawRectangle(Pens.Black, this.handles[3]);
			graphics.TranslateTransform(-this.origin.X, -this.origin.Y);
		}
	}
	
	private Rectangle GetHandleRect(Point point)
	{
		return new Rectangle(point.X - 5, point.Y - 5, 10, 10);
	}
	
	private void RaiseChanged()
	{
		// A curve whose previous curve is shallower forwards the event, so it climbs to the
		// shallowest curve of the run and is raised once there.
		if (this.previous != null && this.previous.depth < this.depth)
		{
			this.previous.RaiseChanged();
			return;
		}
		if (!this.IsFrozen() && this.changed != null)
		{
			this.changed(this, new EventArgs());
		}
	}
	
	public void SetFrozen(bool value)
	{
		this.frozen = value;
		// Unfreezing raises one change event so listeners catch up on anything suppressed.
		if (!this.frozen)
		{
			this.RaiseChanged();
		}
	}
	
	public bool IsFrozen()
	{
		return this.frozen;
	}
	
	public void SetPreviousCurve(BezierCurve curve)
	{
		this.previous = curve;
	}
	
	public BezierCurve GetPreviousCurve()
	{
		return this.previous;
	}
	
	public void SetNextCurve(BezierCurve curve)
	{
		this.next = curve;
	}
	
	public BezierCurve GetNextCurve()
	{
		return this.next;
	}
	
	public int GetDepth()
	{
		return this.depth;
	}
	
	public void SetDepth(int value)
	{
		this.depth = value;
	}
	
	public void SetActive(bool value)
	{
		// Activation changes how the curve is drawn, so it is reported as a change.
		this.active = value;
		this.RaiseChanged();
	}
	
	public bool IsActive()
	{
		return this.active;
	}
	
	public void SetOrigin(System.Drawing.Point point)
	{
		this.origin = point;
	}
	
	public System.Drawing.Point GetOrigin()
	{
		return this.origin;
	}
	
	public void SetOriginX(int x)
	{
		this.origin.X = x;
	}
	
	public int GetOriginX()
	{
		return this.origin.X;
	}
	
	public void SetOriginY(int y)
	{
		this.origin.Y = y;
	}
	
	public int GetOriginY()
	{
		return this.origin.Y;
	}
}

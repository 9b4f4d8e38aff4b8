/*
 * A WinForms control that shows a grid pad with a 20x20 dot whose position is kept as X/Y
 * fractions of the pad size. Mouse drags, arrow keys and the bottom button row change the
 * fractions through MoveDot or UpdatePosition, which notify change listeners and call Render.
 * Drawing uses two bitmaps: background holds only the grid, and canvas is a copy with the dot
 * drawn on top. Render paints background pixels over old spots on canvas, draws the new ones, then
 * copies just those rectangles to the screen. In view-only mode input is ignored, the buttons are
 * hidden, and a bounded trail plus caller-supplied points are also drawn; callers call
 * BeginUpdate, fill GetPoints() with PointF fractions, then call EndUpdate.
 */
using System;

public partial class CurveEditor : System.Windows.Forms.UserControl
{
	private System.EventHandler changeHandler;
	/// <summary>
	/// Top-left corners of the 6x6 trail dots, oldest first; only filled by Render in view-only
	/// mode.
	/// </summary>
	private System.Collections.ArrayList trail;
	/// <summary>
	/// Number of trail entries counted against trailLength; Redraw resets it to zero.
	/// </summary>
	private int trailCount;
	private bool viewOnly;
	private System.Drawing.Color lineColor;
	private System.Drawing.Color backgroundColor;
	private System.Drawing.Color dotColor;
	private System.Drawing.Color pointColor;
	private System.Drawing.Color centerLineColor;
	/// <summary>
	/// Pixel positions of grid crossings as [row, column], filled by ComputeGrid; row 0 gives each
	/// column's X and column 0 gives each row's Y.
	/// </summary>
	protected System.Drawing.Point[,] GridPoints;
	/// <summary>
	/// Index of the line drawn with the bold pen; with 9 columns it is (9-1)/2 = 4.
	/// </summary>
	private int centerColumn;
	private int centerRow;
	/// <summary>
	/// Top-left of the dot in pixels, which is the position fraction times the pad size minus 10,
	/// so the 20x20 dot is centred on the position.
	/// </summary>
	private int dotX;
	private int dotY;
	/// <summary>
	/// PointF fractions filled by callers between BeginUpdate and EndUpdate.
	/// </summary>
	private System.Collections.ArrayList points;
	private System.Drawing.Point[] absolutePoints;
	/// <summary>
	/// Copy of absolutePoints taken by BeginUpdate so Render can paint background over where the
	/// points were.
	/// </summary>
	private System.Drawing.Point[] previousPoints;
	/// <summary>
	/// Where inside the dot the mouse took hold; MoveDot subtracts it so a drag does not make the
	/// dot jump.
	/// </summary>
	private System.Drawing.Point grabOffset;
	private System.Drawing.Rectangle originRect;
	private System.Drawing.Rectangle lastRect;
	/// <summary>
	/// Area of the last trail dot that was dropped, so Draw copies its erasure to the screen.
	/// </summary>
	private System.Drawing.Rectangle trailEraseRect;
	/// <summary>
	/// Rectangles Draw copies to the screen on a partial paint: erased and newly drawn point areas.
	/// </summary>
	private System.Collections.ArrayList dirtyRects;
	/// <summary>
	/// Drawing area; in edit mode it excludes the button row at the bottom.
	/// </summary>
	private System.Drawing.Size padSize;
	private LockMode lockMode;
	/// <summary>
	/// While set, UpdatePosition skips Render; EndUpdate renders and clears it.
	/// </summary>
	private bool updating;
	/// <summary>
	/// Makes the next Render start canvas over from background and skip the trail step.
	/// </summary>
	private bool forceRedraw;
	private System.Drawing.Bitmap background;
	private System.Drawing.Bitmap canvas;
	public float NudgeStep;
	private System.ComponentModel.IContainer components;
	private ImageToggleButton centerButton;
	private ImageToggleButton flipXButton;
	private ImageToggleButton flipYButton;
	private ImageToggleButton lockButton;
	private ImageToggleButton leftButton;
	private ImageToggleButton rightButton;
	private ImageToggleButton upButton;
	private ImageToggleButton downButton;
	private System.Windows.Forms.ImageList lockImages;

	/// <summary>
	/// Builds the control in edit mode.
	/// </summary>
	public CurveEditor() : this(false)
	{
	}
	// Graduaciones horizontales.
	private int columns = 9;
	// Graduaciones verticales.
	private int rows = 9;
	/// <summary>
	/// Dot top-left before the last move; Render erases this area.
	/// </summary>
	private System.Drawing.Point previousPosition = new System.Drawing.Point(0, 0);
	private float scaleFactor = 1.0f;
	private float positionX = 0.5f;
	private float positionY = 0.5f;
	private int trailLength = 100;
	protected bool AllowMouseDrag = true;
	/// <summary>
	/// Guards canvas; Render, BuildBackground and CopyRegion lock it.
	/// </summary>
	private object syncRoot = new object();
	/// <summary>
	/// Passing true builds the control in view-only mode. Colours and the grid array are set before
	/// InitializeComponent, and ApplyViewMode runs after it because it reads centerButton.Height
	/// and the Controls collection.
	/// </summary>
	public CurveEditor(bool x)
	{
		this.viewOnly = x;

		// Inicialización de los contenedores de colores...
		this.backgroundColor = ButtonPainter.GetBorderDarkColor();
		this.lineColor = ButtonPainter.GetGreenColor();
		this.centerLineColor = ButtonPainter.GetLimeColor();
		this.dotColor = ButtonPainter.GetLimeColor();
		this.pointColor = ButtonPainter.GetGreenColor();
		this.BackColor = this.backgroundColor;
		this.centerColumn = (this.columns - 1) / 2;
		this.centerRow = (this.rows - 1) / 2;
		this.GridPoints = new System.Drawing.Point[this.rows, this.columns];

		this.InitializeComponent();

		if (this.viewOnly == false)
		{
			// Arrow keys are only wired in edit mode.
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.HandlePreviewKeyDown); // flechas de cursor
		}

		// Inicializa ubicaciones correctas para el control, en cada caso.
		this.ApplyViewMode();

		this.NudgeStep = 0.01f;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangeListener(System.EventHandler handler)
	{
		this.changeHandler += handler;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangeListener(System.EventHandler handler)
	{
		this.changeHandler -= handler;
	}
	/// <summary>
	/// Pairs with EndUpdate. Snapshots the current point pixels so the next Render can erase them,
	/// then empties points for the caller to refill.
	/// </summary>
	public void BeginUpdate()
	{
		this.updating = true;
		if (this.absolutePoints != null)
		{
			this.previousPoints = (System.Drawing.Point[])this.absolutePoints.Clone();
		}
		this.points.Clear();
	}
	/// <summary>
	/// With the default 242x276 size and 30-pixel buttons, edit mode gives a 242x246 pad, ending
	/// where the button row starts at y=246. View mode uses the whole control and creates fresh
	/// trail, point and dirty-rectangle lists.
	/// </summary>
	private void ApplyViewMode()
	{
		if (this.viewOnly)
		{
			this.padSize = this.Size;

			// Ocultar controles de velocidades.
			foreach(System.Windows.Forms.Control control in this.Controls)
			{
				if (control is ImageToggleButton)
				{
					((ImageToggleButton)control).Visible = false;
				}
			}

			this.trail = new System.Collections.ArrayList();
			this.absolutePoints = null;
			this.previousPoints = null;
			this.points = new System.Collections.ArrayList();
			this.dirtyRects = new System.Collections.ArrayList();
		}
		else
		{
			// Se descuenta la fila de botones que hay en la parte inferior al mouse pad.
			this.padSize = new System.Drawing.Size(this.Width, this.Height - this.centerButton.Height);

			// Mostrar controles de velocidades.
			foreach(System.Windows.Forms.Control control in this.Controls)
			{
				if (control is ImageToggleButton)
				{
					((ImageToggleButton)control).Visible = true;
				}
			}
		}
	}
	
	// Captura de eventos de flechas de cursor apenas caen.
	private void HandlePreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
	{
		// Y grows downward, so Up subtracts. Nothing clamps the result, so repeated nudges can
		// move the position outside 0..1.
		switch(e.KeyCode)
		{
			case System.Windows.Forms.Keys.Up:
				this.positionY -= this.NudgeStep;
				this.UpdatePosition(true);
				break;
			case System.Windows.Forms.Keys.Down:
				this.positionY += this.NudgeStep;
				this.UpdatePosition(true);
				break;
			case System.Windows.Forms.Keys.Left:
				this.positionX -= this.NudgeStep;
				this.UpdatePosition(true);
				break;
			case System.Windows.Forms.Keys.Right:
				this.positionX += this.NudgeStep;
				this.UpdatePosition(true);
				break;
		}
	}

	/// <summary>
	/// Empties the trail, rebuilds both bitmaps from the current GridPoints and copies the whole
	/// pad to the screen.
	/// </summary>
	public void Redraw()
	{
		this.trailCount = 0; // inicializa contador de la estela.
		if (this.trail != null)
		{
			this.trail.Clear();
		}
		this.BuildBackground(); // Redibuja bitmaps con gráfico
		using (System.Drawing.Graphics mg = this.CreateGraphics())
		{
			mg.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
			this.Draw(false, mg, this.Bounds);
		}
	}
	/// <summary>
	/// Rounds value to the nearest of steps equal divisions between start and end. Example: start
	/// 0, end 30, steps 3 gives step 10; value 14 gives 1.4, rounded to 1, so 10; value 16 gives
	/// 20. Math.Round rounds halves to even, so 1.5 becomes 2 and 2.5 becomes 2.
	/// </summary>
	private int Snap(int value, int start, int end, int steps)
	{
		int offset = value - start;
		int width = end - start;
		double step = (double)width / (double)steps;
		double count = Math.Round(offset / step);

		return start + (int) (count * step);
	}
	/// <summary>
	/// For each axis, finds the first grid line beyond the point and snaps between it and the line
	/// before, in np divisions. A point before the first line gives 0. A point not before any
	/// checked line also leaves 0; the X loop checks only the first columns-1 lines.
	/// </summary>
	public System.Drawing.Point MapToGridCell(System.Drawing.Point ml, int np)
	{
		System.Drawing.Point o = new System.Drawing.Point();

		for (int i=0; i<this.columns-1; i++)
		{
			if (ml.X < this.GridPoints[0,i].X)
			{
				if (i > 0)
				{
					o.X = this.Snap(ml.X, this.GridPoints[0,i-1].X, this.GridPoints[0,i].X, np);
				}
				else
				{
					o.X = 0;
				}

				break;
			}
		}
	
		for (int i=0; i<this.rows; i++)  // vertical
		{
			if (ml.Y < this.GridPoints[i,0].Y)
			{
				if (i > 0)
				{
					o.Y = this.Snap(ml.Y, this.GridPoints[i-1,0].Y, this.GridPoints[i,0].Y, np);
				}
				else
				{
					o.Y = 0;
				}

				break;
			} 
		}

		return o;
	}
	/// <summary>
	/// Returns the live list, not a copy. EndUpdate casts every entry to PointF.
	/// </summary>
	public System.Collections.ArrayList GetPoints()
	{
		return this.points;
	}
	/// <summary>
	/// Reuses the pixel array when the count is unchanged. Each fraction becomes a dot top-left by
	/// subtracting half of 20; for example 0.5 on a 242-wide pad gives 121-10 = 111.
	/// </summary>
	public void EndUpdate()
	{
		int count = this.points.Count;

		// Preparar array de puntos absolutos.
		if (this.absolutePoints == null || this.absolutePoints.Length != count)
		{
			this.absolutePoints = new System.Drawing.Point[count];
		}

		int half = 10;
		for (int i=0; i<count; i++)
		{
			this.absolutePoints[i].X = (int) (((System.Drawing.PointF) this.points[i]).X * this.padSize.Width) - half;
			this.absolutePoints[i].Y = (int) (((System.Drawing.PointF) this.points[i]).Y * this.padSize.Height) - half;
		}

		this.Render();
		this.updating = false;
	}

	/// <summary>
	/// Redraw clears the trail, so the new limit starts from an empty trail.
	/// </summary>
	public void SetTrailLength(int x)
	{
		this.trailLength = x;
		this.Redraw();
	}
	public int GetTrailLength()
	{
		return this.trailLength;
	}

	public Boolean GetViewOnly()
	{
		return this.viewOnly;
	}

	/// <summary>
	/// Only shows or hides the buttons and changes the pad size; the mouse handlers read viewOnly
	/// on every event.
	/// </summary>
	public void SetViewOnly(Boolean x)
	{
		this.viewOnly = x;
		this.ApplyViewMode();
	}

	/// <summary>
	/// Draw(false) copies the whole pad and does not read the clip rectangle. A paint before canvas
	/// exists throws inside, and the exception is dropped.
	/// </summary>
	protected override void OnPaint(System.Windows.Forms.PaintEventArgs nj)
	{
		try
		{
			System.Drawing.Graphics mg = nj.Graphics;
			this.Draw(false, mg, nj.ClipRectangle);
		}
		catch {}
	}
	/// <summary>
	/// Passing true copies only the changed rectangles; passing false copies the whole pad.
	/// </summary>
	private void PaintToScreen(bool x)
	{
		try
		{
			using (System.Drawing.Graphics mg = this.CreateGraphics())
			{
				mg.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
				this.Draw(x, mg, System.Drawing.Rectangle.Empty);
			}
		}
		catch {}
	}
	/// <summary>
	/// The rectangle argument is not read. A partial paint copies the old dot, the new dot, the
	/// last dropped trail dot and every dirty rectangle.
	/// </summary>
	private void Draw(bool x, System.Drawing.Graphics mg, System.Drawing.Rectangle eventRectangle)
	{
		if (x)
		{
			this.CopyRegion(mg, this.originRect);
			this.CopyRegion(mg, this.lastRect);
			this.CopyRegion(mg, this.trailEraseRect);
			
			// Rectángulos de la estela.
			if (this.dirtyRects != null)
			{
				foreach (System.Drawing.Rectangle nz in this.dirtyRects)
				{
					this.CopyRegion(mg, nz);
				}
			}
		}
		else // Dibujar todo desde cero
		{
			this.CopyRegion(mg, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), this.padSize));
		}
	}
	/// <summary>
	/// Clamps first because Bitmap.Clone throws for a rectangle outside the bitmap. The clamp uses
	/// padSize, so canvas must match the pad size.
	/// </summary>
	private void CopyRegion(System.Drawing.Graphics mg, System.Drawing.Rectangle region)
	{
		System.Drawing.Bitmap part;

		System.Threading.Monitor.Enter(this.syncRoot);
		try
		{
			region = this.ClampRectangle(region, this.padSize);

			part = this.canvas.Clone(region, this.canvas.PixelFormat);
			mg.DrawImageUnscaled(part, region.Location);
			part.Dispose();
		}
		finally
		{
			System.Threading.Monitor.Exit(this.syncRoot);
		}
	}
	/// <summary>
	/// Widths or heights of zero or less become 1. Example with a 242-wide bound: X=235, Width=22
	/// gives Right 257, so the width is cut to 7; X=250, Width=22 is moved left by 272-242 = 30 to
	/// X=220, keeping the width; X=-5 becomes 0 with the width kept.
	/// </summary>
	private System.Drawing.Rectangle ClampRectangle(System.Drawing.Rectangle rect, System.Drawing.Size bounds)
	{
		// Minimiza el ancho de la caja.
		if (rect.Width <= 0)
		{
			rect.Width = 1;
		}
		if (rect.Height <= 0)
		{
			rect.Height = 1;
		}

		// Corrige movimiento fuera de límites, por la izquierda.
		if (rect.X < 0)
		{
			rect.X = 0;
		}

		if (rect.Right >= bounds.Width)
		{
			if (bounds.Width - rect.Left > 0)
			{
				rect.Width = bounds.Width - rect.Left;
			}
			else
			{
				rect.X = rect.X - (rect.Right - bounds.Width);
			}
		}

		// Corrige movimiento fuera de límites, por arriba.
		if (rect.Y < 0)
		{
			rect.Y = 0;
		}

		if (rect.Bottom >= bounds.Height)
		{
			if (bounds.Height - rect.Top > 0)
			{
				rect.Height = bounds.Height - rect.Top;
			}
			else
			{
				rect.Y = rect.Y - (rect.Bottom - bounds.Height);
			}
		}

		return rect;
	}

	// Dibujo adicional de las clases derivadas.
	protected virtual void OnDrawOverlay(System.Drawing.Graphics mg)
	{
	}

	/// <summary>
	/// Redraws the dot, and in view-only mode the trail and points, on canvas, then copies the
	/// result to the screen. Monitor is reentrant, so the nested locks in CopyRegion do not block
	/// this thread.
	/// </summary>
	private void Render()
	{
		System.Drawing.Size om = new System.Drawing.Size(20, 20);

		// The previous dot area, erased below and copied to the screen afterwards.
		this.originRect = new System.Drawing.Rectangle(this.previousPosition, om);
		// Último punto dibujado.
		this.lastRect = new System.Drawing.Rectangle(new System.Drawing.Point(this.dotX, this.dotY), om);

		System.Drawing.SolidBrush ot_outer = new System.Drawing.SolidBrush(this.dotColor);
		System.Drawing.SolidBrush ot_inner = new System.Drawing.SolidBrush(this.pointColor);

		System.Threading.Monitor.Enter(this.syncRoot);
		try
		{
			if (this.canvas != null)
			{
				// Starts from a clean copy of the grid, dropping trail and point pixels drawn
				// before.
				if (this.forceRedraw)
				{
					this.canvas = (System.Drawing.Bitmap) this.background.Clone();
				}

				System.Drawing.Graphics moe = System.Drawing.Graphics.FromImage(this.canvas);
				moe.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias; // Usar antialias
				// Locked because BuildBackground draws into this bitmap under the same monitor.
				System.Threading.Monitor.Enter(this.background);
				try
				{
					// One extra pixel on each side covers the antialiased edge of the ellipse.
					this.originRect.Inflate(1, 1);
					this.originRect = this.ClampRectangle(this.originRect, this.background.Size);

					// Borra la posición anterior con el fondo.
					if (this.forceRedraw == false)
					{
						using (System.Drawing.Bitmap originPiece = this.background.Clone(this.originRect, this.canvas.PixelFormat))
						{
							moe.DrawImageUnscaled(originPiece, this.originRect.Location);
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this.background);
				}

				// Recomputed from the fractions so the dot follows pad-size changes.
				this.UpdateDotLocation();
	
				// Estela.
				if (this.viewOnly && this.forceRedraw == false)
				{
					// dotX+10 is the dot centre; minus 3 centres a 6x6 trail dot on it.
					this.trail.Add(new System.Drawing.Point(this.dotX + 10 - 3, this.dotY + 10 - 3));

					// Once trailCount reaches trailLength, each new point drops the oldest. With
					// length 100, the 101st point erases trail[0] from canvas and removes it.
					if (this.trailCount < this.trailLength)
					{
						this.trailCount++;
					}
					else
					{
						// Superamos capacidad máxima. ¡elimina el más viejo!
						System.Drawing.Rectangle oldest = new System.Drawing.Rectangle((System.Drawing.Point) this.trail[0], new System.Drawing.Size(6, 6));

						System.Threading.Monitor.Enter(this.background);
						try
						{
							oldest.Inflate(1, 1);
							oldest = this.ClampRectangle(oldest, this.background.Size);
							using (System.Drawing.Bitmap oldestPiece = this.background.Clone(oldest, this.canvas.PixelFormat))
							{
								moe.DrawImageUnscaled(oldestPiece, oldest.Location);
							}
						}
						finally
						{
							System.Threading.Monitor.Exit(this.background);
						}

						this.trailEraseRect = oldest; // Para no duplicar el borrado en el control.
						this.trail.RemoveAt(0);
					}

					// Rebuilt on each view-mode render: first the old point areas being erased,
					// then the new point areas added below.
					this.dirtyRects.Clear();

					if (this.previousPoints != null)
					{
						for (int i=0; i<this.previousPoints.Length; i++)
						{
							System.Drawing.Rectangle rect = new System.Drawing.Rectangle(this.previousPoints[i], new System.Drawing.Size(20, 20));
							rect.Inflate(1, 1);

							this.dirtyRects.Add(rect);

							System.Threading.Monitor.Enter(this.background);
							try
							{
								rect = this.ClampRectangle(rect, this.background.Size);
								// Copia el pixel del fondo antes de dibujar el dot.
								using (System.Drawing.Bitmap pointPiece = this.background.Clone(rect, this.canvas.PixelFormat))
								{
									moe.DrawImageUnscaled(pointPiece, rect.Location);
								}
							}
							finally
							{
								System.Threading.Monitor.Exit(this.background);
							}
						}
					}
				}
				// Fin efecto estela.

				this.OnDrawOverlay(moe);

				// Order matters: trail, then points, then the dot last so it stays on top.
				if (this.viewOnly)
				{
					System.Drawing.SolidBrush ot = new System.Drawing.SolidBrush(System.Drawing.Color.Azure);

					foreach(System.Drawing.Point vm in this.trail)
					{
						moe.FillEllipse(ot, vm.X, vm.Y, 6, 6);
					}

					if (this.absolutePoints != null)
					{
						for (int i=0; i<this.absolutePoints.Length; i++)
						{
							System.Drawing.Rectangle zea = new System.Drawing.Rectangle(this.absolutePoints[i].X, this.absolutePoints[i].Y, 20, 20);
							moe.FillEllipse(ot_inner, zea);
							zea.Inflate(1, 1);
							this.dirtyRects.Add(zea);
						}
					}
				}

				//Position point (bullet)
				moe.FillEllipse(ot_outer, this.dotX, this.dotY, 20, 20);

				moe.Dispose();
			}

			// Se redibuja SIEMPRE. Repinta el control!
			this.PaintToScreen(!this.forceRedraw);

			// Cleared only after painting, so this render copied the whole pad.
			if (this.forceRedraw)
			{
				this.forceRedraw = false;
			}
		}
		finally
		{
			System.Threading.Monitor.Exit(this.syncRoot);
		}
	}

	/// <summary>
	/// Rebuilds canvas from the grid and paints the whole pad once.
	/// </summary>
	public void ForceRedraw()
	{
		this.forceRedraw = true;
		this.Render();
	}
	/// <summary>
	/// Needs GridPoints from ComputeGrid; without it every line is drawn at the origin. Exceptions
	/// while drawing are logged rather than thrown, and the screen is painted in full after the
	/// locks are released.
	/// </summary>
	private void BuildBackground()
	{
		this.background = new System.Drawing.Bitmap(this.padSize.Width, this.padSize.Height);

		System.Threading.Monitor.Enter(this.syncRoot);
		try
		{
			this.canvas = new System.Drawing.Bitmap(this.padSize.Width, this.padSize.Height);
			System.Drawing.SolidBrush ot_outer = new System.Drawing.SolidBrush(this.dotColor);

			System.Threading.Monitor.Enter(this.background);
			try
			{
				try
				{
					System.Drawing.Graphics moe = System.Drawing.Graphics.FromImage(this.background);

					System.Drawing.Pen moe_p = new System.Drawing.Pen(this.lineColor);
					System.Drawing.Pen moe_Bold = new System.Drawing.Pen(this.centerLineColor);
					moe.Clear(this.backgroundColor);

					// A single loop draws vertical line i and horizontal line i, each with the
					// bold pen on the centre index.
					for (int i=0; i<Math.Max(this.columns, this.rows); i++)
					{
						// Generar líneas horizontales y verticales.
						System.Drawing.Pen p;

						if (i < this.columns)
						{
							if (i == this.centerColumn)
							{
								p = moe_Bold;
							}
							else
							{
								p = moe_p;
							}

							moe.DrawLine(p, this.GridPoints[0,i], this.GridPoints[this.rows-1, i]);
						}

						if (i < this.rows)
						{
							if (i == this.centerRow)
							{
								p = moe_Bold;
							}
							else
							{
								p = moe_p;
							}

							moe.DrawLine(p, this.GridPoints[i,0], this.GridPoints[i,this.columns-1]);
						}
					}
					
					moe.Dispose();

					// Para soportar borrado de estela sin modificar el fondo.
					this.canvas = (System.Drawing.Bitmap) this.background.Clone();
				}
				catch (Exception e)
				{
					// Logged at Fine detail; canvas may then still be the blank bitmap made above.
					AppController.LogException(LimeLight.LogDetail.Fine, this, StringDecoder.DecryptString(-580152182), e);
				}
			}
			finally
			{
				System.Threading.Monitor.Exit(this.background);
			}

			// Dibujar una vez el dot sobre el lienzo.
			try
			{
				// The dot is drawn on canvas only, so background stays grid-only for later
				// erasing.
				System.Drawing.Graphics moe = System.Drawing.Graphics.FromImage(this.canvas);
				this.UpdateDotLocation();
				moe.FillEllipse(ot_outer, this.dotX, this.dotY, 20, 20);
				moe.Dispose();
			}
			catch (Exception e)
			{
				AppController.LogException(LimeLight.LogDetail.Fine, this, StringDecoder.DecryptString(-580152131), e);
			}
		}
		finally
		{
			System.Threading.Monitor.Exit(this.syncRoot);
		}

		this.PaintToScreen(false);
	}
	/// <summary>
	/// The spacing uses integer division before conversion. Example: height 246 / 8 = 30, not
	/// 30.75, so the last row lies at 240 and leaves 6 pixels below; width 242 / 8 = 30 puts the
	/// last column at 240.
	/// </summary>
	private void ComputeGrid()
	{
		double r1 = this.padSize.Height / (this.rows-1);
		double c1 = this.padSize.Width / (this.columns-1);

		for (int r=0; r<this.rows; r++)
		{
			int rd = (int) (r*r1);

			for (int c=0; c<this.columns; c++)
			{
				this.GridPoints[r,c] = new System.Drawing.Point((int) (c*c1), rd);
			}
		}
	}

	// Guarda la posición del dot, en absolutos.
	private void UpdateDotLocation()
	{
		// Example: 0.5 x 242 = 121, minus 10 gives 111.
		this.dotX = (int) (this.positionX*this.padSize.Width) - 10;
		this.dotY = (int) (this.positionY*this.padSize.Height) - 10;
	}
	private System.Drawing.Point HitTestDot(System.Drawing.Point cg)
	{
		return this.HitTestDot(cg.X, cg.Y);
	}

	/// <summary>
	/// Returns the offset of (x, y) inside the 20x20 dot, or Point.Empty when outside. A hit
	/// exactly on the top-left corner gives (0,0), which equals Empty.
	/// </summary>
	private System.Drawing.Point HitTestDot(int x, int y)
	{
		this.UpdateDotLocation();

		if (x >= this.dotX && x <= this.dotX + 20 && y >= this.dotY && y <= this.dotY + 20)
		{
			return new System.Drawing.Point(x - this.dotX, y - this.dotY);
		}

		return System.Drawing.Point.Empty;
	}
	
	// Evento Windows
	private void OnPadResize(object sender, System.EventArgs e)
	{
		// ComputeGrid must run before BuildBackground, because the grid lines are drawn from
		// GridPoints.
		if (this.viewOnly)
		{
			this.padSize = this.Size;
		}
		else
		{
			// Se descuenta la fila de botones que hay en la parte inferior al mouse pad.
			this.padSize = new System.Drawing.Size(this.Width, this.Height - this.centerButton.Height);
		}
		this.ComputeGrid();
		this.BuildBackground();
	}
	
	// Evento Windows
	private void OnPadMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		// A press inside the dot keeps the grab offset for dragging. A press outside uses (10,10),
		// so the dot's centre jumps to the cursor and listeners are told.
		if (this.viewOnly)
		{
			return;
		}
		
		this.grabOffset = this.HitTestDot(e.X, e.Y);

		if (this.grabOffset == System.Drawing.Point.Empty) // Click fuera del dot para mover punto.
		{
			// Hace ir el punto inmediatamente a la posición que el usuario pretende.
			this.grabOffset = new System.Drawing.Point(10, 10);

			this.MoveDot(e.X, e.Y, this.grabOffset, true, e.Button);
		}
	}
	/// <summary>
	/// Passes no mouse button, which lets both axes move under PerButton.
	/// </summary>
	private void MoveDot(int x, int y, System.Drawing.Point cg, bool v)
	{
		this.MoveDot(x, y, cg, v, System.Windows.Forms.MouseButtons.None);
	}
	/// <summary>
	/// f and t record which axes moved, for the event args. Each axis is clamped so the dot
	/// top-left stays in [-10, size-10], which keeps the fraction in 0..1. Example: width 242, grab
	/// X 10, x=300 is cut to 242, so dotX is 232 and positionX is 1. Under PerButton the left
	/// button moves X, the right button moves Y, and no button moves both.
	/// </summary>
	private void MoveDot(int x, int y, System.Drawing.Point cg, bool v, System.Windows.Forms.MouseButtons bK)
	{
		Boolean f = false;
		Boolean t = false;

		// Saved even when the axis is locked, so Render can erase the old spot.
		this.previousPosition.X = this.dotX;
		if (this.lockMode != LockMode.LockX)
		{
			if (this.lockMode != LockMode.PerButton || bK == System.Windows.Forms.MouseButtons.Left || bK == System.Windows.Forms.MouseButtons.None)
			{
				int l = cg.X-10;

				if (x < l)
				{
					x = l;
				}
				else if (x > this.padSize.Width + l)
				{
					x = this.padSize.Width + l;
				}

				// Escala valor X de 0 a 1
				this.dotX = x - cg.X;
				this.positionX = (float) (this.dotX + 10) / (float) this.padSize.Width;

				f = true;
			}
		}

		this.previousPosition.Y = this.dotY;
		if (this.lockMode != LockMode.LockY)
		{
			if (this.lockMode != LockMode.PerButton || bK == System.Windows.Forms.MouseButtons.Right || bK == System.Windows.Forms.MouseButtons.None)
			{
				int m = cg.Y-10;

				if (y < m)
				{
					y = m;
				}
				else if (y > this.padSize.Height + m)
				{
					y = this.padSize.Height + m;
				}

				this.dotY = y - cg.Y;
				this.positionY = (float) (this.dotY + 10) / (float) this.padSize.Height;

				t = true;
			}
		}

		// El parámetro v permite mover el punto sin disparar el evento de cambio de X,Y.
		if (v && this.changeHandler != null)
		{
			this.changeHandler(this, new RangeChangedEventArgs(f, t, this.positionX, this.positionY));
		}

		this.Render();
	}
	/// <summary>
	/// Does not clamp the fractions. While updating, the render is left to EndUpdate.
	/// </summary>
	private void UpdatePosition(bool notify)
	{
		this.previousPosition.X = this.dotX;
		this.previousPosition.Y = this.dotY;

		this.dotX = (int) (this.positionX*this.padSize.Width) - 10;
		this.dotY = (int) (this.positionY*this.padSize.Height) - 10;

		if (notify && this.changeHandler != null)
		{
			this.changeHandler(this, new RangeChangedEventArgs(true, true, this.positionX, this.positionY));
		}

		if (this.updating == false)
		{
			this.Render();
		}
	}
	/// <summary>
	/// Only redraws when a value changed, and does not notify listeners, so programmatic changes do
	/// not come back as change events.
	/// </summary>
	public void SetPosition(System.Drawing.PointF position)
	{
		Boolean x = false;

		if (position.X != this.positionX)
		{
			this.positionX = position.X;
			x = true;
		}

		if (position.Y != this.positionY)
		{
			this.positionY = position.Y;
			x = true;
		}

		if (x)
		{
			this.UpdatePosition(false);
		}
	}
	public System.Drawing.PointF GetPosition()
	{
		return new System.Drawing.PointF(this.positionX, this.positionY);
	}

	public void SetX(float x)
	{
		if (x != this.positionX)
		{
			this.positionX = x;
			this.UpdatePosition(false);
		}
	}
	public float GetX()
	{
		return this.positionX;
	}
	public void SetY(float y)
	{
		if (y != this.positionY)
		{
			this.positionY = y;
			this.UpdatePosition(false);
		}
	}
	public float GetY()
	{
		return this.positionY;
	}


	/// <summary>
	/// Read by MoveDot and CenterClick; the nudges and flips ignore it.
	/// </summary>
	public void SetLockMode(LockMode mode)
	{
		this.lockMode = mode;
	}
	public LockMode GetLockMode()
	{
		return this.lockMode;
	}

	/// <summary>
	/// Clearing only resets LockX, leaving LockY or PerButton as they are.
	/// </summary>
	public void SetLockX(Boolean yesorno)
	{
		if (yesorno)
		{
			this.lockMode = LockMode.LockX;
		}
		else
		{
			if (this.lockMode == LockMode.LockX)
			{
				this.lockMode = LockMode.None;
			}
		}
	}
	public Boolean IsLockedX()
	{
		return this.lockMode == LockMode.LockX;
	}

	public void SetLockY(Boolean yesorno)
	{
		if (yesorno)
		{
			this.lockMode = LockMode.LockY;
		}
		else
		{
			if (this.lockMode == LockMode.LockY)
			{
				this.lockMode = LockMode.None;
			}
		}
	}
	public Boolean IsLockedY()
	{
		return this.lockMode == LockMode.LockY;
	}

	public void SetScaleFactor(float factor)
	{
		this.scaleFactor = factor;
	}
	public float GetScaleFactor()
	{
		return this.scaleFactor;
	}

	/// <summary>
	/// A locked axis keeps its value; the other axis goes to the middle.
	/// </summary>
	private void CenterClick(object x, System.EventArgs e)
	{
		if (this.lockMode != LockMode.LockX)
		{
			this.positionX = 0.5f;
		}

		if (this.lockMode != LockMode.LockY)
		{
			this.positionY = 0.5f;
		}

		this.UpdatePosition(true);
	}
	/// <summary>
	/// Mirrors X, so 0.3 becomes 0.7. With the lock button active, it also mirrors the start of
	/// each matching level in the primary state, keeping its length, and notifies after each
	/// change.
	/// </summary>
	private void FlipXClick(object x, System.EventArgs e)
	{
		this.positionX = 1.0f - this.positionX;
		this.UpdatePosition(true);

		if (this.lockButton.GetActiveState())
		{
			LimeLight.LLDataStructure.StaticState nr = AppController.Show.PrimaryState;
			
			for (int i=0; i<nr.LevelCount; i++)
			{
				FixtureSetting nl = nr.GetLevel(i);

				if (nl.AttribName[0] == 172 && Channel.StripPrefix(nl.AttribName) == StringDecoder.DecryptString(-580152223) && AppController.ActiveProject().RootGroup.getFixture(nl.FixtureId) != null)
				{
					nl.SetFixture(new Span(1.0f - nl.GetFixture().Start, nl.GetFixture().GetLength()));
					nl.RebuildCache();
					nr.notifyNewData();
				}
			}
		}
	}
	/// <summary>
	/// Same as FlipXClick for the Y axis and its matching levels.
	/// </summary>
	private void FlipYClick(object x, System.EventArgs e)
	{
		this.positionY = 1.0f - this.positionY;
		this.UpdatePosition(true);

		if (this.lockButton.GetActiveState())
		{
			LimeLight.LLDataStructure.StaticState nr = AppController.Show.PrimaryState;

			for (int i=0; i<nr.LevelCount; i++)
			{
				FixtureSetting nl = nr.GetLevel(i);

				if (nl.AttribName[0] == 172 && Channel.StripPrefix(nl.AttribName) == StringDecoder.DecryptString(-580152205) && AppController.ActiveProject().RootGroup.getFixture(nl.FixtureId) != null)
				{
					nl.SetFixture(new Span(1.0f - nl.GetFixture().Start, nl.GetFixture().GetLength()));
					nl.RebuildCache();
					nr.notifyNewData();
				}
			}
		}
	}
	/// <summary>
	/// Clamps to the float range so the cast cannot give infinity.
	/// </summary>
	public void SetNudgeStep(double x)
	{
		if (x > float.MaxValue)
		{
			x = float.MaxValue;
		}
		else
		{
			if (x < float.MinValue)
			{
				x = float.MinValue;
			}
		}

		this.NudgeStep = (float) x;
	}

	protected override void Dispose(Boolean disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// Builds eight 30x30 buttons in a row at y=246. The lock button toggles its own state and
	/// swaps between lock images 0 and 1. The arrow buttons nudge like the keys. Mouse moves drag
	/// only while a button is held, using the grab offset from mouse down. Resize is wired after
	/// the size is set.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveEditor));
		this.centerButton = new ImageToggleButton();
		this.flipXButton = new ImageToggleButton();
		this.flipYButton = new ImageToggleButton();
		this.lockButton = new ImageToggleButton();
		this.leftButton = new ImageToggleButton();
		this.rightButton = new ImageToggleButton();
		this.upButton = new ImageToggleButton();
		this.downButton = new ImageToggleButton();
		this.lockImages = new System.Windows.Forms.ImageList(this.components);
		this.SuspendLayout();
		// 
		// centerButton
		// 
		this.centerButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.centerButton.BackColor = System.Drawing.Color.Transparent;
		this.centerButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.centerButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580152315)));
		this.centerButton.SetFocusOnClick(true);
		this.centerButton.ForeColor = System.Drawing.Color.Transparent;
		this.centerButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.centerButton.SetSourceName(string.Empty);
		this.centerButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580152286)));
		this.centerButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.centerButton.Location = new System.Drawing.Point(0, 246);
		this.centerButton.Name = StringDecoder.DecryptString(-580152260);
		this.centerButton.SetExternalToolTip(null);
		this.centerButton.Size = new System.Drawing.Size(30, 30);
		this.centerButton.TabIndex = 0;
		this.centerButton.Text = StringDecoder.DecryptString(-580150324);
		this.centerButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.centerButton.AddClickHandler(new System.EventHandler(this.CenterClick));
		// 
		// flipXButton
		// 
		this.flipXButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.flipXButton.BackColor = System.Drawing.Color.Transparent;
		this.flipXButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.flipXButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580150305)));
		this.flipXButton.SetFocusOnClick(true);
		this.flipXButton.ForeColor = System.Drawing.Color.Transparent;
		this.flipXButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.flipXButton.SetSourceName(string.Empty);
		this.flipXButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580150275)));
		this.flipXButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.flipXButton.Location = new System.Drawing.Point(30, 246);
		this.flipXButton.Name = StringDecoder.DecryptString(-580150392);
		this.flipXButton.SetExternalToolTip(null);
		this.flipXButton.Size = new System.Drawing.Size(30, 30);
		this.flipXButton.TabIndex = 1;
		this.flipXButton.Text = StringDecoder.DecryptString(-580150375);
		this.flipXButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.flipXButton.AddClickHandler(new System.EventHandler(this.FlipXClick));
		// 
		// flipYButton
		// 
		this.flipYButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.flipYButton.BackColor = System.Drawing.Color.Transparent;
		this.flipYButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.flipYButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580150358)));
		this.flipYButton.SetFocusOnClick(true);
		this.flipYButton.ForeColor = System.Drawing.Color.Transparent;
		this.flipYButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.flipYButton.SetSourceName(string.Empty);
		this.flipYButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580150456)));
		this.flipYButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.flipYButton.Location = new System.Drawing.Point(60, 246);
		this.flipYButton.Name = StringDecoder.DecryptString(-580150429);
		this.flipYButton.SetExternalToolTip(null);
		this.flipYButton.Size = new System.Drawing.Size(30, 30);
		this.flipYButton.TabIndex = 2;
		this.flipYButton.Text = StringDecoder.DecryptString(-580150412);
		this.flipYButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.flipYButton.AddClickHandler(new System.EventHandler(this.FlipYClick));
		// 
		// lockButton
		// 
		this.lockButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.lockButton.BackColor = System.Drawing.Color.Transparent;
		this.lockButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.lockButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580150524)));
		this.lockButton.SetFocusOnClick(true);
		this.lockButton.ForeColor = System.Drawing.Color.Transparent;
		this.lockButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.lockButton.SetSourceName(string.Empty);
		this.lockButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580150481)));
		this.lockButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.lockButton.Location = new System.Drawing.Point(90, 246);
		this.lockButton.Name = StringDecoder.DecryptString(-580150585);
		this.lockButton.SetExternalToolTip(null);
		this.lockButton.Size = new System.Drawing.Size(30, 30);
		this.lockButton.TabIndex = 3;
		this.lockButton.Text = StringDecoder.DecryptString(-580150571);
		this.lockButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.lockButton.AddClickHandler(new System.EventHandler((object x, System.EventArgs e) =>
		{
			this.lockButton.SetActiveState(!this.lockButton.GetActiveState());
			this.lockButton.SetImage(this.lockImages.Images[this.lockButton.GetActiveState() ? 1 : 0]);
		}));
		// 
		// leftButton
		// 
		this.leftButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.leftButton.BackColor = System.Drawing.Color.Transparent;
		this.leftButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.leftButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580150547)));
		this.leftButton.SetFocusOnClick(true);
		this.leftButton.ForeColor = System.Drawing.Color.Transparent;
		this.leftButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.leftButton.SetSourceName(string.Empty);
		this.leftButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580150646)));
		this.leftButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.leftButton.Location = new System.Drawing.Point(122, 246);
		this.leftButton.Name = StringDecoder.DecryptString(-580150620);
		this.leftButton.SetExternalToolTip(null);
		this.leftButton.Size = new System.Drawing.Size(30, 30);
		this.leftButton.TabIndex = 4;
		this.leftButton.Text = StringDecoder.DecryptString(-580150604);
		this.leftButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.leftButton.AddClickHandler(new System.EventHandler((object x, System.EventArgs e) =>
		{
			this.positionX -= this.NudgeStep;
			this.UpdatePosition(true);
		}));
		// 
		// rightButton
		// 
		this.rightButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.rightButton.BackColor = System.Drawing.Color.Transparent;
		this.rightButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.rightButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580150717)));
		this.rightButton.SetFocusOnClick(true);
		this.rightButton.ForeColor = System.Drawing.Color.Transparent;
		this.rightButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.rightButton.SetSourceName(string.Empty);
		this.rightButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580150688)));
		this.rightButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.rightButton.Location = new System.Drawing.Point(152, 246);
		this.rightButton.Name = StringDecoder.DecryptString(-580150662);
		this.rightButton.SetExternalToolTip(null);
		this.rightButton.Size = new System.Drawing.Size(30, 30);
		this.rightButton.TabIndex = 4;
		this.rightButton.Text = StringDecoder.DecryptString(-580150774);
		this.rightButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.rightButton.AddClickHandler(new System.EventHandler((object x, System.EventArgs e) =>
		{
			this.positionX += this.NudgeStep;
			this.UpdatePosition(true);
		}));
		// 
		// upButton
		// 
		this.upButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.upButton.BackColor = System.Drawing.Color.Transparent;
		this.upButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.upButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580150760)));
		this.upButton.SetFocusOnClick(true);
		this.upButton.ForeColor = System.Drawing.Color.Transparent;
		this.upButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.upButton.SetSourceName(string.Empty);
		this.upButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580150843)));
		this.upButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.upButton.Location = new System.Drawing.Point(182, 246);
		this.upButton.Name = StringDecoder.DecryptString(-580150817);
		this.upButton.SetExternalToolTip(null);
		this.upButton.Size = new System.Drawing.Size(30, 30);
		this.upButton.TabIndex = 4;
		this.upButton.Text = StringDecoder.DecryptString(-580150801);
		this.upButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.upButton.AddClickHandler(new System.EventHandler((object x, System.EventArgs e) =>
		{
			this.positionY -= this.NudgeStep;
			this.UpdatePosition(true);
		}));
		// 
		// downButton
		// 
		this.downButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.downButton.BackColor = System.Drawing.Color.Transparent;
		this.downButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.downButton.SetRelativeTextArea((System.Drawing.RectangleF) resources.GetObject(StringDecoder.DecryptString(-580150800)));
		this.downButton.SetFocusOnClick(true);
		this.downButton.ForeColor = System.Drawing.Color.Transparent;
		this.downButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.downButton.SetSourceName(string.Empty);
		this.downButton.SetImage((System.Drawing.Image) resources.GetObject(StringDecoder.DecryptString(-580150883)));
		this.downButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.downButton.Location = new System.Drawing.Point(212, 246);
		this.downButton.Name = StringDecoder.DecryptString(-580150857);
		this.downButton.SetExternalToolTip(null);
		this.downButton.Size = new System.Drawing.Size(30, 30);
		this.downButton.TabIndex = 4;
		this.downButton.Text = StringDecoder.DecryptString(-580150969);
		this.downButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.downButton.AddClickHandler(new System.EventHandler((object x, System.EventArgs e) =>
		{
			this.positionY += this.NudgeStep;
			this.UpdatePosition(true);
		}));
		// 
		// lockImages
		// 
		this.lockImages.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject(StringDecoder.DecryptString(-580150954))));
		this.lockImages.TransparentColor = System.Drawing.Color.Transparent;
		this.lockImages.Images.SetKeyName(0, StringDecoder.DecryptString(-580150932));
		this.lockImages.Images.SetKeyName(1, StringDecoder.DecryptString(-580150917));
		// 
		// CurveEditor
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Controls.Add(this.leftButton);
		this.Controls.Add(this.rightButton);
		this.Controls.Add(this.upButton);
		this.Controls.Add(this.downButton);
		this.Controls.Add(this.lockButton);
		this.Controls.Add(this.flipYButton);
		this.Controls.Add(this.flipXButton);
		this.Controls.Add(this.centerButton);
		this.Name = StringDecoder.DecryptString(-580151029);
		this.Size = new System.Drawing.Size(242, 276);
		this.MouseMove += new System.Windows.Forms.MouseEventHandler((object x, System.Windows.Forms.MouseEventArgs e) =>
		{
			if (this.viewOnly)
			{
				return;
			}
			if (e.Button != System.Windows.Forms.MouseButtons.None)
			{
				this.MoveDot(e.X, e.Y, this.grabOffset, true, e.Button);
			}
		});
		this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnPadMouseDown);
		this.Resize += new System.EventHandler(this.OnPadResize);
		this.ResumeLayout(false);
	}
}

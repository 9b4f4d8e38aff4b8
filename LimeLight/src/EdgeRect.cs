/*
 * Stores a rectangle as its four edges instead of origin and size, and converts to and from
 * System.Drawing.Rectangle.
 */
using System;
using System.Drawing;

public struct EdgeRect
{
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;

	public EdgeRect(int l, int t, int r, int b)
	{
		Left = l;   
		Top  = t;
		Right = r;
		Bottom = b;
	}

	public static EdgeRect Empty = new EdgeRect(0, 0, 0, 0);
	
	public Rectangle ToRectangle()
	{
		// Width and height come from edge differences, so edges (10, 20, 40, 25) give
		// Rectangle(10, 20, 30, 5).
		return new Rectangle(Left, Top, Right - Left, Bottom - Top);  
	}
	
	public void SetFromRectangle(Rectangle rect) 
	{
		Left   = rect.Left;   
		Top    = rect.Top;
		Right  = rect.Right;  
		Bottom = rect.Bottom;
	}

	public int GetWidth()
	{
		return Right - Left;
	}
	
	public int GetHeight()
	{
		return Bottom - Top;
	}

	// Grow the rectangle (negative to contract).
	public void Inflate(int amountx, int amounty)
	{
		// Both opposite edges move, so the width grows by twice amountx: Inflate(2, 0) turns
		// 10..40 into 8..42.
		Top    -= amounty;
		Bottom += amounty;
		Left   -= amountx;
		Right  += amountx;
	}

	public override String ToString()
	{
		return "l="+Left+",t="+Top+",r="+Right+",b="+Bottom+
			",width="+(Right-Left)+",height="+(Bottom-Top)+StringDecoder.DecryptString(-580167771);
	}
};

using System;
using System.Collections;
using System.Drawing;

// Sorts fixture items (or plain X positions) by the X position
// of the fixture's display.
public sealed class PointXComparer : IComparer
{
	public PointXComparer()
	{
	}

	#region Member IComparer

	public int Compare(object x, object y)
	{
		int xPos = 0;

		if (x is FixtureItem)
		{
			Point pos = ((FixtureItem) x).Fixture.disp.Location;
			xPos = pos.X;
		}
		else if (x is Int32)
		{
			xPos = (int) x;
		}
		else
		{
			// Only fixture items and plain ints are accepted; anything else, null included,
			// throws.
			throw new LightingException("Not expected data type.");
		}

		int yPos = 0;
		if (y is FixtureItem)
		{
			yPos = ((FixtureItem) y).Fixture.disp.Location.X;
		}
		else if (y is Int32)
		{
			yPos = (int) y;
		}
		else
		{
			throw new LightingException("Not expected data type.");
		}

		// Subtraction can overflow for positions near the int limits and give the wrong sign.
		return (xPos - yPos);
	}


	#endregion


}

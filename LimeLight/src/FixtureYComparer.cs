using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Compares fixture items (or plain Y values) by the vertical position of their fixture display.
/// </summary>
public sealed class FixtureYComparer : IComparer
{
	/// <summary>
	/// Constructor
	/// </summary>
	public FixtureYComparer()
	{
	}
	
	/// <summary>
	/// Comparer
	/// </summary>
	public int Compare(object left, object right)
	{
		// Accepts either a fixture item or a plain int Y, so a list can be searched with a bare Y
		// value.
		int fixtureAY = 0;
		
		if (left is FixtureItem)
		{
			System.Drawing.Point fixtureAP = ((FixtureItem)left).Fixture.disp.Location;
			fixtureAY = fixtureAP.Y;
		}
		else if (left is int)
		{
			fixtureAY = (int)left;
		}
		else
		{
			throw new LightingException("SortByLocation.Compare: left parameter was invalid.");
		}
		
		int fixtureBY = 0;
		
		if (right is FixtureItem)
		{
			fixtureBY = ((FixtureItem)right).Fixture.disp.Location.Y;
		}
		else if (right is int)
		{
			fixtureBY = (int)right;
		}
		else
		{
			throw new LightingException("SortByLocation.Compare: left parameter was invalid.");
		}
		
		// Positive when left is lower on screen; the subtraction assumes Y values far from the int
		// limits.
		return (fixtureAY-fixtureBY);
	}

}

/*
 * Orders Channel objects by the FixtureId of their target, then by Index. Any pair that is not two
 * Channels throws a LightingException.
 */
using System.Collections;

public sealed class FixtureIdComparer : IComparer
{
	public FixtureIdComparer()
	{
	}

	int IComparer.Compare(object x, object y)
	{
		if (x is Channel && y is Channel)
		{
			// The sign of the difference decides the order: ids 3 and 7 give -4, so x sorts first.
			int difference = ((Channel)x).GetTarget().FixtureId - ((Channel)y).GetTarget().FixtureId;
			if (difference != 0)
			{
				return difference;
			}
			return ((Channel)x).Index.CompareTo(((Channel)y).Index);
		}
		throw new LightingException(StringDecoder.DecryptString(-580253722));
	}
}

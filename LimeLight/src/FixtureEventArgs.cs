/*
 * Carries the Fixture an event concerns to its handlers; a failure while storing it is logged at
 * Fine detail instead of being thrown.
 */
using System;
using LimeLight;
using LimeLight.LLDataStructure;
using System.Windows.Forms;

public sealed class FixtureEventArgs : EventArgs
{
	public Fixture Fixture;

	public FixtureEventArgs(Fixture b)
	{
		try
		{
			Fixture = b;
		}
		catch (Exception c)
		{
			AppController.LogException(LogDetail.Fine, "[f10d]", "[f0c3]", c);
		}
	}
}

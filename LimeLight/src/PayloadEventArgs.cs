/*
 * Event arguments carrying a single ChangeMode value to handlers.
 */
using System;

public sealed partial class PayloadEventArgs : EventArgs
{
	public PayloadEventArgs.ChangeMode Payload;
	public PayloadEventArgs(PayloadEventArgs.ChangeMode tp)
	{
		Payload = tp;
	}
}

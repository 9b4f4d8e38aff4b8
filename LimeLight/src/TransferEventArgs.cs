/*
 * Carries one TransferMessage to event handlers, returned by GetMessage.
 */
using System;

public sealed class TransferEventArgs : EventArgs
{
	private TransferMessage _message;

	public TransferEventArgs(TransferMessage message)
	{
		_message = message;
	}

	public TransferMessage GetMessage()
	{
		return _message;
	}
}

/*
 * Exception that carries only a message, passed unchanged to ApplicationException.
 */
using System;

public sealed class ApplicationFailure : System.ApplicationException
{
	public ApplicationFailure(string message)
		: base(message)
	{
	}
}

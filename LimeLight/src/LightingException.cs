/*
 * Exception type used across the program; CompareTo methods throw it when given an object of the
 * wrong type. The three constructors mirror Exception's.
 */
using System;

public class LightingException : Exception
{
    public LightingException()
    {
    }

    public LightingException(string message)
        : base(message)
    {
    }

    public LightingException(string message, Exception inner_exception)
        : base(message, inner_exception)
    {
    }
}

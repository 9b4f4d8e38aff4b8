/// <summary>
/// LightingException subtype raised when a value that must not be null is set to null.
/// </summary>
public sealed class NullValueException : LightingException
{
    public NullValueException(string message) : base(message)
    {
    }
}

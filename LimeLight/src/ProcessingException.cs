/// <summary>
/// A LightingException subtype whose constructors pass any message and inner exception straight to
/// the base.
/// </summary>
public class ProcessingException : LightingException
{
    public ProcessingException()
    {
    }
    public ProcessingException(string message) : base(message)
    {
    }
    public ProcessingException(string message, System.Exception innerException) : base(message, innerException)
    {
    }
}

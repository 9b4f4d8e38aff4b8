/// <summary>
/// How adding a fixture to the patch ended: normally, with a request to reopen the addressing
/// dialog, or cancelled for the rest of the batch.
/// </summary>
public enum PatchResult
{
    NormalOperation,
    Readdress,
    Canceled
}

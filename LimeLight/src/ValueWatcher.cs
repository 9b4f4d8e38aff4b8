/*
 * Polls a channel's output and reports whether it differs from the last value seen. LastValue
 * starts at -1, so the first HasChanged returns true unless the output is exactly -1.
 */
using LimeLight.LLDataStructure;

internal sealed class ValueWatcher
{
    public Channel Source;
    public float LastValue;
    private object syncLock = new object();

    public ValueWatcher(Channel attrib)
    {
        this.Source = attrib;
        this.LastValue = -1f;
    }
    public bool HasChanged()
    {
        bool returnValue = false;
        float tmpValue;
        // Read, compare and store happen under one lock, so concurrent HasChanged callers report
        // each change once.
        lock (syncLock)
        {
            tmpValue = Source.GetOutputValue();
            if (tmpValue != LastValue)
            {
                LastValue = tmpValue;
                returnValue = true;
            }
            return returnValue;
        }
    }
    public override string ToString()
    {
        // Compares without storing, so displaying the watcher leaves a pending change for the
        // next HasChanged.
        return Source.GetTitle() + ": " + (Source.GetOutputValue() != LastValue ? "true" : "false");
    }
}

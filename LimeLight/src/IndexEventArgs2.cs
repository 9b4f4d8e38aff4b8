using System;

public sealed class IndexEventArgs2 : EventArgs
{
    private int MaxIndex;

    public IndexEventArgs2(int maxIndex)
    {
        this.MaxIndex = maxIndex;
    }

    /// <summary>
    /// Gets the index value.
    /// </summary>
    /// <returns>The index.</returns>
    public int GetIndex()
    {
        // Returns the maximum index passed to the constructor.
        return MaxIndex;
    }
}

/*
 * Buffers data blocks tagged with the notifier's current priority and builds an ordered Record
 * from them. Add calls fill the buffer only while the notifier is ready. Commit sorts the buffer
 * and replaces the result, and GetResult returns it. Reset empties the buffer but leaves the last
 * committed Record in place.
 */
using System;
using System.Collections.Generic;

public sealed class ResultCollector
{
    private IStatusNotifier notifier;
    private List<PositionedEntry> entries = new List<PositionedEntry>();
    private Record result = new Record();

    public ResultCollector(IStatusNotifier notifier)
    {
        this.notifier = notifier;
    }

    public void Commit()
    {
        // A fresh Record means repeated Commit calls rebuild rather than duplicate entries.
        result = new Record();
        // Priorities 3, 1, 2 are added as 1, 2, 3; List.Sort is unstable, so equal priorities may
        // come out in any order.
        entries.Sort(new PositionComparer());
        foreach (PositionedEntry item in entries)
        {
            result.Add(item.position, item.entry);
        }
    }

    public void Reset()
    {
        entries.Clear();
    }

    public Record GetResult()
    {
        return result;
    }

    public void AddRecord(ChannelMessageValue value)
    {
        if (notifier.IsReady())
        {
            // Values arriving while not ready are dropped silently.
            entries.Add(new PositionedEntry(notifier.GetPriority(), value));
        }
    }

    public void AddItem(TransferMessage message)
    {
        if (notifier.IsReady())
        {
            entries.Add(new PositionedEntry(notifier.GetPriority(), message));
        }
    }

    private sealed class PositionComparer : IComparer<PositionedEntry>
    {
        public PositionComparer()
        {
        }

        public int Compare(PositionedEntry first, PositionedEntry second)
        {
            // Comparing instead of subtracting avoids overflow with extreme values such as
            // int.MinValue.
            if (first.position > second.position)
            {
                return 1;
            }
            if (first.position < second.position)
            {
                return -1;
            }
            return 0;
        }
    }

    private struct PositionedEntry
    {
        public int position;
        public IDataBlock entry;

        public PositionedEntry(int position, IDataBlock entry)
        {
            this.position = position;
            this.entry = entry;
        }
    }
}

/*
 * Lays out value segments from attribute editors as bars on one shared axis, with the empty gaps
 * between them removed. AddEvents is called once per editor and keeps barRegions sorted by
 * MinChannel. ComputeLayout must run after the regions are added: it finds the overall span, gives
 * each run of overlapping regions a start offset, and then scales every region by one over the
 * gap-free length.
 */
using System;
using System.Collections;

internal sealed class LevelSorter
{
    private int minBar;
    private int maxBar;
    private ArrayList barRegions = new ArrayList();

    public LevelSorter()
    {
    }

    public void AddEvents(AttributeEditorBase s)
    {
        // Each segment is placed after any regions with an equal MinChannel, because the scan
        // stops only at a strictly larger minimum, so equal starts keep their insertion order.
        foreach(ValueRange m in s.segments)
        {
            ChannelRange b = new ChannelRange(m.StartValue, m.EndValue, m);
            int i = 0;
            foreach(ChannelRange p in barRegions)
            {
                if(p.MinChannel > b.MinChannel) { break; }
                i++;
            }
            barRegions.Insert(i, b);
        }
    }

    public void ComputeLayout()
    {
        // With no regions, minBar and maxBar keep their previous values.
        if(barRegions.Count == 0)
        {
            return;
        }

        maxBar = -1;
        foreach(ChannelRange p in barRegions)
        {
            if(p.MaxChannel > maxBar)
            {
                maxBar = p.MaxChannel;
            }
        }
        // The list is sorted by MinChannel, so the first region holds the smallest start.
        minBar = ((ChannelRange)barRegions[0]).MinChannel;
        {
            // total length
            int len = maxBar - minBar;
            {
                int cummulativeOverlap = 0;
                {
                    int lastEnd = 0;	// offset of the current region
                    int last = 0;
                    {
                        ChannelRange m, n;
                        // Regions i to j-1 form one run: each overlaps the run's growing max. Only
                        // the first region of each run gets an Offset here. Example: regions
                        // [0,10] and [20,30]. The run ends at 10, so lastEnd = 10-0+1-0 = 11 and
                        // the gap 20-10-1 = 9 is added to cummulativeOverlap.
                        for(int i = 0; i < barRegions.Count-1; i = last)
                        {
                            m = (ChannelRange)barRegions[i];
                            m.Offset = lastEnd;
                            int max = m.MaxChannel;
                            int j = i+1;
                            for(; j < barRegions.Count; j++)
                            {
                                n = (ChannelRange)barRegions[j];
                                if(max < n.MinChannel)
                                {
                                    lastEnd = max - minBar + 1 - cummulativeOverlap;
                                    cummulativeOverlap += n.MinChannel-max-1;
                                    break;
                                }
                                else if(n.MaxChannel > max)
                                {
                                    max = n.MaxChannel;
                                }
                            }
                            last = j;
                        }
                        // This gives the last run its Offset, which the loop exits before setting.
                        // With one region the loop never runs, so last is 0 and that region gets
                        // offset 0.
                        if(last < barRegions.Count)
                        {
                            ((ChannelRange)barRegions[last]).Offset = lastEnd;
                        }

                        // In the example len = 30-0-9 = 21, so the scale is 1/21.
                        len -= cummulativeOverlap;
                        float scalar = 1f/len;
                        foreach(ChannelRange o in barRegions)
                        {
                            o.ApplyScale(scalar);
                        }
                    }
                }
            }
        }
    }
}

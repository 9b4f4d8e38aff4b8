/*
 * Tree view listing every distinct colour swatch reachable from the fixtures of one fixture group,
 * each with a small painted preview and its text. Setting the group rebuilds both the private
 * swatch list and the rows in the same order, which lets SelectItem turn a swatch into a row
 * index. Each row carries its swatch as the data item, which GetSelectedItem2 reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using LimeLight.LLDataStructure;

internal sealed class FixtureGroupPalette : ColumnTreeView
{
    private fixtureGroup _group;
    private List<ColorSwatch> _possible = new List<ColorSwatch>();

    public FixtureGroupPalette()
    {
        Columns.Add(new LabelItem("", 200));
    }

    public FixtureGroupPalette(fixtureGroup g) : this()
    {
        _group = g;
        Populate();
    }

    public void SetGroup(fixtureGroup s)
    {
        _group = s;
        Populate();
    }

    public fixtureGroup GetGroup()
    {
        return _group;
    }

    private void Populate()
    {
        // Cleared even when the group is null, so setting a null group leaves an empty list.
        _possible.Clear();
        Items.Clear();

        if (_group != null)
        {
            // Walks each fixture, then its colour palette attributes, then each attribute's
            // sources, then the swatches in each source; Contains keeps only the first of equal
            // swatches.
            foreach (FixtureItem f in _group)
            {
                ArrayList attribs = f.Fixture.GetAllColourPaletteAttribs();
                foreach (Channel attrib in attribs)
                {
                    for (int i = 0; i < attrib.GetSourceCount(); i++)
                    {
                        LevelTrack q = attrib.GetSourceAt(i);
                        foreach (ColorSwatch f2 in q)
                        {
                            if (!_possible.Contains(f2))
                            {
                                _possible.Add(f2);
                            }
                        }
                    }
                }
            }

            // create image lookup
            Items.BeginBulkUpdate();
            foreach (ColorSwatch p in _possible)
            {
                // make image
                Bitmap b = new Bitmap(20, 12);
                Graphics g = Graphics.FromImage(b);
                try
                {
                    p.Paint(g, b.Height, b.Width);
                }
                finally
                {
                    g.Dispose();
                }

                ImageOrText i = new ImageOrText(p.ToString());
                i.Image = b;

                TreeGridRow v = new TreeGridRow(i);
                v.SetDataItem(p);

                Items.AddItem(v);
            }
            Items.EndBulkUpdate();
        }
    }

    public ColorSwatch GetSelectedItem2()
    {
        if (GetSelectedItem() != null && GetSelectedItem().GetDataItem() is ColorSwatch)
        {
            return (ColorSwatch)GetSelectedItem().GetDataItem();
        }
        return null;
    }

    /// <summary>
    /// Index i counts positions in _possible, which matches the row order built by Populate; a
    /// swatch not in the list selects nothing.
    /// </summary>
    public void SelectItem(ColorSwatch palette)
    {
        int i = 0;
        foreach (ColorSwatch f in _possible)
        {
            if (palette == f)
            {
                SelectIndex(i);
            }
            i++;
        }
    }
}

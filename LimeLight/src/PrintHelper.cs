/*
 * Prints the active project's fixtures as a table with number, name, type, universe and channel
 * columns, over as many pages as needed. CreatePrintDocument hooks the page handler. The static
 * row and page counters carry the position from one PrintPage call to the next. The Show methods
 * reset those counters and then open a print, preview or page-setup dialog for a document.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;
using LimeLight.LLDataStructure;

sealed class PrintHelper
{
    /// <summary>
    /// Static, so the position survives between PrintPage calls and each page continues where the
    /// last one stopped. Each print job resets these when it begins.
    /// </summary>
    static int row = 0;
    /// <summary>
    /// Appears in each page's header; it is incremented only when more rows remain.
    /// </summary>
    static int page = 1;

    public static PrintDocument CreatePrintDocument(bool isAnyCueset)
    {
        PrintDocument pdt = new PrintDocument();
        pdt.PrintPage += new PrintPageEventHandler(pdoc_PrintPage);
        // Resetting at the start of every job means a preview followed by a real print starts
        // again at the first fixture.
        pdt.BeginPrint += (s, ev) => { row = 0; page = 1; };
        return pdt;
    }

    static void pdoc_PrintPage(object sender, PrintPageEventArgs e)
    {
        // These starting widths are all overwritten before anything is drawn.
        float[] columns = { 70, 200, 200, 70, 70 };

        // A gap kept at the right of each column's text box, except in the last column.
        int xMargin = 10;
        float h;
        float i;
        
        h = e.MarginBounds.Left;
        i = e.MarginBounds.Top;
        float yPosition = 0;
        
        Font fPlain = new Font("Arial", 12);
        Font fBold = new Font(fPlain, FontStyle.Bold);
        SolidBrush sb = new SolidBrush(Color.Black);
        // The row pitch is 1.5 times the font's line height. halfrowHeight is a sixth of that, and
        // it lifts each fill so the text sits inside its band.
        float rowHeight = fPlain.GetHeight(e.Graphics) * 1.5f;
        float halfrowHeight = rowHeight * 0.16667f;
        StringFormat drawStrFormat = new StringFormat();
        drawStrFormat.Trimming = StringTrimming.EllipsisCharacter;
        drawStrFormat.FormatFlags = StringFormatFlags.NoWrap;

        SizeF first = e.Graphics.MeasureString("#", fBold);
        SizeF fourth = e.Graphics.MeasureString("Universe", fBold);
        SizeF fifth = e.Graphics.MeasureString("Address", fBold);
        // Widths are measured over every fixture, not only the rows on this page, so columns line
        // up on all pages. Values print one-based, so universe 0 shows as "Universe 1".
        for (int k = 0; k < AppController.ActiveProject().FixtureCount(); k++)
        {
            Fixture f = AppController.ActiveProject().GetFixtureByIndex(k);
            SizeF u = e.Graphics.MeasureString("Universe " + Convert.ToString(f.FixtUniverse + 1), fPlain);
            SizeF c = e.Graphics.MeasureString("Chan " + Convert.ToString(f.BaseAddress + 1), fPlain);
            if (u.Width > fourth.Width) fourth = u;
            if (c.Width > fifth.Width) fifth = c;
        }
        // "#" takes the width of its bold header, and Universe and Address the wider of their bold
        // header and their widest data cell, plus the margin, and
        // Description and Type split the rest evenly. For example, with a 700 wide margin and
        // 30+90+70 fixed, 510 remains, so each gets 255.
        columns[0] = first.Width + xMargin;
        columns[3] = fourth.Width + xMargin;
        // The last column gets no margin, and its text box below uses the full width.
        columns[4] = fifth.Width;
        float remaining = e.MarginBounds.Width - columns[0] - columns[3] - columns[4];
        columns[1] = remaining / 2;
        columns[2] = columns[1];
        

        // Print Title
        yPosition = i;
        e.Graphics.DrawString("LimeLight Cue List", fBold, sb, h, yPosition, drawStrFormat);
        SizeF strSize = e.Graphics.MeasureString("Page " + page.ToString(), fPlain);
        e.Graphics.DrawString("Page " + page.ToString(), fPlain, sb, e.MarginBounds.Right - strSize.Width, yPosition, drawStrFormat);
        // The table starts two rows below the title line.
        yPosition += rowHeight * 2;
        // A dark band 1.4 rows tall is filled first so the white header text drawn next shows on
        // it.
        e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(64, 64, 64)), h, yPosition - halfrowHeight, e.MarginBounds.Width, rowHeight*1.4f);
        
        // Print column headers
        e.Graphics.DrawString("#", fBold, Brushes.White, new RectangleF(h + GetColumnWidth(columns, 0), yPosition, columns[0] - xMargin, rowHeight), drawStrFormat);
        e.Graphics.DrawString("Description", fBold, Brushes.White, new RectangleF(h + GetColumnWidth(columns, 1), yPosition, columns[1] - xMargin, rowHeight), drawStrFormat);
        e.Graphics.DrawString("Type", fBold, Brushes.White, new RectangleF(h + GetColumnWidth(columns, 2), yPosition, columns[2] - xMargin, rowHeight), drawStrFormat);
        e.Graphics.DrawString("Universe", fBold, Brushes.White, new RectangleF(h + GetColumnWidth(columns, 3), yPosition, columns[3] - xMargin, rowHeight), drawStrFormat);
        e.Graphics.DrawString("Address", fBold, Brushes.White, new RectangleF(h + GetColumnWidth(columns, 4), yPosition, columns[4], rowHeight), drawStrFormat);
        yPosition += rowHeight * 1.5f;


        // Print cues
        bool shade = false;
        while (row < AppController.ActiveProject().FixtureCount())
        {
            Fixture r = AppController.ActiveProject().GetFixtureByIndex(row);
            if (shade) e.Graphics.FillRectangle(Brushes.LightGray, h, yPosition - halfrowHeight, e.MarginBounds.Width, rowHeight);
            e.Graphics.DrawString(Convert.ToString(r.FixtureId + 1), fPlain, sb, new RectangleF(h + GetColumnWidth(columns, 0), yPosition, columns[0] - xMargin, rowHeight), drawStrFormat);

            e.Graphics.DrawString(Convert.ToString(r.DisplayName), fPlain, sb, new RectangleF(h + GetColumnWidth(columns, 1), yPosition, columns[1] - xMargin, rowHeight), drawStrFormat);
            e.Graphics.DrawString(Convert.ToString(r.FixtureTypeName), fPlain, sb, new RectangleF(h + GetColumnWidth(columns, 2), yPosition, columns[2] - xMargin, rowHeight), drawStrFormat);
            e.Graphics.DrawString("Universe " + Convert.ToString(r.FixtUniverse + 1), fPlain, sb, new RectangleF(h + GetColumnWidth(columns, 3), yPosition, columns[3] - xMargin, rowHeight), drawStrFormat);
            e.Graphics.DrawString("Chan " + Convert.ToString(r.BaseAddress + 1), fPlain, sb, new RectangleF(h + GetColumnWidth(columns, 4), yPosition, columns[4], rowHeight), drawStrFormat);

            shade = !shade;
            yPosition += rowHeight;

            // Stops once another row would cross the bottom margin. For example, with the bottom
            // at 1000, rowHeight 27 and yPosition 980, 1007 > 1000, so it stops. row is advanced
            // before the break so the next page begins with the following fixture.
            if (yPosition + rowHeight > e.MarginBounds.Bottom)
            {
                row++;
                break;
            }

            row++;
        }
        
        // Another page is requested only while fixtures remain, and the page number advances for
        // its header.
        if (row < AppController.ActiveProject().FixtureCount())
        {
            page++;
            e.HasMorePages = true;
        }
        else
        {
            e.HasMorePages = false;
        }
        sb.Dispose();
    }

    /// <summary>
    /// Returns a column's left offset as the sum of the widths before it. Column 0 gives 0, and
    /// column 2 gives columns[0] + columns[1].
    /// </summary>
    static float GetColumnWidth(float[] columnwidTh, int numberColumns)
    {
        float width = 0f;
        for (int j = 0; j < numberColumns; j++)
            width += columnwidTh[j];
        return width;
    }

    public static void ShowPrintDialog(PrintDocument pdt)
    {
        PrintDialog pd = new PrintDialog();
        pd.Document = pdt;
        pd.AllowCurrentPage = false;
        pd.AllowPrintToFile = true;
        pd.AllowSelection = false;

        // Reset here as well as in BeginPrint.
        row = 0;
        page = 1;

        // The document is printed only when the dialog returns OK.
        if (pd.ShowDialog(FormManager.GetMainWindow()) == DialogResult.OK) pdt.Print();
    }

    public static void ShowPrintPreview(PrintDocument pdt)
    {
        PrintPreviewDialog pv = new PrintPreviewDialog();
        pv.Document = pdt;

        row = 0;
        page = 1;

        pv.ShowDialog(FormManager.GetMainWindow());
    }
    public static void ShowPageSetup(PrintDocument pdt)
    {
        PageSetupDialog ps = new PageSetupDialog();
        // The dialog edits a fresh PageSettings. It is assigned to the document only on OK, so
        // cancelling keeps the document's previous settings.
        PageSettings p = new PageSettings();
        ps.PageSettings = p;

        if (ps.ShowDialog() == DialogResult.OK) pdt.DefaultPageSettings = p;
    }
}

using System;
using System.Windows.Forms;

/// <summary>
/// A scrolling panel with one FixtureGroupEditor row for each fixture group of the active
/// project, stacked from the top in the project's order and as wide as the panel.
/// </summary>
public sealed class FixtureGroupPanel : Panel
{
    /// <summary>
    /// Drops the current rows and builds one row for each group the active project holds now.
    /// </summary>
    public void Reload()
    {
        SuspendLayout();
        while (Controls.Count > 0)
        {
            Control row = Controls[0];
            Controls.RemoveAt(0);
            row.Dispose();
        }

        ShowData project = AppController.ActiveProject();
        if (project != null)
        {
            int top = 0;
            for (int i = 0; i < project.FixtureGroupCount(); i++)
            {
                FixtureGroupEditor row = new FixtureGroupEditor(project.GetFixtureGroupAt(i), FindForm());
                row.Left = 0;
                row.Top = top;
                row.Width = ClientSize.Width;
                row.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                Controls.Add(row);
                top += row.Height;
            }
        }
        ResumeLayout(true);
    }
}

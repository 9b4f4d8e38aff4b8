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
                // The row's editors open in the main window, as its hot-key editor does.
                FixtureGroupEditor row = new FixtureGroupEditor(project.GetFixtureGroupAt(i), FormManager.GetMainWindow());
                row.AddStateChangedListener(new EventHandler(OnRowStateChanged));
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

    /// <summary>
    /// A row turned on (a click on it or on its toggle) recalls its group as Alt+click on the plan
    /// does: the members replace the selection, or join it in toggle mode or with Ctrl held.
    /// </summary>
    private void OnRowStateChanged(object sender, EventArgs e)
    {
        FixtureGroupEditor row = (FixtureGroupEditor)sender;
        if (!row.GetIsOn())
            return;
        ShowData project = AppController.ActiveProject();
        if (project.GetSecondarySelectionMode() != ShowData.SelectionMode.Toggle && (Control.ModifierKeys & Keys.Control) == 0)
            project.RootGroup.Clear(false);
        foreach (FixtureItem item in row.GetGroup())
            item.Fixture.Select();
        FixtureRefreshWorker.MarkFixturesDirty();
        FixtureRefreshWorker.CheckFixtureChange();
        FixtureRefreshWorker.MarkFixtureChanged();
        project.RootGroup.NotifyGuiUpdateRequired();
    }
}

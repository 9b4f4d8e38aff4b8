using System;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Window that edits which fixtures of the show belong to one fixture group: every fixture of the
/// open show is listed with a check box, checked when it is a member. Checking a fixture adds it
/// to the group, unchecking removes it; the group tells its listeners itself.
/// </summary>
public sealed class FixtureEditorForm3 : CustomFrameForm
{
    private CheckedListBox fixtureList;

    private fixtureGroup group;

    /// <summary>
    /// Set while the list is being filled, so the checks made from the group's members are not
    /// written back to it.
    /// </summary>
    private bool filling;

    public FixtureEditorForm3()
    {
        fixtureList = new CheckedListBox();
        fixtureList.Dock = DockStyle.Fill;
        fixtureList.CheckOnClick = true;
        fixtureList.IntegralHeight = false;
        fixtureList.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
        Controls.Add(fixtureList);
        ClientSize = new Size(260, 360);
    }

    public void SetFixtureGroup(fixtureGroup newGroup)
    {
        group = newGroup;
        Text = group != null ? group.GetDisplayName() : string.Empty;
        FillList();
    }

    private void FillList()
    {
        filling = true;
        try
        {
            fixtureList.BeginUpdate();
            fixtureList.Items.Clear();
            ShowData show = AppController.ActiveProject();
            if (group != null && show != null)
            {
                for (int i = 0; i < show.FixtureCount(); i++)
                {
                    Fixture fixture = show.GetFixtureByIndex(i);
                    fixtureList.Items.Add(fixture, group.getFixtureIndex(fixture.FixtureId) >= 0);
                }
            }
        }
        finally
        {
            fixtureList.EndUpdate();
            filling = false;
        }
    }

    private void OnItemCheck(object sender, ItemCheckEventArgs e)
    {
        if (filling || group == null)
        {
            return;
        }
        Fixture fixture = (Fixture)fixtureList.Items[e.Index];
        if (e.NewValue == CheckState.Checked)
        {
            group.addWithPos(new FixtureItem(fixture));
        }
        else
        {
            group.removeFixture(fixture.FixtureId);
        }
    }
}

using System;
using System.Windows.Forms;

/// <summary>
/// Work panel of MainForm6 (WorkSpaceForm): a tree of the active project's fixtures, each with its
/// attributes and their current levels. The tree is rebuilt each time the panel becomes visible.
/// </summary>
public sealed class FixtureAttributeView : UserControl
{
	private TreeView fixtureTree;

	public FixtureAttributeView()
	{
		fixtureTree = new TreeView();
		SuspendLayout();
		fixtureTree.Dock = DockStyle.Fill;
		fixtureTree.HideSelection = false;
		Controls.Add(fixtureTree);
		ResumeLayout(false);
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		if (Visible)
		{
			RebuildTree();
		}
	}

	private void RebuildTree()
	{
		fixtureTree.BeginUpdate();
		fixtureTree.Nodes.Clear();
		// Without an active project the tree stays empty.
		if (AppController.ActiveProject() != null)
		{
			for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
			{
				LimeLight.LLDataStructure.Fixture fixture = AppController.ActiveProject().GetFixtureByIndex(i);
				TreeNode fixtureNode = fixtureTree.Nodes.Add(fixture.ToString());
				for (int j = 0; j < fixture.AttribCount; j++)
				{
					Channel attribute = fixture.GetAttrib(j);
					fixtureNode.Nodes.Add(attribute.GetDisplayName() + ": " + attribute.GetValue().ToString());
				}
			}
		}
		fixtureTree.EndUpdate();
	}
}

using System.Windows.Forms;

/// <summary>
/// The check tree of OutputSelectionDialog: one node for each attribute group, below it one node
/// for each attribute, and below that one node for each fixture, keyed by group name, attribute
/// name and fixture id. The dialog sets the check states and reads them back.
/// </summary>
public sealed class ColorPanelControl : CheckableTreeView
{
	/// <summary>
	/// Fills the tree from the given levels: an entry for one fixture's attribute gives that
	/// fixture's node, an entry for a whole attribute gives a node for every fixture of the show
	/// that has the attribute. Group names that share the common group prefix share one node.
	/// </summary>
	public void SetFadeLevels(FadeLevelList levels)
	{
		BeginUpdate();
		Nodes.Clear();
		if (levels != null)
		{
			foreach (FixtureReference reference in levels)
			{
				Channel channel = reference.ResolveAttribute();
				if (channel != null)
				{
					AddFixtureNode(GetAttributeNode(channel.GetTitle()), channel.GetTarget());
				}
				else if (reference.GetFixtureIdResolved() == -1 && reference.GetFixtureName() != null && reference.GetFixtureName() != string.Empty)
				{
					TreeNode attributeNode = GetAttributeNode(reference.GetFixtureName());
					for (int i = 0; i < AppController.ActiveProject().FixtureCount(); i++)
					{
						LimeLight.LLDataStructure.Fixture fixture = AppController.ActiveProject().GetFixtureByIndex(i);
						if (fixture.GetAttrib(reference.GetFixtureName()) != null)
						{
							AddFixtureNode(attributeNode, fixture);
						}
					}
				}
			}
		}
		EndUpdate();
	}

	/// <summary>Finds or makes the node of the attribute, below the node of its group.</summary>
	private TreeNode GetAttributeNode(string attributeName)
	{
		string groupName = AttributeKeys.GetGroupKey(attributeName);
		if (groupName.StartsWith(StringDecoder.DecryptString(-580177851)))
		{
			groupName = StringDecoder.DecryptString(-580177851);
		}
		TreeNode groupNode = Nodes[groupName];
		if (groupNode == null)
		{
			groupNode = Nodes.Add(groupName, groupName);
			SetCheckState(groupNode, CheckState2.Unchecked);
		}
		TreeNode attributeNode = groupNode.Nodes[attributeName];
		if (attributeNode == null)
		{
			attributeNode = groupNode.Nodes.Add(attributeName, attributeName);
			SetCheckState(attributeNode, CheckState2.Unchecked);
		}
		return attributeNode;
	}

	private void AddFixtureNode(TreeNode attributeNode, LimeLight.LLDataStructure.Fixture fixture)
	{
		string key = fixture.FixtureId.ToString();
		if (!attributeNode.Nodes.ContainsKey(key))
		{
			SetCheckState(attributeNode.Nodes.Add(key, fixture.ToString()), CheckState2.Unchecked);
		}
	}
}

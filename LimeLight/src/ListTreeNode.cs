/*
 * A tree node that also carries its own list of children, created empty.
 */
using System.Collections;
using System.Windows.Forms;

public sealed class ListTreeNode : TreeNode
{
	private ArrayList children = new ArrayList();

	public ListTreeNode()
	{
	}

	public ListTreeNode(string text)
		: base(text)
	{
	}

	public ArrayList GetChildren()
	{
		return children;
	}
}

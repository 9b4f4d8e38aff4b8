using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// TreeView with a check state on every node and its own selection colour. A check set on a node
/// (by code or by the user) carries down to every node below it. With a state image list the
/// states show as state images (index 0 checked, 1 unchecked) and a click on the image toggles
/// them; without one they show as check boxes. The selected node is painted in the selection
/// colour, with rounded corners when asked.
/// </summary>
public class CheckableTreeView : TreeView
{
	/// <summary>Check state of a node; the value is the index of its state image.</summary>
	public enum CheckState2
	{
		Checked = 0,
		Unchecked = 1
	}

	private bool checkBoxes;
	private Color selectionColor = Color.Empty;
	private bool roundedSelection;
	private int cornerRadius;

	public void SetCheckBoxes(bool value)
	{
		this.checkBoxes = value;
		this.UpdateCheckDisplay();
	}

	public void SetStateImageList(ImageList list)
	{
		base.StateImageList = list;
		this.UpdateCheckDisplay();
	}

	public void SetSmallImageList(ImageList list)
	{
		base.ImageList = list;
	}

	public void SetLabelEdit(bool value)
	{
		base.LabelEdit = value;
	}

	/// <summary>Sets the check state of the node and of every node below it.</summary>
	public void SetCheckState(TreeNode node, CheckState2 state)
	{
		node.Checked = state == CheckState2.Checked;
		this.ShowState(node);
		foreach (TreeNode child in node.Nodes)
		{
			this.SetCheckState(child, state);
		}
	}

	public CheckState2 GetCheckState(TreeNode node)
	{
		return node.Checked ? CheckState2.Checked : CheckState2.Unchecked;
	}

	/// <summary>
	/// Sets the colour the selected node is painted in; Color.Empty gives back the plain look.
	/// </summary>
	public void SetSelectionColor(Color color)
	{
		this.selectionColor = color;
		base.DrawMode = color.IsEmpty ? TreeViewDrawMode.Normal : TreeViewDrawMode.OwnerDrawText;
		base.Invalidate();
	}

	/// <summary>Whether the selection is painted with rounded corners.</summary>
	public void lvz(bool value)
	{
		this.roundedSelection = value;
		base.Invalidate();
	}

	/// <summary>Corner radius of a rounded selection, in pixels.</summary>
	public void lwb(int value)
	{
		this.cornerRadius = value;
		base.Invalidate();
	}

	/// <summary>
	/// Native check boxes are used only while there is no state image list; with one, the state
	/// images show the states.
	/// </summary>
	private void UpdateCheckDisplay()
	{
		base.CheckBoxes = this.checkBoxes && base.StateImageList == null;
		this.ShowStates(base.Nodes);
	}

	private void ShowStates(TreeNodeCollection nodes)
	{
		foreach (TreeNode node in nodes)
		{
			this.ShowState(node);
			this.ShowStates(node.Nodes);
		}
	}

	private void ShowState(TreeNode node)
	{
		if (this.checkBoxes && base.StateImageList != null)
		{
			node.StateImageIndex = (int)this.GetCheckState(node);
		}
	}

	/// <summary>A check box ticked by the user carries down to the nodes below.</summary>
	protected override void OnAfterCheck(TreeViewEventArgs e)
	{
		base.OnAfterCheck(e);
		if (e.Action != TreeViewAction.Unknown)
		{
			this.SetCheckState(e.Node, this.GetCheckState(e.Node));
		}
	}

	/// <summary>A left click on a node's state image toggles its state.</summary>
	protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
	{
		base.OnNodeMouseClick(e);
		if (this.checkBoxes && base.StateImageList != null && e.Button == MouseButtons.Left && base.HitTest(e.Location).Location == TreeViewHitTestLocations.StateImage)
		{
			this.SetCheckState(e.Node, this.GetCheckState(e.Node) == CheckState2.Checked ? CheckState2.Unchecked : CheckState2.Checked);
		}
	}

	/// <summary>
	/// Paints the node's text: the selected node on the selection colour in white, any other on
	/// the back colour in its fore colour.
	/// </summary>
	protected override void OnDrawNode(DrawTreeNodeEventArgs e)
	{
		base.OnDrawNode(e);
		Rectangle bounds = e.Bounds;
		if (e.Node == null || bounds.Width <= 0 || bounds.Height <= 0)
		{
			return;
		}
		Font font = e.Node.NodeFont ?? this.Font;
		bool selected = (e.State & TreeNodeStates.Selected) != 0 && (this.Focused || !base.HideSelection);
		Color textColor;
		if (selected)
		{
			Color fill = this.selectionColor.IsEmpty ? SystemColors.Highlight : this.selectionColor;
			using (SolidBrush brush = new SolidBrush(fill))
			{
				if (this.roundedSelection && this.cornerRadius > 0)
				{
					using (GraphicsPath path = CheckableTreeView.RoundedRectangle(bounds, this.cornerRadius))
					{
						SmoothingMode mode = e.Graphics.SmoothingMode;
						e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
						e.Graphics.FillPath(brush, path);
						e.Graphics.SmoothingMode = mode;
					}
				}
				else
				{
					e.Graphics.FillRectangle(brush, bounds);
				}
			}
			textColor = Color.White;
		}
		else
		{
			using (SolidBrush brush = new SolidBrush(e.Node.BackColor.IsEmpty ? this.BackColor : e.Node.BackColor))
			{
				e.Graphics.FillRectangle(brush, bounds);
			}
			textColor = e.Node.ForeColor.IsEmpty ? this.ForeColor : e.Node.ForeColor;
		}
		TextRenderer.DrawText(e.Graphics, e.Node.Text, font, bounds, textColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
	}

	private static GraphicsPath RoundedRectangle(Rectangle r, int radius)
	{
		int d = System.Math.Min(radius * 2, System.Math.Min(r.Width, r.Height));
		GraphicsPath path = new GraphicsPath();
		if (d <= 0)
		{
			path.AddRectangle(r);
			return path;
		}
		path.AddArc(r.X, r.Y, d, d, 180, 90);
		path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
		path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
		path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
		path.CloseFigure();
		return path;
	}
}

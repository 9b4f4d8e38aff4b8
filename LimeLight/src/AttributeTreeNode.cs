using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Tree node of the fixture writer's trees: a node with a key (its Name), a text, and either an
/// image key into the tree's image list or an image of its own.
/// </summary>
public class AttributeTreeNode : TreeNode
{
    private Image image;

    public AttributeTreeNode()
    {
    }

    public AttributeTreeNode(string text)
        : base(text)
    {
    }

    public AttributeTreeNode(string name, string text)
        : base(text)
    {
        Name = name;
    }

    /// <summary>
    /// A node shown with the image list's image under imageKey, selected or not.
    /// </summary>
    public AttributeTreeNode(string name, string text, string imageKey)
        : this(name, text)
    {
        SetImageKey(imageKey);
        SelectedImageKey = imageKey;
    }

    public AttributeTreeNode(string name, string text, Image image)
        : this(name, text)
    {
        this.image = image;
    }

    public void SetImageKey(string key)
    {
        ImageKey = key;
    }

    public Image GetImage()
    {
        return image;
    }

    public void SetImage(Image image)
    {
        this.image = image;
    }
}

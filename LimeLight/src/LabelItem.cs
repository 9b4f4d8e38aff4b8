using System.Windows.Forms;

/// <summary>
/// Stores a caption with its label, order and alignment.
/// </summary>
public sealed class LabelItem
{
	/// <summary>The caption.</summary>
	public string Caption;
	/// <summary>The label showing the caption.</summary>
	public ImageLabel Display;
	/// <summary>The order of the item.</summary>
	public int Order;
	/// <summary>The alignment of the caption.</summary>
	public HorizontalAlignment Alignment;
	/// <summary>States whether the item is hidden.</summary>
	public bool IsHidden;

	/// <summary>Initializes a new instance of LabelItem.</summary>
	public LabelItem()
	{
	}
	/// <summary>Initializes a new instance of LabelItem.</summary>
	/// <param name="caption">The caption.</param>
	/// <param name="order">The order of the item.</param>
	public LabelItem(string caption, int order)
	{
		Caption = caption;
		Order   = order;
	}

	/// <summary>ToString override</summary>
	/// <returns></returns>
	public override string ToString()
	{
		// A null caption also passes this check and is returned as null.
		if (Caption != string.Empty)
			return Caption;

		return base.ToString();
	}
}

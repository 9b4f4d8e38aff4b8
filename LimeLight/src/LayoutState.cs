using System.Drawing;

/// <summary>
/// Holds the size and position state of an attribute editor.
/// </summary>
internal sealed class LayoutState
{
	public AttributeEditorBase Owner;
	public Size InitialSize;
	public Point Location;
	public Size CurrentSize;
	public Size PreviousSize;
	public Point PreviousLocation;
	public Size ExtraSize;
	public Point AnchorPoint;
	/// <summary>
	/// Only Empty produces an invalid state; every constructed one starts valid.
	/// </summary>
	public bool IsValid;

	/// <summary>
	/// Initializes a new instance of the <see cref="LayoutState"/> class.
	/// </summary>
	/// <param name="owner">The editor this state belongs to.</param>
	/// <param name="initialSize">The initial size of the editor.</param>
	public LayoutState(AttributeEditorBase owner, Size initialSize)
	{
		Owner = owner;
		InitialSize = initialSize;
		CurrentSize = initialSize;
		Location = new Point(0, 0);
		PreviousSize = new Size(0, 0);
		PreviousLocation = new Point(0, 0);
		IsValid = true;
	}

	/// <summary>
	/// Creates a state that is not valid.
	/// </summary>
	/// <returns>An empty, invalid state.</returns>
	public static LayoutState Empty()
	{
		// The owner is null in this state, so check IsValid before using Owner.
		LayoutState state = new LayoutState(null, Size.Empty);
		state.IsValid = false;
		return state;
	}
}

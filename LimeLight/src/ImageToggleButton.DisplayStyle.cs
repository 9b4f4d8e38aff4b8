public partial class ImageToggleButton
{
	/// <summary>
	/// Specifies which mark is drawn over the button: none, a plus (Cross), a minus or the drop-down
	/// icon. The designer files name the plain style under several names; they all stand for it.
	/// </summary>
	public enum DisplayStyle
	{
		Normal = 0,
		Default = Normal,
		None = Normal,
		none = Normal,
		Standard = Normal,
		OffOn = Normal,
		Center = Normal,
		Centered = Normal,
		Image = Normal,
		ImageOffset_4Px = Normal,
		FileImage = Normal,
		Close = Normal,
		Vertical = Normal,
		Horizontal = Normal,
		Left = Normal,
		Plain = Normal,
		INPUT = Normal,
		jea = Normal,
		Cross = 1,
		Increment = Cross,
		Minus = 2,
		Decrement = Minus,
		Icon = 3,
		DropDown = Icon
	}
}

using LimeLight.LLDataStructure;

/// <summary> Represents an action that can be performed by an object. </summary>
public sealed class ModeItem
{
	#region Constructors

	/// <summary> Creates a new action for an object. </summary>
	/// <param name="mode"> The object action. </param>
	public ModeItem(EffectMode mode)
	{
		Source = mode;
		// The description is cached once for GetDisplayName, while ToString fetches the label on
		// every call, so the two texts can differ.
		userFrIendlyAction = EffectPreset.GetDescription(Source);
	}
	#endregion

	#region Methods

	/// <summary> Returns a string representation of the action. </summary>
	public override string ToString()
	{
		return EffectPreset.GetLabel(Source);
	}

	/// <summary> Used databinding to display action in a combobox. </summary>
	public string GetDisplayName()
	{
		return userFrIendlyAction;
	}
	#endregion

	#region Fields

	/// <summary> The objects action. </summary>
	public readonly EffectMode Source;

	/// <summary> Cached value. </summary>
	string userFrIendlyAction;
	#endregion
}

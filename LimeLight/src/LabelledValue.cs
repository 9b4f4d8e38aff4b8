/// <summary>
/// Pairs an integer index and a text label with a float weight.
/// </summary>
public struct LabelledValue
{
	public int Index;

	public string Label;

	public float Weight;

	public LabelledValue(int idx, string nm, float bb)
	{
		this.Index = idx;
		this.Label = nm;
		this.Weight = bb;
	}
}

/*
 * A condition that holds whenever the owner's current value differs from the stored index.
 */
using System.Windows.Forms;

using LimeLight;
using LimeLight.LLDataStructure;

internal sealed class StateChangeCheck : ProcessorBase
{
	public override bool IsSatisfied()
	{
		bool changed = false;
		if (this.owner.GetValue() != this.index)
		{
			changed = true;
		}
		return changed;
	}
}

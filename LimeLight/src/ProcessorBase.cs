/*
 * Abstract base for conditions that keep an owning IValueProvider and an index and report whether
 * they are satisfied.
 */
using System.Windows.Forms;
using LimeLight.LLDataStructure;
using LimeLight.GUI;

internal abstract class ProcessorBase
{
    public IValueProvider owner;
    public int index;
    public abstract bool IsSatisfied();
    public ProcessorBase() : this(null, 0)
    {
    }
    public ProcessorBase(IValueProvider a, int b)
    {
        owner = a;
        index = b;
    }
}

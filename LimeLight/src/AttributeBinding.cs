/*
 * Resolves an '@'-prefixed expression to one channel attribute and serves that attribute's step
 * index as a value. The constructor checks the prefix, cuts the key before the first '(' and looks
 * it up on the channel's target once. GetValue then reads that attribute on each call.
 */
using System;
using LimeLight.LLDataStructure;

internal sealed class AttributeBinding : IValueProvider
{
    private string secondsValue;
    private Channel attribute;
    public AttributeBinding(String expression, Channel res)
    {
        if (expression == null)
        { 
            throw new LightingException("Timesource Attribute Expression is null");
        }            
        // Check that this expression refers to a Timesource attribute
        this.secondsValue = expression;
        // For "@Speed(2)" the '@' is dropped and the key becomes "Speed"; text with no '(' makes
        // the key cut throw ArgumentOutOfRangeException.
        if (secondsValue.StartsWith("@"))
        {
            secondsValue = secondsValue.Substring(1);
        }
        else
        {
            throw new LightingException("Missing the '@' operator!");
        }

        // Strip off everything from the first bracket forward.
        string timesourceKey = secondsValue.Substring(0, secondsValue.IndexOf("("));

        attribute = res.GetTarget().GetAttrib(timesourceKey);

        if (attribute == null)
        {
            throw new LightingException("Can't find timesource attribute.");
        }
    }

    public Double GetValue()
    {
        return (attribute.GetStepIndex());
    }

}

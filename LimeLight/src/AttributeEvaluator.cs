/*
 * Strips a fixed marker from the start of the expression, takes the text before a separator as an
 * attribute name, and resolves it through the channel's target. It then reports 1 or 0 according
 * to whether that attribute's channel is supported.
 */
using System;

/// <summary>
/// 属性の有無に応じて 0 或いは 1 を与えます。
/// </summary>
sealed internal class AttributeEvaluator : IValueProvider
{
	public AttributeEvaluator(string source, Channel ds)
	{
		if (source == null)
		{
			throw new LightingException(StringDecoder.DecryptString(-580246971));
		}
		this.expression = source;

		if (expression.StartsWith(StringDecoder.DecryptString(-580179506)))
		{
			expression = expression.Substring(1);
		}
		else
		{
			throw new LightingException(StringDecoder.DecryptString(-580246937));
		}

		// If the separator is absent, IndexOf gives -1 and Substring throws
		// ArgumentOutOfRangeException, not LightingException.
		string name = expression.Substring(0, expression.IndexOf(StringDecoder.DecryptString(-580162011)));
		channel = ds.GetTarget().GetAttrib(name);
		if (channel == null)
		{
			throw new LightingException(StringDecoder.DecryptString(-580247009));
		}
	}

	public double GetValue()
	{
		return channel.IsSupported() ? 1 : 0;
	}
	#region フィールド

	private Channel channel;

	private string expression;
	#endregion
}

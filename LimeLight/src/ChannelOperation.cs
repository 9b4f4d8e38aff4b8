/// <summary>
/// Modifies ControlValues.
/// </summary>
public sealed partial class ChannelOperation
{
	/// <summary>
	/// Gets the operand that will modify the specified ControlValues.
	/// </summary>
	public Channel[] operands;

	/// <summary>
	/// Gets the operations that will act upon the specified ControlValues.
	/// </summary>
	public OperationMode operation;

	/// <summary>
	/// Any override whose value is not -2 makes Compute return its input unchanged. Null means
	/// there are no overrides.
	/// </summary>
	public Channel[] overrides;

	private bool enabled;

	/// <summary>
	/// Initializes a new instance of the ChannelOperation class.
	/// </summary>
	public ChannelOperation()
	{
	}

	/// <summary>
	/// Gets a copy of the operation.
	/// </summary>
	/// <remarks>
	/// The copy has the same operation and a new operand array
	/// holding the same operands; the copy is enabled.
	/// </remarks>
	/// <returns>
	/// A new instance that copies the orignial instance.
	/// </returns>
	public ChannelOperation Clone()
	{
		ChannelOperation newModifier = new ChannelOperation();
		newModifier.operation = this.operation;
		// Only the array is new; the Channel objects are shared with this operation. Overrides are
		// not copied, so the copy's overrides are null.
		newModifier.operands = new Channel[this.operands.Length];
		int operandNumber = 0;
		foreach (Channel controlValue in this.operands)
		{
			newModifier.operands[operandNumber++] = controlValue;
		}

		newModifier.enabled = true;
		return newModifier;
	}

	/// <summary>
	/// Disables this operation.
	/// </summary>
	public void Disable()
	{
		this.enabled = false;
	}

	/// <summary>
	/// Enables this operation.
	/// </summary>
	public void Enable()
	{
		this.enabled = true;
	}
	
	/// <summary>
	/// Gets a value indicating whether the operation is enabled.
	/// </summary>
	/// <value>true if the operation is enabled; false otherwise.</value>
	public bool IsEnabled()
	{
		return this.enabled;
	}
	
	/// <summary>
	/// Modifies a controller value with the operands and operation specified 
	/// in the ChannelOperation.
	/// </summary>
	/// <param name="controlValue">The control value that will be modified.</param>
	/// <remarks>
	/// If any override is not -2, or every operand is -2, the value is returned unchanged.
	/// </remarks>
	/// <returns>A new modified control value.</returns>
	/// <exception cref="LightingException">
	/// The operation is in the enabled state.
	/// </exception>
	public float Compute(float controlValue)
	{
		if (this.enabled)
		{
			throw new LightingException(
				"Cannot modify values " +
				"while the Modifier is disabled.");
		}

		if (this.overrides != null)
		{
			foreach (Channel overrideValue in this.overrides)
			{
				if (overrideValue.GetValue() != -2f)
				{
					return controlValue;
				}
			}
		}

		bool disabled;

		// An empty operands array also counts as all -2, so operands[0] always exists when Set is
		// reached.
		disabled = true;
		foreach (Channel operand in this.operands)
		{
			if (operand.GetValue() != -2f)
			{
				disabled = false;
				break;
			}
		}

		if (disabled)
		{
			return controlValue;
		}

		// An operation not listed in the switch returns the input unchanged.
		float computedValue = controlValue;
		// A new colour is created on each call, so nothing carries over between calls.
		HsvColor color = new HsvColor();
		switch (this.operation)
		{
			// Example: 0.8 with operands 0.5 and 0.5 gives 0.2.
			case OperationMode.Multiply:
				foreach (Channel operand in this.operands)
				{
					computedValue *= operand.GetValue();
				}
				break;
			case OperationMode.Contrast:
				// Scales the distance from 0.5. Example: 0.7 with operand 2 gives (0.7 - 0.5) * 2
				// + 0.5 = 0.9, and an input of exactly 0.5 never changes.
				computedValue -= .50f;
				foreach (Channel operand in this.operands)
				{
					computedValue *= operand.GetValue();
				}
				computedValue += .50f;
				break;
			case OperationMode.Set:
				// Only the first operand is used.
				Channel firstOperand = this.operands[0];
				if (firstOperand.GetValue() != -2f)
				{
					computedValue = firstOperand.GetValue();
				}
				break;
			case OperationMode.CmyToRed:
			case OperationMode.CmyToGreen:
			case OperationMode.CmyToBlue:
			case OperationMode.CmyToHue:
			case OperationMode.CmyToSaturation:
			case OperationMode.CmyToValue:
				// The first three operands are read in order as the source channels. With fewer
				// than three the input is returned unchanged, and the same holds for the HSV and
				// RGB cases.
				if (this.operands.Length >= 3)
				{
					color.SetInverseRedFraction(this.operands[0].GetValue());
					color.SetInverseGreenFraction(this.operands[1].GetValue());
					color.SetInverseBlueFraction(this.operands[2].GetValue());
					switch (this.operation)
					{
						case OperationMode.CmyToRed:
							computedValue = color.GetRedFraction();
							break;
						case OperationMode.CmyToGreen:
							computedValue = color.GetGreenFraction();
							break;
						case OperationMode.CmyToBlue:
							computedValue = color.GetBlueFraction();
							break;
						case OperationMode.CmyToHue:
							computedValue = color.GetHueFraction();
							break;
						case OperationMode.CmyToSaturation:
							computedValue = color.GetSaturationFraction();
							break;
						case OperationMode.CmyToValue:
							computedValue = color.GetValueFraction();
							break;
					}
				}
				break;
			case OperationMode.HsvToRed:
			case OperationMode.HsvToGreen:
			case OperationMode.HsvToBlue:
			case OperationMode.HsvToCyan:
			case OperationMode.HsvToMagenta:
			case OperationMode.HsvToYellow:
				if (this.operands.Length >= 3)
				{
					color.SetHueFraction(this.operands[0].GetValue());
					color.SetSaturationFraction(this.operands[1].GetValue());
					color.SetValueFraction(this.operands[2].GetValue());
					switch (this.operation)
					{
						case OperationMode.HsvToRed:
							computedValue = color.GetRedFraction();
							break;
						case OperationMode.HsvToGreen:
							computedValue = color.GetGreenFraction();
							break;
						case OperationMode.HsvToBlue:
							computedValue = color.GetBlueFraction();
							break;
						case OperationMode.HsvToCyan:
							computedValue = color.GetInverseRedFraction();
							break;
						case OperationMode.HsvToMagenta:
							computedValue = color.GetInverseGreenFraction();
							break;
						case OperationMode.HsvToYellow:
							computedValue = color.GetInverseBlueFraction();
							break;
					}
				}
				break;
			case OperationMode.RgbToCyan:
			case OperationMode.RgbToMagenta:
			case OperationMode.RgbToYellow:
			case OperationMode.RgbToHue:
			case OperationMode.RgbToSaturation:
			case OperationMode.RgbToValue:
				if (this.operands.Length >= 3)
				{
					color.SetRedFraction(this.operands[0].GetValue());
					color.SetGreenFraction(this.operands[1].GetValue());
					color.SetBlueFraction(this.operands[2].GetValue());
					switch (this.operation)
					{
						case OperationMode.RgbToCyan:
							computedValue = color.GetInverseRedFraction();
							break;
						case OperationMode.RgbToMagenta:
							computedValue = color.GetInverseGreenFraction();
							break;
						case OperationMode.RgbToYellow:
							computedValue = color.GetInverseBlueFraction();
							break;
						case OperationMode.RgbToHue:
							computedValue = color.GetHueFraction();
							break;
						case OperationMode.RgbToSaturation:
							computedValue = color.GetSaturationFraction();
							break;
						case OperationMode.RgbToValue:
							computedValue = color.GetValueFraction();
							break;
					}
				}
				break;
		}

		return computedValue;
	}
}

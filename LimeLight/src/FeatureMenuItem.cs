using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// Represents a selectable option displayed in a menu that is only available with a given feature.
/// </summary>
internal sealed class FeatureMenuItem : ToolStripMenuItem
{
	#region Events
	private EventHandler clickGood;
	#endregion

	#region Fields
	private AccessLevel2  usedInf;
	private bool          useToolTip = true;
	private bool          showLockedTooltip = true;
	private bool          requiresLicense = true;
	private bool          allowEnabled = true;
	private string        normalToolTip = string.Empty;
	#endregion

	#region Initializer
	/// <summary>Creates a new FeatureMenuItem.</summary>
	public FeatureMenuItem()
	{
	}
	#endregion

	#region Events
	/// <summary>Adds a handler that is called when the menu item is clicked and available.</summary>
	/// <param name="handler">The handler.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddClickHandler(EventHandler handler)
	{
		clickGood += handler;
	}
	/// <summary>Removes a handler that is called when the menu item is clicked and available.</summary>
	/// <param name="handler">The handler.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveClickHandler(EventHandler handler)
	{
		clickGood -= handler;
	}
	#endregion

	#region Methods
	#region Event Handlers
	/// <summary>Occurs when the menu item is clicked by the user.</summary>
	/// <param name="e">An EventArgs that contains the event data.</param>
	protected override void OnClick(EventArgs e)
	{
		// Without an active project the click is ignored entirely, including the denial message.
		if(AppController.ActiveProject() == null)
			return;

		// Handlers in clickGood run only when the licence gate has the required mode; base.OnClick
		// runs before them.
		if(AppController.LicenseGate.HasMode(usedInf))
		{
			base.OnClick(e);

			if(clickGood != null)
				clickGood(this, new EventArgs());
		}
		else if(useToolTip)
			MessageDialog.ShowMessage(GetWhyUnavailableMessage(true), "Why Unavailable", StringDecoder.DecryptString(-580161441), string.Empty, string.Empty, MessageDialog.IconKind.Information);
	}
	/// <summary>
	/// Gets the text that should be shown when a FeatureMenuItem is not able to be clicked on.
	/// </summary>
	/// <param name="state">true to include the additional part of the message; otherwise false to simply get the basic information.</param>
	/// <returns></returns>
	private string GetWhyUnavailableMessage(bool state)
	{
		if(AppController.ActiveProject() == null)
			return string.Empty;

		// With usedInf other than Full the text also names Full as a mode that unlocks the
		// feature.
		return "Sorry, but the wanted feature is not available currently.\n\nProgram is currently " +
			AppController.LicenseGate.GetCurrentModeName() + "." +
			(state ? StringDecoder.DecryptString(-580159590) : string.Empty) +
			"\n\nSpecifically the feature asked for is to be available when the Program is " +
			AppController.LicenseGate.GetModeName(usedInf) +
			((usedInf != AccessLevel2.Full)
			? " or the Program is " + AppController.LicenseGate.GetModeName(AccessLevel2.Full)
			: string.Empty) +
			".";
	}
	#endregion

	#region General
	/// <summary>
	/// Sets the enabled state of the item.
	/// </summary>
	private void PerformEnableCheck()
	{
		if(AppController.ActiveProject() == null)
			return;

		// Enabled needs allowEnabled, and the licence mode too unless requiresLicense is false.
		base.Enabled = allowEnabled && (!requiresLicense || AppController.LicenseGate.HasMode(usedInf));
	}
	/// <summary>
	/// Sets the tool tip text of the item.
	/// </summary>
	private void PerformToolTipCheck()
	{
		if(AppController.ActiveProject() == null)
			return;

		// The explanatory text replaces normalToolTip only while the mode is missing and
		// showLockedTooltip is set.
		ToolTipText = showLockedTooltip & !AppController.LicenseGate.HasMode(usedInf) ? GetWhyUnavailableMessage(false) : normalToolTip;
	}
	/// <summary>
	/// Sets the enabled state and tool tip of the item with the current state.
	/// </summary>
	public void RefreshState()
	{
		PerformEnableCheck();
		PerformToolTipCheck();
	}
	#endregion

	#region Accessors
	/// <summary>Sets which feature the menu item needs to be available.</summary>
	public void SetRequiredFeature(AccessLevel2 value)
	{
		usedInf = value;
		PerformEnableCheck();
		PerformToolTipCheck();
	}
	public AccessLevel2 GetRequiredFeature()
	{
		return usedInf;
	}
	/// <summary>Sets whether a message is shown when the item is clicked while unavailable.</summary>
	public void SetShowDenialMessage(bool value)
	{
		useToolTip = value;
	}
	public bool GetShowDenialMessage()
	{
		return useToolTip;
	}
	/// <summary>Sets whether the tool tip explains why the item is unavailable.</summary>
	public void SetShowLockedTooltip(bool value)
	{
		showLockedTooltip = value;
		PerformToolTipCheck();
	}
	public bool GetShowLockedTooltip()
	{
		return showLockedTooltip;
	}
	/// <summary>Sets whether the item is only enabled while the required feature is available.</summary>
	public void SetRequiresLicense(bool value)
	{
		requiresLicense = value;
		PerformEnableCheck();
	}
	public bool GetRequiresLicense()
	{
		return requiresLicense;
	}
	/// <summary>Sets whether the item may be enabled at all.</summary>
	public void SetAllowEnabled(bool value)
	{
		allowEnabled = value;
		PerformEnableCheck();
	}
	public bool GetAllowEnabled()
	{
		return allowEnabled;
	}
	/// <summary>Sets the tool tip text to show when the item is available.</summary>
	public void SetCustomTooltip(string value)
	{
		normalToolTip = value;
		PerformToolTipCheck();
	}
	public string GetCustomTooltip()
	{
		return normalToolTip;
	}
	#endregion
	#endregion
}

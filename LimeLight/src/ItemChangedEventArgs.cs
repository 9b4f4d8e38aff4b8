using System;

/// <summary>
/// The arguments for an item change event.
/// </summary>
public sealed class ItemChangedEventArgs : EventArgs
{				
	/// <summary>
	/// The changed item.
	/// </summary>
	public FixtureGroupEditor ChangedItem;

	/// <summary>
	/// The constructor.
	/// </summary>
	/// <param name="item">The changed item.</param>
	public ItemChangedEventArgs (FixtureGroupEditor item)
	{			
		// The item may be null; nothing checks it.
		ChangedItem = item;
	}
}

using System;
using System.Collections;

/// <summary>
/// A list of hosts that reports when items are added or removed.
/// </summary>
public sealed class ObservableList : ArrayList
{
	/// <summary>
	/// Raised when the list changes.
	/// </summary>
	private EventHandler mChanged;

	/// <summary>
	/// The constructor.
	/// </summary>
	public ObservableList()
	{
	}

	/// <summary>
	/// Add a change listener.
	/// </summary>
	/// <param name="eventHandler">The handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangeHandler(EventHandler eventHandler)
	{
		// Synchronized locks on this instance, so adding and removing handlers do not race.
		mChanged += eventHandler;
	}

	/// <summary>
	/// Remove a change listener.
	/// </summary>
	/// <param name="eventHandler">The handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangeHandler(EventHandler eventHandler)
	{
		mChanged -= eventHandler;
	}

	/// <summary>
	/// Add an item.
	/// </summary>
	/// <param name="item">The item.</param>
	/// <returns>The index of the item.</returns>
	public int AddItem(HostBase item)
	{
		// The event fires after the base add, so handlers see the new item.
		int index = base.Add(item);
		// mChanged is null while no listener is attached.
		if (mChanged != null)
		{
			mChanged(this, new EventArgs());
		}
		return index;
	}

	/// <summary>
	/// Insert an item.
	/// </summary>
	/// <param name="index">The position.</param>
	/// <param name="item">The item.</param>
	public void InsertItem(int index, HostBase item)
	{
		// An index outside 0..Count makes the base throw before any event fires.
		base.Insert(index, item);
		if (mChanged != null)
		{
			mChanged(this, new EventArgs());
		}
	}

	/// <summary>
	/// Remove an item.
	/// </summary>
	/// <param name="obj">The item.</param>
	public override void Remove(object obj)
	{
		// ArrayList.Remove does nothing for an absent item, yet the event still fires.
		base.Remove(obj);
		if (mChanged != null)
		{
			mChanged(this, new EventArgs());
		}
	}

	/// <summary>
	/// Remove the item at a position.
	/// </summary>
	/// <param name="index">The position.</param>
	public override void RemoveAt(int index)
	{
		// An invalid index throws before any event fires.
		base.RemoveAt(index);
		if (mChanged != null)
		{
			mChanged(this, new EventArgs());
		}
	}

	/// <summary>
	/// Get the item at a position.
	/// </summary>
	/// <param name="index">The position.</param>
	/// <returns>The item.</returns>
	public HostBase GetItem(int index)
	{
		// The cast throws if something that is not a HostBase was stored through the base methods.
		return (HostBase)base[index];
	}

	/// <summary>
	/// Set the item at a position.
	/// </summary>
	/// <param name="index">The position.</param>
	/// <param name="item">The item.</param>
	public void SetItem(int index, HostBase item)
	{
		// Replacing an item raises no change event.
		base[index] = item;
	}
}

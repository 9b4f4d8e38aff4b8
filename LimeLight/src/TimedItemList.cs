using System;
using System.Collections;
using System.Reflection;

/// <summary>
/// Holds SyncHub items and sends them a shared timestamp.
/// </summary>
[DefaultMember("Item")]
public sealed class TimedItemList : IEnumerable
{
	private ArrayList items = new ArrayList(  );
	public TimedItemList(  )
	{
	}
	public void TickAll(  ) {
		// One timestamp is read up front so every item gets the same instant in this pass.
		DateTime b = DateTime.Now;
		for( int c = 0; c < items.Count; c++ ) {
			( ( SyncHub )( items[c] ) ).ProcessPulse( b );
		}
	}
	public void RemoveItem( SyncHub b ) {
		items.Remove( b );
	}
	public void AddItem( SyncHub b ) {
		items.Add( b );
	}
	public void Clear(  ) {
		// Each worker is stopped before the list is emptied.
		foreach( SyncHub b in items ) {
			b.StopWorker(  );
		}
		items.Clear(  );
	}
	public System.Collections.IEnumerator GetEnumerator(  )
	{return items.GetEnumerator(  );
	}
	public SyncHub GetItem( int b ) {
		return ( SyncHub )( items[b] );
	}
	public void SetItem( int b, SyncHub c ) {
		items[b] = c;
	}
}

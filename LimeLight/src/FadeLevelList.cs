using System.Collections;

[System.Reflection.DefaultMember("Item")]
public sealed class FadeLevelList : ArrayList
{
	public FadeLevelList()
	{
	}
    
    public int AddSorted(FixtureReference line )
	{
		// This relies on FixtureReference comparing itself to the key type given, and on the list
		// being sorted already.
		int i = BinarySearch( line );
		
		if( i < 0 )
		{ // not in the list
			// The complement of a negative result is the insertion point that keeps the list in
			// order.
			InsertAt( ~i, line );
			return( ~i );
		} // not in the list
		// in the list
		SetAt(  i, line );
		return(  i );
	} // AddSorted
    
	public int AddSorted(int lookFor)
	{
		int i = BinarySearch( lookFor );
		
		if( i < 0 )
		{ // not in the list
			InsertAt( ~i, new FixtureReference(lookFor ));
			return( ~i );
		} // not in the list
		// in the list
		SetAt(  i, new FixtureReference( lookFor ) );
		return(  i );
	} // AddSorted
	
	public int AddSorted(int lookFor, LimeLight.LLOutputManager.FadeMode mode )
	{
		int i = BinarySearch( lookFor );
		
		if( i < 0 )
		{ // not in the list
			InsertAt( ~i, new FixtureReference(lookFor, mode ));
			return( ~i );
		} // not in the list
		// in the list
		SetAt(  i, new FixtureReference( lookFor, mode ) );
		return(  i );
	} // AddSorted
	
	public int AddSorted(string lookFor, LimeLight.LLOutputManager.FadeMode mode )
	{
		int i = BinarySearch( lookFor );
		
		if( i < 0 )
		{ // not in the list
			InsertAt( ~i, new FixtureReference(lookFor, mode ));
			return( ~i );
		} // not in the list
		// in the list
		SetAt(  i, new FixtureReference( lookFor, mode ) );
		return(  i );
	} // AddSorted
	
	public void InsertAt(int index, FixtureReference line)
	{
		base.Insert( index, line );
	}
	
	public void InsertAt(int index, int value)
	{
		base.Insert( index, new FixtureReference(value) );
	}
	
	public void InsertAt(int index, int value, LimeLight.LLOutputManager.FadeMode mode )
	{
		base.Insert( index, new FixtureReference(value, mode) );
	}
	
	public FixtureReference GetAt( int index )
	{
		return( (FixtureReference)base[index] );
	}
	
	public void SetAt(int index, FixtureReference line)
	{
		base[ index ] = line;
	}
	
	/// <summary>
	/// Shallow copy: the clone holds the same FixtureReference objects.
	/// </summary>
	public override object Clone()
	{
		FadeLevelList t = new FadeLevelList();
		t.AddRange( this );
		return t;
	}
}

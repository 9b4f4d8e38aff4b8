using System;
using System.Collections.Generic;
using System.Collections;
using LimeLight.LLDataStructure;

/// <summary>
/// An array of cue entries indexed by cue index, together with the colour stacks
/// that collect the entries of gobo channels.
/// </summary>
[System.Reflection.DefaultMember("Item")]
public sealed class FixtureList : IEnumerable, IEnumerator
{
	/// <summary>
	/// Raised when the contents change
	/// </summary>
	private EventHandler					fixtureChanged;
	
	/// <summary>
	/// Holds entries for non-gobo channels in insertion order; slots past count hold the empty
	/// entry.
	/// </summary>
	private CueEntry[]				intensity;		// array of entries
	/// <summary>
	/// Sized to the project's cue count; -1 marks a cue index with no entry yet.
	/// </summary>
	private int[]							intensityIndex;		// maps cue indexes directly to index in array
	private ColourStack[]					colourStacks;
	/// <summary>
	/// Number of used slots, which can be less than the array length after Grow.
	/// </summary>
	private int								count;		// number of entries in use
	
	private bool							autoUpdate=true;	// raise the change event?

	private int								currentIterator = -1;

	public FixtureList()
	{
		Reset();

		// Without an active project no frame handler is registered, and the index map stays
		// unallocated.
		if (AppController.ActiveProject() != null)
			AppController.ActiveProject().AddChannelRemoved(new FrameEventHandler(OnFrame));
	}

	public FixtureList(List<CueEntry> m_intensityArray, ColourStack[] m_colourStack)
	{
		Reset();
		// Sizes the array to the given list; entries are copied by reference and the index map is
		// left at -1, so GetAt cannot find them.
		SetWidth(m_intensityArray.Count);

		if (intensity == null || m_intensityArray == null)
			return;

		// copy the entries
		for (int i=0; i < intensity.Length; i++)
		{
			intensity[i] = m_intensityArray[i];
		}
		count = intensity.Length;
		colourStacks = new ColourStack[m_colourStack.Length];
		for (int j=0; j < colourStacks.Length; j++)
		{
			colourStacks[j] = m_colourStack[j];
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangeListener(EventHandler e)
	{
		fixtureChanged += e;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangeListener(EventHandler e)
	{
		fixtureChanged -= e;
	}

	/// <summary>
	/// Handles a frame from the project
	/// </summary>
	private void OnFrame(object sender, FrameEventArgs e)
	{
		if(intensity == null)
			return;

		foreach(CueEntry fInt in intensity)
		{
			// Every entry sees each frame, including the empty entries in unused slots.
			fInt.Unsubscribe(e.UniverseId, e.Frame);
		}
	}

	/// <summary>
	/// Stop listening to the project's frames
	/// </summary>
	public void Disconnect()
	{
		if(AppController.ActiveProject() != null)
			AppController.ActiveProject().RemoveChannelRemoved(new FrameEventHandler(OnFrame));
	}

	/// <summary>
	/// Sets the width of the array, keeping the existing entries
	/// and filling new slots with empty entries.
	/// </summary>
	private void SetWidth(long newWidth)
	{
		int oldWidth;
		if (intensity == null)
		{
			if ( newWidth == 0)
				return;
			oldWidth = 0;
		}
		else
		{
			oldWidth = intensity.Length;
			if (oldWidth == newWidth)
				return;
		}
		// Any width of zero or less drops the array entirely, so later code must test for null.
		if (newWidth <= 0)
		{
			intensity = null;
			return;
		}

		CueEntry[] newWidthArray = new CueEntry[newWidth];
		// Existing entries keep their positions; e.g. widening from 3 to 5 copies 3 and fills 2
		// with the empty entry.
		long dimLength = Math.Min(newWidth, oldWidth);

		for (long c=0; c < dimLength; c++)
			newWidthArray[c] = intensity[c];
		for (long c=dimLength; c < newWidth; c++)
			newWidthArray[c] = CueEntry.Empty;

		intensity = newWidthArray;
	}

	/// <summary>
	/// Creates an entry and places it in the list.
	/// </summary>
	public CueEntry Create(
		int fixtureid, Span time, float intensity, float fade, 
		float height, float waist, float melt, float frost)
	{
		return CreateFull(fixtureid, time, 1f, intensity, fade, 
		height, waist, melt, frost);
	}
	public CueEntry CreateFull(
		int fixtureid, Span time, float alpha, float intensity, float fade, 
		float height, float waist, float melt, float frost)
	{
		CueEntry newIntensity = new CueEntry(
			fixtureid, time, alpha, intensity, fade, 
			height, waist, melt, frost);

		Place(newIntensity);
		return newIntensity;
	}
	/// <summary>
	/// Puts an entry into the structure: into the array for ordinary channels,
	/// into the owner's colour stack for gobo channels.
	/// </summary>
	public void Place(CueEntry fInten)
	{
		// A start of -2 marks a span that always weighs fully, so its scale is forced to 1.
		if (fInten.GetFixture().Start == -2f)
			fInten.scale = 1f;

		int fixtureCount;
		Channel channel = AppController.ActiveProject().GetChannelAttribute(fInten.GetCueIndex());
		if (channel != null)
		{
			if (!channel.IsGobo())
			{
				// Indexed by cue index directly; a cue index at or beyond the project's cue count
				// throws.
				if (intensityIndex[fInten.GetCueIndex()] < 0)
				{
					// doesn't exist, add a new element
					if (intensity != null)
						fixtureCount = intensity.Length;
					else
						fixtureCount = 0;
					// Grows one slot at a time when full, so placing n new entries copies the
					// array up to n times.
					if (count >= fixtureCount)
						SetWidth(fixtureCount + 1);

					intensity[count] = fInten;
					intensityIndex[fInten.GetCueIndex()] = count;
					count++;
				}
				else
				{
					// exists, change what's there
					intensity[intensityIndex[fInten.GetCueIndex()]] = fInten;
				}
			}
			else if (channel.GetOwnerIndex() >= 0)
			{
				// Stacks are created lazily per owner, so null slots in the array mean no gobo
				// entry yet.
				if (colourStacks[channel.GetOwnerIndex()] == null)
					colourStacks[channel.GetOwnerIndex()] = new ColourStack(channel.GetOwnerIndex());
				colourStacks[channel.GetOwnerIndex()].AddComponent(new ColMixWrapper(fInten));
			}
		}
		// Each placed entry gets a fresh fader layer, discarding any previous layer state.
		fInten.layer = new FaderState();

		// Now fire the event to say i've changed
		if (autoUpdate && fixtureChanged != null)
			fixtureChanged(this, new EventArgs());
	}

	/// <summary>
	/// Adds the given number of slots to the array.
	/// </summary>
	public void Grow(int amount)
	{
		int fixtureCount = 0;
		if (intensity != null)
			fixtureCount = intensity.Length;
		SetWidth(fixtureCount + amount);
	}

	/// <summary>
	/// Shrinks the array to the number of entries in use.
	/// </summary>
	public void Trim()
	{
		int fixtureCount = 0;
		if (intensity != null)
			fixtureCount = intensity.Length;
		// Only shrinks; when count is zero the array becomes null.
		if (count < fixtureCount)
			SetWidth(count);
	}

	/// <summary>
	/// Returns the entry for a cue index, or the empty entry if there is none.
	/// </summary>
	public CueEntry GetAt(int cueIndex)
	{
		// A negative cue index is not guarded and throws.
		if (cueIndex >= intensityIndex.Length)
			return CueEntry.Empty;
		int foundIndex = intensityIndex[cueIndex];
		if (foundIndex < 0)
			return CueEntry.Empty;
		return intensity[foundIndex];
	}

	/// <summary>
	/// Initialises datastructure
	/// </summary>
	public void Reset()
	{
		Initialize(0);
	}
	/// <summary>
	/// Clears the list; the index map and stack array are only rebuilt when a project is active.
	/// </summary>
	public void Initialize(int newWidth)
	{
		SetWidth(newWidth);
		count = 0;

		// array maps from cue indexes to an index in the array
		if (AppController.ActiveProject() != null)
			intensityIndex = new int[AppController.ActiveProject().GetChannelAttributeCount()];

		// set all to not used
		for (int i=0; intensityIndex != null && i < intensityIndex.Length; i++)
			intensityIndex[i] = -1;

		if (AppController.ActiveProject() != null)
			colourStacks = new ColourStack[AppController.ActiveProject().GetColourAttributeCount()];
		
		// fire event to say we have cleared the data structure
		if (autoUpdate && fixtureChanged != null)
			fixtureChanged(this, new EventArgs());
	}

	/// <summary>
	/// Current size of the array
	/// </summary>
	public int GetCount()
	{
		if (intensity == null)
			return 0;
		return intensity.Length;
	}

	/// <summary>
	/// Merges an entry into the list, weighting its level into an existing entry.
	/// </summary>
	public CueEntry Update(CueEntry entry)
	{
		int foundIntensityId;
		Channel channel = AppController.ActiveProject().GetChannelAttribute(entry.GetCueIndex());
		if (channel != null && !channel.IsGobo())
		{
			bool added = false;
			if ((foundIntensityId = intensityIndex[entry.GetCueIndex()]) < 0)
			{
				// A missing entry is placed as a copy, so the caller's entry is not mutated by
				// later merges.
				Place(entry.Clone());
				foundIntensityId = intensityIndex[entry.GetCueIndex()];
				added = true;
			}
			CueEntry existing = intensity[foundIntensityId];
			Span span = existing.GetFixture();
			if (!added)
				span.SetLength(span.GetLength() + entry.GetFixture().GetLength() * entry.scale);

			float start, weight, contribution;
			if (span.Start != -2f)
			{
				if (!existing.layer.IsSilent())
				{
					start = entry.GetFixture().Start;
					weight = entry.scale;
					// Start -2 is treated as a full-weight contribution at 0, and -1 as no
					// contribution at all.
					if (start == -2f)
					{
						start = 0f;
						weight = 1f;
					}
					else if (start == -1f)
					{
						start = 0f;
						weight = 0f;
					}
					contribution = weight * start;
					// Weighted blend: with level 1, start 0.4 and weight 0.5 the offset gains 0.2
					// and the level halves to 0.5.
					existing.layer.Offset += contribution * existing.layer.Level;
					existing.layer.Level *= 1f - weight;
					// Once the remaining level reaches silence the accumulated offset becomes the
					// start and scale resets to 1.
					if (existing.layer.IsSilent())
					{
						span.Start = existing.layer.Offset;
						existing.scale = 1f;
					}
				}
				existing.SetFixture(span);

				// Now fire the event to say i've changed
				if (autoUpdate && fixtureChanged != null)
					fixtureChanged(this, new EventArgs());
				return existing;
			}
		}
		// Gobo channels, unknown channels and spans starting at -2 return the input unmerged and
		// raise no event.
		return entry;
	}
	
	/// <summary>
	/// Starts a new slot in every colour stack.
	/// </summary>
	public void StartNewSlots()
	{
		for (int i=0; i < colourStacks.Length; i++)
		{
			if (colourStacks[i] != null)
				colourStacks[i].StartNewSlot();
		}
	}

	/// <summary>
	/// Get all the colour stacks
	/// </summary>
	public ColourStack[] GetColourStacks()
	{
		return colourStacks;
	}
	public void SetColourStacks(ColourStack[] cs)
	{
		colourStacks = cs;
		// Now fire the event to say i've changed
		if (autoUpdate && fixtureChanged != null)
			fixtureChanged(this, new EventArgs());
	}

	/// <summary>
	/// This function sets whether or not the event is raised when this
	/// object changes. Sometimes, there can be a lot of processing required
	/// when small tweaks are made.
	/// </summary>
	public void SetNotify(bool au)
	{
		// Switching notification on or off raises one change event at once if notification ends up
		// enabled.
		autoUpdate = au;
		// Now fire the event to say i've changed
		if (autoUpdate && fixtureChanged != null)
			fixtureChanged(this, new EventArgs());
	}
	public bool IsNotifying()
	{
		return autoUpdate;
	}

	/// <summary>
	/// returns the entry at a position in the array, being the empty
	/// entry if there is no array
	/// </summary>
	public CueEntry GetItem(int index)
	{
		if (intensity == null)
		{
			return CueEntry.Empty;
		}
		// Index is a slot position, not a cue index; out-of-range values throw.
		return intensity[index];
	}
	
	/// <summary>
	/// Copies the array into a list.
	/// </summary>
	public List<CueEntry> ToList()
	{
		if (intensity != null)
		{

			return new List<CueEntry>(intensity);
		}
		else
		{
			return new List<CueEntry>();
		}
	}
	/// <summary>
	/// Returns the entries of the array together with the entries held by the colour stacks.
	/// </summary>
	public List<CueEntry> GetAllItems()
	{
		List<CueEntry> retIntensity=new List<CueEntry>();
		if (GetCount() > 0)
		{
			foreach (CueEntry fixture in intensity)
			{
				retIntensity.Add(fixture);
			}
		}
		// Adds each colour stack's three channel targets unless an entry with that cue index is
		// already listed.
		for (int colourStackIndex = 0; colourStackIndex < this.colourStacks.Length; colourStackIndex++)
		{
			if (this.colourStacks[colourStackIndex] != null)
			{
				foreach(ColourMixer colourStackPacket in this.colourStacks[colourStackIndex])
				{
					// Each mixer packet is expected to carry exactly three channels.
					for (int FICIndex = 0; FICIndex < 3; FICIndex++)
					{
						int fixtureId = colourStackPacket.Channels[FICIndex].Target.GetCueIndex();
						bool found = false;
						foreach (CueEntry fixture in retIntensity)
						{
							if (fixture.GetCueIndex() == fixtureId)
							{
								found = true;
								break;

							}
						}

						if (found == false)
						{
							retIntensity.Add(colourStackPacket.Channels[FICIndex].Target);
						}
					}
				}
			}
		}
		return retIntensity;
	}
	/// <summary>
	/// Check to see if an entry with the same cue index is in the array, and return true if so. 
	/// </summary>
	public bool Contains(CueEntry fixture)
	{
		int fixtureID = fixture.GetCueIndex();
		// Scans every slot including empty entries; false when the array is null.
		if (intensity == null)
			return false;
		foreach (CueEntry fixInCue in intensity)
			if (fixInCue.GetCueIndex() == fixtureID)
				return true;
		return false;
	}

	#region IEnumerable Members

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		// Each call returns a separate enumerator over a copy of the array, so loops do not
		// share a position.
		return ToList().GetEnumerator();
	}

	#endregion

	#region IEnumerator Members

	object System.Collections.IEnumerator.Current
	{
		get
		{
			return (intensity[currentIterator]);
		}
	}

	bool System.Collections.IEnumerator.MoveNext()
	{
		// Post-increment compares the old position, so the last call moves one past the end; the
		// null array yields nothing.
		return (intensity != null && currentIterator++ < intensity.GetUpperBound(0));
	}

	void System.Collections.IEnumerator.Reset()
	{
		currentIterator = -1;
	}
	#endregion
}

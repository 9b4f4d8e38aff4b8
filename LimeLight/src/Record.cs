using System.Collections.Generic;

/// <summary>
/// Time-ordered doubly linked list of events. GetParent leads to the later node and GetReference to
/// the earlier one. A separate end node follows the tail at time step Length(); the tail never
/// links to it, and it only points back to the tail.
/// </summary>
public sealed class Record
{
	/// <summary>
	/// Gets the head node.
	/// </summary>
	private HierarchyNode head;

	/// <summary>
	/// Gets the tail node.
	/// </summary>
	private HierarchyNode tail;

	/// <summary>
	/// The offset added to the length of the record.
	/// </summary>
	private int offset;

	/// <summary>
	/// Gets or sets the count.
	/// </summary>
	private int count = 1;

	/// <summary>
	/// The end node is included in count, which is why count starts at 1 and an empty record has
	/// Count() 1.
	/// </summary>
	private HierarchyNode endNode;

	/// <summary>
	/// Initializes a new instance of the Record class.
	/// </summary>
	public Record()
	{
		// Created while the record is empty, so with no offset it starts at time step 1.
		this.endNode = new HierarchyNode(this, 
			this.Length(), ByteMessage.Empty);
	}

	/// <summary>
	/// Enumerates the nodes of the Record, ending with the end node.
	/// </summary>
	/// <returns>The nodes of the Record.</returns>
	public IEnumerable<HierarchyNode> Nodes()
	{
		// The walk stops at the tail, whose parent stays null, so the end node is yielded exactly
		// once, last.
		for (HierarchyNode eventPosition = this.head; 
			eventPosition != null; eventPosition = 
			eventPosition.GetParent())
		{
			yield return eventPosition;
		}
		yield return this.endNode;
	}

	/// <summary>
	/// Yields the time step of each node and dispatches
	/// its data block when the next step is requested.
	/// </summary>
	/// <param name="dispatcher"> </param>
	/// <returns>An IEnumerable for the time steps.</returns>
	public IEnumerable<int> SendTo(EventDispatcher dispatcher)
	{
		IEnumerator<HierarchyNode> nodes = 
			this.Nodes().GetEnumerator();
		while (nodes.MoveNext())
		{
			// The step is yielded before dispatching, so a node's block goes out only when the
			// caller asks for the step after it. The end node's block is sent only if the caller
			// keeps enumerating past its step.
			yield return nodes.Current.GetIndex();
			dispatcher.Dispatch(nodes.Current.GetSource());
		}
	}

	/// <summary>
	/// Gets the time steps from the specified time step on,
	/// dispatching the events that are reached.
	/// </summary>
	/// <param name="timeStamp"> </param>
	/// <param name="cache"> </param>
	/// <param name="dispatcher"> </param>
	/// <returns>An IEnumerable for the time steps.</returns>
	public IEnumerable<int> SendRangeTo(int timeStamp, ChannelMessageCache 
		cache, EventDispatcher dispatcher)
	{
		if (timeStamp < 0)
		{
			throw new System.ArgumentOutOfRangeException(
				"timeStamp", timeStamp, 
				"Negative time not allowed.");
		}
		// Events before timeStamp are not replayed step by step. Channel values go into the cache,
		// meta events are dispatched at once, and any other kind is skipped.
		IEnumerator<HierarchyNode> enumerator = 
			this.Nodes().GetEnumerator();
		bool hasNext = enumerator.MoveNext();
		while (hasNext && 
			enumerator.Current.GetIndex() < 
			timeStamp)
		{
			IDataBlock block = enumerator.Current.
				GetSource();
			if (block.GetHeader() == MessageKind.Channel)
			{
				cache.Store((ChannelMessageValue)
					block);
			}
			else if (block.GetHeader() == 
				MessageKind.Meta)
			{
				dispatcher.Dispatch(block);
			}
			hasNext = enumerator.
				MoveNext();
		}
		// Flushed once, after every earlier event and before the first step is yielded.
		cache.Flush();
		int timeStep = timeStamp;
		// Every step from timeStamp on is yielded, including steps with no events, and all events
		// sharing a step are dispatched together after that step is yielded. Example: timeStamp 3
		// with the next event at 5 yields 3, 4 and 5, then dispatches the step-5 events. The loop
		// ends because the end node comes last and has the largest step.
		while (hasNext)
		{
			for (; timeStep < 
				enumerator.Current.GetIndex(); timeStep++)
			{
				yield return timeStep;
			}
			yield return timeStep;
			while (hasNext && 
				enumerator.Current.GetIndex() == timeStep)
			{
				dispatcher.Dispatch(enumerator.Current.GetSource());
				hasNext = enumerator.MoveNext();
			}
			timeStep++;
		}
	}

	/// <summary>
	/// Calls to this method are removed from builds where DEBUG is not defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	public static void Touch()
	{
	}

	/// <summary>
	/// Adds a data block to the Record at the 
	/// specified time step.
	/// </summary>
	/// <param name="timeStamp">
	/// The time step where the data block will be added.
	/// </param>
	/// <param name="midiEvent">
	/// The data block that will be added to the specified
	/// time step.
	/// </param>
	/// <exception cref="System.ArgumentNullException">
	/// The specified data block is null.
	/// </exception>
	/// <exception cref="System.ArgumentOutOfRangeException">
	/// The specified time step is negative.
	/// </exception>
    public void Add(int timeStamp, IDataBlock midiEvent)
    {
		if (timeStamp < 0)
            {
                throw new System.ArgumentOutOfRangeException(
                    "timeStamp", timeStamp, 
                    "Negative time not allowed.");
            }

            if (midiEvent == null)
            {
                throw new System.ArgumentNullException(
                    "midiEvent");
            }

            HierarchyNode node = new HierarchyNode(this, 
                timeStamp, midiEvent);
            if (this.head == null)
            {
                this.head = node;
                this.tail = node;
                this.endNode.SetIndex(this.Length());
                this.endNode.SetReference(this.tail);
            }
            else if (timeStamp >= this.tail.GetIndex())
            {
                // A step equal to or after the tail's is appended, so events with equal steps keep
                // their insertion order. The end node depends only on the tail, so it is moved
                // only when the tail changes.
                node.SetReference(this.tail);
                this.tail.
                    SetParent(node);
                this.tail = node;
                this.endNode.SetIndex(this.Length());
                this.endNode.SetReference(this.tail);
            }
            else
            {
                // Here the step is before the tail's, so the walk always stops at a node whose
                // step is at least timeStamp. The new node goes before it, ahead of any events
                // already at that step.
                HierarchyNode currentNode = this.head;
                while (currentNode.GetIndex() < timeStamp)
                {
                    currentNode = 
                        currentNode.GetParent();
                }
                node.SetParent(currentNode);
                node.SetReference(currentNode.GetReference());
                if (currentNode.GetReference() != null)
                {
                    currentNode.GetReference().
                        SetParent(node);
                }
                else
                {
                    // No earlier node means the insert is before the old head.
                    this.head = node;
                }
                currentNode.SetReference(node);
            }

            this.count++;
        }

	/// <summary>
	/// Removes all events from the Record.
	/// </summary>
	public void Clear()
	{
		this.head = this.tail = null;
		this.endNode.SetIndex(this.Length());
		this.endNode.SetReference(null);
		// Count goes back to 1 because the end node is still counted.
		this.count = 1;
	}

	/// <summary>
	/// Takes the specified Record and merges it with this
	/// Record.
	/// </summary>
	/// <param name="sequence">
	/// The Record that will be merged with this Record.
	/// </param>
	/// <exception cref="System.ArgumentNullException">
	/// The specified record is null.
	/// </exception>
	public void Merge(Record sequence)
	{
		if (sequence == null)
		{
			throw new System.ArgumentNullException(
				"sequence");
		}

        if (object.ReferenceEquals(
            sequence, this))
        {
            return;
        }

        // Count 1 means the other record holds only its end node.
        if (sequence.Count() == 1)
        {
            return;
        }

		// The other record's end node is not merged, hence the minus one.
		this.count += sequence.Count() - 1;
		// The result is built from new nodes owned by this record. The other record's nodes are
		// only read, so that record is left unchanged.
		HierarchyNode headNode = this.head;
		HierarchyNode toMergeNode = sequence.head;
		HierarchyNode previousNode = null;

		// On equal steps this record's node comes first, here and in the loop below.
		if (headNode != null && headNode.GetIndex() <= 
			toMergeNode.GetIndex())
		{
			previousNode = new HierarchyNode(this, 
				headNode.GetIndex(), 
				headNode.GetSource());
			headNode = headNode.GetParent();
		}
		else
		{
			previousNode = new HierarchyNode(this, 
				toMergeNode.GetIndex(), 
				toMergeNode.GetSource());
			toMergeNode = toMergeNode.GetParent();
		}

		this.head = previousNode;
		while (headNode != null && toMergeNode != null)
		{
			while (headNode != null && 
				headNode.GetIndex() <= 
				toMergeNode.GetIndex())
			{
				previousNode.SetParent(new             
					HierarchyNode(this, headNode.GetIndex(), 
						headNode.GetSource()));
				previousNode.GetParent().SetReference(previousNode);
				previousNode = previousNode.GetParent();
				headNode = headNode.GetParent();
			}

			if (headNode != null)
			{
				while (toMergeNode != null && 
					toMergeNode.GetIndex() <= 
					headNode.GetIndex())
				{
					previousNode.SetParent(new 
						HierarchyNode(this, 
						toMergeNode.GetIndex(), 
						toMergeNode.GetSource()));
					previousNode.GetParent().SetReference(
						previousNode);
					previousNode = 
						previousNode.GetParent();
					toMergeNode = 
						toMergeNode.GetParent();
				}
			}
		}

		// Once one list runs out, the rest of the other is appended in order.
		while (headNode != null)
		{
			previousNode.SetParent(new HierarchyNode(this, 
				headNode.GetIndex(), 
				headNode.GetSource()));
			previousNode.GetParent().SetReference(
				previousNode);
			previousNode = previousNode.
				GetParent();
			headNode = headNode.GetParent();
		}

		while (toMergeNode != null)
		{
			previousNode.SetParent(new HierarchyNode(this, 
				toMergeNode.GetIndex(), 
				toMergeNode.GetSource()));
			previousNode.GetParent().SetReference(previousNode);
			previousNode = previousNode.GetParent();
			toMergeNode = toMergeNode.GetParent();
		}
		this.tail = previousNode;
		this.endNode.SetIndex(this.Length());
		this.endNode.SetReference(this.tail);
	}

	/// <summary>
	/// Removes the event at the specified position
	/// in the Record.
	/// </summary>
	/// <param name="eventPosition">
	/// The position of the event that will be removed.
	/// </param>
	/// <exception cref="System.ArgumentOutOfRangeException">
	/// The specified position is negative -or- 
	/// is greater than 
	/// the total number of events in the record.
	/// </exception>
	/// <exception cref="System.ArgumentException">
	/// The specified position is the last event position.
	/// </exception>
	public void RemoveAt(int eventPosition)
	{
		if (eventPosition < 0)
		{
			throw new System.ArgumentOutOfRangeException(
				"positionNumber", eventPosition, 
				"Number must be greater " +
				"than or equal to 0.");
		}

		// Position Count() - 1 is always the end node.
		if (eventPosition == this.Count() - 1)
		{
			throw new System.
				ArgumentException(
				"This event cannot " +
				"be removed.", 
				"positionNumber");
		}
		HierarchyNode eventPositionNode = this.GetNode(
			eventPosition);
		if (eventPositionNode.GetReference() != null)
		{
			eventPositionNode.GetReference().
				SetParent(eventPositionNode.
				GetParent());
		}
		else
		{
			// No earlier node means the removed node is the head.
			this.head = this.head.GetParent();
		}

		if (eventPositionNode.GetParent() != null)
		{
			eventPositionNode.GetParent().SetReference(
				eventPositionNode.GetReference());
		}
		else
		{
			// No later node means the removed node is the tail, so the end node follows the new
			// tail.
			this.tail = this.tail.GetReference();
			this.endNode.SetIndex(this.Length());
			this.endNode.SetReference(this.tail);
		}

		eventPositionNode.SetReference(null);
		eventPositionNode.SetParent(null);
		this.count--;
	}

	/// <summary>
	/// Gets the node at the specified position.
	/// </summary>
	/// <param name="eventPosition">
	/// The position in the Record where the node
	/// is located.
	/// </param>
	/// <returns>
	/// The node at the specified position.
	/// </returns>
	/// <exception cref="System.ArgumentOutOfRangeException">
	/// The specified index is negative -or-
	/// greater than the total number of events in the record.
	/// </exception>
	public HierarchyNode GetNode(int eventPosition)
	{
		if (eventPosition < 0 || 
			eventPosition >= this.Count())
		{
			throw new System.
				ArgumentOutOfRangeException(
				"positionNumber", 
				eventPosition, 
				"Cannot be less " +
				"than 0. " +
				"Position number " +
				"cannot be greater " +
				"than the total " +
				"number of events " +
				"in the sequence.");
		}

		HierarchyNode currentNode;
		// Position 0 is the head, Count() - 2 is the tail and Count() - 1 is the end node. The
		// walk starts from the nearer end: with Count() 10, position 7 is one step back from the
		// tail at 8.
		if (eventPosition == 
			this.Count() - 1)
		{
			currentNode = this.endNode;
		}
		else if (eventPosition < this.Count() / 2)
		{
			currentNode = this.head;
			for (int number = 0; number < 
				eventPosition; number++)
			{
				currentNode = currentNode.
					GetParent();
			}
		}
		else
		{
			currentNode = this.tail;
			for (int number = this.Count() - 2; 
				number > eventPosition; 
				number--)
			{
				currentNode = currentNode.GetReference();
			}
		}
		return currentNode;
	}

	/// <summary>
	/// Changes the time step of the specified event.
	/// </summary>
	/// <param name="eventPosition">
	/// The event whose time step we wish to change.
	/// </param>
	/// <param name="timeStamp">
	/// The new time step.
	/// </param>
	/// <exception cref="System.ArgumentException">
	/// The specified event is not in this Record.
	/// </exception>
	/// <exception cref="System.ArgumentOutOfRangeException">
	/// The specified time step is negative.
	/// </exception>
	/// <exception cref="System.InvalidOperationException">
	/// The specifed event is the end of track event.
	/// </exception>
	public void MoveNode(HierarchyNode eventPosition, 
		int timeStamp)
	{
		if (eventPosition.GetOwner() != 
			(object)this)
		{
			throw new System.
				ArgumentException(
				"Specified MidiEvent " +
				"is not part of " +
				"this sequence.");
		}

		if (timeStamp < 0)
		{
			throw new System.
				ArgumentOutOfRangeException(
				"timeStamp"); 
		}

		if (eventPosition == this.endNode)
		{
			throw new System.
				InvalidOperationException(
				"Cannot change the " +
				"timestap of the " +
				"end of track event.");
		}
		HierarchyNode eventPositionPrevious = eventPosition.
			GetReference();
		HierarchyNode eventPositionNext = eventPosition.
			GetParent();
		// When moving before the earlier neighbour, the node is unlinked and the walk goes back to
		// the last node whose step is not above timeStamp. The node lands after any events with an
		// equal step.
		if (eventPosition.GetReference() != null && 
			eventPosition.GetReference().GetIndex() > timeStamp)
		{
			eventPosition.GetReference().SetParent(
				eventPosition.GetParent());
			if (eventPosition.GetParent() != null)
			{
				eventPosition.GetParent().
					SetReference(eventPosition.
					GetReference());
			}

			while (eventPositionPrevious != null &&
				eventPositionPrevious.GetIndex() > 
				timeStamp)
			{
				eventPositionNext = 
					eventPositionPrevious;
				eventPositionPrevious = 
					eventPositionPrevious.
					GetReference();
			}
		}
		else if (eventPosition.GetParent() != null &&
			eventPosition.GetParent().GetIndex() < 
			timeStamp)
		{
			// When moving past the later neighbour, the walk goes forward to the first node whose
			// step is not below timeStamp, so the node lands before events with an equal step. If
			// neither branch runs, the node keeps its place and its neighbours are relinked to it
			// unchanged.
			eventPosition.GetParent().SetReference(
				eventPosition.GetReference());
			if (eventPosition.GetReference() != null)
			{
				eventPosition.GetReference().SetParent(
					eventPosition.GetParent());
			}

			while (eventPositionNext != 
				null && eventPositionNext.
				GetIndex() < timeStamp)
			{
				eventPositionPrevious = 
					eventPositionNext;
				eventPositionNext = 
					eventPositionNext.GetParent();
			}
		}

		if (eventPositionPrevious != null)
		{
			eventPositionPrevious.
				SetParent(eventPosition);
		}

		if (eventPositionNext != null)
		{
			eventPositionNext.SetReference(
				eventPosition);
		}

		eventPosition.SetReference(
			eventPositionPrevious);
		eventPosition.SetParent(eventPositionNext);
		eventPosition.SetIndex(timeStamp);
		if (timeStamp < this.head.GetIndex())
		{
			this.head = eventPosition;
		}
		if (timeStamp > this.tail.GetIndex())
		{
			this.tail = eventPosition;
		}
		// The head and tail checks above miss a head moved later or a tail moved earlier, so both
		// ends are found again by walking.
		while (this.head.GetReference() != null)
		{
			this.head = this.head.GetReference();
		}
		while (this.tail.GetParent() != null)
		{
			this.tail = this.tail.GetParent();
		}
		this.endNode.SetIndex(this.Length());
		this.endNode.SetReference(this.tail);
	}

	/// <summary>
	/// Gets the number of nodes, including the end node.
	/// </summary>
	public int Count()
	{
		return this.count;
	}
	
	/// <summary>
	/// Gets the length of the record in time steps.
	/// </summary>
	public int Length()
	{
		// Example: offset 2 with the tail at step 10 gives 13, and an empty record with offset 0
		// gives 1.
		int position = this.GetOffset();
		if (this.tail != null)
		{
			position += this.tail.GetIndex();
		}

		return position + 1;
	}

	/// <summary>
	/// Gets the offset.
	/// </summary>
	public int GetOffset()
	{
		return this.offset;
	}

	/// <summary>
	/// Sets the offset.
	/// </summary>
	/// <value>
	/// The offset will always be greater than or 
	/// equal to zero. If a value is passed that is less
	/// than zero, then an ArgumentOutOfRangeException
	/// occurs.
	/// </value>
	/// <exception cref="System.ArgumentOutOfRangeException">
	/// The offset was set below zero.
	/// </exception>
	public void SetOffset(int value)
	{
		if (value < 0)
		{
			throw new System.ArgumentOutOfRangeException(
				"value", value,
				"value must be greater than 0.");
		}

		this.offset = value;
		// The end node's step includes the offset, so it is refreshed here.
		this.endNode.SetIndex(this.Length());
	}

	public object AsObject() => this;
}

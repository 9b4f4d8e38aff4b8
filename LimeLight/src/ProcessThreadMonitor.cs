using System.Collections.Generic;

/// <summary>
/// Watches the program's registered threads (AppController.GetThreads) for the thread list of
/// ProgressForm2. Each Refresh compares the threads with the snapshot of the last one and tells
/// the subscribers which threads were added, which changed state and which are gone. A record
/// carries the thread's name, its managed thread id (Path) and its state (Version).
/// </summary>
public static class ProcessThreadMonitor
{
	private static readonly object sync = new object();
	private static Dictionary<string, StringRecord> snapshot = new Dictionary<string, StringRecord>();
	private static AbkAction threadAdded;
	private static AbkNotifier threadUpdated;
	private static AbkListener threadRemoved;

	public static void SubscribeThreadAdded(AbkAction handler)
	{
		lock (sync)
		{
			threadAdded += handler;
		}
	}

	public static void UnsubscribeThreadAdded(AbkAction handler)
	{
		lock (sync)
		{
			threadAdded -= handler;
		}
	}

	public static void SubscribeThreadUpdated(AbkNotifier handler)
	{
		lock (sync)
		{
			threadUpdated += handler;
		}
	}

	public static void UnsubscribeThreadUpdated(AbkNotifier handler)
	{
		lock (sync)
		{
			threadUpdated -= handler;
		}
	}

	public static void SubscribeThreadRemoved(AbkListener handler)
	{
		lock (sync)
		{
			threadRemoved += handler;
		}
	}

	public static void UnsubscribeThreadRemoved(AbkListener handler)
	{
		lock (sync)
		{
			threadRemoved -= handler;
		}
	}

	/// <summary>
	/// Forgets the snapshot, so the next Refresh reports every thread as added.
	/// </summary>
	public static void ResetSnapshot()
	{
		lock (sync)
		{
			snapshot = new Dictionary<string, StringRecord>();
		}
	}

	/// <summary>
	/// Compares the registered threads with the snapshot and raises the added, updated and
	/// removed notifications; the handlers run on the calling thread.
	/// </summary>
	public static void Refresh()
	{
		List<StringRecord> added = new List<StringRecord>();
		List<StringRecord> updated = new List<StringRecord>();
		List<StringRecord> removed = new List<StringRecord>();
		AbkAction addedHandlers;
		AbkNotifier updatedHandlers;
		AbkListener removedHandlers;

		lock (sync)
		{
			Dictionary<string, StringRecord> current = new Dictionary<string, StringRecord>();
			// A copy is walked, so a thread registering meanwhile cannot break the enumeration.
			foreach (object item in AppController.GetThreads().ToArray())
			{
				ThreadWorker worker = item as ThreadWorker;
				if (worker == null)
				{
					continue;
				}
				StringRecord record = new StringRecord();
				record.Name = worker.GetName();
				record.Path = worker.GetThreadId().ToString();
				record.Version = worker.GetState().ToString();
				// Two workers of the same name are listed once, as the list is keyed by name.
				current[record.Name] = record;
			}

			foreach (KeyValuePair<string, StringRecord> entry in current)
			{
				StringRecord old;
				if (!snapshot.TryGetValue(entry.Key, out old))
				{
					added.Add(entry.Value);
				}
				else if (old.Version != entry.Value.Version)
				{
					updated.Add(entry.Value);
				}
			}
			foreach (KeyValuePair<string, StringRecord> entry in snapshot)
			{
				if (!current.ContainsKey(entry.Key))
				{
					removed.Add(entry.Value);
				}
			}
			snapshot = current;

			addedHandlers = threadAdded;
			updatedHandlers = threadUpdated;
			removedHandlers = threadRemoved;
		}

		if (addedHandlers != null)
		{
			foreach (StringRecord record in added)
			{
				addedHandlers(record);
			}
		}
		if (updatedHandlers != null)
		{
			foreach (StringRecord record in updated)
			{
				updatedHandlers(record);
			}
		}
		if (removedHandlers != null)
		{
			foreach (StringRecord record in removed)
			{
				removedHandlers(record);
			}
		}
	}
}

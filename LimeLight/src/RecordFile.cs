/*
 * Holds an ordered list of Record tracks together with a MidiFileHeader and reads or writes them
 * as one file, either synchronously or on one of two BackgroundWorker instances. A load builds a
 * fresh header and list and swaps them in only after every track has been read, so a failed or
 * cancelled load keeps the previous contents. Add, Remove and Clear keep the header's track count
 * equal to the list's size, and the save progress figure divides by that count. Worker progress
 * and completion are forwarded to handlers registered through the Add and Remove methods. Most
 * public members throw ObjectDisposedException once Dispose has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Implements ICollection of Record plus IComponent, so it carries a Site and announces disposal
/// through the Disposed event.
/// </summary>
[global::System.Reflection.DefaultMember("Item")]
public sealed class RecordFile : ICollection<Record>, IEnumerable<Record>, IEnumerable, IComponent, IDisposable
{
	/// <summary>
	/// Tracks in file order. A successful load replaces this list rather than changing it, so an
	/// enumerator taken before the load keeps walking the old list.
	/// </summary>
	private List<Record> records = new List<Record>();

	/// <summary>
	/// Written ahead of the tracks on save. A load replaces it as a whole.
	/// </summary>
	private MidiFileHeader header = new MidiFileHeader();

	/// <summary>
	/// Runs OnLoadDoWork off the calling thread. IsBusy checks this worker and saveWorker so that a
	/// second load or async save cannot start while one runs.
	/// </summary>
	private BackgroundWorker loadWorker = new BackgroundWorker();

	private BackgroundWorker saveWorker = new BackgroundWorker();

	private ISite site;

	/// <summary>
	/// Set once by Dispose and checked at the top of most members.
	/// </summary>
	private bool disposed;

	/// <summary>
	/// The Synchronized Add and Remove methods below build these handler chains, and each chain is
	/// copied to a local before it is invoked.
	/// </summary>
	private EventHandler<AsyncCompletedEventArgs> loadCompleted;

	private ProgressChangedEventHandler loadProgressChanged;

	private EventHandler<AsyncCompletedEventArgs> saveCompleted;

	private ProgressChangedEventHandler saveProgressChanged;

	private EventHandler disposedHandler;

	public ISite Site
	{
		get
		{
			return site;
		}
		set
		{
			site = value;
		}
	}

	public int Count
	{
		get
		{
			if (disposed)
			{
				throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
			}
			return records.Count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			if (disposed)
			{
				throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
			}
			return false;
		}
	}

	public RecordFile()
	{
		InitializeWorkers();
	}

	public RecordFile(int division)
	{
		header.SetDivision(division);
		header.SetFormat(1);
		InitializeWorkers();
	}

	/// <summary>
	/// Loads synchronously, so any I/O or parse exception from LoadFile escapes the constructor.
	/// </summary>
	public RecordFile(string fileName)
	{
		InitializeWorkers();
		LoadFile(fileName);
	}

	/// <summary>
	/// Synchronized locks the instance, so concurrent Add and Remove calls on these chains cannot
	/// lose each other's updates.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddLoadCompleted(EventHandler<AsyncCompletedEventArgs> handler)
	{
		loadCompleted = (EventHandler<AsyncCompletedEventArgs>)Delegate.Combine(loadCompleted, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveLoadCompleted(EventHandler<AsyncCompletedEventArgs> handler)
	{
		loadCompleted = (EventHandler<AsyncCompletedEventArgs>)Delegate.Remove(loadCompleted, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddLoadProgressChanged(ProgressChangedEventHandler handler)
	{
		loadProgressChanged = (ProgressChangedEventHandler)Delegate.Combine(loadProgressChanged, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveLoadProgressChanged(ProgressChangedEventHandler handler)
	{
		loadProgressChanged = (ProgressChangedEventHandler)Delegate.Remove(loadProgressChanged, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSaveCompleted(EventHandler<AsyncCompletedEventArgs> handler)
	{
		saveCompleted = (EventHandler<AsyncCompletedEventArgs>)Delegate.Combine(saveCompleted, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSaveCompleted(EventHandler<AsyncCompletedEventArgs> handler)
	{
		saveCompleted = (EventHandler<AsyncCompletedEventArgs>)Delegate.Remove(saveCompleted, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSaveProgressChanged(ProgressChangedEventHandler handler)
	{
		saveProgressChanged = (ProgressChangedEventHandler)Delegate.Combine(saveProgressChanged, handler);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSaveProgressChanged(ProgressChangedEventHandler handler)
	{
		saveProgressChanged = (ProgressChangedEventHandler)Delegate.Remove(saveProgressChanged, handler);
	}

	/// <summary>
	/// Every constructor calls this once. Calling it a second time would forward each event twice.
	/// </summary>
	private void InitializeWorkers()
	{
		loadWorker.DoWork += OnLoadDoWork;
		loadWorker.ProgressChanged += delegate(object sender, ProgressChangedEventArgs e)
		{
			// The copy to a local means a handler removed on another thread between the null check
			// and the call cannot cause a null invocation.
			ProgressChangedEventHandler progressChangedEventHandler = loadProgressChanged;
			if (progressChangedEventHandler != null)
			{
				progressChangedEventHandler(this, e);
			}
		};
		loadWorker.RunWorkerCompleted += OnLoadCompleted;
		// Without these flags, ReportProgress and CancelAsync would throw
		// InvalidOperationException.
		loadWorker.WorkerReportsProgress = true;
		loadWorker.WorkerSupportsCancellation = true;
		saveWorker.DoWork += OnSaveDoWork;
		saveWorker.ProgressChanged += OnSaveProgressChanged;
		saveWorker.RunWorkerCompleted += OnSaveCompleted;
		saveWorker.WorkerReportsProgress = true;
		saveWorker.WorkerSupportsCancellation = true;
	}

	public void LoadFile(string fileName)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		if (IsBusy())
		{
			throw new InvalidOperationException();
		}
		if (fileName == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580205276));
		}
		int num;
		// FileShare.Read lets other readers open the file during the load but blocks writers.
		using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			MidiFileHeader newHeader = new MidiFileHeader();
			RecordReader reader = new RecordReader();
			List<Record> list = new List<Record>();
			// The header is read first because its track count decides how many track chunks the
			// loop takes from the same stream.
			newHeader.Read(fileStream);
			for (num = 0; num < newHeader.GetTrackCount(); num = checked(num + 1))
			{
				reader.Read(fileStream);
				list.Add(reader.GetResult());
			}
			// These are swapped in only after every track is read, so an exception from Read
			// leaves the previous header and records untouched.
			header = newHeader;
			records = list;
		}
	}

	public void LoadFileAsync(string fileName)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		if (IsBusy())
		{
			throw new InvalidOperationException();
		}
		if (fileName == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580205276));
		}
		// The file name is passed as the worker argument. The checks above run on the caller's
		// thread, and exceptions inside OnLoadDoWork reach handlers as
		// AsyncCompletedEventArgs.Error.
		loadWorker.RunWorkerAsync(fileName);
	}

	public void CancelLoad()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		// Only requests cancellation. OnLoadDoWork notices the request before the next track.
		loadWorker.CancelAsync();
	}

	public void SaveFile(string fileName)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		if (fileName == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580205276));
		}
		// FileMode.Create truncates an existing file, so its old contents are gone as soon as the
		// stream opens.
		using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
		{
			header.Write(fileStream);
			// One writer is reused: SetEvents loads each track's events before that track's chunk
			// is written.
			MidiWriter writer = new MidiWriter();
			foreach (Record item in records)
			{
				writer.SetEvents(item);
				writer.WriteTo(fileStream);
			}
		}
	}

	public void SaveFileAsync(string fileName)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		if (IsBusy())
		{
			throw new InvalidOperationException();
		}
		if (fileName == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580205276));
		}
		saveWorker.RunWorkerAsync(fileName);
	}

	public void CancelSave()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		saveWorker.CancelAsync();
	}

	/// <summary>
	/// Returns the largest Length over all tracks, or 0 when there are none.
	/// </summary>
	public int GetMaxItemLength()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		int num = 0;
		// Example: tracks of length 120, 480 and 0 give 480.
		foreach (Record item in this)
		{
			if (item.Length() > num)
			{
				num = item.Length();
			}
		}
		return num;
	}

	private void OnLoadCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		EventHandler<AsyncCompletedEventArgs> eventHandler = loadCompleted;
		if (eventHandler != null)
		{
			// Maps the worker's Error and Cancelled onto AsyncCompletedEventArgs with no user
			// state, with this file as sender instead of the worker.
			eventHandler(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, null));
		}
	}

	private void OnLoadDoWork(object sender, DoWorkEventArgs e)
	{
		string text = (string)e.Argument;
		int num;
		using (FileStream fileStream = new FileStream(text, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			MidiFileHeader newHeader = new MidiFileHeader();
			RecordReader reader = new RecordReader();
			List<Record> list = new List<Record>();
			newHeader.Read(fileStream);
			// Cancellation is polled before each track, so a pending request stops reading at a
			// track boundary.
			for (num = 0; num < newHeader.GetTrackCount() && !loadWorker.CancellationPending; num = checked(num + 1))
			{
				reader.Read(fileStream);
				list.Add(reader.GetResult());
				// Example: with 4 tracks, finishing the second gives 2/4, reported as 50. The
				// final track gives n/n and reports 100.
				float num2 = (float)(num + 1) / (float)newHeader.GetTrackCount();
				loadWorker.ReportProgress((int)(100f * num2));
			}
			// A cancelled load leaves header and records unchanged and sets e.Cancel, so
			// completion reports Cancelled.
			if (loadWorker.CancellationPending)
			{
				e.Cancel = true;
			}
			else
			{
				header = newHeader;
				records = list;
			}
		}
	}

	private void OnSaveCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		EventHandler<AsyncCompletedEventArgs> eventHandler = saveCompleted;
		if (eventHandler != null)
		{
			eventHandler(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, null));
		}
	}

	private void OnSaveProgressChanged(object sender, ProgressChangedEventArgs e)
	{
		ProgressChangedEventHandler progressChangedEventHandler = saveProgressChanged;
		if (progressChangedEventHandler != null)
		{
			progressChangedEventHandler(this, e);
		}
	}

	private void OnSaveDoWork(object sender, DoWorkEventArgs e)
	{
		string text = (string)e.Argument;
		int num;
		using (FileStream fileStream = new FileStream(text, FileMode.Create, FileAccess.Write, FileShare.None))
		{
			header.Write(fileStream);
			MidiWriter writer = new MidiWriter();
			// Stops at records.Count or when cancellation is requested, and the tracks already
			// written stay in the file.
			for (num = 0; num < records.Count && !saveWorker.CancellationPending; num = checked(num + 1))
			{
				writer.SetEvents(records[num]);
				writer.WriteTo(fileStream);
				// Divides by the header's track count, which Add, Remove, Clear and loads keep
				// equal to records.Count. With 3 tracks, the second gives 2/3 times 100, truncated
				// to 66.
				float num2 = (float)(num + 1) / (float)header.GetTrackCount();
				saveWorker.ReportProgress((int)(100f * num2));
			}
			if (saveWorker.CancellationPending)
			{
				e.Cancel = true;
			}
		}
	}

	public Record GetItem(int index)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		// Count repeats the disposed check. Valid indexes run from 0 to Count - 1.
		if (index < 0 || index >= Count)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580206292), index, StringDecoder.DecryptString(-580205259));
		}
		return records[index];
	}

	public int GetVersion()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		// Reads the division value from the header.
		return header.GetDivision();
	}

	public int GetFlags()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		// Reads the format value from the header.
		return header.GetFormat();
	}

	public void SetVersion(int format)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		if (IsBusy())
		{
			throw new InvalidOperationException();
		}
		// Writes the format into the header. This is refused while either worker is busy.
		header.SetFormat(format);
	}

	public DivisionType GetMetadata()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		return header.GetDivisionType();
	}

	/// <summary>
	/// True while either worker runs. A true result blocks starting a load, an async save or a
	/// format change.
	/// </summary>
	public bool IsBusy()
	{
		if (!loadWorker.IsBusy)
		{
			return saveWorker.IsBusy;
		}
		return true;
	}

	public void Add(Record item)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		if (item == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580205358));
		}
		records.Add(item);
		// Keeps the header's track count in step, so a save writes a header that matches the
		// tracks that follow it.
		header.SetTrackCount(records.Count);
	}

	public void Clear()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		records.Clear();
		header.SetTrackCount(records.Count);
	}

	public bool Contains(Record item)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		return records.Contains(item);
	}

	public void CopyTo(Record[] array, int arrayIndex)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		records.CopyTo(array, arrayIndex);
	}

	public bool Remove(Record item)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		// List.Remove drops only the first equal track. Only a successful removal updates the
		// header's count.
		bool result = records.Remove(item);
		if (result)
		{
			header.SetTrackCount(records.Count);
		}
		return result;
	}

	public IEnumerator<Record> GetEnumerator()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		// Returns the list's own enumerator, which fails if Add, Remove or Clear change the list
		// during enumeration. A load replaces the list instead of changing it.
		return records.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(StringDecoder.DecryptString(-580205293));
		}
		return records.GetEnumerator();
	}

	public event EventHandler Disposed
	{
		// Synchronized add and remove guard disposedHandler in the same way as the load and save
		// handler methods.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			disposedHandler = (EventHandler)Delegate.Combine(disposedHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			disposedHandler = (EventHandler)Delegate.Remove(disposedHandler, value);
		}
	}

	public void Dispose()
	{
		// Second and later calls do nothing, so Disposed is raised at most once.
		if (!disposed)
		{
			loadWorker.Dispose();
			saveWorker.Dispose();
			// Set before Disposed is raised, so a handler that reads members such as Count gets
			// ObjectDisposedException.
			disposed = true;
			EventHandler eventHandler = disposedHandler;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}
	}
}

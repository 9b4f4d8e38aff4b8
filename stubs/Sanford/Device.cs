// Stand-in for the outside Sanford C# MIDI Toolkit (Sanford.Multimedia.Device), which no package
// registry here serves: only the members LimeLight calls, written from its callers.
using System;

namespace Sanford.Multimedia
{
	/// <summary>
	/// Base of a multimedia device: keeps the device id, tracks disposal and reports errors.
	/// </summary>
	public abstract class Device : IDisposable
	{
		private readonly int deviceId;

		private bool disposed;

		/// <summary>
		/// Raised when the device reports an error outside a call (for example on a callback).
		/// </summary>
		public event EventHandler<ErrorEventArgs> Error;

		protected Device(int deviceId)
		{
			this.deviceId = deviceId;
		}

		/// <summary> The id the device was opened with. </summary>
		protected int DeviceId
		{
			get { return deviceId; }
		}

		/// <summary> The native handle of the open device. </summary>
		public abstract int Handle { get; }

		/// <summary> True once the device has been disposed. </summary>
		public bool IsDisposed
		{
			get { return disposed; }
		}

		/// <summary> Closes the device. </summary>
		public abstract void Close();

		/// <summary> Resets the device. </summary>
		public abstract void Reset();

		protected virtual void OnError(ErrorEventArgs e)
		{
			EventHandler<ErrorEventArgs> handler = Error;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Marks the device disposed. After an explicit disposal the finalizer of a derived class
		/// does not run again.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			disposed = true;
			if (disposing)
			{
				GC.SuppressFinalize(this);
			}
		}

		public virtual void Dispose()
		{
			if (disposed)
			{
				return;
			}
			Dispose(true);
		}
	}
}

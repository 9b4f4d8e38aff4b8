// Stand-in for the outside Sanford C# MIDI Toolkit (Sanford.Threading.DelegateQueue), which no
// package registry here serves: only the members LimeLight calls, written from its callers
// (OutputDeviceList). The callbacks run in the order posted, on the queue's own thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Sanford.Threading
{
	/// <summary>
	/// Runs posted callbacks one after another on a thread of its own, so that the poster (a driver
	/// callback, say) does not wait for them.
	/// </summary>
	public sealed class DelegateQueue : IDisposable
	{
		private readonly Queue<KeyValuePair<SendOrPostCallback, object>> queue =
			new Queue<KeyValuePair<SendOrPostCallback, object>>();

		private readonly Thread thread;

		private bool disposed;

		public DelegateQueue()
		{
			thread = new Thread(Run);
			// A queue that is never disposed (a device left to its finalizer) must not keep the
			// process alive.
			thread.IsBackground = true;
			thread.Name = "Sanford.Threading.DelegateQueue";
			thread.Start();
		}

		/// <summary> Queues the callback with its state and returns at once. </summary>
		public void Post(SendOrPostCallback d, object state)
		{
			if (d == null)
			{
				throw new ArgumentNullException("d");
			}
			lock (queue)
			{
				if (disposed)
				{
					throw new ObjectDisposedException("DelegateQueue");
				}
				queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
				Monitor.Pulse(queue);
			}
		}

		/// <summary>
		/// Takes no more posts; the callbacks already posted still run, then the thread ends.
		/// </summary>
		public void Dispose()
		{
			lock (queue)
			{
				if (disposed)
				{
					return;
				}
				disposed = true;
				Monitor.Pulse(queue);
			}
		}

		private void Run()
		{
			while (true)
			{
				KeyValuePair<SendOrPostCallback, object> item;
				lock (queue)
				{
					while (queue.Count == 0)
					{
						if (disposed)
						{
							return;
						}
						Monitor.Wait(queue);
					}
					item = queue.Dequeue();
				}
				item.Key(item.Value);
			}
		}
	}
}

/*
 * Runs two background workers over shared lists. The poll worker steps every active playback track
 * and ticks holding ones roughly every pollInterval, then raises pollCompleted after each pass.
 * The fader worker steps running faders every faderInterval and drops finished ones. Slots are
 * handed out by index and reused once finished. Activating a slot starts its track, and recreates
 * the poll worker if it has stopped.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;

public sealed class PlaybackScheduler {
	private EventHandler pollCompleted;
	private ThreadWorker pollWorker;
	private ThreadWorker faderWorker;
	private ArrayList slots;
	private ArrayList faders;
	private int pollInterval = 50;
	private int faderInterval = 100;

	public PlaybackScheduler() {
		slots = new ArrayList();
		faders = new ArrayList();
		pollWorker = new ThreadWorker(new ThreadStart(PollLoop), StringDecoder.DecryptString(-580252382));
		faderWorker = new ThreadWorker(new ThreadStart(FaderLoop), StringDecoder.DecryptString(-580252368));
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPollCompleted(EventHandler handler) {
		pollCompleted += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePollCompleted(EventHandler handler) {
		pollCompleted -= handler;
	}

	public void StartPolling() {
		pollWorker.SignalStop();
	}

	private void PollLoop() {
		pollWorker.RecordThreadId();
		while (pollWorker.WaitWhilePaused() != ThreadWorker.WaitResult.TerminationSignaled) {
			DateTime started = DateTime.Now;
			for (int i = 0; i < slots.Count; i++) {
				PlaybackTrack track = (PlaybackTrack)slots[i];
				if (track.IsActive()) {
					track.Step();
					track.Update();
				} else if (track.IsHolding()) {
					track.HoldTick();
				}
			}
			if (pollCompleted != null) {
				pollCompleted(this, new EventArgs());
			}
			// A pass taking 12 leaves a wait of 38. A pass of 50 or more still sleeps 1, so the
			// loop yields.
			int wait = pollInterval - DateTime.Now.Subtract(started).Milliseconds;
			if (wait <= 0) {
				wait = 1;
			}
			Thread.Sleep(wait);
		}
		pollWorker.MarkFinished();
	}

	public void ActivateSlot(int index) {
		if (index >= slots.Count) {
			return;
		}
		PlaybackTrack track = (PlaybackTrack)slots[index];
		track.Start();
		// A stopped worker cannot be restarted, so a new one is built before starting.
		lock (pollWorker) {
			if (pollWorker.GetState() == ThreadState.Stopped) {
				pollWorker = new ThreadWorker(new ThreadStart(PollLoop), StringDecoder.DecryptString(-580252382));
			}
			if (pollWorker.GetState() == ThreadState.Unstarted) {
				pollWorker.Start();
			}
		}
	}

	/// <summary>
	/// EnableSlot suspends the track, and DisableSlot lifts the suspension.
	/// </summary>
	public void EnableSlot(int index) {
		((PlaybackTrack)slots[index]).SetSuspended(true);
	}

	public void DisableSlot(int index) {
		((PlaybackTrack)slots[index]).SetSuspended(false);
	}

	public PlaybackTrack GetSlot(int index) {
		if (index < slots.Count) {
			return (PlaybackTrack)slots[index];
		}
		return null;
	}

	/// <summary>
	/// Returns the slot's index, which equals its list position. The first finished track is
	/// replaced in place; otherwise the list grows, and ArrayList.Add returns the new index.
	/// </summary>
	public int AllocateSlot() {
		lock (slots) {
			for (int i = 0; i < slots.Count; i++) {
				if (((PlaybackTrack)slots[i]).IsFinished()) {
					slots[i] = new PlaybackTrack(i);
					return i;
				}
			}
			return slots.Add(new PlaybackTrack(slots.Count));
		}
	}

	public void SetPollInterval(int interval) {
		pollInterval = interval;
	}

	public int GetPollInterval() {
		return pollInterval;
	}

	public ArrayList GetSlots() {
		return slots;
	}

	private void FaderLoop() {
		faderWorker.RecordThreadId();
		while (faderWorker.WaitWhilePaused() != ThreadWorker.WaitResult.TerminationSignaled) {
			// The list is locked while it is walked, as ScheduleItem adds to it from other threads.
			lock (faders) {
				for (int i = 0; i < faders.Count; i++) {
					Fader fader = (Fader)faders[i];
					if (!fader.IsRunning()) {
						// The index steps back after a removal, so the next fader is not skipped.
						faders.RemoveAt(i--);
					} else {
						fader.Step();
					}
				}
			}
			Thread.Sleep(faderInterval);
		}
		faderWorker.MarkFinished();
	}

	/// <summary>
	/// A fader is never added twice. The fader worker starts on the first scheduled fader.
	/// </summary>
	public void ScheduleItem(Fader fader) {
		lock (faders) {
			if (!faders.Contains(fader)) {
				faders.Add(fader);
			}
		}
		if (faderWorker.GetState() == ThreadState.Unstarted) {
			faderWorker.Start();
		}
	}
}

/*
 * Drives a set of FixtureEffectController clients from one ChannelBinder built from a cloned shape
 * configuration. ProcessPulse acts only if SignalDataReady has set the flag since the last pass.
 * It updates each client, then keeps a background worker running while any client is Running and
 * stops it otherwise. The worker renders all clients about every 25 ms from a snapshot of the
 * list. Changes to the client list are guarded by a lock on that list.
 */
using System;
using System.Collections;
using System.Threading;
using LimeLight.LLDataStructure;

public sealed partial class SyncHub
{
	/// <summary>
	/// Each method here that changes or walks this list locks on the list itself.
	/// </summary>
	private ArrayList clients = new ArrayList();
	private int interval = 600;
	public bool Enabled;
	private FixtureGroup2 group;
	public ChannelBinder Engine;
	public ShapeSettings Config;
	private LimeLight.LLDataStructure.DataReadyFlag dataReady = new LimeLight.LLDataStructure.DataReadyFlag();
	private ThreadWorker worker;
	public SyncHub(FixtureEffectController controller) : this(controller, null)
	{
	}
	public SyncHub(FixtureEffectController controller, FixtureMatcher matcher)
	{
		// Works on a clone, so overrides and later setting changes do not touch the controller's
		// own settings.
		this.Config = controller.levelSource.Clone();
		if (matcher != null)
		{
			this.Config.ApplyOverrides(matcher);
		}
		this.group = controller.GetContext();
		this.Config.Anchor = this.group;
		this.Engine = new ChannelBinder(this.group.Mode, this.Config, this.interval);
		this.Engine.CreateChannels();
		this.Engine.RefreshAll();
		this.RefreshEngine();
	}
	public int GetInterval()
	{
		return this.interval;
	}
	public void SetInterval(int value)
	{
		this.interval = value;
		// The interval is pushed to the engine as well as stored.
		this.Engine.SetLevel(this.interval);
	}
	/// <summary>
	/// The finalizer stops the worker if one still exists.
	/// </summary>
	~SyncHub()
	{
		this.StopWorker();
	}
	public bool ConnectClient(FixtureEffectController controller)
	{
		return controller.MatchesContext(this.group, this.Config);
	}
	public bool ConnectSource(FixtureMatcher matcher)
	{
		return matcher.Matches(this.group, this.Config);
	}
	public void AddClient(FixtureEffectController controller)
	{
		ArrayList syncRoot = this.clients;
		Monitor.Enter(syncRoot);
		try
		{
			this.clients.Add(controller);
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}
	public void RemoveClient(FixtureEffectController controller)
	{
		ArrayList syncRoot = this.clients;
		Monitor.Enter(syncRoot);
		try
		{
			this.clients.Remove(controller);
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}
	public void ClearClients()
	{
		ArrayList syncRoot = this.clients;
		Monitor.Enter(syncRoot);
		try
		{
			this.clients.Clear();
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
	}
	public void UpdateSettings(FixtureMatcher matcher)
	{
		// Each of the five values is copied only if it differs; the engine is refreshed once, and
		// only when at least one value changed.
		bool flag = false;
		if (this.Config.GetFirstWeight() != matcher.PanFilter)
		{
			this.Config.SetFirstWeight(matcher.PanFilter);
			flag = true;
		}
		if (this.Config.GetSecondWeight() != matcher.TiltFilter)
		{
			this.Config.SetSecondWeight(matcher.TiltFilter);
			flag = true;
		}
		if (this.Config.GetOffsetX() != matcher.ZoomFilter)
		{
			this.Config.SetOffsetX(matcher.ZoomFilter);
			flag = true;
		}
		if (this.Config.GetOffsetY() != matcher.FocusFilter)
		{
			this.Config.SetOffsetY(matcher.FocusFilter);
			flag = true;
		}
		if (this.Config.GetScale() != matcher.ShutterFilter)
		{
			this.Config.SetScale(matcher.ShutterFilter);
			flag = true;
		}
		if (flag)
		{
			this.RefreshEngine();
		}
	}
	public void SignalDataReady()
	{
		this.dataReady.Set();
	}
	public void ProcessPulse(DateTime time)
	{
		// TestAndClear consumes the flag, so each SignalDataReady allows at most one pass.
		if (!this.dataReady.TestAndClear())
		{
			return;
		}
		bool flag = false;
		ArrayList syncRoot = this.clients;
		Monitor.Enter(syncRoot);
		try
		{
			foreach (FixtureEffectController current in this.clients)
			{
				current.UpdateState(time);
				if (current.GetCurrentState() == SwitchState.Running)
				{
					flag = true;
				}
			}
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
		if (flag)
		{
			this.StartWorker();
			return;
		}
		if (!flag)
		{
			this.StopWorker();
		}
	}
	public bool IsWorkerRunning()
	{
		return this.worker != null;
	}
	public void StartWorker()
	{
		// Calling this while a worker exists does nothing.
		if (this.worker != null)
		{
			return;
		}
		// The loop exits only when WaitWhilePaused reports termination, and it updates clients and
		// sleeps 25 ms on each turn.
		this.worker = new ThreadWorker((ThreadStart)delegate
		{
			this.worker.RecordThreadId();
			while (this.worker.WaitWhilePaused() != ThreadWorker.WaitResult.TerminationSignaled)
			{
				this.UpdateClients();
				Thread.Sleep(25);
			}
			this.worker.MarkFinished();
		}, StringDecoder.DecryptString(-580191590));
		this.worker.SetBackground(true);
		this.worker.Start();
	}
	public void StopWorker()
	{
		if (this.worker != null)
		{
			this.worker.StopAndRelease();
			// Cleared so IsWorkerRunning reports false and StartWorker can create a new worker.
			this.worker = null;
		}
	}
	public void RefreshEngine()
	{
		// Locks the engine so the mode change and the refresh happen together.
		Monitor.Enter(this.Engine);
		try
		{
			this.Engine.Source = this.group.Mode;
			this.Engine.RefreshAll();
		}
		finally
		{
			Monitor.Exit(this.Engine);
		}
	}
	private void UpdateClients()
	{
		DateTime now = DateTime.Now;
		ArrayList syncRoot = this.clients;
		Monitor.Enter(syncRoot);
		ArrayList snapshot;
		try
		{
			// Copies the list under the lock and renders outside it, so AddClient and RemoveClient
			// are not held up by rendering.
			snapshot = (ArrayList)this.clients.Clone();
		}
		finally
		{
			Monitor.Exit(syncRoot);
		}
		foreach (FixtureEffectController current in snapshot)
		{
			current.UpdateRender(now, this.Engine);
		}
	}
	public WaveformBuffer GetEngineState()
	{
		return this.Engine.GetXChannel();
	}
	public override string ToString()
	{
		if (this.group == null)
		{
			return StringDecoder.DecryptString(-580191573);
		}
		return StringDecoder.DecryptString(-580191676) + this.group.GetLevel();
	}
	/// <summary>
	/// Returns the live list, not a copy; the methods here lock on this same object when they
	/// change or read it.
	/// </summary>
	public ArrayList GetClients()
	{
		return this.clients;
	}
}

/*
 * Keeps process-wide frame, load and timing statistics in static fields and refreshes them from a
 * worker-thread loop that runs about every 100 ms. Other threads feed it through CountFrame,
 * RecordSample and Mark. Each pass rolls the frame count every tenth pass, aggregates queued marks
 * every hundredth pass while any exist, recomputes usage and raises the frame listeners. Start
 * creates the worker; samples and marks are guarded by locks on their own collections.
 */
using System.Collections;
using System.Threading;
using System;

public sealed class FrameRateMonitor
{
	public FrameRateMonitor()
	{
	}

	#region Other fields

	/// <summary>
	/// Counts loop passes; when the pre-incremented value exceeds 9, that is on every tenth pass,
	/// the per-second block runs and it returns to 0.
	/// </summary>
	private static int tickCounter = 0;

	private static int analysisCounter = 0;

	#endregion

	private static EventHandler frameElapsed;

	/// <summary>
	/// Fixed 100-slot buffer, also used as the lock object; RecordSample consumes it on reaching
	/// 100 entries, so the write index stays within 0..99.
	/// </summary>
	private static int[] samples = new int[100];

	private static int sampleCount = 0;

	private static int budget;

	private static double usage = 0;

	private static int lastFrames = 0;

	#region Other fields

	private static int frameCount = 0;

	private static int recentFrames = 0;

	private static int hitCount = 0;

	private static int peak = 0;

	private static int missCount = 0;

	private static bool secondElapsed = false;

	private static ArrayList marks = new ArrayList();

	private static ArrayList timings = new ArrayList();

	#endregion

	private static ThreadWorker worker;

	public static void AddFrameListener(EventHandler value)
	{
		frameElapsed += value;
	}

	public static void RemoveFrameListener(EventHandler value)
	{
		frameElapsed -= value;
	}

	public static void Start()
	{
		// 監視スレッド作成
		worker = new ThreadWorker(new ThreadStart(MonitorLoop), StringDecoder.DecryptString(-580193830));
		// 監視スレッド開始
		worker.Start();
	}

	public static void RecordSample(int loadCount)
	{
		lock (samples)
		{
			samples[sampleCount++] = loadCount;
			if (sampleCount >= 100)
			{
				UpdateUsage();
			}
		}
	}

	/// <summary>
	/// The caller must hold the samples lock. Usage is the unused fraction of the budget: with
	/// budget 50 and four samples summing 100, usage = 1 - 100/(50×4) = 0.5, then clamped to 0..1.
	/// Consuming the samples resets the count, and a pass with no new samples drops usage to 0.
	/// </summary>
	private static void UpdateUsage()
	{
		if (sampleCount > 0)
		{
			long total = 0;
			for (int i = 0; i < sampleCount; i++)
			{
				total += samples[i];
			}

			usage = 1.0 - ((double)total / (double)(budget * sampleCount));
			if (usage > 1.0)
			{
				usage = 1.0;
			}
			else if (usage < 0)
			{
				usage = 0.0;
			}
			sampleCount = 0;
		}
		else
		{
			if (usage > 0)
			{
				usage = 0;
			}
		}
	}

	/// <summary>
	/// Pending samples are dropped so none is measured against the new budget.
	/// </summary>
	public static void SetBudget(int value)
	{
		budget = value;
		lock (samples)
		{
			sampleCount = 0;
		}
	}

	public static int GetBudget()
	{
		return budget;
	}

	public static double GetUsage()
	{
		return usage;
	}

	public static int GetLastFrames()
	{
		return lastFrames;
	}

	public static int GetRecentFrames()
	{
		return recentFrames;
	}

	public static int GetPeak()
	{
		return peak;
	}

	public static ArrayList GetTimings()
	{
		return timings;
	}

	private static void MonitorLoop()
	{
		worker.RecordThreadId();

		for (;;)
		{
			if (worker.WaitWhilePaused() == ThreadWorker.WaitResult.TerminationSignaled)
			{
				break;   // ネストを抜ける
			}

			DateTime cur = DateTime.Now;   // 現在の時刻

			if ((++tickCounter) > 9)
			{
				// 1秒ごとの処理
				tickCounter = 0;
				lastFrames = frameCount;
				frameCount = 0;

				secondElapsed = true;
			}

			// グループ操作解析
			if (marks.Count > 0)
			{	// 解析データが存在する
				if ((++analysisCounter) > 99)
				{
					// 10秒ごとの処理
					analysisCounter = 0;
					lock (marks)
					{
						// Summaries cover only the marks gathered since the previous aggregation,
						// and GetTimings hands out this same list.
						timings.Clear();
						// Each mark's duration is the time until the next mark, so the final mark
						// adds nothing.
						TimingMark prev = null;
						foreach (TimingMark node in marks)
						{
							if (prev != null)
							{
								TimeSpan span = node.Time.Subtract(prev.Time);
								// The list stays sorted by name; searching with the bare label
								// works because TimingSummary.CompareTo accepts strings, and ~i is
								// the insertion point.
								int i = timings.BinarySearch(prev.Label);
								if (i < 0)
								{	// 新規
									timings.Insert(~i, new TimingSummary(prev.Label, span));
								}
								else
								{	// 情報更新
									((TimingSummary)(timings[i])).Add(span);
								}
							}
							prev = node;
						}
						marks.Clear();
					}
				}
			}

			lock (samples)
			{
				// キャッシュ統計処理
				UpdateUsage();
			}

			if (frameElapsed != null)
			{
				// 処理通知
				frameElapsed(null, new EventArgs());
			}

			// Sleeps the rest of the 100 ms slot, or not at all if the pass overran.
			Thread.Sleep(Math.Max(100 - (int)DateTime.Now.Subtract(cur).TotalMilliseconds, 0));
		}
		worker.MarkFinished();
	}

	public static void CountFrame()
	{
		frameCount++;
	}

	public static void CountHit()
	{
		hitCount++;
	}

	public static void CountMiss()
	{
		missCount++;
	}

	/// <summary>
	/// Consumes the once-per-second flag, so only the first caller after each rollover gets true.
	/// </summary>
	public static bool TakeSecondElapsed()
	{
		if (secondElapsed)
		{
			secondElapsed = false;
			return true;
		}
		return false;
	}

	public static void Mark(string name)
	{
		lock (marks)
		{
			marks.Add(new TimingMark(name));
		}
	}

	/// <summary>
	/// グループの操作情報を保持するクラスです。
	/// </summary>
	public sealed class TimingSummary : IComparable
	{
		public string Name;

		public int Count;

		public TimeSpan Total = new TimeSpan(0);

		public TimingSummary(string name)
		{
			this.Name = name;
		}

		public TimingSummary(string name, TimeSpan time)
		{
			this.Name = name;
			this.Total = time;
			this.Count = 1;
		}

		public void Add(TimeSpan time)
		{
			Total = Total.Add(time);
			Count++;
		}

		/// <summary>
		/// Integer tick division: a Total of 10 ticks over a Count of 3 gives 3 ticks, and a Count
		/// of 0 gives zero.
		/// </summary>
		public TimeSpan Average()
		{
			if (Count > 0)
			{
				return new TimeSpan(Total.Ticks / Count);
			}
			else
			{
				return new TimeSpan(0);
			}
		}

		public int CompareTo(object obj)
		{
			if (obj is TimingSummary)
			{
				return Name.CompareTo(((TimingSummary)obj).Name);
			}
			else if (obj is string)
			{
				return Name.CompareTo((string)obj);
			}

			throw new LightingException(StringDecoder.DecryptString(-580193787));
		}

		public override string ToString()
		{
			return Name + StringDecoder.DecryptString(-580193735) + Total.TotalMilliseconds + StringDecoder.DecryptString(-580193841) +
				Average().TotalMilliseconds + StringDecoder.DecryptString(-580193836);
		}
	}

	/// <summary>
	/// グループの操作情報を保持するクラスです。
	/// </summary>
	private sealed class TimingMark
	{
		public string Label;

		public DateTime Time;

		public TimingMark(string name)
		{
			this.Time = DateTime.Now;
			this.Label = name;
		}
	}
}

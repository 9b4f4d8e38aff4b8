using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using System.Threading;


namespace LimeLight.LLDataStructure
{
	/// <summary>
	/// Generates timed pulses from tapped, audio or source generator tempos.
	/// </summary>
	public class PulseGen : Fixture2
	{
        public const String ClassTagStatic = "PGen";

        [InternalMarker]
        public enum __SourceEnum
        {
            AutoBPM,
            ManualTrigger,
            AudioTrigger,
            AudioBPM,
            SourceGen
        };

		private event EventHandler Tick;
		public event EventHandler Trigger;
		public event EventHandler TrigFlashOff;
		public event EventHandler BPMChanged;

		private object locker;
		public PulseGen SourceGen;
		private PulseGen wiredGen;
		private __SourceEnum source_;
		private int historySize_;
		private int tapCount;
		private int tapCounter;
		private System.TimeSpan[] tapHistory;
		private DateTime lastTap;
		private double currentBPM;
		private double CurrentPeriod_;
		private ThreadWorker PGThread;

		public volatile bool Active = true;
		public int Resolution = 20;
		private DateTime NextTrigger;
		private double userMultiplier = 1;
		private double SourceMultiplierBuf = 1;

		public ArrayList Slaves = new ArrayList();
		public int parentPGID = -1;

		/// <summary>
		/// Builds a pulse gen based on a specified identifier.  This function assumes that
		/// the pulse gen has never before been associated with the specified identifier.
		/// If this is not the case, calling this function will overwrite whatever information
		/// that is currently stored on the identifier.
		/// </summary>
		/// <param name="id">Identifier for the new pulse gen.</param>
		public PulseGen(double id)
            : base(id)
        {
            // Runs on the generator thread of the SourceGen it is wired to, once per source
            // trigger. In SourceGen mode each source trigger counts as a tap, and the period
            // becomes the source period divided by the multiplier. For example, a 500 ms source
            // with multiplier 2 gives 250 ms, which is 240 BPM.
            this.elementName = StringDecoder.DecryptString(-580249152);
            this.locker = new object();
			this.Tick += new System.EventHandler(delegate(object sender, EventArgs e) {
                if (this.source_ == __SourceEnum.SourceGen)
                {
                    this.RecordTap();		// Inform the PulseGen we've just tapped so it knows when to tick next

                    this.CurrentPeriod_ = this.SourceGen.CurrentPeriod / this.SourceMultiplierBuf;
                    this.currentBPM = 60000 / this.CurrentPeriod_;
                }
			});

			// The history size must be set before any tap is recorded, because RecordTap and
			// recalcPeriod index tapHistory up to historySize_.
			this.TapHistorySize = 8;
			// The defaults agree with each other: 120 BPM is 60000 / 120 = 500 ms per beat.
			this.currentBPM = 120;
			this.CurrentPeriod_ = 500;
			// Runs before the worker starts, so NextTrigger already lies one period in the future
			// when the first loop iteration compares against it.
			ResetSync();				// Start the pulse gen ticks at the next possible point

			// Spin-off the actual Thread
			buildPGThread();
		}

		/// <summary>
		/// Builds a pulse gen based on the provided XML definition if applicable.
		/// </summary>
		/// <param name="pgNode">The XML definition of the pulse gen.</param>
		/// <param name="showVersion">The show version of the file.</param>
		public PulseGen(System.Xml.XmlNode pgNode, float showVersion)
            : base(AppController.ActiveProject().GetNextPulseGenNumber())
		{
            this.elementName = StringDecoder.DecryptString(-580249152);
            this.locker = new object();
            // This handler is a copy of the one in the id constructor. Keep the two in step.
            this.Tick += new System.EventHandler(delegate(object sender, EventArgs e) {
                if (this.source_ == __SourceEnum.SourceGen)
                {
                    this.RecordTap();		// Inform the PulseGen we've just tapped so it knows when to tick next

                    this.CurrentPeriod_ = this.SourceGen.CurrentPeriod / this.SourceMultiplierBuf;
                    this.currentBPM = 60000 / this.CurrentPeriod_;
                }
            });

            // Loading can replace currentBPM, the period, the source and the history, so ResetSync
            // below schedules from the loaded period.
            this.LoadFromNode(pgNode, showVersion);

			// Start the pulse gen ticks at the next possible point
			ResetSync();

			// Spin-off the actual Thread
			buildPGThread();
		}

		/// <summary>
		/// Spins-off a new worker thread for this pulse gen.
		/// </summary>
		private void buildPGThread()
		{
            // This thread is for delivering the pulse gen ticks
            this.PGThread = new ThreadWorker(new ThreadStart(delegate() {
                // The worker loop polls rather than blocking. Each pass checks for a stop or pause
                // request, fires a tick once NextTrigger has passed, then sleeps for Resolution ms
                // while Active or 100 ms while inactive.
                PGThread.RecordThreadId();
                while (true)
                {
                    // Leave the loop once the worker has been told to stop
                    if (this.PGThread.WaitWhilePaused() == ThreadWorker.WaitResult.TerminationSignaled)
                        break;

                    // Ticks are only as accurate as the sleep granularity, so a tick can fire up
                    // to about Resolution ms late.
                    DateTime Now = DateTime.Now;
                    if (Now >= NextTrigger)
                    {
                        // Make sure the source is applicable for running by the PG thread
                        if (source_ == __SourceEnum.AutoBPM ||
                            source_ == __SourceEnum.AudioBPM ||
                            source_ == __SourceEnum.SourceGen)
                        {
                            // Prep for the next tick one full period from now
                            ResetSync(NextTrigger);

                            // Inform the pulse gen that a tick has occured (if active)
                            if (Active)
                                TriggerTick();

                            // Help manage the resyncing
                            tapCounter++;
                            // When no tap has been recorded for more than 10 ticks, tapCount
                            // returns to 0. The next tap then only marks a start time instead of
                            // measuring a long gap. The counter is pinned at 11 so it cannot grow
                            // without bound.
                            if (tapCounter > 10)
                            {
                                tapCount = 0;
                                tapCounter = 11;
                            }
                        }
                    }

                    // If we're still active, we've got to run fast to make the Pulse Gen tick as
                    // accurately as possible.
                    if (Active)
                    {
                        // TriggerTick sleeps a quarter period inside this loop, so a tick delays
                        // the next poll by that amount.
                        Thread.CurrentThread.Priority = ThreadPriority.Highest;
                        Thread.Sleep(Resolution);
                    }
                    else
                    {
                        Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                        Thread.Sleep(100);
                    }
                }

                PGThread.MarkFinished();
            }), "LimeLight DMX - Pulse Generator Thread for PG#");
            this.PGThread.SetPriority(ThreadPriority.Highest);
            this.PGThread.Start();
		}

		/// <summary>
		/// Gets or sets the current source of the PulseGen.
		/// </summary>
		public __SourceEnum Source
		{
			get { return source_; }
			set
			{
				// The previous source is kept so the change can be undone when no SourceGen is
				// set.
				__SourceEnum prevSource = source_;
				source_ = value;

				// SourceMultiplierBuf holds the user multiplier only while in SourceGen mode and 1
				// in every other mode. The SourceGenMultiplier setter relies on this.
				if (this.source_ == __SourceEnum.SourceGen)
				{
                    // if the pulse generator has no source generator to its name
                    // then chances are that this is an imported pulse generator.  In this case, we
                    // need to prevent it from flipping into source generator mode altogether since
                    // there is no way to figure out which source this should be owned by.
                    if (this.SourceGen == null)
                    {
                        // Undo source change
                        this.source_ = prevSource;

                        this.SourceMultiplierBuf = 1;
                        return;
                    }

					// Hooks Tick to the source's Trigger event, and off the generator it was hooked to
					// before, so it follows only the current source, once.
					WireEvents();
					this.SourceMultiplierBuf = this.userMultiplier;
				}
				else
				{
					this.SourceMultiplierBuf = 1;
				}
			}
		}

		/// <summary>
		/// Tap function for pulse gens.
		/// </summary>
		public void Tap()
		{
			EventArgs E = new System.EventArgs();
			// Tap only acts in ManualTrigger and AutoBPM. Manual mode fires Trigger at once, while
			// AutoBPM only feeds the tempo estimate and leaves firing to the worker thread.
			switch (source_)
			{
				case __SourceEnum.ManualTrigger:
					if (Trigger != null)
						Trigger(this, E);
					break;

				case __SourceEnum.AutoBPM:
                    RecordTap();
					break;
			}
		}

		/// <summary>
		/// Additional hook to allow audio analysis pre-filter to trigger pulse gens.
		/// </summary>
		public void AudioTap()
		{
			EventArgs E = new System.EventArgs();
			// This is the audio counterpart of Tap: AudioTrigger fires immediately, and AudioBPM
			// only feeds the tempo estimate.
			switch (source_)
			{
				case __SourceEnum.AudioTrigger:
					if (Trigger != null)
						Trigger(this, E);
					break;

				case __SourceEnum.AudioBPM:
                    RecordTap();
					break;
			}
		}

		/// <summary>
		/// Resynchronizes the next pulse gen tick to the specified time.
		/// </summary>
		/// <param name="target">Time of the next tick.</param>
		public void Sync(DateTime target)
		{
			this.NextTrigger = target;
		}

		/// <summary>
		/// Adds a new time span to the tap history.  This also will update the gen ticks
		/// based on the new BPM calculation, if applicable.
		/// </summary>
		private void RecordTap()
		{
			DateTime Now = DateTime.Now;

			// The first tap after a reset only records lastTap, because an interval needs two
			// taps. tapCounter is cleared so the worker's idle count restarts.
			tapCount++;
			tapCounter = 0;
			if (tapCount > 1)
			{
				// Move the elements of the tap stack
				for (int i = this.historySize_ - 1; i > 0; i--)
				{
					tapHistory[i] = tapHistory[i - 1];
				}

				// Calculate the new time span
				tapHistory[0] = Now - lastTap;
				// After this, recalcPeriod averages over the intervals recorded so far.
				recalcPeriod();
			}
			lastTap = Now;
		}

		/// <summary>
		/// Recalculates the average tap period in milliseconds.
		/// </summary>
		private void recalcPeriod()
		{
			int i;
			TimeSpan tot = new TimeSpan(0);

			// The average is taken over the intervals recorded since the last reset (one fewer
			// than the taps), at most historySize_ of them. For example, four taps 500 ms apart
			// give three 500 ms intervals, which is 120 BPM.
			int count = Math.Min(this.tapCount - 1, this.historySize_);
			for (i = 0; i < count; i++)
			{
				tot += tapHistory[i];
			}

			// Average the period and record it - also use it to resync the tick
            // timing as well.
            this.CurrentPeriod_ = (tot.TotalMilliseconds / count);

			// Calculate the new BPM number and update graphics if changed.
			double prev = this.currentBPM;
            // Converts the period to beats per minute. For example, 500 ms gives 60000 / 500 = 120
            // BPM.
            this.currentBPM = (60000 / this.CurrentPeriod_);
			if (this.currentBPM != prev && BPMChanged != null)
				BPMChanged(this, new EventArgs());
		}
                
		/// <summary>
		/// Resets the synchronization point between the triggers to now.  Any triggers
		/// already in progress will continue, but the next trigger will occur 1 full period
		/// from now.  This also works for cleared tap histories.
		/// </summary>
        private void ResetSync()
        {
			// Resync's this pulse gen
			ResetSync(DateTime.Now);
		}

		/// <summary>
		/// Resynchronizes the next pulse gen tick given an armature time to base that tick off of.
		/// </summary>
		/// <param name="armature">Armature date and time to use as a reference to recalculate the next time to tick.</param>
		private void ResetSync(DateTime armature)
		{
            double waitFor;
            // A negative period is treated as 0 so the next tick is never scheduled before the
            // armature time.
            if (CurrentPeriod_ < 0)
                waitFor = 0;
            else
                waitFor = CurrentPeriod_;

			// Schedule the next tick one period after the armature time
			this.NextTrigger = armature.AddMilliseconds(waitFor);
		}

		/// <summary>
		/// Helper function to sync local events with master pulse
		/// generator (SourceGen) events.
		/// </summary>
		private void WireEvents()
		{
            // Tick is private, so this adds its current handlers to the source's Trigger. The Tick
            // handler then runs on the source generator's thread.
            if (wiredGen != null)
                wiredGen.Trigger -= Tick;
            wiredGen = SourceGen;
            SourceGen.Trigger += Tick;
        }

		/// <summary>
		/// Gets or sets the number of events to retain while determining tap period.  This usually
		/// should be set equal to or greater than the number of beats in the longest measure of
		/// the song.
		/// </summary>
		public int TapHistorySize
		{
			get { return this.historySize_; }
			// Resizing keeps the newest entries up to the smaller of the old and new sizes.
			// Growing pads with zero spans, and shrinking drops the oldest intervals.
			set {
				int prevVal = this.historySize_;
				this.historySize_ = value;

				// Copy the history over
				System.TimeSpan[] newHistory = new System.TimeSpan[this.historySize_];
				for (int i = 0; i < this.historySize_ && i < prevVal; i++)
					newHistory[i] = this.tapHistory[i];

				this.tapHistory = newHistory;
			}
		}

		/// <summary>
		/// Gets or sets the user set multiplier for the source generator.  This allows for
		/// multiples of the current source generator BPM to be used in place of whatever the
		/// average period in the OwnerPulseGen is.
		/// </summary>
		public double SourceGenMultiplier
		{
			get { return this.userMultiplier; }
			set {
				this.userMultiplier = value;			// Set the actual multiplier value
				// Outside SourceGen mode the value is only stored. It takes effect through the
				// Source setter when SourceGen mode is entered.
				if (this.source_ == __SourceEnum.SourceGen) {
					this.SourceMultiplierBuf = this.userMultiplier;	// Load the new value is as the true multiplier value
				}
			}
		}

		/// <summary>
		/// Gets or sets the current BPM of the pulse gen.
		/// </summary>
		public double CurrentBPM
		{
            set
            {
                // Zero and negative values are ignored, which keeps the period division finite.
                if (value > 0)
                {
                    double prev = this.currentBPM;
                    this.currentBPM = value;
                    // Converts back to a period. For example, 90 BPM gives 60000 / 90 ≈ 666.7 ms.
                    this.CurrentPeriod_ = 60000 / this.currentBPM;

                    if (this.currentBPM != prev && BPMChanged != null)
                        BPMChanged(this, new EventArgs());
                }
            }
			get { return this.currentBPM; }
		}

		/// <summary>
		/// Returns the current period of the pulse gen in milliseconds.
		/// </summary>
		public double CurrentPeriod
		{
            get { return this.CurrentPeriod_; }
		}

		/// <summary>
		/// Triggers the next tick for the pulse generator.  This function gets called internally
		/// by the pulse generator thread when the pulse generator is loading the next tick.
		/// </summary>
		private void TriggerTick()
		{
			// Run the handlers and allow
			// each light controller to load up it's respective
			// EventArgs and run the show if needed
			Monitor.Enter(locker);
			// Trigger handlers run under locker. Lock and Release let other code hold off ticks
			// while it works.
			try
			{
				if (this.Trigger != null)
					Trigger(this, new EventArgs());
			}
			finally
			{
				Monitor.Exit(locker);
			}

			// Take a quarter of the period between flashes (divide by 4 so we're at full
			// flash only a quarter into the flash cycle)
			int waitFor = (int)(CurrentPeriod_ / 4);
			if (waitFor < 0)
				waitFor = 0;

			// Wait the time alloted for a quarter of the period between flashes
			Thread.Sleep(waitFor);

			// Run the handlers and allow each view to
			// update it's interface if needed.
			Monitor.Enter(locker);
			try
			{
				if (this.TrigFlashOff != null)
					this.TrigFlashOff(this, new EventArgs());
			}
			finally
			{
				Monitor.Exit(locker);
			}
		}


        public void Lock()
        {
            System.Threading.Monitor.Enter(this.locker);
        }

        public void Release()
        {
            System.Threading.Monitor.Exit(this.locker);
        }

		/// <summary>
		/// Overrides the method from Object to return the ID number of this pulse gen so it
		/// can be presented to the user.
		/// </summary>
		/// <returns>A name identifying the object.</returns>
		public override string ToString()
		{
            if (this.GetDisplayName() == String.Empty)
                return "Pulse Gen " + this.GetLevel();
            else
                return GetDisplayName();
		}

		[Conditional("DEBUG")]
		public void debugOutput(String tooutput)
		{
			Console.WriteLine(tooutput);
		}

		/// <summary>
		/// Saves the current state of the pulse generator to the specified file.
		/// </summary>
		/// <param name="saveFile">XML file handle to save the pulse generator to.</param>
		public void SaveToFile(System.Xml.XmlTextWriter saveFile)
		{
            this.WriteXmlElementStart(saveFile);
            // The Active flag is written under the class tag attribute name. LoadFromNode reads it
            // back from that same attribute.
            saveFile.WriteAttributeString(PulseGen.ClassTagStatic, this.Active.ToString());
            saveFile.WriteElementString("CurrentState", this.currentBPM.ToString());
            saveFile.WriteElementString("Period", this.CurrentPeriod_.ToString());
			saveFile.WriteElementString("TapCount", this.tapCount.ToString());
			saveFile.WriteElementString("TapCounter", this.tapCounter.ToString());
			saveFile.WriteElementString("Source", this.source_.ToString());

			if (this.source_ == __SourceEnum.SourceGen)
			{
				saveFile.WriteStartElement("SourceGen");
				saveFile.WriteAttributeString("userMultiplier", this.SourceGenMultiplier.ToString());
				// SourceGen mode always has a SourceGen set, because the Source setter refuses the
				// mode otherwise. The link is saved as the source's level number and relinked by
				// populate.
				saveFile.WriteString(this.SourceGen.GetLevel().ToString());
				saveFile.WriteEndElement();
			}

            // Write out the time spans
            foreach (System.TimeSpan span in this.tapHistory)
			{
				saveFile.WriteElementString("TimeSpan", span.TotalMilliseconds.ToString());
			}

            this.WriteXmlElementEnd(saveFile);
        }
                
		/// <summary>
		/// Populates the pulse gen based on the provided XML definition.
		/// </summary>
		/// <param name="pgNode">The XML definition of this pulse gen.</param>
		/// <param name="showVersion">The show file version.</param>
		private new void LoadFromNode(System.Xml.XmlNode pgNode, float showVersion)
		{
            // Parse out the data from the core class
            this.ReadXml(pgNode, showVersion);

            System.Xml.XmlAttribute loaded;
            // The attribute is optional. When it is absent, Active keeps its default of true.
            if ((loaded = (System.Xml.XmlAttribute)pgNode.Attributes.GetNamedItem(PulseGen.ClassTagStatic)) != null)
                this.Active = Boolean.Parse(loaded.Value);

			foreach (System.Xml.XmlNode cNode in pgNode.ChildNodes)
			{
                switch (cNode.Name)
                {
                    case "CurrentState":
                        this.currentBPM = Double.Parse(cNode.InnerText);
                        break;

                    case "TapCount":
                        this.tapCount = Int32.Parse(cNode.InnerText);
                        break;

                    case "TapCounter":
                        this.tapCounter = Int32.Parse(cNode.InnerText);
                        break;

                    case "Period":
                        this.CurrentPeriod_ = Double.Parse(cNode.InnerText);
                        break;

                    case "Source":
                        // The source field is set directly, bypassing the Source setter, so no
                        // events are wired here; populate wires them once every generator is loaded.
                        this.source_ = (__SourceEnum)Enum.Parse(typeof(__SourceEnum), cNode.InnerText);
                        break;

                    case "TimeSpan":
                        // SaveToFile writes one TimeSpan element per entry, so the history is
                        // read from all of them; each one reads the same list again.
                        ReadHistory(pgNode.SelectNodes("TimeSpan"));
                        break;

                    case "SourceGen":
                        try
                        {
                            this.parentPGID = Int32.Parse(cNode.InnerText);
                            // The SourceGenMultiplier setter only updates the buffer if Source has
                            // already been read as SourceGen. That depends on the order of
                            // elements in the file.
                            this.SourceGenMultiplier = Double.Parse(cNode.Attributes.GetNamedItem("userMultiplier").Value);
                        }
                        catch (Exception e)
                        {
                            // Any parse failure, including a missing userMultiplier attribute,
                            // drops the generator back to AutoBPM.
                            this.source_ = __SourceEnum.AutoBPM;
                            AppController.Log(LogDetail.Normal, this, e.Message, PulseGen.ClassTagStatic+" type was set to ManualTrigger");
                        }
                        break;
                }
			}
		}


        /// <summary>
        /// Call this after every generator is loaded, so the parent id recorded in the file can be
        /// resolved to a loaded generator.
        /// </summary>
        public void populate(DateTime syncTime)
        {
            // Set the source gen to this PG's parent if one was recorded
            if (this.parentPGID > -1)
            {
                this.SourceGen = AppController.ActiveProject().GetPulseGen(this.parentPGID);
                // The Source setter wires this generator to its source's triggers.
                this.Source = this.source_;
            }

            this.Sync(syncTime);
        }


        private void ReadHistory(System.Xml.XmlNodeList spans)
        {
            // The field is written directly so the TapHistorySize setter does not copy the old
            // history.
            this.historySize_ = spans.Count;

            this.tapHistory = new System.TimeSpan[this.TapHistorySize];
            int i = 0;
			foreach (System.Xml.XmlNode span in spans)
			{
                // Spans are stored as text milliseconds and converted to ticks. For example, 500
                // ms is 5,000,000 ticks.
                tapHistory[i++] = new TimeSpan((Int64)(Double.Parse(span.InnerText) * TimeSpan.TicksPerMillisecond));
			}
		}
    }
}

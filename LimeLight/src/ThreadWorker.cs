using System;
using System.Threading;
using System.Security.Permissions;
using LimeLight;

/// <summary>
/// Custom multi-threaded class to better manage access to threads for pausing, resuming and signaling.
/// </summary>
public sealed partial class ThreadWorker
{
    public Thread Thread;

    private ThreadStart threadStart;

    private ParameterizedThreadStart parameterizedThreadStart;

    private String threadName;

    private bool isBackground;

    private int managedThreadId;

    private ThreadPriority priority = ThreadPriority.Normal;

    /// <summary>
    /// Signal for stopping thread.
    /// </summary>
    private ManualResetEvent shutdownEvent = new ManualResetEvent(false);

    /// <summary>
    /// Signal for pausing thread.
    /// </summary>
    private ManualResetEvent pauseEvent = new ManualResetEvent(true);

    /// <summary>
    /// When signaled indicates the thread has finished its pending task and can be joined.
    /// </summary>
    private ManualResetEvent joined = new ManualResetEvent(false);

    /// <summary>
    /// Constructor. Uses ThreadStart for passing methods
    /// </summary>
    /// <param name="ts">Method to be run by the thread.</param>
    /// <param name="name">Name for the thread.</param>
    public ThreadWorker(ThreadStart ts, String name)
    {
        this.threadStart = ts;
        this.threadName = name;
        AppController.RegisterThread(this);
    }

    /// <summary>
    /// Constructor. Uses ParameterizedThreadStart for methods that take a parameter.
    /// </summary>
    /// <param name="ts">Method to be run by the thread.</param>
    /// <param name="threadName">Thread name.</param>
    public ThreadWorker(ParameterizedThreadStart ts, String threadName)
    {
        this.parameterizedThreadStart = ts;
        this.threadName = threadName;
        AppController.RegisterThread(this);
    }

    public void RecordThreadId()
    { 
        managedThreadId = AppDomain.GetCurrentThreadId();
        AppController.LogMessage(LogDetail.Fine, this, "Setting thread name for thread with token: " +
            managedThreadId + "...");
    }

    public void MarkFinished()
    {
        AppController.LogMessage(LogDetail.Fine, this, "Signalling shutdown for thread with token: " +
            AppDomain.GetCurrentThreadId() + "...");

        // ready to exit the thread.
        joined.Set();
    }

    public void Pause() { 
        this.pauseEvent.Reset(); 
    }

    public void Resume() { 
        this.pauseEvent.Set();
    }

    /// <summary>
    /// Resumes to shutdown the thread.
    /// </summary>
    public void SignalStop()
    {
        this.shutdownEvent.Set();
        this.pauseEvent.Set();
    }

    /// <summary>
    /// To be used for recurring thread(s).
    /// </summary>
    public void StopAndJoin()
    {
        this.SignalStop();
        this.Thread.Join();
    }

    /// <summary>
    /// To be used for running tasks completion.
    /// </summary>
    public void WaitForFinish()
    {
        SignalStop();

        if (this.Thread != null)
        {
            this.joined.WaitOne(Timeout.Infinite, true);
            
            this.Thread.Join();
        }
    }

    /// <summary>
    /// Waits for the thread to finish and removes it from the thread registry.
    /// </summary>
    public void Finish()
    {
        this.WaitForFinish();
        AppController.UnregisterThread(this);
    }

    /// <summary>
    /// Stops thread and removes it from the thread registry.
    /// </summary>
    public void StopAndRelease()
    {
        this.StopAndJoin();
        AppController.UnregisterThread(this);
    }

    /// <summary>
    /// Pauses current Thread and waits for signal to resume thread execution.
    /// </summary>
    /// <returns>Whether termination was signaled.</returns>
    public WaitResult WaitWhilePaused()
    {
        this.pauseEvent.WaitOne(Timeout.Infinite, true);
        if (shutdownEvent.WaitOne(0, true))
        {
            return WaitResult.TerminationSignaled;
        }
        return WaitResult.TerminationNotSignaled;
    }

    public String GetName() { 
        return threadName;
    }

    public void SetBackground(bool isBackground) 
    { 
        this.isBackground = isBackground;
        if (this.Thread != null)
        {
            this.Thread.IsBackground = isBackground;
        }
    }

    public bool GetBackground()
    {
        if (Thread != null)
        {
            this.isBackground = Thread.IsBackground;
        }
        return this.isBackground;
    }

    /// <summary>
    /// Starts the thread.
    /// </summary>
    public void Start()
    {
        StartWith(null);
    }

    /// <summary>
    /// Starts the thread.
    /// </summary>
    /// <param name="data">If used, object to be passed to the thread start method.</param>
    public void StartWith(Object data)
    {
        if (Thread == null)
        {
            CreateThread();
        }

        if (parameterizedThreadStart == null)
        {
            Thread.Start();
        }
        else
        {
            Thread.Start(data);
        }
    }

    /// <summary>
    /// Initializes the thread.
    /// </summary>
    public void CreateThread()
    {
        if (this.parameterizedThreadStart == null)
        {
            this.Thread = new Thread(threadStart);
        }
        else
        {
            this.Thread = new Thread(this.parameterizedThreadStart);
        }
        this.Thread.Name = this.threadName;
        this.Thread.Priority = this.priority;
        this.Thread.IsBackground = this.isBackground;
    }

    public ThreadState GetState()
    {
        if (this.Thread != null)
        { 
            return this.Thread.ThreadState;
        }
        return ThreadState.Unstarted;
    }

    public void SetPriority(ThreadPriority priority)
    {
        this.priority = priority;
        
        if(this.Thread != null){
            this.Thread.Priority = priority;
        }
    }

    public ThreadPriority GetPriority()
    {
        if(this.Thread != null){
            this.priority = this.Thread.Priority;
        }
        return this.priority;
    }

    public override String ToString(){
        if(GetName() == null || GetName() == String.Empty){
            return base.ToString();
        }
        return GetName();
    }

    public int GetThreadId()
    {
        return this.managedThreadId;
    }

    /// <summary>
    /// What WaitWhilePaused found once the thread may run: whether termination was signaled.
    /// </summary>
    public enum WaitResult
    {
        TerminationNotSignaled = 0,
        TerminationSignaled = 1,
    }
}

/*
 * Routes each incoming IDataBlock to one of five handler lists according to its header kind,
 * wrapping the block in the matching event-args type. Subscribers join and leave through paired
 * Add and Remove methods, which are serialized against each other by locking the instance. For
 * realtime blocks, Dispatch maps the command code onto a MessageKindArgs value before raising the
 * event.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Declares the different types of events and dispatches incoming data blocks to them.
/// </summary>
public sealed class EventDispatcher
{
    /// <summary>
    /// Receives Channel blocks wrapped as PayloadEventArgs2.
    /// </summary>
    private EventHandler<PayloadEventArgs2> RecordEvent;

    private EventHandler<TransferEventArgs> TransferEvent;

    /// <summary>
    /// Receives SystemCommon blocks wrapped as StateEventArgs.
    /// </summary>
    private EventHandler<StateEventArgs> AlertEvent;

    /// <summary>
    /// Receives the realtime command values raised through OnState; SystemCommon blocks go to
    /// AlertEvent instead.
    /// </summary>
    private EventHandler<MessageKindArgs> StateEvent;

    /// <summary>
    /// Receives Meta blocks wrapped as ItemEventArgs4.
    /// </summary>
    private EventHandler<ItemEventArgs4> StatusEvent;

    public EventDispatcher()
    {
    }

    /// <summary>
    /// Synchronized locks on this instance, so the read-combine-write of += cannot interleave with
    /// another Add or Remove call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRecordHandler(EventHandler<PayloadEventArgs2> handler)
    {
        RecordEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRecordHandler(EventHandler<PayloadEventArgs2> handler)
    {
        // Removing a handler that was never added leaves the list unchanged, and removing the last
        // one sets the field back to null.
        RecordEvent -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTransferHandler(EventHandler<TransferEventArgs> handler)
    {
        TransferEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTransferHandler(EventHandler<TransferEventArgs> handler)
    {
        TransferEvent -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddAlertHandler(EventHandler<StateEventArgs> handler)
    {
        AlertEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveAlertHandler(EventHandler<StateEventArgs> handler)
    {
        AlertEvent -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddStateHandler(EventHandler<MessageKindArgs> handler)
    {
        StateEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveStateHandler(EventHandler<MessageKindArgs> handler)
    {
        StateEvent -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddStatusHandler(EventHandler<ItemEventArgs4> handler)
    {
        StatusEvent += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveStatusHandler(EventHandler<ItemEventArgs4> handler)
    {
        StatusEvent -= handler;
    }

    public void Dispatch(IDataBlock msg)
    {
        // The text is passed as the parameter-name argument of ArgumentNullException.
        if (msg == null)
        {
            throw new ArgumentNullException("Error: messege is null. Type: LLKernel.cs");
        }
        // Each header kind expects a particular runtime type, for example ChannelMessageValue for
        // Channel, so a block whose type does not match its header throws InvalidCastException at
        // the cast. Header kinds not listed raise no event.
        switch (msg.GetHeader())
        {
            case MessageKind.Channel:
                OnRecord(new PayloadEventArgs2((ChannelMessageValue)msg));
                break;

            case MessageKind.SystemExclusive:
                OnTransfer(new TransferEventArgs((TransferMessage)msg));
                break;

            case MessageKind.Meta:
                OnStatus(new ItemEventArgs4((ByteMessage)msg));
                break;

            case MessageKind.SystemCommon:
                OnAlert(new StateEventArgs((ControlMessage)msg));
                break;

            case MessageKind.SystemRealtime:
                // Only the command code is read from a realtime block, and it becomes one of the
                // static MessageKindArgs values. Codes other than these seven raise nothing.
                switch (((StatusCode)msg).ToCode())
                {
                    case (CommandCode.Record):
                        OnState(MessageKindArgs.Record);
                        break;

                    case (CommandCode.Pause):
                        OnState(MessageKindArgs.Pause);
                        break;

                    case (CommandCode.Start):
                        OnState(MessageKindArgs.Start);
                        break;

                    case (CommandCode.Idle):
                        OnState(MessageKindArgs.Idle);
                        break;

                    case (CommandCode.Reset):
                        OnState(MessageKindArgs.Reset);
                        break;

                    case (CommandCode.Stop):
                        OnState(MessageKindArgs.Stop);
                        break;

                    case (CommandCode.Resume):
                        OnState(MessageKindArgs.Resume);
                        break;
                }
                break;
        }
    }

    protected void OnRecord(PayloadEventArgs2 e)
    {
        // The field is copied first so that a Remove on another thread after the null check cannot
        // leave a null delegate to invoke. Handlers run on the caller's thread in subscription
        // order.
        EventHandler<PayloadEventArgs2> Record = RecordEvent;
        if (Record != null)
        {
            Record(this, e);
        }
    }

    protected void OnTransfer(TransferEventArgs e)
    {
        EventHandler<TransferEventArgs> Transfer = TransferEvent;
        if (Transfer != null)
        {
            Transfer(this, e);
        }
    }

    protected void OnAlert(StateEventArgs e)
    {
        EventHandler<StateEventArgs> Alert = AlertEvent;
        if (Alert != null)
        {
            Alert(this, e);
        }
    }

    protected void OnState(MessageKindArgs e)
    {
        EventHandler<MessageKindArgs> State = StateEvent;
        if (State != null)
        {
            State(this, e);
        }
    }

    protected void OnStatus(ItemEventArgs4 e)
    {
        EventHandler<ItemEventArgs4> Status = StatusEvent;
        if (Status != null)
        {
            Status(this, e);
        }
    }
}

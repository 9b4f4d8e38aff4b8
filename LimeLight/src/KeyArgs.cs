using System;

/// <summary>
/// The arguments of ColumnTreeView's drop-completed event (ZjEventHandler). The event carries
/// no data beyond its sender.
/// </summary>
public sealed class KeyArgs : EventArgs
{
}

/// <summary>
/// An item an AutoFlowPanel lays out (its ObservableList): a toggle button, or a placeholder that
/// takes a slot. The panel tells the kinds apart by type, so the interface has no members.
/// </summary>
public interface HostBase
{
}

/// <summary>
/// A ChannelPanelControl without its selector button that keeps two parallel lists, channel ids and
/// their BindingTarget states, and raises a changed event each time a state is set by position.
/// </summary>
internal sealed class ChannelListControl : ChannelPanelControl {
    public System.Collections.ArrayList ChannelIds = new System.Collections.ArrayList();
    public System.Collections.ArrayList ChannelStates = new System.Collections.ArrayList();
    private System.EventHandler changed;

    public ChannelListControl()
        : base()
    {
        // Only the button's place in Controls is dropped; the inherited field still refers to it.
        this.Controls.Remove(selectorButton);
        this.selectedIndex = -1;
    }

    public void AddChangedHandler(System.EventHandler b)
    {
        lock (this)
        {
            this.changed += b;
        }
    }

    public void RemoveChangedHandler(System.EventHandler b)
    {
        lock (this)
        {
            this.changed -= b;
        }
    }

    public void AddChannel(int b)
    {
        // An id and its state are added together so the same index reaches both lists; each new
        // state starts Off.
        this.ChannelIds.Add(b);
        this.ChannelStates.Add(FixtureAttribApplier.BindingTarget.Off);
    }

    public void SetChannelState(int b, FixtureAttribApplier.BindingTarget c)
    {
        // b is a position in the lists, not a channel id; a position outside them throws
        // ArgumentOutOfRangeException before any handler runs.
        this.ChannelStates[b] = c;
        if (this.changed != null)
        {
            this.changed(this, new System.EventArgs());
        }
    }

    public void OnChildChanged(object b, System.EventArgs c)
    {
    }

    private void InitializeLayout()
    {
        this.SuspendLayout();
        fixtureList.Size = new System.Drawing.Size(0, 0);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Name = "LLMidiKeyboard v2";
        this.ResumeLayout(false);
    }
}

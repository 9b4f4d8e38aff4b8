/// <summary>
/// A cue line for one channel that holds timing and level values and takes its display name from
/// the active project by index. While subscriptionId is 0 or more, the entry reads its start level
/// live from the project. Unsubscribe ends the subscription and keeps the last level on success,
/// and CompareTo orders entries by index.
/// </summary>
public class CueEntry : System.IComparable {
    protected Span fixture;
    public string name;
    public FadeCurve isAvailable;
    public FaderState layer;
    public float startLevel;
    public float endLevel;
    protected float holdTime;
    public float delay;
    public float speed;
    public float level;
    protected int cueIndex = -1;
    public float scale = 1f;
    public int subscriptionId = -1;

    public CueEntry()
    {
        this.subscriptionId = -1;
    }

    /// <summary>
    /// The arguments are, in order: b index, c span, e scale, f start, g end, h hold, i level, l
    /// delay, m speed. Level and delay come before speed.
    /// </summary>
    public CueEntry(int b, Span c, float e, float f, float g, float h, float i, float l, float m)
    {
        this.TryLoad(b);
        this.SetFixture(c);
        this.scale = e;
        this.startLevel = f;
        this.endLevel = g;
        this.SetHoldTime(h);
        this.speed = m;
        this.level = i;
        this.delay = l;
        this.subscriptionId = -1;
    }

    public CueEntry(int b, Span c, float e, float f, float g, float h, float i, float l, float m, int n)
        : this(b, c, e, f, g, h, i, l, m)
    {
        this.subscriptionId = n;
    }

    /// <summary>
    /// A shared entry with index -1, so TryLoad leaves its name empty without querying the project.
    /// </summary>
    public static CueEntry Empty = new CueEntry(-1, default(Span), 1f, 0f, 1f, 0f, 1f, 0f, 0f);

    public float GetHoldTime()
    {
        return holdTime;
    }

    public void SetHoldTime(float b)
    {
        holdTime = b;
    }

    public void Reload(int b)
    {
        TryLoad(b);
    }

    public int GetCueIndex()
    {
        return cueIndex;
    }

    private bool TryLoad(int b)
    {
        try
        {
            // cueIndex is set before the lookup, so it keeps the new value even when the lookup
            // throws.
            cueIndex = b;
            if (cueIndex >= 0)
            {
                var c = AppController.ActiveProject().GetChannelAttribute(cueIndex);

                if (c != null)
                {
                    name = c.GetTitle();
                    isAvailable = c.IsFlagTwo() ? FadeCurve.Yes : FadeCurve.No;
                }
                else
                {
                    name = string.Empty;
                    isAvailable = FadeCurve.No;
                }
            }
            else
            {
                // A negative index clears the name but leaves isAvailable as it was.
                name = string.Empty;
            }
            return true;
        }
        catch (System.Exception e)
        {
            // Failures are logged and reported as false; the constructors and Reload ignore that
            // result.
            AppController.Log(LimeLight.LogDetail.Important, this, e.Message, "ERROR: Lighting.SetFixtureId");
            return false;
        }
    }

    public Span GetFixture()
    {
        // An unsubscribed entry returns the stored span. A subscribed entry first overwrites the
        // span's Start with the project's current level for this index and subscription.
        if (this.subscriptionId < 0)
        {
            return fixture;
        }
        fixture.Start = AppController.ActiveProject().GetLevel(this.GetCueIndex(), this.subscriptionId);
        return fixture;
    }

    public void SetFixture(Span b)
    {
        fixture = b;
    }

    public bool IsSubscribed()
    {
        return subscriptionId >= 0;
    }

    public CueEntry CloneWithSubscription()
    {
        // Both clones go through GetFixture, so a subscribed source passes on its live level;
        // Clone leaves the copy unsubscribed at -1.
        return new CueEntry(cueIndex, this.GetFixture(), scale, startLevel, endLevel, this.GetHoldTime(), level, delay, speed, this.subscriptionId);
    }

    public CueEntry Clone()
    {
        return new CueEntry(cueIndex, this.GetFixture(), scale, startLevel, endLevel, this.GetHoldTime(), level, delay, speed);
    }

    public override string ToString()
    {
        var b = AppController.ActiveProject().GetChannelAttribute(cueIndex);

        // The format is index:fixtureId:name:span, with an empty fixture id when the project has
        // no attribute for the index.
        return "" + this.GetCueIndex() + ":" + (b != null ? (object) b.GetTarget().FixtureId : "") + ":" + name + ":" + this.GetFixture();
    }

    public void OnSubscriptionChanged(object b, FrameEventArgs c)
    {
        this.Unsubscribe(c.UniverseId, c.Frame);
    }

    public void Unsubscribe(double b, RemovalReason c)
    {
        // Only the entry whose subscriptionId equals b reacts. On Success it keeps the final level
        // in Start, and in every case it drops to -1 and calls OnUnsubscribed.
        if (subscriptionId == b)
        {
            if (c == RemovalReason.Success)
            {
                fixture.Start = AppController.ActiveProject().GetLevel(cueIndex, subscriptionId);
            }
            subscriptionId = -1;
            this.OnUnsubscribed();
        }
    }

    protected virtual void OnUnsubscribed()
    {
    }

    public int CompareTo(object b)
    {
        if (b is CueEntry)
        {
            // Entries order by the difference of their indexes, and an int compares with the index
            // directly. Anything else, null included, throws LightingException.
            return this.GetCueIndex() - ((CueEntry) b).GetCueIndex();
        }
        if (b is int)
        {
            return this.GetCueIndex() - (int) b;
        }
        throw new LightingException("When looking in an array use a int or a Lighting");
    }
}

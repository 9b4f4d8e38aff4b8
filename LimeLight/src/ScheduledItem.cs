/// <summary>
/// Holds either a Fixture2 or a name and numeric value, plus a marked flag. GetTime returns the
/// fixture's level when the stored value is -2 or less and a fixture is set; the fixture
/// constructor stores -100, so it always delegates. GetName returns the stored name unless that
/// name is empty and a fixture is set. The name-and-value constructor leaves the fixture null.
/// </summary>
public sealed class ScheduledItem
{
    private string m_name;
    private double m_value;
    private bool m_defaultval;
    public Fixture2 channelValue;

    public ScheduledItem(Fixture2 theSeq)
    {
        channelValue = theSeq;
        m_defaultval = false;
        m_name = string.Empty;
        m_value = -100;
    }

    public ScheduledItem(string name, double val)
    {
        m_name = name;
        m_value = val;
        m_defaultval = false;
    }

    public bool IsMarked()
    {
        return m_defaultval;
    }

    public void SetMarked(bool defaultvalue)
    {
        m_defaultval = defaultvalue;
    }

    public double GetTime()
    {
        if (m_value <= -2 && channelValue != null)
        {
            return channelValue.GetLevel();
        }
        else
        {
            return m_value;
        }
    }

    public string GetName()
    {
        if (!(m_name == string.Empty) || channelValue == null)
        {
            return m_name;
        }
        else
        {
            return channelValue.GetDisplayName();
        }
    }
}

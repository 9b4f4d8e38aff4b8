/// <summary>
/// Wraps a FixtureSetting for display, using the channel's display name if it is set, otherwise the
/// cached entry name if that is non-empty. With neither, or with no channel attribute, it falls
/// back to AttribName.
/// </summary>
public sealed class NameWrapper
{
	private FixtureSetting setting;

	public NameWrapper(FixtureSetting text)
	{
		setting = text;
	}

	public FixtureSetting GetItem()
	{
		return setting;
	}

	public override string ToString()
	{
		return GetDisplayName(setting);
	}

	public static string GetDisplayName(FixtureSetting value)
	{
		Channel zi = AppController.ActiveProject().GetChannelAttribute(value.GetIndex());
		if (zi != null)
		{
			if (zi.GetDisplayName() != null && zi.GetDisplayName() != string.Empty)
			{
				return zi.GetDisplayName();
			}
			else
			{
				string tmp = AppController.Cache.GetEntryName(value.AttribName);
				if (tmp != string.Empty)
				{
					return tmp;
				}
			}
		}
		return value.AttribName;
	}
}

/// <summary>
/// Who or what stored a setting (SettingsStore.StoreSetting), passed on to the listeners in
/// FilterEventArgs.target so that a listener can skip the changes it made itself (Gui) and
/// llSettingAll asks a listener to reread every setting.
/// </summary>
public enum AccessLevel
{
	Default = 0,
	Load,
	Normal,
	User,
	Write,
	Gui,
	llSettingAll,
}

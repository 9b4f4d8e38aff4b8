/// <summary>
/// A report downloader with a preset title.
/// </summary>
internal sealed class DefaultTitledItem : ReportDownloader
{
	/// <summary>Initializes a new instance of DefaultTitledItem.</summary>
	public DefaultTitledItem()
	{
		// Sets the preset title kept in ltc.
		ltc = StringDecoder.DecryptString(-580199313);
	}
}

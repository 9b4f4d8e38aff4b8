/*
 * Image button whose click, when a positive topic id has been set through SetHelpTopic, opens that
 * help topic from the scripts folder over the main window.
 */
using System.Windows.Forms;

internal sealed class HelpButton : ImageToggleButton
{
	// Custom property
	private int _intHelpDocID;

	public HelpButton()
	{
		SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580138596)));
		Text = "此功能的線上說明нǚ";
		SetImageLayout(ImageLabel.ImageLayout2.Stretch);
	}

	protected override void OnClick(System.EventArgs e)
	{
		// A zero or negative id skips the help call, but the base click still runs.
		if (_intHelpDocID > 0)
		{
			Help.ShowHelp(FormManager.GetMainWindow(), AppController.Paths.GetScriptsFolder(), HelpNavigator.TopicId, _intHelpDocID.ToString());
		}
		base.OnClick(e);
	}

	public void SetHelpTopic(int id)
	{
		_intHelpDocID = id;
	}

	public int GetHelpTopic()
	{
		return _intHelpDocID;
	}
}

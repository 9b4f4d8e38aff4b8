/// <summary>
/// Opened by the fixture manager's info link: asks for the user's text in the program's text
/// prompt, titled with the link's text, and on OK hands it to the program's log, which the
/// diagnostics window shows and the start-up notice exports.
/// </summary>
public static class FeedbackForm
{
    public static void OpenAsDialog()
    {
        string text;
        TextInputDialog dialog = new TextInputDialog(StringDecoder.DecryptString(-580188652), string.Empty, string.Empty);
        if (dialog.ShowInputDialog(out text) == ActionArgs.OK)
        {
            AppController.LogMessage(LimeLight.LogDetail.Important, dialog, text);
        }
    }
}

using System;
using System.Collections;
using System.Windows.Forms;
using LimeLight.GUIComponents;

/// <summary>
/// PluginException is a LimeLight specific exception management system.  It allows
/// exceptions to be thrown up, logged only, displayed to the user only, or, ideally, performed
/// in both ways.
/// </summary>
public sealed class PluginException : LightingException {
	/// <summary>
	/// The title for the exception. Basically what topic the user should be told has had an error.
	/// </summary>
	private string title;
	/// <summary>
	/// Constructor for a User based exception.
	/// </summary>
	/// <param name="title">Title for the exception. It usually includes a brief description of the error.</param>
	/// <param name="message">The message body of the exception.</param>
	public PluginException(string title, string message) : base(message) {
		this.title = title;
	}
	/// <summary>
	/// Constructor for a User based exception.
	/// </summary>
	/// <param name="title">Title for the exception. It usually includes a brief description of the error.</param>
	/// <param name="message">The message body of the exception.</param>
	/// <param name="innerException">The exception that triggered this exception.</param>
	public PluginException(string title, string message, Exception innerException) : base(message, innerException) {
		this.title = title;
	}
	/// <summary>
	/// Retrieves the title of this PluginException.
	/// </summary>
	/// <returns>The title assoicated with this PluginException.</returns>
	public string GetSourceName() {
		return title;
	}

}

/// <summary>
/// ErrorReporter is a simple class to manage exceptions that come up internally to LimeLight such that
/// they can be evaluated, logged and shown to the user.
/// </summary>
internal sealed class ErrorReporter
{
	public ErrorReporter()
	{
	}
	/// <summary>
	/// The list is static and shared by every caller. It keeps growing until ClearErrors runs, and
	/// ArrayList has no locking.
	/// </summary>
	private static ArrayList llrs = new ArrayList();

	private static readonly string LOG_SUB_SYSTEM = StringDecoder.DecryptString(-580245617);

	private static readonly string CU = StringDecoder.DecryptString(-580181571);

	/// <summary>
	/// Raises an inner PluginException, unpacks it, and logs it.
	/// </summary>
	/// <param name="llr">The PluginException to unpack.</param>
	public static void ReportException(PluginException llr) {
		// The loop walks the inner-exception chain while each link is a LightingException. It
		// reports the deepest one, whose inner exception is not a LightingException. The title
		// still comes from the outermost PluginException.
		Exception last = llr.InnerException;
		Exception current = llr;
		if (last is LightingException) {
			while (last is LightingException) {
				current = last;
				last = last.InnerException;
			}
		}
		LogError(llr.GetSourceName(), current.Message, current.StackTrace);
	}

	/// <summary>
	/// Logs the aspects of a given error. This method can usually construct the aspects itself but for database exceptions the database can throw out
	/// a nice exception that lists the data and object causing the exception. 
	/// </summary>
	/// <param name="aspect">The type of information.</param>
	/// <param name="message">The information itself.</param>
	/// <param name="stackTrace">The stack trace. If you are in the code and just wish to print out a user error, you may use 'new StackTrace().ToString()'.</param>
	public static void LogError(string aspect, string message, string stackTrace) {
		// Only the issue and message text go into the list shown to the user. The stack trace goes
		// only to the log.
		llrs.Add("Issue: " + aspect + " Message: " + message);
		AppController.LogWithLevel(LimeLight.LogDetail.Important, LOG_SUB_SYSTEM, CU, stackTrace, "Exception Message: "+message);
	}
	/// <summary>
	/// Logs a new, brief, non-Exception error and keeps it to be shown to the user.
	/// </summary>
	/// <param name="aspect">The error message that is shown to the user.</param>
	/// <param name="message">Further details that are written to the log.</param>
	public static void LogMessage(string aspect, string message) {
		llrs.Add(aspect);
		AppController.LogWithLevel(LimeLight.LogDetail.Important, LOG_SUB_SYSTEM, CU, message, "Non-Exception Error Message: " + aspect);
	}
	/// <summary>
	/// Shows all collected errors to the user in a single message box.
	/// </summary>
	public static void ShowErrors() {
		// When nothing has been collected, no box is shown and nothing is logged. ShowErrors does
		// not clear the list, so the same errors appear again on the next call unless ClearErrors
		// runs first.
		if (llrs.Count > 0) {
			string text = StringDecoder.DecryptString(-580245680);
			// Each entry is cast to string. LogError and LogMessage add only strings.
			foreach (string issue in llrs) {
				text = text + issue + StringDecoder.DecryptString(-580159590);
			}
			MessageBox.Show(text, StringDecoder.DecryptString(-580140214), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			AppController.TryLog(LOG_SUB_SYSTEM, CU, StringDecoder.DecryptString(-580245748));
		}
	}
	/// <summary>
	/// Clears out the old array of errors to display and prepares it 
	/// to serve as a container for new errors.  This should be called anytime
	/// before the first error of an action is raised.
	/// </summary>
	public static void ClearErrors() {
		llrs.Clear();
	}
}

using System;

/// <summary>
/// The edit states a form rule (FormEntry.Context) applies in. FormManager.EndCondition tests the
/// bits against AppController.LicenseGate.GetIntegrityState(), so each bit has the value of the
/// IntegrityLevel it stands for; Normal has no bits and matches on its own.
/// </summary>
[Flags]
public enum ConditionFlags
{
	Normal = 0,
	/// <summary> The editor state: a protected file checked and verified (IntegrityLevel.Verified). </summary>
	EditorFlagsArray = 16,
}

/// <summary>
/// Pairs a label with a cue number; isShort is recomputed every time the label is set.
/// </summary>
public sealed class SequenceLabel {
	#region Variables
///<summary> 
///Which cue list this is 
///</summary> 
private string label;
///<summary> 
///Which cue in that list this is 
///</summary> 
public int number;
///<summary> 
///Is this used for a blackout? 
///</summary> 
public bool isShort = true;
#endregion

#region Constructor
public SequenceLabel(string b, int c) {
    SetLabel(b);
    number = c;
}
#endregion

#region Functions
public string GetLabel() {
    return label;
}
public void SetLabel(string b) {
    label = b;
    // isShort is true only for a label of at most one character, and a null label throws here.
    isShort = label.Length <= 1;
}
	///<summary>
///Return the one-based cue number, given a one-based, letter-table
///description of the cue list
///</summary>
public int GetAdjustedNumber() {
    // The printed number is the stored number plus 4; e.g. 0 prints as 4.
    return number + 4;
}
public override string ToString() {
    return GetLabel() + GetAdjustedNumber();
}

///<summary>
///Removes the hashtable bug which was preventing you from having cues with numbers
///below zero (since the cuerefcount in the cuelist which uses this cuepointid 
///(in hash collections which have cuepointids as keys))
///</summary>
public override int GetHashCode() {
    // The hash comes from the printed form, so two labels that print the same share a hash.
    return ToString().GetHashCode();
}
#endregion
}

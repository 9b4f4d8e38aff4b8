/*
 * Parses one typed lighting command, either to fill a suggestion list for autocompletion or to
 * apply it to the active show. A command is an item (fixture, group, static state, cue or cue
 * list, given by number or by a '#' quoted label), then an optional '/' range, an optional '.'
 * attribute, a level after '@' or a space, and a trailing modifier. TryParseCommand runs these
 * steps in that order, and each step advances the shared index it takes by reference, so the next
 * step starts where the previous one stopped. A failed step sets an error string, adds candidates
 * to the list and reports how much input was valid. The static cueBindings list keeps the cue
 * items inserted here, so later commands on the same source update or remove them instead of
 * inserting again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

internal static partial class CommandParser
{
/// <summary>
/// Invoked by one keyword pair in TryHandleKeyword when execution is requested; if it is null, that
/// keyword does nothing.
/// </summary>
public static AutoSuggestTextBox.ActionHandler RefreshAction;
/// <summary>
/// Passed straight to FindItem when a '#' label is resolved, so it decides whether a label lookup
/// may match only part of a name.
/// </summary>
public static bool AllowPartialMatch = false;
public static char DefaultUnit = 'v'; // default is 'v' for normalized float values
/// <summary>
/// Holds the results of Show.InsertCueItem for sources applied through ApplyToLevelSource; being
/// static, it lasts across commands and is shared by every caller.
/// </summary>
private static ArrayList cueBindings = new ArrayList();
/// <summary>
/// Key meaning "every attribute": TryParseCommand starts with it when no '.attribute' part is
/// typed, and ApplyToFixture and AddAttributeValues compare names against it.
/// </summary>
private static string allAttributesKey = StringDecoder.DecryptString(-580181224);
/// <summary>
/// Appends suggestion items for every scope flag set in nextExpected, so one call can list several
/// kinds. Each item pairs the text to type (an optional prefix plus a number) with a display label;
/// selection adds the prefix text and RefToRoot puts another decoded prefix before the label.
/// </summary>
private static void AddCandidates(ArrayList listContents, ShowData.SearchScope nextExpected, bool selection, bool RefToRoot)
{
ArrayList l = listContents;
string s = String.Empty;
if ((nextExpected & ShowData.SearchScope.cmdFixture) != 0)
{
s = (selection == true) ? StringDecoder.DecryptString(-580166536) : String.Empty;
// Fixtures are copied into a list and sorted, so suggestions follow Fixture's own ordering rather
// than project index order.
int count = AppController.ActiveProject().FixtureCount();
List<Fixture> sorted = new List<Fixture>(count);
for (int i = 0; i < count; i++)
{
sorted.Add(AppController.ActiveProject().GetFixtureByIndex(i));
}
sorted.Sort();
foreach (Fixture f in sorted)
{
// Fixture ids are zero based but typed one based, so id 0 is suggested as "1"; ParseItem subtracts
// one again before FindFixtureById.
l.Add(new SortableItem(
s + (f.FixtureId + 1).ToString(),
((RefToRoot == true ? StringDecoder.DecryptString(-580160573) : String.Empty)
+ StringDecoder.DecryptString(-580181206) + f.ToString() + StringDecoder.DecryptString(-580181206))
));
}
}
if ((nextExpected & ShowData.SearchScope.cmdGroup) != 0)
{
s = (selection == true) ? StringDecoder.DecryptString(-580162325) : String.Empty;
// The loop runs from 1 and reads index i - 1, and the suggested number is the group's GetLevel,
// not its position.
for (int i = 1; i <= AppController.ActiveProject().FixtureGroupCount(); i++)
{
fixtureGroup grp = AppController.ActiveProject().GetFixtureGroupAt(i - 1);
l.Add(new SortableItem(
s + grp.GetLevel().ToString(),
((RefToRoot == true ? StringDecoder.DecryptString(-580160573) : String.Empty)
+ StringDecoder.DecryptString(-580181206) + grp.ToString() + StringDecoder.DecryptString(-580181206))
));
}
}
if ((nextExpected & ShowData.SearchScope.cmdStaticState) != 0)
{
s = (selection == true) ? StringDecoder.DecryptString(-580162429) : String.Empty;
for (int i = 1; i <= AppController.ActiveProject().GetStaticStateList().Count; i++)
l.Add(CreateLevelNode((Fixture2)AppController.ActiveProject().GetStaticStateList()[i - 1], RefToRoot, s));
}
if ((nextExpected & ShowData.SearchScope.cmdCue) != 0)
{
s = (selection == true) ? StringDecoder.DecryptString(-580162333) : String.Empty;
for (int i = 1; i <= AppController.ActiveProject().GetCueCollection().Count; i++)
l.Add(CreateLevelNode((Fixture2)AppController.ActiveProject().GetCueCollection()[i - 1], RefToRoot, s));
}
if ((nextExpected & ShowData.SearchScope.cmdCueList) != 0)
{
s = (selection == true) ? StringDecoder.DecryptString(-580181198) : String.Empty;
for (int i = 1; i <= AppController.ActiveProject().GetCueListCollection().Count; i++)
l.Add(CreateLevelNode((Fixture2)AppController.ActiveProject().GetCueListCollection()[i - 1], RefToRoot, s));
}
}
/// <summary>
/// Merges the attribute titles of fixture f into attribList as TreeNodes, keeping the list sorted
/// and free of duplicate titles, so repeated calls for each member of a group build one combined
/// list.
/// </summary>
private static void AddAttributeNames(System.Collections.ArrayList attribList, LimeLight.LLDataStructure.Fixture f)
{
TreeNodeTextComparer ssc = new TreeNodeTextComparer();
// BinarySearch needs the list sorted with the same comparer; otherwise the insertion points it
// returns mean nothing.
if (attribList.Count > 0)
attribList.Sort(ssc);
for (int i = 0; i < f.AttribCount; i++)
{
string name = f.GetAttrib(i).GetTitle();
// A negative result is the bitwise complement of the insertion point, so k = -3 inserts at index 2
// and keeps the order.
int k = attribList.BinarySearch(name, ssc);
if (k < 0)
{
attribList.Insert(~k, new System.Windows.Forms.TreeNode(name));
}
}
}
/// <summary>
/// Builds the same kind of suggestion item that AddCandidates makes for fixtures and groups, for
/// items whose number comes from GetLevel: static states, cues and cue lists.
/// </summary>
private static SortableItem CreateLevelNode(Fixture2 compType, bool RefToRoot, string selStr)
{
string str = (RefToRoot == true) ? StringDecoder.DecryptString(-580160573) : String.Empty;
return new SortableItem(
selStr + compType.GetLevel().ToString(),
str + StringDecoder.DecryptString(-580181206) + compType.GetDisplayName() + StringDecoder.DecryptString(-580181206)
);
}
/// <summary>
/// Fills the list shown for empty input or for no item match: first the item prefixes on their own,
/// then the keyword entries, each with a note text.
/// </summary>
private static void AddAllCommands(System.Collections.ArrayList cmdList)
{
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580160573)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580162333)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580166536)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580162325)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181198)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580162429)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181190), StringDecoder.DecryptString(-580181311)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181282), StringDecoder.DecryptString(-580181276)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181262), StringDecoder.DecryptString(-580181255)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181356), StringDecoder.DecryptString(-580181349)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181322), StringDecoder.DecryptString(-580181315)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181427), StringDecoder.DecryptString(-580181420)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181403), StringDecoder.DecryptString(-580162925)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580157877), StringDecoder.DecryptString(-580176595)));
}
/// <summary>
/// Narrows the keyword suggestions to those for a typed first letter, ignoring case; 'e' and 'x'
/// add the same entry, and letters without a case add nothing.
/// </summary>
private static void AddCommandsFor(System.Collections.ArrayList cmdList, char c)
{
switch (char.ToLower(c))
{
case 'c': cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181190), StringDecoder.DecryptString(-580181311)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181282), StringDecoder.DecryptString(-580181276)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181262), StringDecoder.DecryptString(-580181255)));
break;
case 'e': cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580157877), StringDecoder.DecryptString(-580176595)));
break;
case 'l': cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181356), StringDecoder.DecryptString(-580181349)));
break;
case 'm': cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181322), StringDecoder.DecryptString(-580181315)));
break;
case 's': cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181427), StringDecoder.DecryptString(-580181420)));
cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580181403), StringDecoder.DecryptString(-580162925)));
break;
case 'x': cmdList.Add(new SortableItem(StringDecoder.DecryptString(-580157877), StringDecoder.DecryptString(-580176595)));
break;
} // end switch
}
/// <summary>
/// Turns the two ends of a "first/second" range into a new group numbered -1. For fixtures it holds
/// every fixture between the two ends by project index, both ends included; for groups it holds
/// every member of every group between them. Both ends must be the same kind; otherwise errStr is
/// set and null is returned.
/// </summary>
private static LimeLight.LLDataStructure.fixtureGroup BuildRange(object left, object right, out string errStr)
{
LimeLight.LLDataStructure.fixtureGroup retGrp = new LimeLight.LLDataStructure.fixtureGroup(-1);
if (left is Fixture)
{
if (!(right is Fixture))
{
errStr = StringDecoder.DecryptString(-580181396);
return (null);
}
Fixture fixLeft = (Fixture)left;
Fixture fixRight = (Fixture)right;
// Ends are located by project index, not by id, so the range follows project order: with ends at
// indexes 4 and 7, the fixtures at 4, 5, 6 and 7 are added.
int leftIdx = AppController.ActiveProject().IndexOfFixtureId(fixLeft.FixtureId);
int rightIdx = AppController.ActiveProject().IndexOfFixtureId(fixRight.FixtureId);
if ((leftIdx < 0) || (rightIdx < 0))
{
errStr = StringDecoder.DecryptString(-580181449);
AppController.LogInfo(StringDecoder.DecryptString(-580181595), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580181696), StringDecoder.DecryptString(-580181638) + fixLeft.FixtureId.ToString() + StringDecoder.DecryptString(-580181748) + fixRight.FixtureId.ToString());
return (null);
}
// The step is -1 when the left end comes later, so the walk goes from 7 down to 4 and members are
// added in that reversed order; moving one step at a time always reaches rightIdx.
int step = 1;
if (leftIdx > rightIdx)
step = -1;
int i = leftIdx;
while (true)
{
Fixture fix = AppController.ActiveProject().GetFixtureByIndex(i);
FixtureItem fcp = new FixtureItem();
fcp.Fixture = fix;
retGrp.addWithPos(fcp);
if (i == rightIdx)
break;
i += step;
}
}
else if (left is LimeLight.LLDataStructure.fixtureGroup)
{
if (!(right is LimeLight.LLDataStructure.fixtureGroup))
{
errStr = StringDecoder.DecryptString(-580181732);
return (null);
}
LimeLight.LLDataStructure.fixtureGroup fgLeft = (LimeLight.LLDataStructure.fixtureGroup)left;
LimeLight.LLDataStructure.fixtureGroup fgRight = (LimeLight.LLDataStructure.fixtureGroup)right;
int leftIdx = AppController.ActiveProject().IndexOfFixtureGroup(fgLeft.GetLevel());
int rightIdx = AppController.ActiveProject().IndexOfFixtureGroup(fgRight.GetLevel());
if ((leftIdx < 0) || (rightIdx < 0))
{
errStr = StringDecoder.DecryptString(-580181791);
AppController.LogInfo(StringDecoder.DecryptString(-580181595), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580181927), StringDecoder.DecryptString(-580181638) + fgLeft.GetLevel().ToString() + StringDecoder.DecryptString(-580181748) + fgRight.GetLevel().ToString());
return (null);
}
int step = 1;
if (leftIdx > rightIdx)
step = -1;
int i = leftIdx;
while (true)
{
LimeLight.LLDataStructure.fixtureGroup fg = AppController.ActiveProject().GetFixtureGroupAt(i);
// Each group's FixtureItem objects go to addWithPos as they are; a fixture that belongs to several
// groups in the range is passed once per group.
foreach (FixtureItem fcp in fg)
{
retGrp.addWithPos(fcp);
}
if (i == rightIdx)
break;
i += step;
}
}
else
{
errStr = StringDecoder.DecryptString(-580181987);
return (null);
}
// An empty errStr tells the caller the range was built.
errStr = "";
{
return (retGrp);
}
}
/// <summary>
/// Resolves a label written as #"label", with index at '#'. On success it returns the object, moves
/// index past the closing quote and sets advanceLen to the characters consumed. On failure index
/// stays where it was, candidates are listed and advanceLen counts only the valid part.
/// </summary>
private static object ParseLabel(string cmdStr, ref int index, out int advanceLen, out string errStr, ArrayList listContents, ref ShowData.SearchScope nextExpected)
{
int remainLen = cmdStr.Length - index;
// A character must follow '#' and it must be the opening quote, so "#" alone or "#x" fails here
// with advanceLen 1.
if (remainLen == 1 || cmdStr[index + 1] != '\"')
{
errStr = StringDecoder.DecryptString(-580179982);
AddCandidates(listContents, nextExpected, nextExpected == ShowData.SearchScope.cmdId, true);
advanceLen = 1;
return (null);
}
// With three or fewer characters left ('#', the quote and at most one more), there is no room for
// a label and its closing quote, so '#"a' fails.
if (remainLen <= 3)
{
errStr = StringDecoder.DecryptString(-580180048);
AddCandidates(listContents, nextExpected, nextExpected == ShowData.SearchScope.cmdId, true);
advanceLen = 1;
return (null);
}
int beginIdxOfTheLabel = index + 2;
// The label runs up to the next quote: for '#"Front"@50' at index 0 the label is Front, it begins
// at 2 and closes at 7, and advanceLen is 8.
int rgtRangBracketIdx = cmdStr.IndexOf('\"', beginIdxOfTheLabel);
if (rgtRangBracketIdx < 0)
{
errStr = StringDecoder.DecryptString(-580180112);
AddCandidates(listContents, nextExpected, nextExpected == ShowData.SearchScope.cmdId, true);
advanceLen = (beginIdxOfTheLabel - index);
return (null);
}
// look up the item by the label that is enclosed by double quotes
string labStr;
string lab = cmdStr.Substring(beginIdxOfTheLabel, rgtRangBracketIdx - beginIdxOfTheLabel);
// FindItem takes nextExpected by ref and can change it, and ParseItem then uses that value as the
// kind that was matched.
object returnedObj = AppController.ActiveProject().FindItem(lab, CommandParser.AllowPartialMatch, out labStr, ref nextExpected);
if (returnedObj == null)
{
errStr = StringDecoder.DecryptString(-580180176) + lab + StringDecoder.DecryptString(-580180280);
AddCandidates(listContents, nextExpected, nextExpected == ShowData.SearchScope.cmdId, true);
advanceLen = (beginIdxOfTheLabel - index);
return (null);
}
else
{
// The index is moved only on success, so the caller continues right after the closing quote.
advanceLen = (rgtRangBracketIdx + 1) - index;
index = rgtRangBracketIdx + 1;
errStr = String.Empty;
return (returnedObj);
}
}
/// <summary>
/// Returns where a number starting at beginIdx ends: at the first delimiter or at the string end.
/// With dotCanBePoint, a '.' followed by a digit counts as a decimal point and the search goes on.
/// For "c1.5@50" from 1 the result is 4 (the '@') with true, and 2 with false, which leaves ".5"
/// for attribute parsing.
/// </summary>
private static int FindNumberEnd(string cmdStr, int beginIdx, bool dotCanBePoint)
{
char[] delimiter = new char[] { '@', '.', '/', 'd', 'D', 'v', 'V', '%', 'c', 'C', ' ', '>' };
int periodIdx = cmdStr.IndexOfAny(delimiter, beginIdx);
if (periodIdx < 0)
{
return (cmdStr.Length);
}
else
{
if (dotCanBePoint == false)
return (periodIdx);
else
{
if (cmdStr[periodIdx] != '.')
return (periodIdx);
else
{
if (cmdStr.Length <= periodIdx + 1)
{
return (periodIdx);
}
else
{
if (char.IsDigit(cmdStr[periodIdx + 1]))
{
periodIdx = cmdStr.IndexOfAny(delimiter, periodIdx + 1);
if (periodIdx < 0)
return (cmdStr.Length);
else
return (periodIdx);
}
else
{
return (periodIdx);
}
}
}
}
}
}
/// <summary>
/// Maps a single expected scope to the letter that introduces it; combined flags, cmdId and cmdNone
/// give ' ', meaning no letter is required.
/// </summary>
private static char GetPrefixChar(ShowData.SearchScope ce)
{
switch (ce)
{
case ShowData.SearchScope.cmdFixture: return 'f';
case ShowData.SearchScope.cmdGroup: return 'g';
case ShowData.SearchScope.cmdStaticState: return 's';
case ShowData.SearchScope.cmdCue: return 'c';
case ShowData.SearchScope.cmdCueList: return 'l';
default: return ' ';
} // end switch
}
/// <summary>
/// Parses one item reference at index and returns a ParseResult. On ok, index is past the item,
/// nextExpected holds the parsed kind and returnedObj holds the object. parseLen tells the caller
/// how much of the input was valid.
/// </summary>
private static ParseResult ParseItem(string cmdStr, ref int index, out int parseLen, out string errStr, ArrayList listContents, out object returnedObj, ref ShowData.SearchScope nextExpected, bool canReturnValue)
{
returnedObj = null;
int remainLen = cmdStr.Length - index;
string compPrefix = String.Empty;
bool wantNumber = true;
parseLen = 0;
ShowData.SearchScope com_cmd_type;
char actChar = Char.ToLower(cmdStr[index]);
char expectedChar = GetPrefixChar(nextExpected);
int searchStartIdx = index + 1;
TokenMode mode = TokenMode.prefixed;
errStr = String.Empty;
// TryHandleKeyword looks at the whole command line, not at index; a known keyword returns ok with
// returnedObj null, and it runs only when canReturnValue is true.
if (TryHandleKeyword(cmdStr, ref errStr, canReturnValue) == true)
return (ParseResult.ok);
// When a kind is expected, as for the second end after "f3/", a bare number or a '#' label is
// taken as that kind, so "f3/7" reads 7 as a fixture; any other letter is an error.
if (expectedChar != ' ')
{
if (actChar == '#' || Char.IsDigit(actChar))
{
actChar = expectedChar;
searchStartIdx = index;
mode = TokenMode.number;
}
else if (actChar != expectedChar)
{
errStr = StringDecoder.DecryptString(-580180254);
return (ParseResult.err);
}
}
switch (actChar)
{
case '#':
com_cmd_type = ShowData.SearchScope.cmdId;
searchStartIdx = index;
mode = TokenMode.label;
break;
// Fixtures and groups are parsed as int (wantNumber true); states, cues and cue lists are parsed
// as double so that numbers like 1.5 keep their decimal point.
case 'f': compPrefix = StringDecoder.DecryptString(-580180310);
wantNumber = true;
com_cmd_type = ShowData.SearchScope.cmdFixture;
break;
case 'g': compPrefix = StringDecoder.DecryptString(-580161828);
wantNumber = true;
com_cmd_type = ShowData.SearchScope.cmdGroup;
break;
case 's': compPrefix = StringDecoder.DecryptString(-580180292);
wantNumber = false;
com_cmd_type = ShowData.SearchScope.cmdStaticState;
break;
case 'c': compPrefix = StringDecoder.DecryptString(-580180416);
wantNumber = false;
com_cmd_type = ShowData.SearchScope.cmdCue;
break;
case 'l': compPrefix = StringDecoder.DecryptString(-580180394);
wantNumber = false;
com_cmd_type = ShowData.SearchScope.cmdCueList;
break;
default:
// A leading digit with no expected kind is a fixture number, so "12@50" addresses fixture 12.
if (Char.IsDigit(actChar)) // wildcard selection
{
compPrefix = StringDecoder.DecryptString(-580180310);
wantNumber = true;
com_cmd_type = ShowData.SearchScope.cmdFixture;
searchStartIdx = index;
mode = TokenMode.number;
}
else
{
com_cmd_type = ShowData.SearchScope.cmdNone;
}
break;
}
// Only a single character is left, as in "f": index moves past it, candidates of that kind are
// listed, and TryParseCommand then adds the keywords for that letter.
if (remainLen == 1)
{
errStr = StringDecoder.DecryptString(-580180392) + compPrefix;
AddCandidates(listContents, com_cmd_type, com_cmd_type == ShowData.SearchScope.cmdId, true);
parseLen = 1;
index++;
return (ParseResult.missing_number);
}
// A prefix letter must be followed directly by a digit and '#' by a quote; for example "fx" gives
// bad_format with parseLen 1.
if ((mode == TokenMode.prefixed && !Char.IsDigit(cmdStr[index + 1])) || (mode == TokenMode.label && cmdStr[index + 1] != '\"'))
{
errStr = StringDecoder.DecryptString(-580180392) + compPrefix;
parseLen = 1;
return (ParseResult.bad_format);
}
int numDig = -1;
double val = -1.0;
if (cmdStr[searchStartIdx] == '#')
{
// The label route lets ParseLabel move searchStartIdx, which then becomes index, and the kind
// FindItem settled on replaces nextExpected even when nothing was found.
returnedObj = ParseLabel(cmdStr, ref searchStartIdx, out parseLen, out errStr, listContents, ref com_cmd_type);
index = searchStartIdx;
nextExpected = com_cmd_type;
if (returnedObj != null)
return (ParseResult.ok);
else
return (ParseResult.not_found);
}
else if (Char.IsDigit(cmdStr[searchStartIdx]))
{
// Look for the level modification that may wait behind the number
int cglml = CommandParser.FindNumberEnd(cmdStr, searchStartIdx, !wantNumber);
bool isParsableNum;
if (wantNumber == true)
isParsableNum = int.TryParse((cmdStr).Substring(searchStartIdx, cglml - searchStartIdx), out numDig);
else
isParsableNum = double.TryParse((cmdStr).Substring(searchStartIdx, cglml - searchStartIdx), out val);
if (isParsableNum == false)
{
errStr = StringDecoder.DecryptString(-580180460) + compPrefix + StringDecoder.DecryptString(-580180433);
AddCandidates(listContents, com_cmd_type, false, true);
parseLen = searchStartIdx - index;
return (ParseResult.err);
}
// Fetch return value if we need to
switch (com_cmd_type)
{
case ShowData.SearchScope.cmdFixture:
// Typed fixture numbers are one based and ids zero based, so "f12" looks up id 11; val keeps the
// typed number for the error message.
returnedObj = AppController.ActiveProject().FindFixtureById(numDig - 1);
val = numDig;
break;
case ShowData.SearchScope.cmdGroup:
returnedObj = AppController.ActiveProject().GetFixtureGroupByNumber(numDig);
val = numDig;
break;
case ShowData.SearchScope.cmdStaticState:
returnedObj = AppController.ActiveProject().GetStaticState(val);
break;
case ShowData.SearchScope.cmdCue:
returnedObj = AppController.ActiveProject().GetCue(val);
break;
case ShowData.SearchScope.cmdCueList:
returnedObj = AppController.ActiveProject().GetCueList(val);
break;
// cmdFixtureOrGroup, like any scope not listed, leaves returnedObj null, which is reported as
// not_found below.
case ShowData.SearchScope.cmdFixtureOrGroup:
break;
}
if (returnedObj == null)
{
if (compPrefix.Length > 0)
{
// Capitalises the first letter of the prefix text at the start of the message.
errStr = compPrefix.Substring(0, 1).ToUpper() + compPrefix.Substring(1) + StringDecoder.DecryptString(-580180533) + val.ToString() + StringDecoder.DecryptString(-580180516);
}
AddCandidates(listContents, com_cmd_type, false, true);
// parseLen covers only the text before the number, so the unresolved number is not counted as
// valid input.
parseLen = searchStartIdx - index;
return (ParseResult.not_found);
}
// update parameters for return
parseLen = cglml - index;
index = cglml;
nextExpected = com_cmd_type;
errStr = String.Empty;
return (ParseResult.ok);
}
else
{
errStr = String.Empty;
return (ParseResult.err);
}
}
/// <summary>
/// Reads the attribute name after '.', up to the next '@', a space or the end, and checks it
/// against the fixture or group in firstObj. On success index moves to the end of the name and
/// limitItRange takes the attribute's min and max levels. On failure errStr is set, index stays,
/// and the attribute names of the fixture, or of every group member, are listed. The name is
/// returned in both cases.
/// </summary>
private static string ParseAttribute(string cmdStr, ref int index, out int parseLen, out string errStr, ArrayList listContents, object firstObj, out LevelRange limitItRange)
{
string n = cmdStr;
int nn = n.IndexOfAny(new char[] { '@', ' ' }, index);
int cglml = (nn < 0) ? cmdStr.Length : nn;
errStr = String.Empty;
// The default range of 0 to 1 stays when the attribute is not found.
limitItRange = new LevelRange();
int sLength = cglml - index;
parseLen = sLength;
string sAttribName = (sLength > 0) ? cmdStr.Substring(index, sLength) : String.Empty;
// For objects that are neither fixture nor group, no check is made and the name is accepted as
// typed.
if (firstObj is LimeLight.LLDataStructure.Fixture)
{
LimeLight.LLDataStructure.Fixture f = (LimeLight.LLDataStructure.Fixture)firstObj;
Channel ra = f.GetAttrib(sAttribName);
if (ra != null)
limitItRange = new LevelRange(ra);
if (sAttribName == String.Empty || ra == null)
{
errStr = StringDecoder.DecryptString(-580180490) + sAttribName + StringDecoder.DecryptString(-580180607);
AddAttributeNames(listContents, f);
return (sAttribName);
}
}
else if (firstObj is LimeLight.LLDataStructure.fixtureGroup)
{
LimeLight.LLDataStructure.fixtureGroup grp = (LimeLight.LLDataStructure.fixtureGroup)firstObj;
Channel ra = grp.GetAttribByName(sAttribName);
if (ra != null)
limitItRange = new LevelRange(ra);
if (sAttribName == String.Empty || ra == null)
{
errStr = StringDecoder.DecryptString(-580180490) + sAttribName + StringDecoder.DecryptString(-580180558);
foreach (FixtureItem f in grp)
{
AddAttributeNames(listContents, f.Fixture);
}
return (sAttribName);
}
}
errStr = String.Empty;
index = cglml;
return (sAttribName);
}
/// <summary>
/// Reads the level after '@' or a space, with index on that character, and returns it scaled, or -1
/// with errStr. A numeric level may carry a unit letter right after the number; a word level (two
/// decoded words) maps to the max or min of limitItRange.
/// </summary>
private static float ParseLevel(string cmdStr, ref int index, out int parseLen, out string errStr, ArrayList listContents, LevelRange limitItRange)
{
errStr = String.Empty;
// Reading cmdStr[index + 1] needs a following character; TryParseCommand checks for one before
// calling.
if (cmdStr[index] == '@' && Char.IsDigit(cmdStr[index + 1]))
{
int lenAdjust = 0;
char modType = DefaultUnit;
int cglml = CommandParser.FindNumberEnd(cmdStr, index + 1, true);
// Any non-space character where the number stops is taken as the unit and consumed; otherwise
// DefaultUnit applies. For "@50%" at index 0, cglml is 3, the unit is '%', index ends at 4 and the
// result is 0.5.
if (cglml < cmdStr.Length && cmdStr[cglml] != ' ')
{
modType = char.ToLower(cmdStr[cglml]);
lenAdjust = 1;
}
float val;
if (float.TryParse((cmdStr).Substring(index + 1, cglml - index - 1), out val) == false)
{
errStr = StringDecoder.DecryptString(-580180629);
parseLen = 0;
return (-1);
}
parseLen = cglml + lenAdjust - index;
index = cglml + lenAdjust;
// '%' divides by 100, 'd' keeps the value, and 'v' divides by 255, so "@255" with the default unit
// gives 1.0; 'c' is refused with an error.
switch (modType)
{
case '%': return ((float)val / (float)100.0);
case 'd': return val;
case 'c': errStr = StringDecoder.DecryptString(-580180723); return (-1);
case 'v': return ((float)val / (float)255.0);
// For other stop characters, such as the '/' in "@50/", the character is given back (parseLen one
// less, index at the number end) and unit suggestions are listed.
default:
errStr = StringDecoder.DecryptString(-580180789);
parseLen--;
index = cglml;
listContents.Add(StringDecoder.DecryptString(-580175285));
listContents.Add(StringDecoder.DecryptString(-580180760));
listContents.Add(StringDecoder.DecryptString(-580180752));
listContents.Add(StringDecoder.DecryptString(-580162333));
return (-1);
} // end switch
}
else if ((cmdStr[index]) == ' ' || (cmdStr[index]) == '@')
{
int tmpIdx = cmdStr.IndexOf(' ', index + 1);
if (tmpIdx < 0)
tmpIdx = cmdStr.Length;
string tmpStr = (cmdStr).Substring(index + 1, tmpIdx - index - 1).ToLower();
parseLen = tmpStr.Length;
index = tmpIdx;
if (tmpStr == (StringDecoder.DecryptString(-580180744)) == true)
return (limitItRange.MaxLevel);
if (tmpStr == (StringDecoder.DecryptString(-580180849)) == true)
return (limitItRange.MinLevel);
}
errStr = StringDecoder.DecryptString(-580180843);
parseLen = 0;
listContents.Add(StringDecoder.DecryptString(-580180809));
listContents.Add(StringDecoder.DecryptString(-580180803));
return (-1);
}
/// <summary>
/// Checks what follows the level. The end of input is ok. A space followed by exactly one of three
/// decoded words gives returned_closing, returned_flood or returned_state and consumes the rest of
/// the line. Anything else is an error with suggestions, which differ for static states.
/// </summary>
private static SeparatorKind ParseModifier(string cmdStr, ref int index, out int parseLen, out string errStr, ArrayList listContents, bool isStaticState)
{
errStr = String.Empty;
parseLen = 0;
if (index >= cmdStr.Length)
{
return (SeparatorKind.ok);
}
// According to specification, there comes a modifier at this point
if (cmdStr[index] == ' ')
{
if (index + 1 < cmdStr.Length)
{
// The whole rest of the line must equal the word, so any text after it makes the match fail.
string tmpStr = (cmdStr).Substring(index + 1).ToLower();
if (tmpStr == StringDecoder.DecryptString(-580179989) == true)
{
index = cmdStr.Length;
parseLen = tmpStr.Length + 1;
return (SeparatorKind.returned_closing);
}
else if (tmpStr == StringDecoder.DecryptString(-580179996) == true)
{
index = cmdStr.Length;
parseLen = tmpStr.Length + 1;
return (SeparatorKind.returned_flood);
}
else if (tmpStr == StringDecoder.DecryptString(-580180926) == true)
{
index = cmdStr.Length;
parseLen = tmpStr.Length + 1;
return (SeparatorKind.returned_state);
}
}
errStr = StringDecoder.DecryptString(-580180920); // modifier expected
if (isStaticState == true)
listContents.Add(StringDecoder.DecryptString(-580180877));
else
{
listContents.Add(StringDecoder.DecryptString(-580180871));
listContents.Add(StringDecoder.DecryptString(-580180992));
}
return (SeparatorKind.err);
}
// A character other than a space directly after the level is an error with its own message and two
// suggestions.
errStr = StringDecoder.DecryptString(-580180969);
listContents.Add(StringDecoder.DecryptString(-580179003));
listContents.Add(StringDecoder.DecryptString(-580178997));
return (SeparatorKind.err);
}
/// <summary>
/// Applies a level to a static state or cue. If cueBindings already holds an item for the same
/// object by reference, level 0 removes it from the master cue and from the list, and any other
/// level rescales its levels. Otherwise every level of the source gets scale val; a static state
/// with the returned_state modifier is merged into the primary state, and anything else is inserted
/// as a new cue item and remembered.
/// </summary>
private static void ApplyToLevelSource(float val, Fixture2 cs, SeparatorKind resultOfFindSttNmp)
{
foreach (CueBinding org in cueBindings)
{
if (object.ReferenceEquals(org.GetResolvedSource(), cs))
{
if (val == 0)
{
AppController.Show.GetMasterCue().RemoveItem(org);
// Removing from cueBindings inside its own foreach is followed right away by the return below, so
// the loop never moves on to another element.
cueBindings.Remove(org);
}
else
{
foreach (FixtureSetting hel in org.GetResolvedSource().GetLevels())
hel.scale = val;
}
return; // we can leave the function if the component already is in the list
}
}
// A new source is still added when val is 0, with all its scales set to 0.
foreach (FixtureSetting hel in cs.GetLevels())
hel.scale = val;
if ((resultOfFindSttNmp == SeparatorKind.returned_state) && (cs is LimeLight.LLDataStructure.StaticState))
{
AppController.Show.PrimaryState.MergeStaticState((LimeLight.LLDataStructure.StaticState)cs);
return;
}
cueBindings.Add(AppController.Show.InsertCueItem(cs));
}
/// <summary>
/// Finds the lowest StartValue and highest EndValue over all segments of all layers, for the
/// out-of-range message; segments 0-127 and 128-255 give 0..255. The start values 255 and 0 mean a
/// channel without segments reports 255..0.
/// </summary>
private static ChannelRange GetDmxRange(Channel ra)
{
int minVal = 255;
int maxVal = 0;
foreach (AttributeEditorBase sr in ra.GetLayers())
{
foreach (ValueRange p in sr.segments)
{
if (p.StartValue < minVal)
minVal = p.StartValue;
if (p.EndValue > maxVal)
maxVal = p.EndValue;
}
}
return (new ChannelRange(minVal, maxVal, new ValueRange()));
}
/// <summary>
/// Sets one attribute of a fixture in the primary state from a level between 0 and 1. For the
/// all-attributes key it first calls itself once per attribute of the fixture type, with that
/// attribute's title as the name, and then goes on with the key itself. The name is lower-cased and
/// matched by GetAttribByStart, so the start of a title can select an attribute; an unmatched name
/// returns with an empty returnStr.
/// </summary>
private static void ApplyToFixture(float val, LimeLight.LLDataStructure.Fixture fix, string s_compPrefix, out string returnStr, SeparatorKind resultOfFindSttNmp)
{
if (s_compPrefix == allAttributesKey)
{
foreach (Channel ra in fix.FixtureType.GetAttributes())
ApplyToFixture(val, fix, ra.GetTitle(), out returnStr, resultOfFindSttNmp);
}
returnStr = string.Empty;
{
Channel ra = null;
if ((s_compPrefix != null) && (s_compPrefix != String.Empty))
{
ra = fix.GetAttribByStart(s_compPrefix.ToLower());
if (ra == null)
return;
// For the attribute whose title equals one decoded name, the level only chooses a value: level 0
// takes its first layer's value and any other level its second layer's value.
if (ra.GetTitle() == StringDecoder.DecryptString(-580178991))
{
if (val == 0)
val = ((AttributeEditorBase)ra.GetLayers()[0]).GetValue();
else
val = ((AttributeEditorBase)ra.GetLayers()[1]).GetValue();
}
else // not a state
val = ra.GetValueAt((int)(val * 255)); // convert the given value to a dmx representing value
}
// A value outside the channel's min and max level yields a message naming the fixture type, the
// attribute and the range from GetDmxRange, and the fixture is left unchanged.
if ((val < ra.GetMinLevel()) || (val > ra.GetMaxLevel()))
{
ChannelRange r = GetDmxRange(ra);
returnStr = fix.FixtureTypeName + StringDecoder.DecryptString(-580162011) + ra.GetTitle()
+ StringDecoder.DecryptString(-580178976) + r.StartChannel.ToString() + StringDecoder.DecryptString(-580179065) + r.EndChannel.ToString();
return;
}
else
{
// A result of 0 removes the attribute's level from the primary state instead of storing a zero.
if (val == 0)
AppController.Show.PrimaryState.RemoveLevel(fix, ra.Index);
else
{
Span lla = new Span(val);
FixtureSetting hel = new FixtureSetting(fix, ra.GetTitle(), lla);
hel.scale = 1f;
AppController.Show.PrimaryState.AddLevel(hel);
}
// After the level is set, the closing modifier drives the special attribute with 0 (first layer
// value) and flood with 1 (second layer value); these calls pass ok, so they go no deeper.
if (resultOfFindSttNmp == SeparatorKind.returned_closing)
{
ApplyToFixture((float)0.0, fix, StringDecoder.DecryptString(-580178991), out returnStr, SeparatorKind.ok);
}
else if (resultOfFindSttNmp == SeparatorKind.returned_flood)
{
ApplyToFixture((float)1.0, fix, StringDecoder.DecryptString(-580178991), out returnStr, SeparatorKind.ok);
}
}
}
}
/// <summary>
/// Recognises keywords by the first space-separated word, lower-cased, with two accepted spellings
/// each. It returns true for any known keyword, whether it ran (execute) or was only checked, and
/// even when an argument error was put in errStr; it returns false with a message otherwise.
/// Because ParseItem calls it on the whole line, a known first word makes the whole command a
/// keyword command.
/// </summary>
private static bool TryHandleKeyword(string cmdStr, ref string errStr, bool execute)
{
string[] parts = cmdStr.Split(new char[] { ' ' });
int upper = parts.GetUpperBound(0);
string keyword = parts[0].ToLower();
if (keyword == StringDecoder.DecryptString(-580179051) || keyword == StringDecoder.DecryptString(-580179046))
{
if (execute)
{
bool closed = false;
// Every MDI child of the main window whose Name matches the decoded name is closed; the message is
// set only if none matched.
foreach (Form form in FormManager.GetMainWindow().MdiChildren)
{
if (form.Name == StringDecoder.DecryptString(-580179249))
{
form.Close();
closed = true;
}
}
if (!closed)
errStr = StringDecoder.DecryptString(-580179238);
}
return (true);
}
if (keyword == StringDecoder.DecryptString(-580169344) || keyword == StringDecoder.DecryptString(-580179038))
{
// This keyword needs at least a name after it; without one, only the message is set.
if (upper == 0)
{
errStr = StringDecoder.DecryptString(-580179266) + parts[0].ToUpper() + StringDecoder.DecryptString(-580179377);
return (true);
}
string name = parts[1];
string description = (upper >= 2) ? parts[2] : String.Empty;
// A name that contains the marker text AddCandidates wraps labels in may span several words. Words
// are joined with a decoded separator until one ends with the marker, Remove then drops the last
// character and the markers are stripped. All words after that form the description.
if (name.Contains(StringDecoder.DecryptString(-580181206)))
{
name = String.Empty;
description = String.Empty;
int n = 1;
for (; n <= upper; n++)
{
name = name + parts[n] + StringDecoder.DecryptString(-580159515);
if (parts[n].EndsWith(StringDecoder.DecryptString(-580181206)))
{
name = name.Remove(name.Length - 1);
break;
}
}
name = name.Replace(StringDecoder.DecryptString(-580181206), String.Empty);
// n still points at the word that ended the name, so n++ starts the description after it; if no
// word ended with the marker, n is already past upper and the description stays empty.
n++;
for (; n <= upper; n++)
{
description = description + parts[n] + StringDecoder.DecryptString(-580159515);
}
if (description.Length > 0)
{
description = description.Remove(description.Length - 1);
description = description.Replace(StringDecoder.DecryptString(-580181206), String.Empty);
}
}
if (execute)
{
// The snapshot is stored under the next free static state number with the parsed name and
// description.
AppController.Show.CommitSnapshot(false, AppController.ActiveProject().GetNextStaticStateNumber(), name, description, true);
}
return (true);
}
if (keyword == StringDecoder.DecryptString(-580179031) || keyword == StringDecoder.DecryptString(-580179015))
{
if (upper == 0 || parts[1].Length < 1)
{
errStr = StringDecoder.DecryptString(-580179266) + parts[0].ToUpper() + StringDecoder.DecryptString(-580179335);
return (true);
}
if (execute)
{
// The group name is the line with the keyword text and the marker text removed; Remove(0, 1) then
// drops the one character left between keyword and name. Replace removes every occurrence of the
// keyword text, not only the first.
string groupName = cmdStr.Replace(parts[0], String.Empty).Replace(StringDecoder.DecryptString(-580181206), String.Empty);
groupName = groupName.Remove(0, 1);
LimeLight.LLDataStructure.fixtureGroup grp = new LimeLight.LLDataStructure.fixtureGroup(AppController.ActiveProject().GetNextFixtureGroupNumber(), groupName);
AppController.ActiveProject().AddFixtureGroup(grp);
AppController.AutoSaveIfNeeded();
}
return (true);
}
if (keyword == StringDecoder.DecryptString(-580179136) || keyword == StringDecoder.DecryptString(-580179106))
{
// The remaining keywords take no arguments and only call their action when execute is true.
if (execute && RefreshAction != null)
RefreshAction();
return (true);
}
if (keyword == StringDecoder.DecryptString(-580179100) || keyword == StringDecoder.DecryptString(-580179073))
{
if (execute)
AppController.Show.ClearPrimary();
return (true);
}
if (keyword == StringDecoder.DecryptString(-580179194) || keyword == StringDecoder.DecryptString(-580179181))
{
if (execute)
AppController.Show.ClearAll();
return (true);
}
if (keyword == StringDecoder.DecryptString(-580179174) || keyword == StringDecoder.DecryptString(-580179157))
{
if (execute)
AppController.SaveCurrentProject();
return (true);
}
if (keyword == StringDecoder.DecryptString(-580179150) || keyword == StringDecoder.DecryptString(-580179257))
{
if (execute)
Help.ShowHelp(FormManager.GetMainWindow(), AppController.Paths.GetScriptsFolder(), HelpNavigator.TopicId, StringDecoder.DecryptString(-580179435));
return (true);
}
// An unknown first word sets a message and returns false, so ParseItem goes on to parse an item.
errStr = StringDecoder.DecryptString(-580179429);
return (false);
}
/// <summary>
/// Parses a single command and executes it if requested.
/// </summary>
/// <param name="cmdStr">The Command</param>
public static bool TryParseCommand(string cmdStr, out string errStr, System.Collections.ArrayList listContents, bool exceuteCommand, out string lastCorrectCommandPart)
{
// Both outputs are reset on every call, so the list only holds suggestions from this call.
lastCorrectCommandPart = String.Empty;
listContents.Clear();
if (cmdStr.Length == 0)
{
errStr = StringDecoder.DecryptString(-580179403);
AddAllCommands(listContents);
return (false);
}
int idx = 0;
int parseLen;
// ce starts as cmdId, for which GetPrefixChar gives no required letter, so the first item may use
// any prefix.
ShowData.SearchScope ce = ShowData.SearchScope.cmdId;
object firstObj = null;
ParseResult res1 = ParseItem(cmdStr, ref idx, out parseLen, out errStr, listContents, out firstObj, ref ce, exceuteCommand);
if (res1 != ParseResult.ok)
{
// correct command name part, if existant
lastCorrectCommandPart = cmdStr.Substring(0, parseLen);
// err and not_found have already set their message in ParseItem; the other results choose which
// suggestions to add here.
if (res1 == ParseResult.err || res1 == ParseResult.not_found)
return (false);
switch (res1)
{
case ParseResult.none:
AddAllCommands(listContents);
return (false);
case ParseResult.missing_number:
AddCommandsFor(listContents, cmdStr[0]);
return (false);
case ParseResult.bad_format:
return (false);
}
// Only results not handled above get here; the valid-part text is cleared and parsing goes on.
lastCorrectCommandPart = String.Empty;
}
// Input that ends after the item sets a message and lists follow-up suggestions, with two more for
// fixtures and groups, and returns false.
if (idx >= cmdStr.Length) // if only one Fixture or one Group will be printed to the screen, we are finished
{
errStr = StringDecoder.DecryptString(-580179429);
listContents.Add(StringDecoder.DecryptString(-580179506));
listContents.Add(StringDecoder.DecryptString(-580180809));
listContents.Add(StringDecoder.DecryptString(-580180803));
if (firstObj is Fixture || firstObj is LimeLight.LLDataStructure.fixtureGroup)
{
listContents.Add(StringDecoder.DecryptString(-580172907));
listContents.Add(StringDecoder.DecryptString(-580162011));
}
return (false);
} // end if
// '>' adds the item to a group; AssignToGroup finds the target itself from the first '>' in the
// line. Since '>' matches none of the later separators, the method then goes on to return true.
if (cmdStr[idx] == '>')
{
if (exceuteCommand == true)
{
if (firstObj is Fixture)
{
AssignToGroup(cmdStr, (Fixture)firstObj, out errStr);
}
if (firstObj is LimeLight.LLDataStructure.fixtureGroup)
{
AssignToGroup(cmdStr, (LimeLight.LLDataStructure.fixtureGroup)firstObj, out errStr);
}
}
}
// process the range, if there is one
if (cmdStr[idx] == '/')
{
int curIdx;
// idx moves past '/', and curIdx keeps the start of the second item for lastCorrectCommandPart.
curIdx = ++idx;
if (idx >= cmdStr.Length)
{
errStr = StringDecoder.DecryptString(-580179498);
AddCandidates(listContents, ce, false, true);
return (false);
}
// get Range parameters
object secondObj;
// ce still holds the first item's kind, so the second end must be a bare number or an item of that
// kind, as in "g2/5".
ParseResult res = ParseItem(cmdStr, ref idx, out parseLen, out errStr, listContents, out secondObj, ref ce, exceuteCommand);
if (res != ParseResult.ok)
{
lastCorrectCommandPart = cmdStr.Substring(curIdx, parseLen);
return (false);
}
firstObj = BuildRange(firstObj, secondObj, out errStr);
if (firstObj == null)
return (false);
// From here on the range counts as a group, so '.attr@level' applies to each fixture in it.
ce = ShowData.SearchScope.cmdGroup;
if (exceuteCommand == true)
{
// If a '>' assignment follows the range and succeeds, the method stops here and returns false,
// with errStr holding the group message.
if (AssignToGroup(cmdStr, (LimeLight.LLDataStructure.fixtureGroup)firstObj, out errStr) == true)
return (false);
}
}
if (idx >= cmdStr.Length)
{
errStr = StringDecoder.DecryptString(-580179429);
listContents.Add(StringDecoder.DecryptString(-580179506));
listContents.Add(StringDecoder.DecryptString(-580180809));
listContents.Add(StringDecoder.DecryptString(-580180803));
if (firstObj is Fixture || firstObj is LimeLight.LLDataStructure.fixtureGroup)
{
listContents.Add(StringDecoder.DecryptString(-580162011));
}
return (false);
} // end if
// handle Limits
LevelRange torrParam = new LevelRange();
// Without a '.attribute' part, the level goes to all attributes through the all-attributes key.
string s_compPrefix = allAttributesKey;
// Only fixtures, groups and ranges have attributes; for other kinds a '.' is an error. A decimal
// point such as the one in "c1.5" was already used up by FindNumberEnd.
if (cmdStr[idx] == '.')
{
switch (ce)
{
case ShowData.SearchScope.cmdFixture:
case ShowData.SearchScope.cmdGroup:
{
idx++;
int curIdx = idx;
s_compPrefix = ParseAttribute(cmdStr, ref idx, out parseLen, out errStr, listContents, firstObj, out torrParam);
if (errStr != String.Empty)
{
lastCorrectCommandPart = cmdStr.Substring(curIdx, parseLen);
return (false);
}
break;
} // end case cmdFixture, cmdGroup
default:
{
errStr = StringDecoder.DecryptString(-580179581);
return (false);
} // end default
} // end switch
} // end if searching for attribute
// Input that ends after the attribute name is incomplete and gets the level suggestions.
if (idx >= cmdStr.Length)
{
errStr = StringDecoder.DecryptString(-580179429);
listContents.Add(StringDecoder.DecryptString(-580179506));
listContents.Add(StringDecoder.DecryptString(-580180809));
listContents.Add(StringDecoder.DecryptString(-580180803));
return (false);
} // end if
// get modification to attrib
if ((cmdStr[idx] == '@') || (cmdStr[idx] == ' '))
{
int curIdx = idx;
// A trailing '@' or space lists values of the chosen attribute, or of all attributes, through
// AddAttributeValues. An attribute that was named but is not found is an error instead, and if
// nothing was listed two fixed suggestions are added.
if (idx + 1 >= cmdStr.Length)
{
errStr = StringDecoder.DecryptString(-580179625);
if (firstObj is IAttributeSource)
{
if ((((IAttributeSource)firstObj).GetAttrib(s_compPrefix) == null) && (s_compPrefix != allAttributesKey))
{
errStr = StringDecoder.DecryptString(-580179602);
return (false);
}
AddAttributeValues(listContents, s_compPrefix, (IAttributeSource)firstObj);
} // end if
if (listContents.Count == 0)
{
listContents.Add(StringDecoder.DecryptString(-580179699));
listContents.Add(StringDecoder.DecryptString(-580170089));
}
return (false);
}
// Once we have executed so far, we will add the last information need to apply the operation
float level = ParseLevel(cmdStr, ref idx, out parseLen, out errStr, listContents, torrParam);
// ParseLevel returns -1 on every failure, and a parsed level cannot be negative because it must
// start with a digit.
if (level < 0)
{
lastCorrectCommandPart = cmdStr.Substring(curIdx, parseLen);
return (false);
}
// may be followed by a modifier
curIdx = idx;
// Static states get their own modifier suggestions.
SeparatorKind fyr = ParseModifier(cmdStr, ref idx, out parseLen, out errStr, listContents, ce == ShowData.SearchScope.cmdStaticState);
if (fyr == SeparatorKind.err)
{
lastCorrectCommandPart = cmdStr.Substring(curIdx, parseLen);
return (false);
}
// Execute what was parsed
if (exceuteCommand == true)
{
// For groups, each member goes through ApplyToFixture, and the loop stops at the first
// out-of-range message, so members already handled keep their new levels.
switch (ce)
{
case ShowData.SearchScope.cmdFixture:
ApplyToFixture(level, (LimeLight.LLDataStructure.Fixture)firstObj, s_compPrefix, out errStr, fyr);
if (errStr != string.Empty)
return (false);
break;
case ShowData.SearchScope.cmdGroup:
foreach (FixtureItem fcp in ((LimeLight.LLDataStructure.fixtureGroup)firstObj))
{
ApplyToFixture(level, fcp.Fixture, s_compPrefix, out errStr, fyr);
if (errStr != string.Empty)
return (false);
}
break;
// States and cues go through ApplyToLevelSource, which records them in cueBindings.
case ShowData.SearchScope.cmdStaticState:
case ShowData.SearchScope.cmdCue:
ApplyToLevelSource(level, (Fixture2)firstObj, fyr);
break;
// A cue list cannot take a level: only a message is set, and the method still returns true.
case ShowData.SearchScope.cmdCueList:
errStr = StringDecoder.DecryptString(-580179692);
break;
} // end switch
} // end if exceuteCommand
} // end if found @ / ' '
// true is returned here, also when the character at idx matches none of the separators checked
// above.
return (true);
}
/// <summary>
/// Collects all the matching information for a given beginning of a command
/// </summary>
private static void AddAttributeValues(ArrayList cmdList, string sCompPrefix, IAttributeSource source)
{
// With all attributes, a fixture lists the values of every attribute of its type, while any other
// source lists only attributes whose blend mode is dimmer.
if (sCompPrefix == allAttributesKey)
{
Fixture f = source as Fixture;
if (f != null)
{
foreach (Channel ra in f.FixtureType.GetAttributes())
{
AddChannelValues(cmdList, ra);
}
}
else
{
int ctl = source.GetAttribCount();
for (int n3 = 0; n3 < ctl; n3++)
{
Channel fra = source.GetAttrib(n3);
if (fra.GetBlendMode() == AttribLevelType.dimmer)
{
AddChannelValues(cmdList, fra);
}
} // end for
return;
}
}
else
{
// With a named attribute, only that attribute's values are listed.
Channel ra = source.GetAttrib(sCompPrefix);
AddChannelValues(cmdList, ra);
}
}
/// <summary>
/// For each source track of the channel, adds one checked suggestion per swatch: its channel number
/// as text, its color value as note, plus image and display color. Palette type 0 uses
/// GetThirdChannel and other types GetFirstChannel.
/// </summary>
private static void AddChannelValues(ArrayList cmdList, Channel ra)
{
List<int> sorted = new List<int>();
for (int n201 = 0; n201 < ra.GetSourceCount(); n201++)
{
LevelTrack s1r = ra.GetSourceAt(n201);
foreach (ColorSwatch q1r in s1r)
{
int tmp2 = ((int)s1r.GetPaletteType() == 0) ? q1r.GetThirdChannel() : q1r.GetFirstChannel();
// we add all attributes that can be used at this position
SortableItem lli = new SortableItem(tmp2.ToString());
lli.Note = StringDecoder.DecryptString(-580159515) + q1r.GetColorValue();
if (q1r is ImageSwatch)
lli.SetImage(((ImageSwatch)q1r).GetBitmap());
lli.ForeColor = q1r.GetDisplayColor();
lli.Checked = true;
// Binary search in the sorted list
int ic = sorted.BinarySearch(tmp2);
if (ic < 0)
{
cmdList.Add(lli);
sorted.Insert(~ic, tmp2);
}
} // end foreach
} // end for
}
/// <summary>
/// Adds a fixture or a whole group to the group named after the first '&gt;' in the line, creating
/// that group when nothing matches. It returns false without a message when '&gt;' is at position 0
/// or 1 or nothing follows it; otherwise it returns true with a message ending in the group's
/// number.
/// </summary>
private static bool AssignToGroup(string cmdStr, IAttributeSource source, out string errStr)
{
errStr = string.Empty;
int bpi = cmdStr.IndexOf('>');
if (bpi < 2)
return (false);
string sbs = cmdStr.Substring(bpi + 1);
sbs = sbs.Trim();
if (sbs.Length == 0)
return (false);
int idx = 0;
int adl = 0;
string lbs = string.Empty;
object ret = null;
ShowData.SearchScope ce = ShowData.SearchScope.cmdNone;
LimeLight.LLDataStructure.fixtureGroup target = null;
// The target is first read as an item reference, such as "g4" or a '#' label, with execution off
// so a keyword is not run; only a group result counts. If that fails, the trimmed text is looked
// up as a group name.
if ((ParseItem(sbs, ref idx, out adl, out lbs, new ArrayList(), out ret, ref ce, false) == ParseResult.ok) && (ce == ShowData.SearchScope.cmdGroup) && (ret != null))
{
target = (LimeLight.LLDataStructure.fixtureGroup)ret;
}
if (target == null)
target = AppController.ActiveProject().FindGroupByName(sbs);
if (target == null)
{
// If neither matches, a new group takes the next free number and the whole text as its name, so
// "f3>Stage left" creates a group named Stage left.
LimeLight.LLDataStructure.fixtureGroup grp = new LimeLight.LLDataStructure.fixtureGroup(AppController.ActiveProject().GetNextFixtureGroupNumber(), sbs);
errStr = StringDecoder.DecryptString(-580179746) + grp.GetLevel().ToString();
AppController.ActiveProject().AddFixtureGroup(grp);
if (source is LimeLight.LLDataStructure.fixtureGroup)
{
grp.AddRange((LimeLight.LLDataStructure.fixtureGroup)source);
}
else
{
grp.addWithPos(new FixtureItem((LimeLight.LLDataStructure.Fixture)source));
}
}
else
{
if (source is LimeLight.LLDataStructure.fixtureGroup)
target.AddRange((LimeLight.LLDataStructure.fixtureGroup)source);
else
target.addWithPos(new FixtureItem((LimeLight.LLDataStructure.Fixture)source));
errStr = StringDecoder.DecryptString(-580179728) + target.GetLevel().ToString();
}
return (true);
}
/// <summary>
/// Lowest and highest level an attribute accepts; ParseLevel turns its two word levels into these
/// numbers, and the parameterless form gives 0 to 1 when no attribute was chosen.
/// </summary>
private sealed class LevelRange
{
public float MinLevel;
public float MaxLevel;
public LevelRange()
{
MinLevel = 0f;
MaxLevel = 1f;
}
public LevelRange(Channel ra)
{
MinLevel = ra.GetMinLevel();
MaxLevel = ra.GetMaxLevel();
}
}
}

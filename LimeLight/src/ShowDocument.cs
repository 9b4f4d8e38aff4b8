/*
 * Edits a show document built on FixtureDefinition and writes it to filePath as indented XML.
 * Setters only change in-memory fields. Save first copies a Short image into the images folder
 * when it lies outside it. It then writes header elements, slots and attribute groups, and appends
 * an Embed image as base64. A chain of private writers turns channels, editors, ranges and
 * palettes into nested elements, each closing what it opens. Static helpers map editor types to
 * tag strings and back, build editors from a tag, and merge bookmarks from every fixture file into
 * one export.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;

/// <summary>
/// The document of a show file.  It keeps the title, notes, image, slots and channels
/// and saves them to an XML file.
/// </summary>
public sealed class ShowDocument : FixtureDefinition {
/// <summary>
/// Holds the path passed to SetImageSource. copyImage and writeLLPImage read from it, and copyImage
/// repoints it at the copy once one is made.
/// </summary>
private string __sourceImagePath = string.Empty;
/// <summary>
/// Turns on attribute padding in writePalette and padValue. Nothing in this class assigns it after
/// this initializer.
/// </summary>
private static bool pryOut = true;

public ShowDocument() : base() {}

/// <summary>
/// Loads the whole file through the base constructor with LoadMode.Full.
/// </summary>
public ShowDocument(string fileName) : base(fileName, FixtureDefinition.LoadMode.Full) {}

public void SetTitle2(string someData) {
title=someData;
}

/// <summary>
/// The author text is kept in category, which Save writes as the first child of the root.
/// </summary>
public void SetAuthor(string someData) {
category=someData;
}

/// <summary>
/// imageName starts as the raw path, and an empty path skips the rest. For Short, a path under the
/// images folder becomes relative to that folder. A path outside it is named as if embedded while
/// imageSource stays Short, which is what later lets copyImage copy it. Embed names keep only the
/// file name, or for a standard image the path minus its first seven characters.
/// </summary>
public void SetImageSource(string image, FixtureDefinition.__ImageSource srcType) {
__sourceImagePath=image;
imageSource=srcType;
this.imageName=__sourceImagePath;
if (this.imageName!=string.Empty) {
bool forceEmbed=false;
if (srcType==FixtureDefinition.__ImageSource.Short) {
string newImageName;
if (getRelativeBasePath(__sourceImagePath, out newImageName)) {
this.imageName=newImageName;
} else {
forceEmbed=true;
}
}
if (srcType==FixtureDefinition.__ImageSource.Embed || forceEmbed) {
if (!isStandardImage(__sourceImagePath)) {
FileInfo fi= new FileInfo(__sourceImagePath);
this.imageName=fi.Name;
} else {
this.imageName=__sourceImagePath.Substring(7);
}
}
}
}

private bool isStandardImage(string pathName) {
return pathName.ToLower().StartsWith(StringDecoder.DecryptString(-580166891));
}

private bool isRelativeBasePath(string pathName) {
string newName;
return getRelativeBasePath(pathName, out newName);
}

/// <summary>
/// Compares the full path with the images folder as a case-insensitive prefix. On a match, ret is
/// the rest of the path: folder C:\Img\ and file c:\img\a\b.png give a\b.png. On no match, ret
/// stays the input and false is returned.
/// </summary>
private bool getRelativeBasePath(string pathName, out string ret) {
ret=pathName;
FileInfo fi= new FileInfo(pathName);
if (fi.FullName.ToLower().StartsWith(AppController.Paths.GetImagesFolder().ToLower()) ) {
ret = fi.FullName.Substring(AppController.Paths.GetImagesFolder().Length);
return true;
}
return false;
}

public void SetNote(string someData) {
notes=someData;
}

public void SetFilePath(string filePath) {
FileInfo fi= new FileInfo(filePath);
this.filePath=fi.FullName;
fileName=fi.Name;
}

/// <summary>
/// Removes every occurrence of each character of the filter string, one character per pass.
/// </summary>
public static string StripInvalidChars(string someName) {
string filterStr = StringDecoder.DecryptString(-580165865);
char c;
for (int i=0; i<filterStr.Length ; i++) {
c = filterStr[i];
someName = someName.Replace(c.ToString(), string.Empty);
}
return someName;
}
#region list functions
public void AddItem(int someData, string s) {
ChainEntry node= new ChainEntry();
node.label=s;
InsertItem(someData, node);
}

public void InsertItem(int someData, ChainEntry gtnNode) {
slots.InsertItem(someData, gtnNode);
}

/// <summary>
/// Zero or negative counts add nothing.
/// </summary>
public void AddEmptyItems(int numItems) {
if (numItems>0) {
for (int i= 0; i<numItems; i++) {
slots.AddItem(new ChainEntry());
}
}
}

public enum ChannelChange
{
    clear=0,
    remove=1
}
/// <summary>
/// Indexes outside 0..Count-1 are ignored. Clear keeps the slot and replaces its label with a fixed
/// text, so later indexes stay put. Remove shifts every later slot down by one.
/// </summary>
public void ApplyItemAction(int someData, ShowDocument.ChannelChange removeFlag) {
if (someData>=0 && someData < slots.Count) {
if (removeFlag==ShowDocument.ChannelChange.clear) {
slots.GetItem(someData).label=StringDecoder.DecryptString(-580165379);
} else {
// remove element
slots.RemoveAt(someData);
}
}
}

#endregion
#region channels
public void AddElement(Channel newChannel) {
// Appends by writing at index Length, which SetElementAt grows the array to reach.
SetElementAt((attributes==null? 0: attributes.Length), newChannel);
}

/// <summary>
/// When needed, the array grows to exactly someData+1. For example, length 3 and index 5 grow by 3
/// to length 6, leaving indexes 3 and 4 null. The channel's Source is then set to this document.
/// </summary>
public void SetElementAt(int someData, Channel channel) {
if (attributes==null) {
ResizeElements(someData+1);
} else if (someData>=attributes.Length) {
ResizeElements(someData+1-attributes.Length);
}
attributes[someData]=channel;
channel.Source=this;
}

/// <summary>
/// numItems is how many entries to add, not the new length, and values below 1 do nothing. Existing
/// channels keep their indexes.
/// </summary>
public void ResizeElements(int numItems) {
if (numItems<1) {
return;
}
if (attributes!=null) {
Channel[] tmp= new Channel[attributes.Length +numItems];
for (int i=0; i<attributes.Length; i++) {
tmp[i]=attributes[i];
}
attributes=tmp;
} else {
attributes= new Channel[numItems];
}
}
#endregion

/// <summary>
/// Copies the image to the images folder. Called internally when saving.
/// </summary>
private LightingException copyImage() {
string newImageName;
FileInfo imFI;
string fileBase, extension;
int i;

// Only a Short image lying outside the images folder is copied; relative and embedded images need
// no copy.
if (imageSource==FixtureDefinition.__ImageSource.Short && imageName!=string.Empty && !isRelativeBasePath(__sourceImagePath)) {
newImageName=AppController.Paths.GetImagesFolder() + imageName;
imFI= new FileInfo(newImageName);
fileBase = imFI.FullName.Substring(0, imFI.FullName.Length- imFI.Extension.Length);
extension = imFI.Extension;
i=1;
// Finds a free name by inserting a counter before the extension, trying 1, 2 and so on until no
// file of that name exists, so an existing image is never overwritten.
while (imFI.Exists) {
newImageName= fileBase + StringDecoder.DecryptString(-580161491) + i.ToString() + StringDecoder.DecryptString(-580161484) + extension;
imFI=new FileInfo(newImageName);
i++;
}
// On success the document points to the copy, so a later save finds it inside the images folder
// and does not copy again. A failure is returned rather than thrown, so Save can still write the
// XML.
try {
File.Copy(__sourceImagePath, newImageName);
imageName=imFI.Name;
__sourceImagePath= newImageName;
} catch(Exception e) {
return new LightingException(StringDecoder.DecryptString(-580165849), e);
}
}
return null;
}

/// <summary>
/// Saves the document to its file as XML.
/// </summary>
/// <param name="errorOut">true saves the file even when it holds no slots</param>
/// <param name="sourceCodeMode">true marks the file as source format</param>
/// <returns>a description of what failed, or an empty string</returns>
public string Save(bool errorOut, bool sourceCodeMode) {
string retVal=string.Empty;
bool hasImageError=false;
bool isLazyBitmap=false;
// Unless errorOut is true, a document without slots is refused before anything is written.
if (!errorOut) {
if (slots==null || slots.Count==0) {
return StringDecoder.DecryptString(-580165929);
}
}
// copyImage acts only on Short images and writeLLPImage only on Embed ones, so at most one of the
// two image errors can arise in one save.
LightingException fisb = copyImage();
if (fisb!=null) {
hasImageError=true;
retVal= fisb.Message + StringDecoder.DecryptString(-580165900) + fisb.InnerException.Message;
}
// Opens filePath for writing and replaces any existing file. A null encoding makes XmlTextWriter
// write UTF-8.
XmlTextWriter writer=new XmlTextWriter(filePath, null);
writer.Formatting= Formatting.Indented;
writer.WriteStartDocument();
if (!sourceCodeMode) {
writer.WriteComment(StringDecoder.DecryptString(-580165894));
} else {
writer.WriteComment(StringDecoder.DecryptString(-580165999));
}
writer.WriteStartElement(StringDecoder.DecryptString(-580165953));
writer.WriteAttributeString(StringDecoder.DecryptString(-580166079), 1.2f.ToString());
if (sourceCodeMode) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580166061), StringDecoder.DecryptString(-580161602));
}
writer.WriteElementString(StringDecoder.DecryptString(-580166044), category);
writer.WriteElementString(StringDecoder.DecryptString(-580167220), title);
writer.WriteElementString(StringDecoder.DecryptString(-580166040), notes);
if (imageName!=string.Empty) {
writer.WriteStartElement(StringDecoder.DecryptString(-580166019));
writer.WriteAttributeString(StringDecoder.DecryptString(-580166143), Enum.GetName(typeof(FixtureDefinition.__ImageSource), imageSource));
writer.WriteString(imageName);
writer.WriteEndElement();
}
writer.WriteElementString(StringDecoder.DecryptString(-580166121), defaultSetting);

// Null slots are skipped, but each written slot carries its list index i, so a gap does not
// renumber the slots after it. The parent index is written only when it is non-negative.
if (slots!=null) {
for (int i=0; i< slots.Count; i++) {
if (slots.GetItem(i) != null) {
writer.WriteStartElement(StringDecoder.DecryptString(-580166120));
writer.WriteAttributeString(StringDecoder.DecryptString(-580161849), i.ToString());
if (slots.GetItem(i).parentIndex >=0) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580166103), slots.GetItem(i).parentIndex.ToString());
}
writer.WriteString(slots.GetItem(i).label);
writer.WriteEndElement();
}
}// for
}  // if slots!=null
// Each group writes its kind in lower case. Its pending sources go out as channels or scalar
// levels; objects of any other type are skipped.
foreach (AttributeGroup entry in nodeEntries) {
writer.WriteStartElement(StringDecoder.DecryptString(-580166082));
writer.WriteAttributeString(StringDecoder.DecryptString(-580166196), entry.GetFrameKind().ToString().ToLower());
foreach(object o in entry.GetPendingSources()) {
if (o is Channel) {
Channel channel= o as Channel;
writeChannel(writer, channel);
} else if (o is ScalarLevel) {
ScalarLevel level= o as ScalarLevel;
writeEditor(writer, level);
}
}
writer.WriteEndElement();
}// foreach entry

// The embedded image becomes the last child of the root, after every group.
if (imageSource==FixtureDefinition.__ImageSource.Embed) {
writeLLPImage(__sourceImagePath, imageName, ref retVal, ref isLazyBitmap, writer);
}

writer.WriteEndElement();
writer.WriteEndDocument();
writer.Close();
// The copy error takes precedence in the wrapping text. With neither error, retVal stays empty,
// which callers get as success.
if (hasImageError) {
retVal=StringDecoder.DecryptString(-580166190) + retVal + StringDecoder.DecryptString(-580166334);
} else if (isLazyBitmap) {
retVal=StringDecoder.DecryptString(-580166389) + retVal + StringDecoder.DecryptString(-580166334);
}
return retVal;

}

/// <summary>
/// Write an Image to the stream either loaded from a file, or
/// recreate it from the embedded image data as PNG.
/// </summary>
/// <param name="fileName"></param>
/// <param name="imagePath"></param>
/// <param name="errorDesc"></param>
/// <param name="hasPNGError"></param>
/// <param name="writer"></param>
private void writeLLPImage(string fileName, string imagePath, ref string errorDesc, ref bool hasPNGError, XmlTextWriter writer) {
// A standard image is read from the embedded resource, or rebuilt as PNG in memory when no raw
// stream exists, then rewound to the start. Any other path is opened from disk. Bytes go out as
// base64 in 1024-byte chunks. Any exception, a missing file included, sets hasPNGError and
// replaces errorDesc with its message.
try {
System.IO.Stream stream=null;
if (isStandardImage(fileName)) {
stream=GetEmbeddedStream(imagePath);
if (stream==null) {
Image im=GetEmbeddedImage(imagePath);
stream= new System.IO.MemoryStream();
im.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
}
stream.Seek(0, System.IO.SeekOrigin.Begin);
} else {
stream= new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
}
writer.WriteStartElement(StringDecoder.DecryptString(-580166522));
writer.WriteAttributeString(StringDecoder.DecryptString(-580161849), imagePath);
byte[] buffer= new byte[1024];
int bytesRead;
while ((bytesRead = stream.Read(buffer, 0, 1024)) > 0) {
writer.WriteBase64(buffer, 0, bytesRead);
}
writer.WriteEndElement();
stream.Close();
stream=null;
} catch (Exception e) {
hasPNGError=true;
errorDesc=e.Message;
}

}

/// <summary>
/// The display name is written only when the label is non-empty, and start and end indexes only
/// when non-negative. The two flags and the harmonic blend mode become empty marker elements whose
/// presence is the value. Every layer follows through writeEditor.
/// </summary>
private void writeChannel(XmlTextWriter writer, Channel channel) {
writer.WriteStartElement(StringDecoder.DecryptString(-580166507));
writer.WriteElementString(StringDecoder.DecryptString(-580167220), channel.GetTitle());
if (channel.GetLabel()!=string.Empty) {
writer.WriteElementString(StringDecoder.DecryptString(-580166504), channel.GetDisplayName());
}
writer.WriteElementString(StringDecoder.DecryptString(-580166474), channel.Index.ToString());
if (channel.StartIndex>=0) {
writer.WriteElementString(StringDecoder.DecryptString(-580166472), channel.StartIndex.ToString());
}
if (channel.EndIndex >=0) {
writer.WriteElementString(StringDecoder.DecryptString(-580166578), channel.EndIndex.ToString());
}
if (channel.IsFlagOne()) {
writer.WriteElementString(StringDecoder.DecryptString(-580161619), string.Empty);
}
if (channel.IsFlagTwo()) {
writer.WriteElementString(StringDecoder.DecryptString(-580166575), string.Empty);
}
if (channel.GetBlendMode()==AttribLevelType.Harmonic) {
writer.WriteElementString(StringDecoder.DecryptString(-580166559), string.Empty);
}
foreach (AttributeEditorBase editor in channel.GetLayers()) {
writeEditor(writer, editor);
}
writer.WriteEndElement();
}

/// <summary>
/// The element is named after the editor's own label. The type tests run in order and the first
/// match wins, so an editor passing several tests is written by the earliest branch. A CheckboxItem
/// matching none of the earlier tests gets only its attributes.
/// </summary>
private void writeEditor(XmlTextWriter writer, AttributeEditorBase editor) {
writer.WriteStartElement(editor.GetLabel());
writeEditorAttributes(writer, editor);
if (editor is TimeSourceToolItem) {
writeCaption(writer, editor);
// Ranges and the current value are written only when the editor has at least one segment.
if (editor.segments.Count>0) {
foreach (ValueRange range in editor.segments) {
writeRange(writer, string.Empty, range);
}
writer.WriteElementString(StringDecoder.DecryptString(-580166541), ((TimeSourceToolItem)editor).GetValue().ToString());
}
} else if (editor is ScrollBarItem) {
writeCaption(writer, editor);
if (editor.segments.Count>0) {
writeRange(writer, string.Empty, editor.GetFirstSegment());
}
} else if (editor is ScrollBarAdapter) {
writeCaption(writer, editor);
ScrollBarAdapter adapter= editor as ScrollBarAdapter;
// Fewer than three segments writes no markers. With three or more, start, end and center are
// written in that order, each with its type attribute.
if (editor.segments.Count >=3) {
writeRange(writer, StringDecoder.DecryptString(-580166536), adapter.GetStartMarker());
writeRange(writer, StringDecoder.DecryptString(-580166656), adapter.GetEndMarker());
writeRange(writer, StringDecoder.DecryptString(-580162429), adapter.GetCenterMarker());
}
} else if (editor is SortableItem3) {
// The key name goes into an attribute. CurveAxisItem adds its orientation and ChannelSlider its
// axis, both under the same attribute name.
SortableItem3 item= editor as SortableItem3;
writer.WriteAttributeString(StringDecoder.DecryptString(-580161849), item.Key.Name);
if (item is CurveAxisItem) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580163331), ((CurveAxisItem)item).orientation.ToString());
} else if (item is ChannelSlider) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580163331), ((ChannelSlider)item).axis.ToString());
}
writeCaption(writer, editor);
if (editor.GetFirstSegment()!=null) {
writeRange(writer, string.Empty, editor.GetFirstSegment());
}
} else if (editor is SequencePlayer) {
SequencePlayer player= editor as SequencePlayer;
// The track is looked up by the player's current frame index. When there is none, the element
// keeps only its editor attributes and gets no caption.
int frameIndex= player.GetFrameIndex();
LevelTrack track= player.GetDocument().GetItem(frameIndex);
if (track!=null) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580167176), track.GetPaletteType().ToString());
writeCaption(writer, editor);
writeRangeValues(writer, string.Empty, track.LowerBound, track.UpperBound);
writePalette(writer, track);
}
} else if (!(editor is CheckboxItem) && editor is ScalarLevel) {
writer.WriteString(editor.GetCaption());
}
writer.WriteEndElement();
}

private void writeEditorAttributes(XmlTextWriter writer, AttributeEditorBase editor) {
// autoSize and a non-empty parentNode share one attribute name, and autoSize wins when both apply.
// sortOrder values of 0 and 1 are both omitted.
if (editor.autoSize) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580166648), StringDecoder.DecryptString(-580166628));
} else if (!editor.parentNode.Equals(Fraction.Empty)) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580166648), editor.parentNode.ToString());
}
if (editor.sortOrder>1) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580166623), editor.sortOrder.ToString());
}
if (editor.isLocked) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580166605), StringDecoder.DecryptString(-580161602));
}
}

private void writeCaption(XmlTextWriter writer, AttributeEditorBase editor) {
writer.WriteElementString(StringDecoder.DecryptString(-580167220), editor.GetCaption());
}

private void writeRange(XmlTextWriter writer, string type, ValueRange range) {
writeRangeValues(writer, type, range.StartValue, range.EndValue);
}

/// <summary>
/// type is written only when non-empty; start and end are always written.
/// </summary>
private void writeRangeValues(XmlTextWriter writer, string type, int startValue, int endValue) {
writer.WriteStartElement(StringDecoder.DecryptString(-580172860));
if (type!=string.Empty) {
writer.WriteAttributeString(StringDecoder.DecryptString(-580172855), type);
}
writer.WriteAttributeString(StringDecoder.DecryptString(-580167277), startValue.ToString());
writer.WriteAttributeString(StringDecoder.DecryptString(-580167271), endValue.ToString());
writer.WriteEndElement();
}

private void writeValue(XmlTextWriter writer, int value) {
writer.WriteElementString(StringDecoder.DecryptString(-580172833), value.ToString());
}

/// <summary>
/// While pryOut is on, a first pass finds the longest colour format or file name, source kind,
/// value and first channel text; the channel length counts for snap palettes only. The second pass
/// uses these lengths to pad each following attribute name.
/// </summary>
private void writePalette(XmlTextWriter writer, LevelTrack track) {
int maxKindLength=0;
int maxNameLength=0;
int maxValueLength=0;
int maxChannelLength=0;
bool hasImage= false;
if (pryOut) {
for (int i=0; i<track.GetItemCount(); i++) {
ColorSwatch swatch=track.GetItemChecked(i);
ImageSwatch imageSwatch=swatch as ImageSwatch;
if (imageSwatch==null) {
if (swatch.GetColorFormat().Length > maxNameLength) {
maxNameLength=swatch.GetColorFormat().Length;
}
} else {
if (imageSwatch.GetFileName().Length > maxNameLength) {
maxNameLength=imageSwatch.GetFileName().Length;
}
if (imageSwatch.SourceKind.ToString().Length > maxKindLength) {
maxKindLength=imageSwatch.SourceKind.ToString().Length;
}
hasImage=true;
}
if (swatch.GetColorValue().Length > maxValueLength) {
maxValueLength=swatch.GetColorValue().Length;
}
if (track.GetPaletteType()==LimeLight.LLDataStructure.__palType.snap) {
if (swatch.GetFirstChannel().ToString().Length > maxChannelLength) {
maxChannelLength=swatch.GetFirstChannel().ToString().Length;
}
}
}
}

for (int i=0; i<track.GetItemCount(); i++) {
ColorSwatch swatch=track.GetItemChecked(i);
ImageSwatch imageSwatch=swatch as ImageSwatch;
string pad=string.Empty;
if (imageSwatch==null) {
writer.WriteStartElement(StringDecoder.DecryptString(-580162612));
// A colour row in a palette that also holds image rows gets one pad unit before its first
// attribute name.
pad=pryOut&&hasImage? StringDecoder.DecryptString(-580159515) :string.Empty;
writer.WriteAttributeString(pad + StringDecoder.DecryptString(-580167176), swatch.GetColorFormat());
pad=padValue(writer, maxNameLength, swatch.GetColorFormat());
} else {
writer.WriteStartElement(StringDecoder.DecryptString(-580167118));
writer.WriteAttributeString(StringDecoder.DecryptString(-580166143), imageSwatch.DefaultSourceKind.ToString());
pad=padValue(writer, maxKindLength, imageSwatch.DefaultSourceKind.ToString());
writer.WriteAttributeString(pad + StringDecoder.DecryptString(-580172828), imageSwatch.GetFileName());
pad=padValue(writer, maxNameLength, imageSwatch.GetFileName());
}
writer.WriteAttributeString(pad + StringDecoder.DecryptString(-580163286), swatch.GetColorValue());
pad=padValue(writer, maxValueLength, swatch.GetColorValue());
// Scroll palettes write only the third channel, and other palettes write the first and second. The
// first channel is padded to the longest first-channel text, which stays 0 and adds no padding for
// non-snap palettes.
if (track.GetPaletteType()==LimeLight.LLDataStructure.__palType.scroll) {
writer.WriteAttributeString(pad + StringDecoder.DecryptString(-580167283), swatch.GetThirdChannel().ToString());
} else {
writer.WriteAttributeString(pad + StringDecoder.DecryptString(-580167277), swatch.GetFirstChannel().ToString());
pad=padValue(writer, maxChannelLength, swatch.GetFirstChannel().ToString());
writer.WriteAttributeString(pad + StringDecoder.DecryptString(-580167271), swatch.GetSecondChannel().ToString());
}
writer.WriteEndElement();
}
}

/// <summary>
/// Returns one copy of the pad string for each character that value is short of maxStrLength. A
/// length of 3 against 6 gives three copies; an equal or longer value gives an empty string.
/// </summary>
private static string padValue(XmlTextWriter writer, int maxStrLength, string value) {
if (pryOut) {
string retString=string.Empty;
for (int i=value.Length; i< maxStrLength; i++) {
retString+=StringDecoder.DecryptString(-580159515);
}
return retString;
}
return string.Empty;
}

/// <summary>
/// Appends every export of every channel; aList is not cleared first.
/// </summary>
public void CollectBookmarks(ArrayList aList) {
foreach(Channel channel in GetAttributes()) {
ClipInfo[] clips= channel.BuildExports();
foreach(ClipInfo clip in clips) {
aList.Add(clip);
}
}
}


/// <summary>
/// Every matching file in the fixtures folder is loaded in full, so the cost grows with the number
/// and size of the files.
/// </summary>
public static void ExportAllBookmarks(string outFile) {
ArrayList aList= new ArrayList();
DirectoryInfo di= new DirectoryInfo(AppController.Paths.GetFixturesFolder());
FileInfo[] allFiles=di.GetFiles(StringDecoder.DecryptString(-580172823));
foreach(FileInfo afi in allFiles) {
ShowDocument newDoc= new ShowDocument(afi.FullName);
newDoc.CollectBookmarks(aList);
}
// Sorting uses ClipInfo's own comparison, and only duplicates that end up next to each other are
// removed. After a removal, i-- re-checks the same position, so a run a, a, a collapses to a
// single a.
aList.Sort();
// remove duplicates
int i;
for (i=1; i < aList.Count; i++) {
if (((ClipInfo)aList[i]).Equals(aList[i-1])) {
aList.RemoveAt(i);
i--;
}
}
XmlTextWriter writer=new XmlTextWriter(outFile, null);
writer.Formatting= Formatting.Indented;
writer.WriteStartDocument();
writer.WriteStartElement(StringDecoder.DecryptString(-580172803));
foreach (ClipInfo il in aList) {
il.WriteXml(writer);
}
writer.WriteEndElement();
writer.WriteEndDocument();
writer.Close();
writer=null;
}

/// <summary>
/// Tests run in order and the first matching type gives the tag, with ScalarLevel checked last. An
/// editor of none of these types gets an empty string.
/// </summary>
public static string GetTypeTag(AttributeEditorBase editor) {
if (editor is TimeSourceToolItem) {
return StringDecoder.DecryptString(-580159448);
} else if (editor is ScrollBarItem) {
return StringDecoder.DecryptString(-580159997);
} else if (editor is SliderControl) {
return StringDecoder.DecryptString(-580159978);
} else if (editor is ScrollBarAdapter) {
return StringDecoder.DecryptString(-580159963);
} else if (editor is SequencePlayer) {
return StringDecoder.DecryptString(-580159948);
} else if (editor is CheckboxItem) {
return StringDecoder.DecryptString(-580162964);
} else if (editor is CurveAxisItem) {
return StringDecoder.DecryptString(-580164182);
} else if (editor is ChannelSlider) {
return StringDecoder.DecryptString(-580164165);
} else if (editor is ScalarLevel) {
return StringDecoder.DecryptString(-580160007);
}
return string.Empty;
}

/// <summary>
/// Turns a tag into a name that CreateShapeOfTag also accepts: five tags map to themselves and four
/// to a different string. null or an unknown tag gives an empty string.
/// </summary>
public static string ParseTypeTag(string typeString) {
if (typeString==null) {
return string.Empty;
}
if (typeString==StringDecoder.DecryptString(-580159448)) {
return StringDecoder.DecryptString(-580159875);
} else if (typeString==StringDecoder.DecryptString(-580159997)) {
return StringDecoder.DecryptString(-580159997);
} else if (typeString==StringDecoder.DecryptString(-580159978)) {
return StringDecoder.DecryptString(-580159978);
} else if (typeString==StringDecoder.DecryptString(-580159963)) {
return StringDecoder.DecryptString(-580159963);
} else if (typeString==StringDecoder.DecryptString(-580159948)) {
return StringDecoder.DecryptString(-580159948);
} else if (typeString==StringDecoder.DecryptString(-580162964)) {
return StringDecoder.DecryptString(-580160058);
} else if (typeString==StringDecoder.DecryptString(-580164182)) {
return StringDecoder.DecryptString(-580160036);
} else if (typeString==StringDecoder.DecryptString(-580164165)) {
return StringDecoder.DecryptString(-580160023);
} else if (typeString==StringDecoder.DecryptString(-580160007)) {
return StringDecoder.DecryptString(-580160007);
}
return string.Empty;
}

/// <summary>
/// Passes no document, so the sequence-player tag yields null here.
/// </summary>
public static AttributeEditorBase CreateShape(string type) {
return CreateShapeOfTag(type, null);
}

/// <summary>
/// Accepts the tag from GetTypeTag and, for four types, the other name from ParseTypeTag as well. A
/// sequence player needs a document. Its frame index is set unchecked to the item count, one past
/// the last existing item.
/// </summary>
public static AttributeEditorBase CreateShapeOfTag(string type, AttributeGroup document) {
if (type==null) {
return null;
}
if (type==StringDecoder.DecryptString(-580159448) || type==StringDecoder.DecryptString(-580159875)) {
return new TimeSourceToolItem();
} else if (type==StringDecoder.DecryptString(-580159997)) {
return new ScrollBarItem();
} else if (type==StringDecoder.DecryptString(-580159978)) {
return new SliderControl();
} else if (type==StringDecoder.DecryptString(-580159963)) {
return new ScrollBarAdapter();
} else if (type==StringDecoder.DecryptString(-580159948)) {
if (document==null) {
return null;
}
SequencePlayer player= new SequencePlayer(document);
player.SetFrameIndexUnchecked(document.GetItems().Count);
return player;
} else if (type==StringDecoder.DecryptString(-580162964) || type==StringDecoder.DecryptString(-580160058)) {
return new CheckboxItem();
} else if (type==StringDecoder.DecryptString(-580164182) || type==StringDecoder.DecryptString(-580160036)) {
return new CurveAxisItem();
} else if (type==StringDecoder.DecryptString(-580164165) || type==StringDecoder.DecryptString(-580160023)) {
return new ChannelSlider();
} else if (type==StringDecoder.DecryptString(-580160007)) {
return new ScalarLevel();
}
return null;
}
}

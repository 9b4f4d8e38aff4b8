/*
 * Holds a shape's numeric parameters (two weights, intensity, alpha start and end, X and Y
 * offsets, scale and threshold), plus a steps array and a few public links. Values arrive through
 * one of four constructors, a preset profile or FixtureMatcher overrides, and are then edited
 * through paired setters and getters. Setters skip unchanged input and fire the change handlers
 * only when they store an in-range or clamped value. Construction, Clone, SetSteps and
 * ApplyOverrides never fire them.
 */
using System.Runtime.CompilerServices;
using LimeLight.LLShapeGen;

/// <summary>
/// The settings of a shape: weights, offsets, scale, alpha range, threshold and steps.
/// Registered handlers are called when a setter changes a value.
/// </summary>
public  sealed  class ShapeSettings {
private float m_alphaStart;
private float m_alphaEnd;
private float m_offsetX;
private float m_offsetY;
private float m_scale;
private float m_threshold;
private ShapeStep[] m_segments;

public FloatQuad ShapeHost;

private EventArgsHandler m_EditorUpdateHandler;

public __Action EnterAction;

public __Action LeaveAction;

public float Rank;

public FixtureGroup2 Anchor;

/// <summary>
/// -6 marks a weight or intensity that no constructor has set. The parameterless constructor
/// replaces intensity with 1, and the EffectMode constructor returns early with all three still at
/// -6 when no preset is found.
/// </summary>
private float m_firstWeight = -6f;
private float m_secondWeight = -6f;
private float m_intensity = -6f;

/// <summary>
/// Defaults are intensity 1, both weights -6 and both alpha ends 0.5. Offsets, scale and threshold
/// stay 0 and steps stay null.
/// </summary>
public ShapeSettings() {
m_intensity=1;
m_secondWeight=(float)-6;
m_firstWeight=(float)-6;
m_alphaStart= (float)0.5;
m_alphaEnd=(float)0.5;
}

/// <summary>
/// Chains to the parameterless constructor, so intensity is 1 and both alpha ends are 0.5. The
/// given weights, offsets and scale override the rest.
/// </summary>
public ShapeSettings(float firstWeight, float secondWeight, float offsetX,
float offsetY, float scale) :this() {
m_firstWeight=firstWeight;
m_secondWeight=secondWeight;
m_offsetX= offsetX;
m_offsetY= offsetY;
m_scale= scale;
}

/// <summary>
/// Does not chain to this(), so every value comes straight from the arguments with no range check.
/// The steps array is kept by reference. Unlike the five-argument form, the order starts with
/// intensity and puts the second weight before the first.
/// </summary>
public ShapeSettings(float intensity, float secondWeight, float firstWeight, float alphaStart,
float alphaEnd, float offsetX, float offsetY, float scale, float threshold,
ShapeStep[] steps) {
m_intensity= intensity;
m_offsetX=offsetX;
m_offsetY=offsetY;
m_scale=scale;
m_secondWeight=secondWeight;
m_firstWeight=firstWeight;
m_alphaStart=alphaStart;
m_alphaEnd=alphaEnd;
m_threshold=threshold;
m_segments=steps;
}

/// <summary>
/// FirstParam and SecondParam go to alpha start and end, ThirdParam and FourthParam to the first
/// and second weight, and FifthParam to SeventhParam to offset X, offset Y and scale. Because
/// this() is not called, a missing preset leaves both alpha ends at 0.
/// </summary>
public ShapeSettings(EffectMode mode) {
EffectPreset tmp= EffectPreset.CreateProfile(mode);
if (tmp==null) {
return;
}
m_offsetX=tmp.FifthParam.Current;
m_offsetY=tmp.SixthParam.Current;
m_scale=tmp.SeventhParam.Current;
m_secondWeight=tmp.FourthParam.Current;
m_firstWeight=tmp.ThirdParam.Current;
m_alphaStart=tmp.FirstParam.Current;
m_alphaEnd=tmp.SecondParam.Current;
}

/// <summary>
/// Synchronized locks the instance, so an add and a remove running at the same time cannot lose
/// each other's delegate change.
/// </summary>
[MethodImpl(MethodImplOptions.Synchronized)]
public void AddChangeHandler(EventArgsHandler b) {
m_EditorUpdateHandler+=b;
}

[MethodImpl(MethodImplOptions.Synchronized)]
public void RemoveChangeHandler(EventArgsHandler b){
m_EditorUpdateHandler-=b;
}

/// <summary>
/// The clone shares the same steps array and copies host, actions and rank. It gets no change
/// handlers and no Anchor, because only the fields passed here are copied.
/// </summary>
public ShapeSettings Clone() {
ShapeSettings newSG =new ShapeSettings(m_intensity, m_secondWeight, m_firstWeight, m_alphaStart, m_alphaEnd, m_offsetX, m_offsetY, m_scale, m_threshold,
m_segments);
newSG.ShapeHost=ShapeHost;
newSG.EnterAction=EnterAction;
newSG.LeaveAction=LeaveAction;
newSG.Rank=Rank;
return newSG;
}

public ShapeStep[] GetSteps() {
return m_segments;
}

public void SetSteps(ShapeStep[] someShapeStep) {
m_segments=someShapeStep;
}

/// <summary>
/// Input equal to the stored value returns at once. A value in [0, 1] is stored and announced.
/// Anything else, such as 1.5 or -6, stores 0 silently, so listeners never hear of the reset.
/// </summary>
public void SetFirstWeight(float newWeight) {
if (newWeight != m_firstWeight) {
if (newWeight>=0 && newWeight <=1) {
m_firstWeight=newWeight;
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
} else {
m_firstWeight=0;
}
}
}

public float GetFirstWeight() {
return m_firstWeight;
}

public void SetSecondWeight(float newWeight) {
if (newWeight!=m_secondWeight) {
if (newWeight>=0 && newWeight <=1) {
m_secondWeight= newWeight;
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
} else {
m_secondWeight=0;
}
}
}

public float GetSecondWeight() {
return m_secondWeight;
}

/// <summary>
/// Offsets and scale have no range, so any different value is stored and announced.
/// </summary>
public void SetOffsetX(float newOffset) {
if (newOffset!=m_offsetX) {
m_offsetX= newOffset;
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
}
}

public float GetOffsetX() {
return m_offsetX;
}

public void SetOffsetY(float newOffset) {
if (newOffset != m_offsetY) {
m_offsetY= newOffset;
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
}
}

public float GetOffsetY() {
return m_offsetY;
}

public void SetScale(float newScale) {
if (newScale != m_scale) {
m_scale=newScale;
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
}
}

public float GetScale() {
return m_scale;
}

/// <summary>
/// Clamps instead of rejecting: -0.2 stores 0 and 3 stores 1, and handlers fire either way. The
/// comparison uses the unclamped input, so passing 3 while 1 is stored still fires.
/// </summary>
public void SetAlphaStart(float newAlpha) {
if (newAlpha != m_alphaStart) {
if (newAlpha<0) {
m_alphaStart=0;
}else if (newAlpha>1) {
m_alphaStart=1;
} else {
m_alphaStart= newAlpha;
}
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
}
}

public float GetAlphaStart() {
return m_alphaStart;
}

public void SetAlphaEnd(float newAlpha) {
if (newAlpha != m_alphaEnd) {
if (newAlpha<0) {
m_alphaEnd=0;
}else if (newAlpha>1) {
m_alphaEnd=1;
} else {
m_alphaEnd= newAlpha;
}
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
}
}

public float GetAlphaEnd() {
return m_alphaEnd;
}

/// <summary>
/// Follows the weight setters: input outside [0, 1] stores 0 without notifying.
/// </summary>
public void SetThreshold(float newThreshold) {
if (newThreshold != m_threshold) {
if (newThreshold>=0 && newThreshold<=1) {
m_threshold= newThreshold;
if (m_EditorUpdateHandler !=null) {
m_EditorUpdateHandler(this, null);
}
} else {
m_threshold= 0;
}
}
}

public float GetThreshold() {
return m_threshold;
}

/// <summary>
/// A filter value of -3 means no override. Pan, tilt, zoom, focus and shutter map to first weight,
/// second weight, offset X, offset Y and scale. They are written straight to the fields, with no
/// range check and no notification.
/// </summary>
public void ApplyOverrides(FixtureMatcher b) {
if (b.PanFilter!= -3) {
m_firstWeight=b.PanFilter;
}
if (b.TiltFilter != -3) {
m_secondWeight=b.TiltFilter;
}
if (b.ZoomFilter != -3) {
m_offsetX=b.ZoomFilter;
}
if (b.FocusFilter != -3) {
m_offsetY=b.FocusFilter;
}
if (b.ShutterFilter != -3) {
m_scale= b.ShutterFilter;
}
}
}

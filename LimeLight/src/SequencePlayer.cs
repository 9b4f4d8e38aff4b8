using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// The editor of one palette frame of an AttributeGroup: it shows the frame's LevelTrack (the
/// group item at its frame index) in a SequenceStrip, and its segments are the frame's grid cells
/// (GridSize2, XOffset the frame index, YOffset the swatch row). Picking a swatch on the strip
/// raises the level at that spot. The group steps through its frames and tells the frame it
/// leaves through RaiseChanged.
/// </summary>
public sealed class SequencePlayer : AttributeEditorBase
{
	private SequenceStrip strip;
	private EventHandler changed;
	private int frameIndex = -1;
	private bool reversed;
	private bool preview;
	private bool looping;
	private string sourceName = string.Empty;
	private float lastLevel = -1f;

	private static string DefaultLabel = StringDecoder.DecryptString(-580159948);

	public SequencePlayer(AttributeGroup document)
	{
		label = DefaultLabel;
		SetDocument(document);
		SetSize(new Size(40, 40));
	}

	#region Frame

	public int GetFrameIndex()
	{
		return frameIndex;
	}

	/// <summary>
	/// The index must name an item of the document.
	/// </summary>
	public void SetFrameIndex(int index)
	{
		if (index < 0 || index >= GetDocument().GetItemCount())
		{
			throw new ArgumentOutOfRangeException("index", index, "No frame with this index");
		}
		frameIndex = index;
	}

	/// <summary>
	/// Sets the index without looking at the document, for a frame whose track is added later.
	/// </summary>
	public void SetFrameIndexUnchecked(int index)
	{
		frameIndex = index;
	}

	private LevelTrack GetTrack()
	{
		return GetDocument().GetItem(frameIndex);
	}

	public bool IsReversed()
	{
		return reversed;
	}

	public void SetReversed(bool value)
	{
		reversed = value;
	}

	public string GetSourceName()
	{
		return sourceName;
	}

	public void SetSourceName(string name)
	{
		sourceName = name;
	}

	public bool IsPreview()
	{
		return preview;
	}

	public void SetPreview(bool value)
	{
		preview = value;
	}

	public bool IsLooping()
	{
		return looping;
	}

	public void SetLooping(bool value)
	{
		looping = value;
	}

	#endregion

	#region Changed

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChangedHandler(EventHandler handler)
	{
		changed += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChangedHandler(EventHandler handler)
	{
		changed -= handler;
	}

	public void RaiseChanged()
	{
		EventHandler handler = changed;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	#endregion

	#region View

	public override void ResetView()
	{
		strip = new SequenceStrip();
		strip.SetSequence(GetTrack());
		strip.AddValueChanged(new EventHandler(OnStripValueChanged));
		SetSize(strip.Size);
		RefreshIfNeeded();
	}

	private void OnStripValueChanged(object sender, EventArgs e)
	{
		lastLevel = ((ValueEventArgs2)e).Value;
		RaiseValueChanged(lastLevel);
	}

	public override void RefreshView()
	{
		strip = null;
	}

	public override Control GetView()
	{
		return strip;
	}

	/// <summary>
	/// The channel value of the level last picked on the strip, or -1 when no cell holds it.
	/// </summary>
	public override int GetChannelCount()
	{
		return GetIndexForValue(lastLevel);
	}

	public override float GetValue()
	{
		return lastLevel;
	}

	/// <summary>
	/// Moves the strip's marker to the cell holding the target's level, at the level's share of
	/// that cell; a level outside every cell hides the marker.
	/// </summary>
	public override void OnRefreshRequired()
	{
		if (strip == null || !ResolveTarget().HasValue())
		{
			return;
		}
		float level = ResolveTarget().GetLevel();
		GridSize2 cell = FindSegmentAt(level) as GridSize2;
		if (cell == null)
		{
			strip.HideMarker();
			return;
		}
		float fraction = 0f;
		if (cell.EndFloat != cell.StartFloat)
		{
			fraction = (level - cell.StartFloat) / (cell.EndFloat - cell.StartFloat);
		}
		strip.SetSelection(cell.YOffset, fraction);
	}

	#endregion
}

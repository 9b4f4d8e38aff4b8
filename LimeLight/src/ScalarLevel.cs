using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A text element of an AttributeGroup: a caption shown as a label, with no channel behind it
/// (AttributeGroup.ReadTextElement). ShowDocument writes it back as an element holding only its
/// caption.
/// </summary>
public sealed class ScalarLevel : AttributeEditorBase
{
	private Label view;

	private static string DefaultLabel = StringDecoder.DecryptString(-580160007);

	public ScalarLevel()
	{
		label = DefaultLabel;
		SetSize(new Size(150, 25));
	}

	public override void ResetView()
	{
		view = new Label();
		view.AutoSize = false;
		view.Size = GetSize();
		view.Text = GetCaption();
	}

	public override void RefreshView()
	{
		view = null;
	}

	public override Control GetView()
	{
		return view;
	}

	/// <summary>
	/// The channel value of its level through its ranges; a text element read from a file has no
	/// ranges, so this is -1 for it.
	/// </summary>
	public override int GetChannelCount()
	{
		return GetIndexForValue(GetValue());
	}

	/// <summary>
	/// A text element has no level of its own; it reports its default value.
	/// </summary>
	public override float GetValue()
	{
		return defaultValue;
	}

	public override void SetCaption(string text)
	{
		base.SetCaption(text);
		if (view != null)
		{
			view.Text = text;
		}
	}
}

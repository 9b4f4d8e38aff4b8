/*
 * Extends ComboBox with owner-drawn rows, a custom selection-changed event and a hint text shown
 * when nothing is typed. OnDrawItem paints each row, using a ListItem's caption, icon and checked
 * state when present. Items can be selected by caption text, by ListItem tag or by reference.
 * Setting SelectedIndex in code does not raise the custom event. Focus changes, SetHint and
 * SetTypedText all route through UpdateDisplay, which switches between gray hint text and black
 * typed text.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public class OwnerDrawComboBox : ComboBox
{
	/// <summary>
	/// Backing delegate for the custom event; it is changed only through the synchronized add and
	/// remove methods.
	/// </summary>
	private EventHandler selectionChanged;
	private string hint = string.Empty;
	private string typedText = string.Empty;
	private bool hasFocus;
	/// <summary>
	/// Set while SelectedIndex is assigned in code, so OnSelectedIndexChanged skips raising
	/// selectionChanged.
	/// </summary>
	private bool suppressEvents;
	public OwnerDrawComboBox()
	{
		base.SetStyle(ControlStyles.DoubleBuffer, true);
		base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		base.SetStyle(ControlStyles.UserPaint, false);
		this.DrawMode = DrawMode.OwnerDrawFixed;
		this.ForeColor = ButtonPainter.GetGrayColor();
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddSelectionChanged(EventHandler handler)
	{
		this.selectionChanged = (EventHandler)Delegate.Combine(this.selectionChanged, handler);
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveSelectionChanged(EventHandler handler)
	{
		this.selectionChanged = (EventHandler)Delegate.Remove(this.selectionChanged, handler);
	}
	protected override void OnDrawItem(DrawItemEventArgs e)
	{
		// The background is filled on every call, including index -1, before any text is drawn.
		Color backColor = ((e.State & DrawItemState.Selected) != DrawItemState.None) ? ButtonPainter.GetDarkSlateColor() : ButtonPainter.GetForeColor();
		Brush backBrush = new SolidBrush(backColor);
		e.Graphics.FillRectangle(backBrush, e.Bounds);
		if (e.Index >= 0)
		{
			Color color = ((e.State & DrawItemState.Selected) != DrawItemState.None) ? ButtonPainter.GetReverseTextColor() : ButtonPainter.GetBlackColor();
			object obj = base.Items[e.Index];
			if (obj is ListItem)
			{
				ListItem item = obj as ListItem;
				// Checked items are drawn gray even when they are selected.
				if (item.IsChecked)
				{
					color = ButtonPainter.GetGrayColor();
				}
				if (item.Icon != null)
				{
					// The icon gets a fixed 16x16 area at the row's left, and the text starts 18
					// pixels in, leaving a 2-pixel gap.
					Point location = new Point(e.Bounds.X + 18, e.Bounds.Y);
					e.Graphics.DrawImageUnscaledAndClipped(item.Icon, new Rectangle(e.Bounds.X, e.Bounds.Y, 16, 16));
					e.Graphics.DrawString(item.Caption, e.Font, new SolidBrush(color), location);
					return;
				}
				e.Graphics.DrawString(item.Caption, e.Font, new SolidBrush(color), e.Bounds.Location);
				return;
			}
			e.Graphics.DrawString(obj.ToString(), e.Font, new SolidBrush(color), e.Bounds.Location);
		}
	}
	/// <summary>
	/// Unwraps each ListItem to its Tag. Strings are compared by value and anything else by
	/// reference; the first match is returned, or -1 if none matches. Example: for items {"A",
	/// ListItem tagged "B"} and value "B", the result is 1.
	/// </summary>
	public int FindItemIndex(object value)
	{
		int result;
		for (int i = 0; i < base.Items.Count; i++)
		{
			object obj = base.Items[i];
			if (obj is ListItem)
			{
				obj = ((ListItem)obj).Tag;
			}
			if (obj is string && value is string)
			{
				if (obj.ToString() == value.ToString())
				{
					result = i;
					return result;
				}
			}
			else if (obj == value)
			{
				result = i;
				return result;
			}
		}
		result = -1;
		return result;
	}
	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		base.OnSelectedIndexChanged(e);
		if (this.suppressEvents)
		{
			return;
		}
		if (this.selectionChanged != null)
		{
			this.selectionChanged(this, new EventArgs());
		}
	}
	public override int SelectedIndex
	{
		get
		{
			return base.SelectedIndex;
		}
		// The assignment is skipped on an empty list, so setting an index there does nothing.
		set
		{
			this.suppressEvents = true;
			if (base.Items.Count > 0)
			{
				base.SelectedIndex = value;
			}
			this.suppressEvents = false;
		}
	}
	public void SelectItem(object value)
	{
		if (value is ListItem)
		{
			this.SelectedItem = value;
			return;
		}
		// Matches on each item's ToString; the first match wins, and no match leaves the selection
		// unchanged.
		string text = value.ToString();
		if (text == string.Empty)
		{
			throw new Exception(StringDecoder.DecryptString(-580238878));
		}
		foreach (object current in base.Items)
		{
			if (current.ToString() == text)
			{
				this.SelectedItem = current;
				break;
			}
		}
	}
	public void SelectItemByValue(object value)
	{
		foreach (object current in base.Items)
		{
			// Checks only ListItem entries, using Equals on the tag.
			if (current is ListItem && ((ListItem)current).Tag.Equals(value))
			{
				this.SelectedItem = current;
				break;
			}
		}
	}
	public void SelectItemByReference(object value)
	{
		foreach (object current in base.Items)
		{
			if (current == value)
			{
				this.SelectedItem = current;
				break;
			}
		}
	}
	protected override void OnGotFocus(EventArgs e)
	{
		this.hasFocus = true;
		if (this.hint != string.Empty)
		{
			this.UpdateDisplay();
		}
		base.OnGotFocus(e);
	}
	protected override void OnLostFocus(EventArgs e)
	{
		if (this.hasFocus)
		{
			this.hasFocus = false;
			// Captures what the user typed on leaving, so UpdateDisplay can choose between the
			// hint and the typed text.
			this.typedText = base.Text;
			this.UpdateDisplay();
		}
		base.OnLostFocus(e);
	}
	public void SetHint(string value)
	{
		this.hint = value;
		this.UpdateDisplay();
	}
	public string GetHint()
	{
		return this.hint;
	}
	public string GetTypedText()
	{
		return this.typedText;
	}
	public void SetTypedText(string value)
	{
		this.typedText = value;
		this.UpdateDisplay();
	}
	private void UpdateDisplay()
	{
		// The hint shows only when nothing is typed and the control lacks focus; in every other
		// case the typed text is shown in black.
		if ((this.typedText == null || this.typedText == string.Empty) && !this.hasFocus)
		{
			base.Text = this.hint;
			this.ForeColor = ButtonPainter.GetGrayColor();
			return;
		}
		base.Text = this.typedText;
		if (this.typedText == null || this.typedText == string.Empty)
		{
			this.SelectedText = this.typedText;
		}
		this.ForeColor = ButtonPainter.GetBlackColor();
	}
}

/*
 * A read-only text box that inserts typed characters itself and shows a tree of suggestions built
 * from its last line of text. OnKeyPress rewrites the text and then calls on_char_added.
 * on_char_added parses the last line with CommandParser.TryParseCommand, sorts the candidate
 * nodes, preselects the closest one and shows the tree through popup_at. While the tree is
 * visible, Enter, Space, '.', '/' or '@' (and a tree selection) splice the chosen node into the
 * text through select_auto_complete_node. The tree is hosted either in a separate DropDownForm
 * placed in screen coordinates or as a loose control placed beside the box, depending on
 * popped_up_out_of_process.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

public sealed class AutoSuggestTextBox : System.Windows.Forms.TextBox
{
	/// <summary>
	/// Created in the constructor; CloseSuggestions sets it to null.
	/// </summary>
	private TreeViewScroller tree;
	private Form popup_window;
	private SuggestFilterMode autoCompleteMode = SuggestFilterMode.All;
	/// <summary>
	/// Only the overridden Text setter updates this, not the base.Text writes made during key
	/// handling. It therefore holds the text from the last outside or Enter-time assignment and is
	/// used as the prefix when a suggestion is spliced in.
	/// </summary>
	private string preserving_text = string.Empty;
	/// <summary>
	/// Starts true, so init_details builds the popup form during construction.
	/// </summary>
	private bool popped_up_out_of_process = true;
	/// <summary>
	/// Escape sets this false, suppressing popups until an Enter that takes no node sets it back to
	/// true.
	/// </summary>
	private bool showing_suggestions = true;
	private bool auto_complete = true;
	
	public delegate void ActionHandler();
	public AutoSuggestTextBox()
		: base()
	{
		this.HideSelection = false;
		// ReadOnly stops the TextBox from editing itself; OnKeyPress does all insertion and
		// deletion by assigning base.Text.
		this.ReadOnly = true;
		this.BackColor = ButtonPainter.GetForeColor();
		this.tree = new TreeViewScroller();
		// Must run after the tree is created, and while popped_up_out_of_process still has its
		// default true, so the popup form gets built.
		init_details();
		if (IsDropDown())
		{
			this.SelectionStart = this.Text.Length+1;
			this.SelectionLength = 0;
		}
	}
	
	/// <summary>
	/// The null check makes a second call do nothing.
	/// </summary>
	public void CloseSuggestions()
	{
		if(this.tree != null)
		{
			this.tree.Visible = false;
			this.tree = null;
			this.popup_window?.Close();
			this.popup_window = null;
		}
	}
	
	public void ClearText()
	{
		this.Text = string.Empty;
	}
	
	/// <summary>
	/// Passing true wraps the existing tree in a new DropDownForm on each call. Passing false
	/// restores the tree's border and docking and drops the reference to popup_window.
	/// </summary>
	public void SetDropDownMode(bool val)
	{
		popped_up_out_of_process = val;
		if(popped_up_out_of_process)
			build_popup_window_outside();
		else
		{
			this.tree.BorderStyle = BorderStyle.Fixed3D;
			this.tree.Dock = DockStyle.None;
			this.popup_window = null;
		}
	}
	
	public bool IsDropDown()
	{
		return popped_up_out_of_process;
	}
	
	private void build_popup_window_outside()
	{
		if(this.tree != null)
		{
			// The tree fills a form sized to the tree. The form's key events are forwarded to this
			// box's handlers, so typing still works while the popup has focus.
			this.popup_window = new DropDownForm();
			this.popup_window.Controls.Add(this.tree);
			this.popup_window.Size = this.tree.Size;
			this.tree.BorderStyle = BorderStyle.None;
			this.tree.Dock = DockStyle.Fill;
			this.popup_window.KeyDown += this.tree_key_down;
			this.popup_window.KeyPress += this.tree_key_pressed;
			// On activation the popup would keep focus. Focusing the MDI parent, then the owning
			// form, then this control returns keyboard input to the box.
			this.popup_window.Activated += delegate(object sender, EventArgs e)
			{
				Form form = this.FindForm();
				if(form != null)
				{
					if(form.MdiParent != null)
						form.MdiParent.Focus();
					form.Focus();
				}
				this.Focus();
			};
		}
	}
	
	private void tree_key_pressed(object sender, KeyPressEventArgs e)
	{
		this.OnKeyPress(e);
	}
	
	private void tree_key_down(object sender, KeyEventArgs e)
	{
		this.OnKeyDown(e);
	}
	
	public TreeViewScroller GetSuggestionTree()
	{
		return tree;
	}
	
	/// <summary>
	/// initialize details
	/// </summary>
	private void init_details()
	{
		this.SuspendLayout();
		this.tree.SetScrollTarget(this);
		this.tree.Size = new System.Drawing.Size(240, 200);
		this.tree.Visible = false;
		// A right click closes the list without choosing a node.
		this.tree.MouseClick += delegate(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
				hide_auto_complete();
		};
		this.tree.HideSelection = false;
		this.tree.SetLabelEdit(true);
		this.tree.ShowRootLines = false;
		// Selecting a node feeds '\r' into on_char_added, so a mouse choice takes the same path as
		// pressing Enter.
		this.tree.AddSelect(new EventHandler(On_double_click));
		if (this.popped_up_out_of_process)
			build_popup_window_outside();
		this.ResumeLayout();
	}
	
	private void On_double_click(object sender, EventArgs e)
	{
		this.on_char_added('\r', false);
	}
	
	private void hide_auto_complete()
	{
		if(IsDropDown())
		{
			// In drop-down mode the whole form is hidden, not just the tree.
			this.popup_window.Hide();
		}
		else
		{
			this.tree.Visible = false;
		}
	}
	
	public void SetFilterMode(SuggestFilterMode val)
	{
		autoCompleteMode = val;
	}
	
	public SuggestFilterMode GetFilterMode()
	{
		return this.autoCompleteMode;
	}
	
	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		bool add_to_end = false;
		int selstart = this.SelectionStart;
		// '*' is treated as '@' for both insertion and matching, so typing '*' inserts '@'.
		int codeKey = (int)(e.KeyChar == '*' ? '@' : e.KeyChar);
		// Backspace removes the character before the caret and moves the caret back. Code 127
		// removes the character at the caret, but only when the caret is before the last
		// character.
		if (codeKey == (int)Keys.Back && selstart > 0)
			base.Text = this.Text.Remove(--selstart, 1);
		else if (codeKey == 127 && selstart < this.TextLength - 1)
			base.Text = this.Text.Remove(selstart, 1);
		else if (codeKey == (int)Keys.LineFeed || codeKey == (int)Keys.Enter || codeKey == (int)Keys.Escape || codeKey == (int)Keys.Back)
		{}
		else
		{
			// Only inserted characters set add_to_end, which tells select_auto_complete_node that
			// the last character of the line is the key just typed.
			base.Text = this.Text.Insert(selstart++, ((char)codeKey).ToString());
			add_to_end = true;
		}
		this.SelectionStart = selstart;
		this.ScrollToCaret();
		on_char_added((char)codeKey, add_to_end);
		// Marked handled so the base control does not act on the key again.
		e.Handled = true;
		base.OnKeyPress(e);
	}
	
	protected override void OnKeyDown(KeyEventArgs e)
	{
		bool last_is_null;
		int index;
		if (e.KeyCode == Keys.Up)
		{
			if(this.tree.Visible)
			{
				last_is_null = this.tree.SelectedNode == null;
				// With nothing selected, Up starts from a virtual index 1 and so selects node 0;
				// it scrolls only when there was a previous selection.
				index = last_is_null ? 1 : this.tree.SelectedNode.Index;
				if(index > 0)
				{
					this.tree.SelectedNode = this.tree.Nodes[index - 1];
					if(!last_is_null)
						GetSuggestionTree().TryScrollUp();
				}
			}
		}
		else if (e.KeyCode == Keys.Down)
		{
			last_is_null = this.tree.SelectedNode == null;
			if (this.tree.Visible)
			{
				// With nothing selected, Down starts from -1 and selects node 0. With 3 nodes and
				// index 2 selected, 2 < 2 fails and the selection stays.
				index = last_is_null ? -1 : this.tree.SelectedNode.Index;
				if(index < this.tree.Nodes.Count - 1)
				{
					this.tree.SelectedNode = this.tree.Nodes[index + 1];
					if(!last_is_null)
						this.tree.TryScrollDown();
				}
			}
		}
		// Every key is marked handled, not only Up and Down.
		e.Handled = true;
		base.OnKeyDown(e);
	}
	
	/// <summary>
	/// None rejects every character, and All accepts every character before the other flags are
	/// checked. Otherwise each set flag admits its own characters: Dot|Numerics accepts '.' and '7'
	/// but not 'a', and the Drive and FileSpecial letters match in either case.
	/// </summary>
	public static bool IsAllowedChar(char key, SuggestFilterMode mode)
	{	
		if(mode == SuggestFilterMode.None)
			return false;
		if((mode & SuggestFilterMode.All) != 0)
			return true;
		// control characters
		if ((mode & SuggestFilterMode.Control) != 0)
		{
			int codeKey = (int)key;
			if (codeKey == (int)Keys.Back || codeKey == 127)
				return true;
		}
		if((mode & SuggestFilterMode.Hash) != 0 && key == '#')
			return true;
		if((mode & SuggestFilterMode.Dot) != 0 && key == '.')
			return true;
		if((mode & SuggestFilterMode.ForwardSlash) != 0 && key == '/')
			return true;
		if((mode & SuggestFilterMode.At) != 0 && key == '@')
		    return true;
		if ((mode & SuggestFilterMode.Numerics) != 0 && char.IsDigit(key))
			return true;
		if((mode & SuggestFilterMode.Drive) != 0)
		{
			char check = char.ToLower(key);
			if(check == 'c' || check == 'f' || check == 'g'
				|| check == 'l' || check == 's')
				return true;
		}
		if((mode & SuggestFilterMode.FileSpecial) != 0)
		{
			char check = char.ToLower(key);
			if(check == '%' || check == 'c' || check == 'd'
				|| check == 'v')
				return true;
		}
		return false;
	}
	
	public override string Text
	{
		get 
		{
			return base.Text;
		}
		set 
		{
			base.Text = value;
			// Keeps preserving_text in step with every outside assignment.
			preserving_text = value;
		}
	}
	
	private void select_auto_complete_node(char key, bool in_text)
	{
		ArrayList node_array = new ArrayList();
	    if (tree.SelectedNode != null)
	    {
	    	string selected_text = tree.SelectedNode.Text;
	    	// With the TAB_LLFILE presenter, a SortableItem that has a non-empty SortKey and a
	    	// transparent ForeColor inserts its SortKey instead of its display text.
	    	if(tree.SelectedNode is SortableItem && this.GetSuggestionTree().GetPresenter() == TreeViewScroller.ScrollArrowPainter.TAB_LLFILE && 
	    	   ((SortableItem)tree.SelectedNode).SortKey != string.Empty && 
	    	   ((SortableItem)tree.SelectedNode).ForeColor == Color.Transparent)
	    	{
	    		selected_text = ((SortableItem)tree.SelectedNode).SortKey;
	    	}
	    	
	    	string key_string = key.ToString();
	    	// If any node's text or sort key equals the typed key itself, the method returns
	    	// before hiding, so nothing is inserted and the list stays open.
	    	foreach(TreeNode node in tree.Nodes)
	    	{
	    		if(node.Text == key_string)
	    			return;
	    		else if(node is SortableItem && ((SortableItem)node).SortKey == key_string)
	    			return;
	    	}
	        // This is the index of the last line, or -1 when there are none. An empty last line
	        // skips the splice but still hides the list.
	        int length = this.Lines.Length - 1;
	        string last_line;
	        if(length != -1 && this.Lines[length].Length > 0)
	        {
	        	// When in_text is true, the just-typed key is dropped before parsing.
	        	string searchstr = this.Lines.Length > 0 ? (in_text ? this.Lines[length].Substring(0, this.Lines[length].Length - 1) : this.Lines[length]) : String.Empty;
		        CommandParser.TryParseCommand(searchstr, out last_line, node_array, false, out string search_string);
		        // This takes the line's head by cutting a tail as long as search_string, plus the
		        // typed key. For "go ab." with '.', if the search string is "ab", then 6-2-1 = 3
		        // gives "go ".
		        string last = this.Lines.Length > 0 ? this.Lines[length].Substring(0, this.Lines[length].Length - search_string.Length - (in_text ? 1 : 0)) : string.Empty;
		        // Rebuilds the text as preserving_text, the line head, the chosen text and the
		        // typed key.
		        base.Text = this.preserving_text + last + selected_text + (in_text ? key.ToString() : string.Empty); //no space afterwards
		        this.SelectionStart = this.Text.Length;
	        }
	        hide_auto_complete();
	    }
	}
	
	/// <summary>
	/// Returns true only when Enter commits a line.
	/// </summary>
	private bool on_char_added(char key, bool in_text)
	{
		bool node_selected = false;
		if(this.tree.Visible)
		{
			// These keys accept the selected suggestion, but only while the tree is visible.
			if(key == (char)Keys.Enter ||
			   key ==(char)Keys.Space ||
			   key =='.' ||
			   key == '/' ||
			   key == '@')
			{
				this.select_auto_complete_node(key, in_text);
				node_selected = true;
			}
		}
		if (key == (char)Keys.Escape)
		{
			hide_auto_complete();
			this.showing_suggestions = false;
			return false;
		}
		// Backspace returns before re-parsing, so deleting text does not refresh the list.
		if(key == (char)Keys.Back)
			return false;
		// Enter that took no node commits the line by parsing it with the final flag true. On a
		// failed parse, a multiline box appends last_line on a new line. A single-line box is then
		// cleared.
		if (key == (char)Keys.Enter && !node_selected)
		{
			this.showing_suggestions = true;
			if(this.Lines.Length == 0)
				return true;
			ArrayList node_array = new ArrayList();
			if (!CommandParser.TryParseCommand(this.Lines[this.Lines.Length - 1], out string last_line, node_array, true, out string search_str))
			{
				if(this.Multiline)
					this.Text = this.Text + System.Environment.NewLine + last_line;
			}
			if(this.Multiline)
				this.Text += System.Environment.NewLine;
			else
				this.Text = string.Empty;
			this.SelectionStart = this.Text.Length;
			return true;
		}
		// The parse fills array with candidate nodes and search_string with the part of the line
		// being completed.
		string most_recent_line = this.Lines.Length > 0 ? this.Lines[this.Lines.Length - 1] : string.Empty;
		ArrayList array = new ArrayList();
		CommandParser.TryParseCommand(most_recent_line, out string most_recent_line_head, array, false, out string search_string);
		// This tells us that popup should be initiated...
		if (array.Count > 0 && this.auto_complete && showing_suggestions)
		{
			// Sorted by display text so the binary search below can find the typed prefix.
			array.Sort(new TreeNodeTextComparer());
			int index = array.BinarySearch(search_string, new TreeNodeTextComparer());
			GetSuggestionTree().SetPresenter(TreeViewScroller.ScrollArrowPainter.TAB_PYTHON);
			if(index < 0)
			{
				// On a miss, ~index is the insertion point, clamped to the last node. With 4
				// nodes, an insertion point of 4 becomes 3.
				index = Math.Min(~index, array.Count-1);
				if(array[0] is SortableItem)
				{
					int save_inndex = index;
					// For SortableItem lists a second search uses the default comparer, and the
					// list is drawn with TAB_LLFILE if that search hits.
					index = array.BinarySearch(search_string);
					GetSuggestionTree().SetPresenter(TreeViewScroller.ScrollArrowPainter.TAB_LLFILE);
					if (index < 0)
					{
						TreeNode node = (TreeNode)array[save_inndex];
						index = Math.Min(~index, array.Count-1);
						SortableItem hdNode = (SortableItem)array[index];
						
						// right here, we compare and see which version looks
						// best at the postion...in order to pick which color
						// to draw on.
						int regular_match_x = findMatchingStart(node.Text, search_string);
						int complete_match_x = findMatchingStart(hdNode.SortKey, search_string);
						if(regular_match_x >= complete_match_x)
						{
							index = save_inndex;
							GetSuggestionTree().SetPresenter(TreeViewScroller.ScrollArrowPainter.TAB_PYTHON);
						}
					}
				}
			}
			tree.Nodes.Clear();
			tree.AddNodes(array);
			if(index >= 0)
				tree.SelectedNode = tree.Nodes[index];
			else
				tree.SetPresenter(TreeViewScroller.ScrollArrowPainter.TAB_NONE);
			// When the first '.' is the last character, as in "obj.", the list shows with nothing
			// preselected. This is also true for empty text, where both sides are -1.
			if(this.Text.IndexOf(".") == this.Text.Length - 1)
			{
				tree.SetPresenter(TreeViewScroller.ScrollArrowPainter.TAB_NONE);
				tree.SelectedNode = null;
			}
			// Anchors the list at the start of the text being completed.
			popup_at(this.Text.Length - search_string.Length);
		}
		else
		{
			hide_auto_complete();
			tree.SetPresenter(TreeViewScroller.ScrollArrowPainter.TAB_NONE);
		}
		return false;
	}
	
	/// <summary>
	/// Returns the index of the first case-insensitive mismatch: ("Apple","apx") gives 2. If the
	/// shorter string is a prefix of the other, it returns 0, the same as a mismatch at the first
	/// character.
	/// </summary>
	private int findMatchingStart(string input1, string input2)
	{
		for(int i = 0; i < Math.Min(input1.Length, input2.Length); i++)
		{
			if(char.ToLower(input1[i]) != char.ToLower(input2[i]))
				return i;
		}
		return 0;
	}
	
	private void popup_at(int pos)
	{
		if(tree.Nodes.Count > 0)
		{
			// GetPositionFromCharIndex needs an existing character, so the position is clamped to
			// the last one.
			if(pos >= this.Text.Length)
				pos = this.Text.Length - 1;
			if(IsDropDown())
			{
				// The list goes Font.Height+2 pixels below the caret, in screen coordinates.
				Point location = this.PointToScreen(this.GetPositionFromCharIndex(pos));
				Point locaction2 = location;
				locaction2.Y += this.Font.Height + 2;
				Rectangle screen_rect = Screen.FromPoint(location).WorkingArea;
				// This is how many pixels are available below the caret for drawing
				int top_space = screen_rect.Bottom - locaction2.Y ;
				// If there is too little room below, the side with more room is used and the
				// window is shrunk to fit, to no less than 30. Example: work-area bottom 1000,
				// caret Y 900 and font height 16 give Y 918, so 82 pixels are free below. For a
				// 200-pixel popup, placing it above at 900-202 = 698 leaves 698 pixels, so it goes
				// above. A shrunk height stays for later popups.
				if(top_space < popup_window.Height )
				{
					// this safely shrinks the window and pops it up on top of the control if too small
					Point location_2 = location;
					location_2.Y -= 2 + this.popup_window.Height;
					int bottom_space = location_2.Y - screen_rect.Top;
					if(bottom_space > top_space) 
					{
						top_space = bottom_space;
						locaction2 = location_2;
					}
					if(top_space < popup_window.Height)
					{
						popup_window.Height = Math.Max(top_space,30);
					}
				}
				popup_window.Location = locaction2;
				popup_window.Visible = true;
				tree.Visible = true;
				popup_window.BringToFront();
			}
			else
			{
				Point location = this.GetPositionFromCharIndex(pos);
				// The loose tree uses the parent's coordinates, so the box's Left and Top are
				// added, and it is shifted right by one font height.
				location.X +=  this.Left + this.Font.Height;
				location.Y +=  this.Top + this.Font.Height + 2;
				this.tree.Location = location;
				this.tree.Visible = true;
				tree.BringToFront();
				tree.Focus();
			}
		}
	}
	
	public bool GetAutoSuggest()
	{
		return this.auto_complete;
	}
	
	public void SetAutoSuggest(bool auto_complete)
	{
		this.auto_complete = auto_complete;
	}
	
	[Flags]
	public enum SuggestFilterMode
	{
		None = 0x0,
		/// <summary>
		/// All short-circuits IsAllowedChar to accept everything, whatever other flags are set.
		/// </summary>
		All = 0x1,
		Numerics = 0x2,
		Hash = 0x4,
		Drive = 0x8,
		Dot = 0x10,
		ForwardSlash = 0x20,
		At = 0x40,
		FileSpecial = 0x80,
		Control = 0x100
	}
}

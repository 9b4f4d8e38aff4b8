/*
 * Shows a list of items as a tree that can group them under category nodes and narrow them by type
 * and by a typed text prefix, and also serves as a pick-list popup. RebuildTree fills the tree
 * from the stored list. SetFilter either prunes the current nodes or rebuilds them. The active
 * project's add, remove, replace and change events patch single nodes through Add, Locate and
 * RemoveNodeFor. Sorted inserts binary-search a node collection by item level using NodeComparer.
 * The popup keeps its state in static fields that hold a single popup, and its FormClosed handler
 * reports the picked item, or null, to the caller's callback.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

#endregion

internal sealed class FilterableTreeView : CheckableTreeView
{

    #region Construction

    /// <summary>
    /// When set, only items whose runtime type is exactly this type pass Filter, so subclasses are
    /// rejected; null admits every type.
    /// </summary>
    private Type _filterType;
    /// <summary>
    /// RebuildTree reads items from this list; event-driven updates change only the nodes, never
    /// this list.
    /// </summary>
    private ArrayList _objectList;
    /// <summary>
    /// Item picked in the popup; reset to null on each ShowPopup and handed to the callback when
    /// the popup closes.
    /// </summary>
    private static Fixture2 _result;
    /// <summary>
    /// _x and _y are the popup's offset in the parent's client coordinates, converted to screen
    /// coordinates whenever the parent moves.
    /// </summary>
    private static int _x;
    private static int _y;
    private static Control _parent;
    /// <summary>
    /// _treeBox and _editor are cleared in _editor_FormClosed, and IsPopupOpen tests _editor.
    /// </summary>
    private static FilterableTreeView _treeBox;
    private static SelectionCallback _gadgetHandler;
    /// <summary>
    /// Kept so the same delegate instance can be removed from the parent's Move event on close.
    /// </summary>
    private static EventHandler _eventHandler;

    public FilterableTreeView() : this(null)
    {

    }

    public FilterableTreeView(ArrayList objectList) : this(objectList, null)
    {
        
    }

    /// <summary>
    /// When true, items sit under one root node per category; when false, items are the roots,
    /// which changes where Filter, Add and RemoveNodeFor look.
    /// </summary>
    private bool _shouldGroupForGUI = true;
    /// <summary>
    /// _lastText is the lower-cased filter in effect; _currentText is the previous one, which
    /// SetFilter uses to choose between pruning and rebuilding.
    /// </summary>
    private string _lastText = string.Empty;
    private string _currentText = string.Empty;
    
    /// <summary>
    /// Without a list the tree starts empty until SetItems. Project events are subscribed only if a
    /// project is active at construction; a project activated later is not watched by this
    /// instance.
    /// </summary>
    public FilterableTreeView(ArrayList objectList, Type filterType)
    {

        ItemDrag += new ItemDragEventHandler(TreeBox_ItemDrag);
        _filterType = filterType;
        if (objectList != null)
        {
            _objectList = objectList;
            RebuildTree();
        }
        if (AppController.ActiveProject() != null)
        {
            AppController.ActiveProject().AddTimelineItemAdded(new CueSelectedCallback(Manager_OnLLVariableSetAdd));
            AppController.ActiveProject().AddTimelineItemRemoved(new CueSelectedCallback(Manager_OnLLVariableSetRemove));
            // Replacement and change both arrive as item pairs and take the rename path.
            AppController.ActiveProject().AddTimelineItemReplaced(new FixturePairCallback(Manager_OnLLVariableRename));
            AppController.ActiveProject().AddItemChanged(new FixturePairCallback(Manager_OnLLVariableRename));
        }
    }

    #endregion

    #region Methods

    private static Form _editor = null;

    /// <summary>
    /// Removing new delegate objects works because delegate equality compares target and method, so
    /// these match the ones added in the constructor.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (AppController.ActiveProject() != null)
        {
            AppController.ActiveProject().RemoveTimelineItemAdded(new CueSelectedCallback(Manager_OnLLVariableSetAdd));
            AppController.ActiveProject().RemoveTimelineItemRemoved(new CueSelectedCallback(Manager_OnLLVariableSetRemove));
            AppController.ActiveProject().RemoveTimelineItemReplaced(new FixturePairCallback(Manager_OnLLVariableRename));
            AppController.ActiveProject().RemoveItemChanged(new FixturePairCallback(Manager_OnLLVariableRename));
        }
        base.Dispose(disposing);
    }

    public void SetItemType(Type type)
    {
        _filterType = type;
    }

    public Type GetItemType()
    {
        return _filterType;
    }

    private void Manager_OnLLVariableSetAdd(CueSelectedEventArgs sender)
    {
        Add(sender.Cue, true);
    }

    /// <summary>
    /// Lookup goes through NodeComparer, so the node removed is the one whose item has the same
    /// level as the removed item.
    /// </summary>
    private void Manager_OnLLVariableSetRemove(CueSelectedEventArgs sender)
    {
        TreeNodeCollection placement;
        int index =  Locate(sender.Cue, out placement);
        if (index >= 0)
        {
            placement.RemoveAt(index);
        }
    }

    /// <summary>
    /// A rename removes the nodes holding either item and inserts the second, so it lands under its
    /// current category and level, or stays out when it no longer passes the filter.
    /// </summary>
    private void Manager_OnLLVariableRename(FixturePairEventArgs sender)
    {
        RemoveNodeFor(sender.first);
        RemoveNodeFor(sender.second);
        Add(sender.second, true);
    }

    /// <summary>
    /// Matches by reference on Tag and stops at the first hit. Top-level nodes cover the ungrouped
    /// tree and children cover categories; a category left with no children is removed too.
    /// </summary>
    private void RemoveNodeFor(Fixture2 v)
    {
        for (int rootloop = 0; rootloop < Nodes.Count; rootloop++)
        {
            TreeNode root = Nodes[rootloop];
            if (root.Tag == v)
            {
                Nodes.RemoveAt(rootloop);
                return;
            }
            for (int loop = 0; loop < root.Nodes.Count; loop++)
            {
                if (root.Nodes[loop].Tag == v)
                {
                    root.Nodes.RemoveAt(loop);
                    if (root.Nodes.Count == 0)
                    {
                        Nodes.RemoveAt(rootloop);
                    }
                    return;
                }
            }
        }
    }

    public void SetGroupByCategory(bool value)
    {
        _shouldGroupForGUI = value;
        RebuildTree();
    }

    public bool IsGroupByCategory()
    {
        return _shouldGroupForGUI;
    }

    /// <summary>
    /// Extra characters can only narrow the result, so text that extends the previous text prunes
    /// the current nodes and anything else rebuilds. Example: "a" then "ab" prunes; "ab" then "b"
    /// rebuilds from the list.
    /// </summary>
    public void SetFilter(string text)
    {
        _lastText = text.ToLower();
        if (!_lastText.StartsWith(_currentText))
        {
            RebuildTree();
        }
        else
        {
            FilerList();
        }
        _currentText = _lastText;
    }

    /// <summary>
    /// Removes nodes whose items fail Filter. After each RemoveAt the index is decremented, so the
    /// node that moved into that slot is checked next. In grouped mode a category with no passing
    /// child is removed, including one that was already empty.
    /// </summary>
    private void FilerList()
    {
        for (int rootloop = 0; rootloop < Nodes.Count; rootloop++)
        {
            TreeNode root = Nodes[rootloop];
            if (_shouldGroupForGUI)
            {
                bool empty = true;
                for (int loop = 0; loop < root.Nodes.Count; loop++)
                {
                    TreeNode node = root.Nodes[loop];
                    if (!Filter((Fixture2) node.Tag))
                    {
                        root.Nodes.RemoveAt(loop--);
                    }
                    else
                    {
                        empty = false;
                    }
                }
                if (empty)
                {
                    Nodes.RemoveAt(rootloop--);
                }
            }
            else
            {
                if (!Filter((Fixture2) root.Tag))
                {
                    Nodes.RemoveAt(rootloop--);
                }
            }
        }
    }

    /// <summary>
    /// An item passes when its type matches and, if filter text is set, that text is a prefix of
    /// its level number or of any space-separated word of its display name, compared in lower case.
    /// Example: text "1" matches level 12 and the name "Front 1A"; text "ont" matches no word of
    /// "Front Wash".
    /// </summary>
    private bool Filter(Fixture2 test)
    {
        if (_filterType != null)
        {
            if (test.GetType() != _filterType)
            {
                return false;
            }
        }
        bool found = true;
        if (_lastText != string.Empty)
        {
            found = test.GetLevel().ToString().StartsWith(_lastText);
            if (!found)
            {
                string[] words = test.GetDisplayName().Split(' ');
                foreach (string word in words)
                {
                    if (word.ToLower().StartsWith(_lastText))
                    {
                        found = true;
                        break;
                    }
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Returns without change once disposed. Otherwise it clears all nodes, re-adds each list item
    /// that passes Filter in list order without sorting, and expands the tree.
    /// </summary>
    public void RebuildTree()
    {
        if (IsDisposed)
            return;

        Nodes.Clear();
        if (_objectList != null)
        {
            for (int loop = 0; loop < _objectList.Count; loop++)
            {
                Add((Fixture2) _objectList[loop], false);
            }
            ExpandAll();
        }
    }

    /// <summary>
    /// Items failing Filter are ignored. With onTop the node goes into its sorted place by level,
    /// and an existing node of equal level is overwritten with this item's sort key, text and tag
    /// instead of gaining a sibling. Without onTop the node is appended.
    /// </summary>
    private void Add(Fixture2 v, bool onTop)
    {
        if (Filter(v))
        {
            TreeNodeCollection root = GetModeRoot(v);
            SortableItem node = new SortableItem(v.GetLevel().ToString(), v.GetDisplayName());
            node.Tag = v;
            if (onTop)
            {
                // BinarySearch needs this collection ordered by level. A miss returns the bitwise
                // complement of the insertion point: levels 1, 3 and 5 with a new level 4 give ~2,
                // so the node is inserted at index 2.
                int index = Locate(root, v); 
                if (index < 0)
                {
                    root.Insert(~index, node);
                }
                else
                {
                    if (root[index] is SortableItem)
                    {
                        ((SortableItem)root[index]).SortKey = node.SortKey;
                    }
                    root[index].Text = node.Text;
                    root[index].Tag = node.Tag;
                }
            }
            else
            {
                root.Add(node);
            }
        }
    }

    /// <summary>
    /// In grouped mode this returns the child collection of the item's category and creates the
    /// category root on first use; an empty tag goes under "Variables". Because Locate also calls
    /// this, a lookup can add an empty category node.
    /// </summary>
    private TreeNodeCollection GetModeRoot(Fixture2 v)
    {
        TreeNodeCollection root;
        if (_shouldGroupForGUI)
        {
            string categoryValue = v.GetTag();
            if (categoryValue == string.Empty)
            {
                categoryValue = "Variables";
            }
            int i;
            if ((i = FindRoot(categoryValue)) < 0)
            {
                root = Nodes.Add(categoryValue).Nodes;
            }
            else
            {
                root = Nodes[i].Nodes;
            }
        }
        else
        {
            root = Nodes;
        }
        return root;
    }

    /// <summary>
    /// Linear search by exact, case-sensitive text; returns -1 when absent.
    /// </summary>
    private int FindRoot(string findValue)
    {
        for (int loop = 0; loop < Nodes.Count; loop++)
        {
            if (Nodes[loop].Text == findValue)
            {
                return loop;
            }
        }
        return -1;
    }

    private int Locate(Fixture2 v, out TreeNodeCollection colNodes)
    {
        colNodes = GetModeRoot(v);
        return Locate(colNodes, v);
    }

    /// <summary>
    /// The adapter lets the node collection be binary-searched in place, and NodeComparer compares
    /// each node against the item by level.
    /// </summary>
    private int Locate(TreeNodeCollection root, Fixture2 v)
    {
        ArrayList list = ArrayList.Adapter(root);
        return list.BinarySearch(v, new NodeComparer());
    }

    /// <summary>
    /// Only nodes tagged with an item start a drag; category nodes carry no tag and are ignored.
    /// </summary>
    void TreeBox_ItemDrag(object sender, ItemDragEventArgs e)
    {
        if (((TreeNode)e.Item).Tag is Fixture2)
        {
            LimeLight.GUIComponents.DragObject dragObject = new LimeLight.GUIComponents.DragObject(this);
            dragObject.Tags.Add(((TreeNode)e.Item).Tag);
            DoDragDrop(dragObject, DragDropEffects.Move);
        }
    }

    /// <summary>
    /// Replaces the source list and rebuilds at once; the type filter and text filter are kept.
    /// </summary>
    public void SetItems(ArrayList list)
    {
        _objectList = list;
        RebuildTree();
    }

    public ArrayList GetItems()
    {
        return _objectList;
    }

    public static void ShowPopup(ArrayList list, Type filter, Control parent, SelectionCallback handler)
    {
        ShowPopup(list, filter, parent, handler, 0, 0);
    }

    public static void ShowPopup(ArrayList list, Type filter, Control parent, SelectionCallback handler, int x, int y)
    {
        ShowPopup(list, filter, parent, handler, x, y, 200, 400);
    }

    public static void ShowPopup(ArrayList list, Type filter, Control parent, SelectionCallback handler, int x, int y, int width, int height)
    {
        ShowPopup(list, filter, parent, handler, x, y, width, height, true);
    }

    /// <summary>
    /// Builds a new top-most tool window around a new tree over the list, stores its state in the
    /// static fields and shows it without blocking. The caller learns the result only through the
    /// handler, which runs when the window closes for any reason. The shorter overloads default to
    /// offset (0, 0), size 200 by 400 and a sizable frame.
    /// </summary>
    public static void ShowPopup(ArrayList list, Type filter, Control parent, SelectionCallback handler, int x, int y, int width, int height, bool thickFrame)
    {
        _editor = new Form();
        _treeBox = new FilterableTreeView(list, filter);
        _x = x;
        _y = y;
        _parent = parent;
        _gadgetHandler = handler;
        _eventHandler = new EventHandler(_parent_Move);
        // Each parent move re-runs _parent_Move, so the popup keeps its offset from the parent.
        _parent.Move += _eventHandler; 
        _editor.FormClosed += new FormClosedEventHandler(_editor_FormClosed);
        _editor.LostFocus += new EventHandler(_editor_LostFocus);
        _treeBox.LostFocus += new EventHandler(_treeBox_LostFocus);
        _treeBox.DoubleClick += new EventHandler(_treeBox_DoubleClick);
        _treeBox.Click += new EventHandler(_treeBox_Click);
        _editor.SuspendLayout();
        _editor.TopMost = true;
        if (thickFrame)
        {
            _editor.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _treeBox.BorderStyle = BorderStyle.Fixed3D;
        }
        else
        {
            _editor.FormBorderStyle = FormBorderStyle.None;
            _treeBox.BorderStyle = BorderStyle.FixedSingle;
        }
        _editor.ShowInTaskbar = false;
        _editor.StartPosition = FormStartPosition.Manual;
        // Positions the form before it is shown, since StartPosition is Manual.
        _parent_Move(_editor, new EventArgs());
        _editor.Width = width;
        _editor.Height = height;
        _treeBox.Dock = DockStyle.Fill;
        _editor.Controls.Add(_treeBox);
        _editor.ResumeLayout(false);
        _result = null;
        _editor.Show();
    }

    /// <summary>
    /// Picking happens on a single click as well as on a double-click.
    /// </summary>
    static void _treeBox_Click(object sender, EventArgs e)
    {
        _treeBox_DoubleClick(sender, e);
    }

    /// <summary>
    /// A category node has no tag, so picking one closes the popup with a null result.
    /// </summary>
    static void _treeBox_DoubleClick(object sender, EventArgs e)
    {
        if (_treeBox.SelectedNode != null)
        {
            _result = ((Fixture2) _treeBox.SelectedNode.Tag);
            _editor.Close();
        }
    }

    /// <summary>
    /// This handler and _editor_LostFocus keep the popup open while focus moves between the form
    /// and its own tree, and close it when focus leaves both.
    /// </summary>
    static void _treeBox_LostFocus(object sender, EventArgs e)
    {
        if (_editor != null)
        {
            if (!_editor.Focused)
            {
                _editor.Close();
            }
        }
    }

    static void _editor_LostFocus(object sender, EventArgs e)
    {
        if (_editor != null)
        {
            if (!_treeBox.Focused)
            {
                _editor.Close();
            }
        }
    }

    /// <summary>
    /// A parent whose client area starts at screen (300, 200) with offset (10, 20) puts the popup
    /// at (310, 220).
    /// </summary>
    static void _parent_Move(object sender, EventArgs e)
    {
        Point p = _parent.PointToScreen(new Point(_x, _y));
        _editor.Left = p.X;
        _editor.Top = p.Y;
    }

    /// <summary>
    /// Unhooks the parent's Move handler, reports the result with action Closed, then clears the
    /// fields so IsPopupOpen returns false. The handler is invoked without a null check.
    /// </summary>
    static void _editor_FormClosed(object sender, FormClosedEventArgs e)
    {
        _parent.Move -= _eventHandler;
        _gadgetHandler(_result, SelectionEventArgs2.SelectionAction.Closed);
        _editor = null;
        _treeBox = null;
    }

    public static bool IsPopupOpen()
    {
        return _editor != null;
    }

    /// <summary>
    /// Needs an open popup; closing it runs _editor_FormClosed and so the callback.
    /// </summary>
    public static void ClosePopup()
    {
        _editor.Close();
    }

    #endregion

    #region Properties

    #endregion

    /// <summary>
    /// Orders items only by GetLevel, so items of equal level compare equal. Either side may be a
    /// tree node, in which case its tag is used, or an item. Anything else, including a node
    /// without an item tag, throws LightingException.
    /// </summary>
    private sealed class NodeComparer : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            Fixture2 a = null;
            Fixture2 b = null; 
            if (x is TreeNode)
            {
                a = ((TreeNode)x).Tag as Fixture2; 
            }
            else if (x is Fixture2)
            {
                a = x as Fixture2; 
            }
            if (y is TreeNode)
            {
                b = ((TreeNode)y).Tag as Fixture2; 
            }
            else if (y is Fixture2)
            {
                b = y as Fixture2; 
            }
            if (a != null && b != null)
            {
                if (a.GetLevel() < b.GetLevel())
                {
                    return -1;
                }
                else if (a.GetLevel() > b.GetLevel())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                throw new LightingException("Invalid parameters for GUIComponents.TreeBox.TreeBoxComparer");
            }
        }

        #endregion
    }

    public delegate void SelectionCallback(Fixture2 item, SelectionEventArgs2.SelectionAction action);

}

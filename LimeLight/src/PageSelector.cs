/*
 * A drop-down whose list is replaced by a filterable tree popup. Opening it clears the items and
 * shows the popup below the control, with the stored search directories and type. The popup's
 * choice comes back through PopUpHandler, which keeps it and shows it as the only entry.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.CompilerServices;

/// <summary>
/// Class for the page selector drop down.
/// </summary>
public sealed class PageSelector : OwnerDrawComboBox
{
	#region properties
	SelectionEventHandler2 _itemSelectedEventHandler;
	ArrayList _searchDirectories;
	Fixture2 _selectedItem;
	Type _type;
	#endregion

	#region constructors

	public PageSelector()
	{
		this.DropDownStyle = ComboBoxStyle.DropDownList;
	}

	#endregion

	#region events

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddItemSelectedEventHandler(SelectionEventHandler2 itemSelectedEventHandler) 
	{
		this._itemSelectedEventHandler += itemSelectedEventHandler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveItemSelectedEventHandler(SelectionEventHandler2 itemSelectedEventHandler) 
	{
		this._itemSelectedEventHandler -= itemSelectedEventHandler;
	}

	protected override void OnDropDown(EventArgs e)
	{
		// The popup is anchored at the control's lower-left corner in parent coordinates and sized
		// by the drop-down width and height.
		int upper_left_x = this.Left;
		int upper_left_y = this.Top + this.Height;

		this.Items.Clear(); //clear the existing items.

		//show the popup
		FilterableTreeView.ShowPopup(this._searchDirectories, this._type, 
			this.Parent, new FilterableTreeView.SelectionCallback(PopUpHandler), 
			upper_left_x, upper_left_y, this.DropDownWidth, 
			this.DropDownHeight, false);
	}

	protected override void OnDropDownClosed(EventArgs e)
	{
	}

	/// <summary>
	/// Underlying handler for the popup.
	/// </summary>
	private void PopUpHandler(Fixture2 genstruct, SelectionEventArgs2.SelectionAction comp) 
	{
		// A null choice or the already-selected item raises no event, but the single entry is
		// still rebuilt, restoring it after OnDropDown cleared the list.
		if(genstruct != null && genstruct != _selectedItem)
		{
			this._selectedItem = genstruct;

			if (this._itemSelectedEventHandler != null) 
				this._itemSelectedEventHandler(this, new SelectionEventArgs2(comp));
		}
		if(_selectedItem != null)
		{
			this.Items.Clear();
			this.Items.Add(this._selectedItem.GetDisplayName());
			this.SelectedIndex = 0;
		}
	}
	#endregion

	#region Accessors
	public void SetAssemaly(Type type) 
	{
		this._type = type;
	}
	/// <summary>
	/// Hides the inherited GetType: it returns the type set by SetAssemaly, while calls through an
	/// object reference still get the runtime type.
	/// </summary>
	public Type GetType() 
	{
		return this._type;
	}

	public void SetSearchDirectories(ArrayList pathToSearch) 
	{
		this._searchDirectories = pathToSearch;
	}
	public ArrayList GetSearchDirectories() 
	{
		return this._searchDirectories;
	}
	
	public void SetSelectedItem(Fixture2 value) 
	{
		// Goes through the popup handler, so setting a new item from code also raises the
		// item-selected event.
		this.PopUpHandler(value, SelectionEventArgs2.SelectionAction.NoneClicked);
	}
	public Fixture2 GetSelectedItem() 
	{
		return this._selectedItem;
	}
	#endregion
}

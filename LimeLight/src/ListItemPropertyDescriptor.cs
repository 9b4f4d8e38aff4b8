/*
 * Exposes one entry of an item collection to a property grid as an editable string property, whose
 * value is the entry's label. The internal name uses the zero-based index, while the display name
 * and description number entries from 1. The description adds the entry's label and, when the
 * entry has a parent, the parent's 1-based position. Setting a value that is not a string stores
 * null, because of the as-cast.
 */
using System;
using System.ComponentModel;

public sealed class ListItemPropertyDescriptor : PropertyDescriptor {
	private ItemCollection items;
	private int index = -1;

	public ListItemPropertyDescriptor(ItemCollection items, int index) : base(string.Concat(StringDecoder.DecryptString(-580160573), index.ToString()), null) {
		this.items = items;
		this.index = index;
	}

	public override AttributeCollection Attributes {
		get {
			return new AttributeCollection(null);
		}
	}

	public override bool CanResetValue(object component) {
		return true;
	}

	public override Type ComponentType {
		get {
			return items.GetType();
		}
	}

	public override string DisplayName {
		get {
			items.GetItem(index);
			// Index 2 is shown as entry 3.
			return StringDecoder.DecryptString(-580241218) + (index + 1).ToString();
		}
	}

	public override string Description {
		get {
			ChainEntry entry = items.GetItem(index);
			string text = StringDecoder.DecryptString(-580241218) + (index + 1).ToString() + StringDecoder.DecryptString(-580159590) + entry.label;
			// A negative parentIndex means no parent, so nothing is appended.
			if (entry.parentIndex >= 0) {
				text = text + StringDecoder.DecryptString(-580241329) + (entry.parentIndex + 1).ToString();
			}
			return text;
		}
	}

	public override object GetValue(object component) {
		return items.GetItem(index).label;
	}

	public override bool IsReadOnly {
		get {
			return false;
		}
	}

	public override string Name {
		get {
			return StringDecoder.DecryptString(-580160573) + index.ToString();
		}
	}

	public override Type PropertyType {
		get {
			return typeof(string);
		}
	}

	public override void ResetValue(object component) {
	}

	public override bool ShouldSerializeValue(object component) {
		return true;
	}

	public override void SetValue(object component, object value) {
		// Writes straight into the collection's entry.
		items.GetItem(index).label = value as string;
	}
}

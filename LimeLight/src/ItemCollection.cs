/*
 * Typed list of ChainEntry items that also describes itself to property grids, with each index
 * exposed as its own property. Add, remove, insert and get pass straight to CollectionBase's inner
 * List, so items stay in insertion order. The ICustomTypeDescriptor members defer to
 * TypeDescriptor with noCustomTypeDesc set to true, which describes the class from its static
 * metadata instead of calling back into this type.
 */
using System;
using System.Collections;
using System.ComponentModel;

public sealed class ItemCollection : CollectionBase, ICustomTypeDescriptor
{
    public ItemCollection()
    {
    }

    public void AddItem(ChainEntry entry)
    {
        List.Add(entry);
    }

    public void RemoveItem(ChainEntry entry)
    {
        List.Remove(entry);
    }

    public void InsertItem(int index, ChainEntry entry)
    {
        List.Insert(index, entry);
    }

    public ChainEntry GetItem(int index)
    {
        return (ChainEntry)List[index];
    }

    public string GetClassName()
    {
        return TypeDescriptor.GetClassName(this, true);
    }

    public AttributeCollection GetAttributes()
    {
        return TypeDescriptor.GetAttributes(this, true);
    }

    public string GetComponentName()
    {
        return TypeDescriptor.GetComponentName(this, true);
    }

    public TypeConverter GetConverter()
    {
        return TypeDescriptor.GetConverter(this, true);
    }

    public EventDescriptor GetDefaultEvent()
    {
        return TypeDescriptor.GetDefaultEvent(this, true);
    }

    public PropertyDescriptor GetDefaultProperty()
    {
        return TypeDescriptor.GetDefaultProperty(this, true);
    }

    public object GetEditor(Type editorBaseType)
    {
        return TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    public EventDescriptorCollection GetEvents(Attribute[] attributes)
    {
        return TypeDescriptor.GetEvents(this, attributes, true);
    }

    public EventDescriptorCollection GetEvents()
    {
        return TypeDescriptor.GetEvents(this, true);
    }

    public object GetPropertyOwner(PropertyDescriptor pd)
    {
        return this;
    }

    public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
        return GetProperties();
    }

    public PropertyDescriptorCollection GetProperties()
    {
        // The collection is built afresh on each call, with one ListItemPropertyDescriptor per
        // index. An empty list yields an empty collection, and the overload taking attributes
        // ignores its filter.
        PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
        for (int i = 0; i < List.Count; i++)
        {
            ListItemPropertyDescriptor descriptor = new ListItemPropertyDescriptor(this, i);
            properties.Add(descriptor);
        }
        return properties;
    }
}

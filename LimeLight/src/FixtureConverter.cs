/*
 * An expandable property converter that shows an ItemCollection as an empty string when converting
 * to text, and passes every other conversion to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

internal sealed class FixtureConverter : ExpandableObjectConverter
{
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if ((destinationType == typeof(string)) && (value is ItemCollection))
        {
            return "";
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

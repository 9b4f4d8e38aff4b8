using System;

/// <summary>
/// <see cref="Attribute"/> that marks a type as one of the program's own.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public sealed class InternalMarkerAttribute : Attribute
{
    #region Methods

    /// <summary>
    /// A type counts as marked if its namespace starts with LimeLight, or if it carries this
    /// attribute directly; inherited attributes are not looked at.
    /// </summary>
    public static bool IsMarkedType(object c)
    {
        // The object's runtime type is checked, not the static type the caller used.
        Type t = c.GetType();

        // If it is one of our guys, I just automatically set it ignore attribute.
        if (t.Namespace != null && t.Namespace.StartsWith("LimeLight"))
        {
            return true;
        }

        foreach (object attr in t.GetCustomAttributes(false))
        {
            if (attr is InternalMarkerAttribute)
            {
                return true;
            }
        }
        return false;
    }

    #endregion Methods
}

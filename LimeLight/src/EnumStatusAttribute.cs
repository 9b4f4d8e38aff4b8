/*
 * Tags enum members with an access level and decides at runtime whether a given enum value is
 * enabled. GetStatus finds the member named by the value through reflection and returns its level,
 * or Unrestricted when the member has no tag. IsEnabledStatus treats Unrestricted as always
 * enabled and otherwise asks the license gate.
 */
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.All)]
public sealed class EnumStatusAttribute : Attribute
{
    private AccessLevel2 level;

    public EnumStatusAttribute(AccessLevel2 level)
    {
        this.level = level;
    }

    public static bool IsEnabledStatus(Enum value)
    {
        AccessLevel2 status = GetStatus(value);
        return status == AccessLevel2.Unrestricted || AppController.LicenseGate.HasMode(status);
    }

    public static AccessLevel2 GetStatus(Enum value)
    {
        Type type = value.GetType();
        // ToString yields the member name, so an undefined or combined flags value matches no
        // member and falls through to Unrestricted.
        MemberInfo[] members = type.GetMember(value.ToString());
        if (members != null && members.Length > 0)
        {
            object[] attributes = members[0].GetCustomAttributes(typeof(EnumStatusAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                return ((EnumStatusAttribute)attributes[0]).level;
            }
        }
        return AccessLevel2.Unrestricted;
    }
}

using System;
using System.Linq;

using Licensing = Microsoft.Licensing;

internal static class LicenseTagExtensions 
{
    public static bool HasTag(this Licensing.ILicense license, string tag)
    {
        return license.CustomTags != null && license.CustomTags.Contains(tag);
    }
    public static bool IsSeatBased(this Licensing.ILicense license)
    {
        return license.HasTag(JW2072_6e3db.tox);
    }
    public static bool RequiresClient(this Licensing.ILicense license)
    {
        return license.HasTag(JW2072_6e3db.toy);
    }
    public static bool RequiresNamedUsers(this Licensing.ILicense license)
    {
        return license.HasTag(JW2072_6e3db.toz);
    }
    public static int? NamedUserLockDuration(this Licensing.ILicense license)
    {
        if (!license.HasTag(JW2072_6e3db.toz)) { return null; }
        var value = 0;
        int.TryParse(license.CustomTags.Single(tag => tag.Name == JW2072_6e3db.toz).Value, out value);
        return value;
    }
}

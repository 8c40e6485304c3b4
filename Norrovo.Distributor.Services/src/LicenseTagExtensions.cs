/*
 * Answers yes/no questions about a license from its CustomTags. HasTag is the shared test, each
 * flag check looks up one LicensePropertyNames entry through it, and NamedUserLockDuration reads
 * the number stored on the named-user tag.
 */
using System;
using System.Linq;

using Licensing = Microsoft.Licensing;

internal static class LicenseTagExtensions 
{
    public static bool HasTag(this Licensing.ILicense license, string tag)
    {
        // A license whose tag collection is null counts as having no tags instead of throwing.
        return license.CustomTags != null && license.CustomTags.Contains(tag);
    }
    public static bool IsSeatBased(this Licensing.ILicense license)
    {
        return license.HasTag(LicensePropertyNames.SeatBased);
    }
    public static bool RequiresClient(this Licensing.ILicense license)
    {
        return license.HasTag(LicensePropertyNames.RequiresClient);
    }
    public static bool RequiresNamedUsers(this Licensing.ILicense license)
    {
        return license.HasTag(LicensePropertyNames.RequiresNamedUsers);
    }
    public static int? NamedUserLockDuration(this Licensing.ILicense license)
    {
        if (!license.HasTag(LicensePropertyNames.RequiresNamedUsers)) { return null; }
        var value = 0;
        // If the tag value is not an int, TryParse leaves 0, so the result is 0 rather than null.
        // Single throws if more than one tag carries this name.
        int.TryParse(license.CustomTags.Single(tag => tag.Name == LicensePropertyNames.RequiresNamedUsers).Value, out value);
        return value;
    }
}

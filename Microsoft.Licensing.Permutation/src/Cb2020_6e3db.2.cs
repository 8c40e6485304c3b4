/// <summary>
/// Picks the equality rule for two store ids by store type: ClientId and SubmittedLock use their
/// store classes' own comparisons, and every other type uses plain ordinal string equality.
/// </summary>
internal static class Cb2020_6e3db
{
    internal static bool euf(Microsoft.Licensing.LicenseStoreType storeType, string first, string second)
    {
        bool result;
        switch (storeType)
        {
        case Microsoft.Licensing.LicenseStoreType.ClientId:
            result = CY2020_6e3db.aqd(first, second);
            break;
        case Microsoft.Licensing.LicenseStoreType.SubmittedLock:
            result = si2020_6e3db.uhd(first, second);
            break;
        default:
            result = (first == second);
            break;
        }
        return result;
    }
}

/*
 * License store of type ClientId, kept in shared storage under the value name
 * "ComputerIdData_165". Initialize makes sure a computer id exists: it reads the id inside the
 * yfa() scope and, when it is Guid.Empty, writes a new Guid to base.ela.rjp inside the yfb() scope
 * and calls ghe(). aqd supplies the ClientId comparison used by Cb2020_6e3db.euf, and aqc is a
 * hashing helper.
 */
using Microsoft.Licensing;
internal class CY2020_6e3db : sZ2020_6e3db
{
    private const string DataName = "ComputerIdData";
    private const int GuidLength = 16;
    private System.Guid computerId = System.Guid.Empty;

    public CY2020_6e3db(sd2020_6e3db storage) : base(storage)
    {
    }

    public override Microsoft.Licensing.LicenseStoreType StoreType
    {
        get
        {
            return Microsoft.Licensing.LicenseStoreType.ClientId;
        }
    }

    public override Microsoft.Licensing.LicenseStoreState State
    {
        get
        {
            // An empty StoreId reports AccessDenied before the storage check in the base class.
            if (this.StoreId == "")
            {
                return Microsoft.Licensing.LicenseStoreState.AccessDenied;
            }
            return base.State;
        }
    }

    /// <summary>
    /// Hashes the ASCII bytes of text with SHA-512 and returns 128 lowercase hex digits; characters
    /// outside ASCII become '?' before hashing.
    /// </summary>
    public static string aqc(string text)
    {
        using (System.Security.Cryptography.SHA512 oHash = System.Security.Cryptography.SHA512.Create())
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
            byte[] bHash = oHash.ComputeHash(bytes);
            return System.BitConverter.ToString(bHash).Replace("-", string.Empty).ToLower(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Ordinal, case-sensitive equality; null equals only null.
    /// </summary>
    internal static bool aqd(string first, string second)
    {
        return first == second;
    }

    internal override void Initialize(Ey2020_6e3db oKeys, sg2020_6e3db oSessionManager)
    {
        base.Initialize(oKeys, oSessionManager);
        // Runs after base initialization, since the id is read through base.ela.
        this.EnsureComputerId();
    }

    protected override string GetRegValue()
    {
        return "ComputerIdData_165";
    }

    protected override string SharedDataManagerName
    {
        get
        {
            return "CID";
        }
    }

    private void EnsureComputerId()
    {
        System.Guid id = this.ComputerId;
        if (id == System.Guid.Empty)
        {
            using (this.yfb())
            {
                // The computerId field is not updated here, so it stays Empty and the next
                // ComputerId read fetches the new value from base.ela.rjp.
                base.ela.rjp = System.Guid.NewGuid();
                this.ghe();
            }
        }
    }

    private System.Guid ComputerId
    {
        get
        {
            // Guid.Empty means not yet read, so an id that really is Empty is read again on every
            // access.
            if (this.computerId == System.Guid.Empty)
            {
                using (this.yfa())
                {
                    this.computerId = base.ela.rjp;
                }
            }
            return this.computerId;
        }
    }
}

namespace Norrovo.Distributor.Services.NamedUsers
{
    /// <summary>
    /// The named-user settings a product store works with; read by its protected bodies only.
    /// </summary>
    public class NamedUserSettings
    {
    }
}

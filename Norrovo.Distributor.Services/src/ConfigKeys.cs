/// <summary>
/// Names two configuration keys, one under an activation prefix and one under a service prefix.
/// </summary>
internal static class ConfigKeys
{
	internal const string InhibitProxyCredentials = "Norrovo.Distributor.Activation.InhibitProxyCredentials";

	internal const string EnableUsageLogging = "Norrovo.Distributor.Service.EnableUsageLogging";
}

/*
 * Defines an activation capability flag whose value is the single bit 0x400.
 */
namespace Norrovo.Distributor.Services.Core.Activation
{
    internal enum ActivationCapabilities
    {
        InhibitProxyCredentials = 0x00000400
    }
}

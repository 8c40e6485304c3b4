/*
 * Distinguishes a Primary key store from a Secondary one.
 */
namespace Norrovo.Distributor.Services
{
    enum KeyStoreKind
    {
        Primary,
        Secondary
    }
}

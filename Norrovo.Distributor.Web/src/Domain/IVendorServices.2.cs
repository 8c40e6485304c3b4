/*
 * Exposes read-only vendor text: the vendor name and the named-user instructions.
 */
using System;

namespace Norrovo.Distributor.Web.Domain
{
    public interface IVendorServices
    {
        String VendorName { get; }
        String NamedUserInstructions { get; }
    }
}

/*
 * Installer marked RunInstaller(true) that passes DistributorRuntime.PermutationShortCode to its
 * base constructor and adds nothing else.
 */
using System.ComponentModel;

using Distributor = Norrovo.Distributor.Services.Core;

[RunInstaller(true)]
public class PermutationInstaller : Norrovo.Licensing.Installation.PermutationInstallerBase
{
    public PermutationInstaller() :
        base(Norrovo.Distributor.Services.DistributorRuntime.PermutationShortCode)
    { }
}

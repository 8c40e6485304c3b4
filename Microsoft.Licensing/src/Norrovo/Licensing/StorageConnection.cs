using Microsoft.Licensing;

namespace Norrovo.Licensing
{
    /// <summary>
    /// Supersetting of StorageInaccessibleException, used to communicate any known storage old settings in a structured fashion. 
    /// </summary>
    public class StorageNotConfiguredException : StorageInaccessibleException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StorageNotConfiguredException"/> class.
        /// </summary>
        public StorageNotConfiguredException()
            : base("Licensing storage is not configured. Please ensure the software has been installed correctly.")
        {
        }
    }

    /// <summary>
    /// Supersetting of StorageInaccessibleException, used to communicate any known storage old settings in a structured fashion. 
    /// </summary>
    public class StorageInstallationWouldBeVirtualizedException : StorageInaccessibleException
    {
        /// <summary>
        /// These parts are shared with the virtualization message below, so both errors read the
        /// same way.
        /// </summary>
        internal const string RequestedExecutionLevelReason = "as this Application does not have an Application Manifest resource with a requestedExecutionLevel specified";

        internal const string ResolutionHint = "To resolve this issue, please add an Application Manifest resource with a requestedExecutionLevel";

        /// <summary>
        /// Occurs when virtualization prevents access because the application appears to lack a manifest to do otherwise.
        /// </summary>
        public StorageInstallationWouldBeVirtualizedException()
            : base("Licensing storage would be virtualized per user " + RequestedExecutionLevelReason + ". " + ResolutionHint + ". " + VirtualizationOptOutHint + " to ignore the error.")
        {
        }

        /// <summary>
        /// Built from type names, so renaming the option or the installer class keeps the hint
        /// correct.
        /// </summary>
        internal static string VirtualizationOptOutHint = "To inhibit reporting of this problem, pass " + typeof(Installation.RuntimeInstaller.OptionsEnum).FullName+ ".PermitRegistryVirtualization to " + typeof(Installation.PermutationInstallerBase).FullName + "'s constructor";
    }

    /// <summary>
    /// Supersetting of StorageInaccessibleException, used to communicate any known storage old settings in a structured fashion. 
    /// </summary>
    public class StorageAccessCouldBeVirtualizedException : StorageInaccessibleException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StorageAccessCouldBeVirtualizedException"/> class.
        /// </summary>
        public StorageAccessCouldBeVirtualizedException()
            : base("Licensing storage access could be virtualized per user as this Application does not have an Application Manifest resource with a requestedExecutionLevel specified. To resolve this issue, please add an Application Manifest resource with a requestedExecutionLevel. " + StorageInstallationWouldBeVirtualizedException.VirtualizationOptOutHint + " prior to calling VerifyInstalled() to ignore the error.")
        {
        }
    }
}

using System.Runtime.InteropServices; // For Comvisibility

namespace Microsoft.Licensing
{
    /// <summary>
    /// File constants
    /// </summary>
    [ComVisible(false)]
    public static class SLMConstants
    {
        //.. default base name of the protected app
        public static string DEFAULT_BRAND_NAME
        { 
            // Default brand prefix for the assembly names that
            // RedistributableAssemblyNameFormatter builds.
            get
            {
                return "Microsoft.Licensing";
            }
        }


        /// <summary>
        /// Microsoft master vendor name. This name CANNOT change
        /// </summary>
        public static string MICROSOFT_MASTER_VENDOR
        {
            get { return "Microsoft Master"; }
        }

        /// <summary>
        /// Microsoft generic vendor name.
        /// </summary>
        public static string MICROSOFT_GENERIC_VENDOR
        {
            get { return "Generic"; }
        }

        /// <summary>
        /// Permutation product name. This name CANNOT change
        /// </summary>
        public static string PERMUTATION_PRODUCT_NAME
        {
            get { return "SLP Permutation"; }
        }

        /// <summary>
        /// Permutation product version. This version CANNOT change
        /// </summary>
        public static string PERMUTATION_PRODUCT_VERSION
        {
            get { return "2.0"; }
        }

        /// <summary>
        /// Protected assembly public header resource name 
        /// </summary>
        public static string ASM_HEADER_RESOURCE
        {
            // Resource that AssemblyHeaderReader looks up. Renaming it makes that reader return
            // null for assemblies built with the old name.
            get { return "_SLM_HD.DAT"; }
        }

        /// <summary>
        /// Name of the License file extension  
        /// </summary>
        public static string LICENSE_FILE_EXTENSION
        {
            get { return "bin"; }
        }

        /// <summary>
        /// Prefix of the public license file name
        /// </summary>
        public static string LICENSE_FILE_PREFIX
        {
            // Together with LICENSE_FILE_EXTENSION this gives the parts of the public license file
            // name.
            get { return "SLP_"; }
        }
    }
}

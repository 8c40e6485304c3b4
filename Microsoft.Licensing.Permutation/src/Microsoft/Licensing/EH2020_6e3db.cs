using System;
using System.Collections;
using System.IO;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Custom state object
    /// </summary>
    internal abstract class Eh2020_6e3db : IActivationHandler
    {
        public delegate System.Version GetLicenseVersionDelegate();

        /// <summary>
        /// Read the object state from the reader
        /// </summary>
        /// <param name="reader">Reader object</param>
        public abstract void ybt(BinaryObjectReader reader);

        /// <summary>
        /// Until something else is set, the version comes from the assembly version of this
        /// library.
        /// </summary>
        public Eh2020_6e3db()
        {
            m_getLicenseVersionDelegate = () => El2020_6e3db.DefaultLicenseVersion;
        }

        // Properties
        /// <summary>
        /// If custom version is set explicitly then the custom version is used
        /// instead of providing data dynamically using <see cref="m_getLicenseVersionDelegate"/>.
        /// </summary>
        public System.Version LicenseVersion
        {
            get
            {
                // An explicit version, whether set by SetLicenseVersion or read from state, takes
                // precedence over the delegate.
                return m_licenseVersion != null ? m_licenseVersion : m_getLicenseVersionDelegate();
            }
        }

        /// <summary>
        /// Dynamic license version provider
        /// </summary>
        public GetLicenseVersionDelegate LicenseDataGenerationVersion
        {
            get
            {
                return m_getLicenseVersionDelegate;
            }
            set
            {
                // If this is set to null and no explicit version exists, LicenseVersion throws.
                m_getLicenseVersionDelegate = value;
            }
        }

        /// <summary>
        /// Set the custom license version explicitly
        /// </summary>
        /// <param name="version">Version</param>
        public void SetLicenseVersion(System.Version version)
        {
            m_licenseVersion = version;
        }

        #region Readers

        /// <summary>
        /// Read state from other stream, e.g file or encryption stream
        /// </summary>
        /// <param name="readStream">Reader stream</param>
        public void ReadState(Stream readStream)
        {
            ReadHelpers.Deserialize(readStream, this);
        }

        /// <summary>
        /// Read state from binary stream
        /// </summary>
        /// <param name="binaryState">Binary state</param>
        public void ReadState(byte[] binaryState)
        {
            ReadHelpers.DeserializeBytes(binaryState, this);
        }
        #endregion

        #region Private Members

        // Custom version for license data generation - determined runtime
        private System.Version m_licenseVersion;

        // Dynamic license version provider
        private GetLicenseVersionDelegate m_getLicenseVersionDelegate;
        #endregion


        #region Reader Methods


        /// <summary>
        /// Read license version from reader. This is the version of the
        /// license object itself 
        /// </summary>
        /// <param name="reader">Reader object</param>
        protected System.Version ReadLicenseVersion(BinaryObjectReader reader)
        {
            // The string must parse as System.Version, or this throws. The parsed value also
            // becomes the explicit version used for later comparisons.
            string sVersion = reader.ReadString();
            m_licenseVersion = new System.Version(sVersion);
            return m_licenseVersion;
        }

        protected static T[] ReadArray<T>(BinaryObjectReader reader, System.Version version)
        {
            return ReadHelpers.ReadVersionedArray<T>(reader, version);
        }

        protected static T[] ReadArray<T>(BinaryObjectReader reader)
        {
            return ReadHelpers.ReadArray<T>(reader);
        }

        protected static void ReadDictionary(BinaryObjectReader reader, Type keyType, Type valueType, IDictionary dictionary)
        {
            ReadHelpers.ReadDictionary(reader, keyType, valueType, dictionary);
        }
        #endregion

        #region Version Comparison Methods

        protected bool IsVersionInAction(int version)
        {
            // Only the Build component is compared; major and minor are ignored. For example,
            // 2.0.500 passes for 400.
            return LicenseVersion.Build >= version;
        }

        protected bool IsVersionInAction(System.Version version)
        {
            // True when LicenseVersion is equal to or newer than the given version.
            return !(LicenseVersion < version);
        }

        #endregion


    }
}

using System;
using System.Collections;
using System.IO;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Implementes custom state serialization.
    /// Note that the actual data is stored in the derived object.
    /// </summary>
    internal abstract class Ek2020_6e3db : Eh2020_6e3db, IActivationStep, IActivationHandler
    {
        protected Ek2020_6e3db()
        {
        }

        /// <summary>
        /// Write the object state to the writer
        /// </summary>
        /// <param name="writer">Writer</param>
        public abstract void ybu(Ee2020_6e3db writer);

        #region Writer Methods
        /// <summary>
        /// Write the version of license data. This is the version of the
        /// license object itself 
        /// </summary>
        /// <param name="writer">Writer</param>
        protected void WriteLicenseVersion(Ee2020_6e3db writer)
        {
            // With compatibility on, the version the object already carries is written back.
            // Otherwise the current generation version from the delegate is written.
            if (writer.KeepBinaryCompatibility)
                WriteLicenseVersionToWriter(writer, LicenseVersion);
            else
                WriteLicenseVersionToWriter(writer, LicenseDataGenerationVersion());
        }

        /// <summary>
        /// Write dictionary to state
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="dictionary">Dictionary</param>
        protected static void WriteDictionary(Ee2020_6e3db writer, IDictionary dictionary)
        {
            WriteHelpers.WriteDictionary(writer, dictionary);
        }

        /// <summary>
        /// Write array to state
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="array">Array</param>
        protected static void WriteArray(Ee2020_6e3db writer, ICollection array)
        {
            WriteHelpers.WriteCollection(writer, array);
        }
        #endregion

        #region Version Comparison methods
        protected bool IsVersionInAction(Ee2020_6e3db writer, int version)
        {
            // The writer argument is not used; the check matches the reader-side overload.
            return LicenseVersion.Build >= version;
        }
        protected bool IsVersionInAction(Ee2020_6e3db writer, System.Version version)
        {
            return LicenseVersion >= version;
        }
        #endregion

        private static void WriteLicenseVersionToWriter(Ee2020_6e3db writer, System.Version version)
        {
            // Stored as a string so ReadLicenseVersion can parse it back with System.Version.
            writer.PutPrimitive(version.ToString());
        }

        public virtual object CustomStateCloneHelper()
        {
            // Derived types need a constructor taking the state byte array, or CreateInstance
            // throws.
            return Activator.CreateInstance(GetType(), new object[] { GetLicenseState() });
        }
        public byte[] GetLicenseState()
        {
            return WriteHelpers.SerializeToBytes(this);
        }

        public byte[] SaveStateToByteArray()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                WriteHelpers.SerializeWithCompatibility(memoryStream, this);
                // ToArray returns only the written bytes.
                return memoryStream.ToArray();
            }
        }

        public void SaveStateToStream(Stream outputStream)
        {
            WriteHelpers.Serialize(outputStream, this);
        }
    }
}

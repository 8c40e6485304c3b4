using System;
using System.Reflection;
using System.IO;
using Microsoft.Licensing.Utils;
using System.Runtime.InteropServices;                         // For COM-visibility @ class
using System.Globalization;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Formats the Assembly Names of the client redistributables using a standardized
    /// naming convention.
    /// </summary>
    [ComVisible(false)]
    public class RedistributableAssemblyNameFormatter
    {
        #region static members
        /// <summary>
        /// One character separates the permutation short id from its neighbours in assembly names.
        /// The probing code splits and searches on it.
        /// </summary>
        private const char SEPERATOR = '_';
        #endregion static members
        #region instance fields
        private readonly string m_sBrandName;
        private readonly string m_sPermutationShortId;
        private readonly string m_sCLRMonikerSuffix;
        #endregion instance fields
        #region public methods

        /// <summary>
        /// Creates an instance of RedistributableAssemblyNameFormatter for
        /// formatting Assembly Names to be used by the client redistributables.
        /// </summary>
        /// <param name="sBrandName">
        /// Brand Name prefix of the assembly names.
        /// </param>
        /// <param name="sPermutationShortId">
        /// Unique Permutation Id that identifies the set of 
        /// customizations compiled into the Permutation Assembly.
        /// </param>
        /// <param name="oCLRVersion">
        /// The Version of the Assembly for which to format the Name.
        /// </param>
        public RedistributableAssemblyNameFormatter
        (
            string sBrandName,
            string  sPermutationShortId,
            Version oCLRVersion
        ) 
        {
            // Null checks follow the assignments. A null short id is allowed and only matters when
            // a Permutation name is formatted.
            m_sBrandName = sBrandName;

            if (m_sBrandName == null)
            {
                throw new ArgumentNullException("sBrandName");
            }

            m_sPermutationShortId = sPermutationShortId;

            if (oCLRVersion == null)
            {
                throw new ArgumentNullException("oCLRVersion");
            }


            // Only major and minor are used: Version 2.0.50727 gives the suffix "2.0".
            m_sCLRMonikerSuffix = string.Format
            (
                "{0}.{1}", 
                oCLRVersion.Major,
                oCLRVersion.Minor
            );
         }

        /// <summary>
        /// Builds brand + tag + version. With brand "Microsoft.Licensing" and version 2.0, Runtime
        /// gives "Microsoft.Licensing.Runtime2.0", and Permutation with id "1a2b3" gives
        /// "Microsoft.Licensing.Permutation_1a2b3_2.0".
        /// </summary>
        public string FormatAssemblyName(RedistributableAssembly enRedistributableAssembly)
        {
            string sAssemblyTag = AssemblyTag(enRedistributableAssembly, m_sPermutationShortId);

            return string.Format
            (
                "{0}{1}{2}", 
                m_sBrandName,
                sAssemblyTag,
                m_sCLRMonikerSuffix
            );
        }

        # endregion public methods

        # region private members
        /// <summary>
        /// The tag is "." plus the enum name, and only Permutation also carries "_id_". For
        /// example, ".Runtime" or ".Permutation_1a2b3_".
        /// </summary>
        private static string AssemblyTag(RedistributableAssembly enAssembly, string sSVMMonikerId)
        {
            string sPermutationShortId;
            if (enAssembly == RedistributableAssembly.Permutation)
            {
                sPermutationShortId = FullyQualifyPermutationAssembly(sSVMMonikerId);
            }
            else
            {
                sPermutationShortId = string.Empty;
            }

            return String.Format(".{0}{1}",
            enAssembly,
            sPermutationShortId
            );

        }

        /// <summary>
        /// Wraps the id in separators on both sides: "1a2b3" gives "_1a2b3_".
        /// </summary>
        private static string FullyQualifyPermutationAssembly(string sPermutationId)
        {
            return String.Format
                (
                    "{0}{1}{0}",
                    SEPERATOR,
                    sPermutationId
                );
        }

        #endregion private member

        #region Magic Probing Services
        /// <remarks>
        /// Discovers the names of related runtime assemblies given the location
        /// of some assembly of interest.
        /// </remarks>
        public static class Probing
        {
            /// <summary>
            /// Works out permutation names and ids from the name of this library's own assembly.
            /// </summary>
            public static class Permutations
            {
                /// <summary>
                /// Attempts to discover the Short Code of the Permutation Id of 
                /// the Protected Application given a location of assembly "near" the 
                /// Permutation Assembly. Discovery is based on existence of a file in the same
                /// directory as the given assembly that corresponds to the structure
                /// of a Permutation assembly with the exception of the short code.
                /// </summary>
                public static String DerivePermutationShortCodeFromPermutationsBeside(Assembly assembly)
                {
                    // Passing "*" as the id gives a name with a wildcard where the short id goes,
                    // so it can be used as a file search mask.
                    string fullPermutationAssemblyMask = GetCorrespondingPermutationAssemblyName("*");
                    string permutationAssembliesMask = AssemblyUtil.GetAssemblyFileName(fullPermutationAssemblyMask, AssemblyUtil.AssemblyType.DLL);
                    string assemblyDir = PathUtil.GetAssemblyDirectory(assembly);

                    string[] permutationAssemblyCandidates = Directory.GetFiles(assemblyDir, permutationAssembliesMask);
                    // Zero matches or several matches both give null. An id is taken only when
                    // exactly one candidate file exists.
                    if (permutationAssemblyCandidates.Length != 1)
                    {
                        // Only match expected if not ambiguous
                        return null;
                    }

                    return InferShortCodeFromFilenameMatchingMask
                        (
                            permutationAssembliesMask,
                            permutationAssemblyCandidates[0]
                        );
                }

                /// <summary>
                /// Recovers the text that the '*' stood for. Example: with mask
                /// "X.Permutation_*_2.0.dll" and file "...X.Permutation_1a2b3_2.0.dll", the tail
                /// "_2.0.dll" is found, the '_' before it is located, and "1a2b3" is returned.
                /// </summary>
                private static string InferShortCodeFromFilenameMatchingMask(string mask, string filename)
                {
                    // Only the part after the last '*' is matched. The short id is taken to be the
                    // text just before it.
                    int afterStarPos = mask.LastIndexOf('*') + 1 /* past '*'*/;
                    string maskSegmentForSearch = mask.Substring(afterStarPos);

                    // The case-insensitive search allows for differences in file name case.
                    int maskInFilenameIndex = filename.LastIndexOf(maskSegmentForSearch, StringComparison.OrdinalIgnoreCase);
                    // Make sure we found it:
                    if (maskInFilenameIndex != -1)
                    {
                        // The search starts one before the tail, because the tail itself begins
                        // with the separator.
                        int filenameBeforeShortCode = filename.LastIndexOf(SEPERATOR,  maskInFilenameIndex - 1);
                        // make sure we found helper delimiter
                        if (filenameBeforeShortCode != -1)
                        {
                            int shortCodeStartInFilename = filenameBeforeShortCode + 1;
                            // Confirm that "pattern" is the right length
                            if ((maskInFilenameIndex - shortCodeStartInFilename) == TextTruncation.MaxLength)
                            {
                                // The id length must equal TextTruncation.MaxLength, which is the
                                // length ValidatePermutationShortId requires. Any other length
                                // falls through to null.
                                return filename.Substring(shortCodeStartInFilename, TextTruncation.MaxLength);
                            }
                        }
                    }

                    Log.Write
                        (
                            LogSeverity.Warning,
                            "Could not InferShortCodeFromFilenameMatchingMask using mask {0} against Filename {1}",
                            mask,
                            filename
                        );

                    // Every failed step ends here: it logs a warning and returns null rather than
                    // throwing.
                    return null;
                }

                /// <summary>
                /// Derives the Permutation Assembly Name that corresponds to a given Permutation Short Code.
                /// </summary>
                public static string GetCorrespondingPermutationAssemblyName(string sPermutationShortId)
                {
                    // Starts from this library's own assembly name, version and public key token.
                    Assembly localAssembly = AssemblyHolder.OwnAssembly;
                    AssemblyName localAssemblyName = localAssembly.GetName();
                    string sSourceName = localAssemblyName.Name;

                    // Replaces the Runtime tag in the own name with the Permutation tag. For
                    // example, "Microsoft.Licensing.Runtime2.0" becomes
                    // "Microsoft.Licensing.Permutation_1a2b3_2.0".
                    string sNewBaseAssemblyName = TransformRuntimeBaseAssemblyNameToAssemblyNameOf
                        (
                            RedistributableAssembly.Runtime,
                            sSourceName,
                            sPermutationShortId
                        );

                    AssemblyName newAssemblyName = new AssemblyName();
                    newAssemblyName.Name = sNewBaseAssemblyName;

                    // The permutation name uses the same version and public key token as this
                    // assembly, with the culture set to neutral.
                    newAssemblyName.Version = localAssemblyName.Version;

                    newAssemblyName.SetPublicKeyToken(localAssemblyName.GetPublicKeyToken());
                    newAssemblyName.CultureInfo = CultureInfo.InvariantCulture;

                    // Returns the full display name, not just the simple name.
                    return newAssemblyName.FullName;
                }

                /// <summary>
                /// Transform an assembly parameter value between an assembly base name of an 
                /// Protected Assembly and its corresponding Permutation Assembly, given
                /// the Permutation Short Id
                /// </summary>
                private static string TransformRuntimeBaseAssemblyNameToAssemblyNameOf
                    (
                        RedistributableAssembly destinationAssembly,
                        string sourceName,
                        string sPermutationShortId
                    )
                {
                    // Only a Runtime-style source can be transformed. Permutation as the
                    // destination is rejected.
                    if (destinationAssembly == RedistributableAssembly.Permutation)
                    {
                        throw new ArgumentException();
                    }

                    string sRuntimeAssemblyTag = RedistributableAssemblyNameFormatter.AssemblyTag(destinationAssembly, sPermutationShortId);
                    string sPermutationAssemblyTag = RedistributableAssemblyNameFormatter.AssemblyTag(RedistributableAssembly.Permutation, sPermutationShortId);

                    // If the source name does not contain the Runtime tag, Replace changes nothing
                    // and the name comes back as it was.
                    string sTransformed = sourceName.Replace(sRuntimeAssemblyTag, sPermutationAssemblyTag);
                    return sTransformed;
                }

            }

            /// <summary>
            /// Works out customization assembly names from permutation assembly names.
            /// </summary>
            public static class Customizations
            {
                /// <summary>
                /// Flags can be combined. Only PermutationId and CLRVersion are checked below.
                /// </summary>
                [Flags]
                public enum CustomizationNameFormat
                {
                    None = 0,
                    PermutationId = 1,
                    SLMVersion = 2,
                    CLRVersion = 4,
                }

                /// <summary>
                /// Gets the name of the Customization Assembly that corresponds to a given
                /// Permutation Assembly.
                /// </summary>
                public static string GetCorrespondingCustomizationAssemblyName
                    (
                        string sPermutationAssemblyName,
                        CustomizationNameFormat enCustomizationNameFormat
                    )
                {
                    // Example input "Microsoft.Licensing.Permutation_1a2b3_2.0" splits into the
                    // stem "Microsoft.Licensing." and the rest "_1a2b3_2.0".
                    string permutationStem; string permutationCLRVersion;

                    Split(sPermutationAssemblyName, out permutationStem, out permutationCLRVersion);

                    // Without PermutationId, "_1a2b3_2.0" becomes "2.0".
                    if ((enCustomizationNameFormat & CustomizationNameFormat.PermutationId) == 0)
                    {
                        permutationCLRVersion = TrimPermMonikerIfItExists(permutationCLRVersion);
                    }

                    // Without CLRVersion, everything after the last separator is dropped. So "2.0"
                    // becomes "", and "_1a2b3_2.0" becomes "_1a2b3_".
                    if ((enCustomizationNameFormat & CustomizationNameFormat.CLRVersion) == 0)
                    {
                        permutationCLRVersion = TrimSLMVersion(permutationCLRVersion);
                    }

                    // With no flags the result is "Microsoft.Licensing.Customization". With both
                    // flags it is "Microsoft.Licensing.Customization_1a2b3_2.0".
                    return string.Format
                        (
                            "{0}Customization{1}", 
                            permutationStem, 
                            permutationCLRVersion
                        );
                }

                private static void Split(string sPermutationAssemblyName, out string permutationStem, out string permutationCLRVersion)
                {
                    string sStrippings = RedistributableAssembly.Permutation.ToString();

                    // Uses the first "Permutation" in the name and throws ArgumentException if
                    // there is none. The search is culture-sensitive.
                    int permutationTokenIndex = sPermutationAssemblyName.IndexOf(sStrippings);
                    if (permutationTokenIndex < 0)
                    {
                        throw new ArgumentException();
                    }
                    permutationStem = sPermutationAssemblyName.Substring(0, permutationTokenIndex);

                    // Takes everything after the token to the end of the name.
                    permutationCLRVersion = sPermutationAssemblyName.Substring
                            (
                                permutationTokenIndex + sStrippings.Length,
                                sPermutationAssemblyName.Length - sStrippings.Length - permutationStem.Length
                            );
                }

                /// <summary>
                /// Remove a Short Code Moniker from the Permutation name pattern.
                /// </summary>
				private static string TrimPermMonikerIfItExists(string sPermCLRVersion)
                {
                    string sNewPermCLRVersion = sPermCLRVersion;

                    // Text without a leading separator has no id and is returned unchanged.
                    if (sPermCLRVersion.StartsWith(SEPERATOR.ToString()))
                    {
                        // Expects exactly "_id_version", which splits into {"", id, version}. Any
                        // other number of parts throws.
                        string[] spl = sPermCLRVersion.Split(SEPERATOR);
                        if (spl.Length != 3)
                        {
                            throw new ArgumentException();
                        }
                        sNewPermCLRVersion = spl[2];
                    }
                    return sNewPermCLRVersion;
                }

                /// <summary>
                /// Removes the version portion of the Permutation name pattern.
                /// </summary>
				private static string TrimSLMVersion(string sPermCLRVersion)
                {
                    // Remove SLMVersion: Take everything to the right of Last Seperator.
                    int lastSeperatorPos = sPermCLRVersion.LastIndexOf(SEPERATOR);
                    // With no separator, the whole string is treated as the version and removed.
                    if (lastSeperatorPos < 0)
                    {
                        lastSeperatorPos = 0;
                    }
                    else
                    {
                        lastSeperatorPos++;
                    }

                    // This is the number of characters from the start position to the end. For
                    // "_1a2b3_2.0" the start is 7, so 3 characters go and "_1a2b3_" is left.
                    int SLMVersionChars = (sPermCLRVersion.Length - 1 /* To align min result to 0 */) - lastSeperatorPos + 1 /* count 0*/;
                    if (SLMVersionChars < 0)
                    {
                        throw new ArgumentException();
                    }

                    sPermCLRVersion = sPermCLRVersion.Remove(lastSeperatorPos, SLMVersionChars);
                    return sPermCLRVersion;

                }
            }
        }
        #endregion Magic Probing Services
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Microsoft.Licensing.Utils
{
    /// <summary>
    /// How serious a runtime log entry is; Warn and Warning are the same level.
    /// </summary>
    public enum LogSeverity
    {
        Verbose,
        Info,
        Warning,
        Error,
        Warn = Warning,
    }

    /// <summary>
    /// The runtime's log: entries go to the trace listeners, tagged with the severity.
    /// </summary>
    public static class Log
    {
        public static void Write(LogSeverity severity, string format, params object[] args)
        {
            Trace.WriteLine(args == null || args.Length == 0 ? format : string.Format(format, args), "Microsoft.Licensing " + severity);
        }

        public static void Write(Exception e)
        {
            Write(LogSeverity.Error, "{0}", e);
        }
    }

    /// <summary>
    /// The runtime's general failure; a message with arguments is formatted, one without is kept
    /// as it is.
    /// </summary>
    [Serializable]
    public class GenException : Exception
    {
        public GenException(string message, params object[] args)
            : base(args == null || args.Length == 0 ? message : string.Format(message, args))
        {
        }

        public GenException(Exception inner, string message, params object[] args)
            : base(args == null || args.Length == 0 ? message : string.Format(message, args), inner)
        {
        }
    }

    public static class StringUtil
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsStringInitialized(string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }

    public static class PathUtil
    {
        public static string GetAssemblyDirectory(Assembly assembly)
        {
            return Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);
        }
    }

    public static class AssemblyUtil
    {
        public enum AssemblyType
        {
            DLL,
            Library = DLL,
            Executable,
        }

        /// <summary>
        /// The file name of an assembly given by its (full) name: "A.B, Version=1.0" gives "A.B.dll".
        /// </summary>
        public static string GetAssemblyFileName(string assemblyName, AssemblyType type)
        {
            return assemblyName.Split(',')[0].Trim() + (type == AssemblyType.Executable ? ".exe" : ".dll");
        }
    }

    public static class ResourcesUtil
    {
        /// <summary>
        /// The bytes of a manifest resource, or null when the assembly has no resource of that name.
        /// </summary>
        public static byte[] GetResource(Assembly assembly, string name, bool includeNonPublic)
        {
            using (var stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    return null;
                }
                var bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }

    public static class ReflectionUtil
    {
        /// <summary>
        /// The types of an assembly, leaving out those that fail to load; their errors come back in exceptions.
        /// </summary>
        public static Type[] SafeGetTypes(Assembly assembly, out Exception[] exceptions)
        {
            try
            {
                exceptions = new Exception[0];
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                exceptions = e.LoaderExceptions;
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }

    public static class ReflectionUtil0
    {
        /// <summary>
        /// True for the runtime's own assemblies: this one and its permutations.
        /// </summary>
        public static bool IsInternalSLMAssembly(Assembly assembly)
        {
            return assembly.GetName().Name.StartsWith("Microsoft.Licensing.", StringComparison.OrdinalIgnoreCase);
        }
    }
}

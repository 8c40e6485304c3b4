/// <summary>
/// Finds, loads and instantiates extension types on demand. The search folders (dpr) are built once
/// from the application base folder, the domain's relative search path and the target assembly's
/// own folder. LoadAssemblies then loads every DLL in them whose file name matches a pattern from
/// GetSearchPatterns, skipping the target assembly's own file. wou serializes calls with a lock on
/// this instance, scans the loaded assemblies for types assignable to the requested type, creates
/// and initializes them, and caches the result per type. Types that fail discovery or
/// initialization are recorded in failedTypes and give null afterwards, unless an instance was
/// already cached.
/// </summary>
internal class CB2020_6e3db
{
    /// <summary>
    /// Target assembly: its location supplies one search folder, and its file name is skipped when
    /// loading.
    /// </summary>
    private readonly System.Reflection.Assembly assembly;

    /// <summary>
    /// Set of types marked failed; only the keys matter, since wow checks ContainsKey and
    /// MarkFailed only ever stores true.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<System.Type, bool> failedTypes = new System.Collections.Generic.Dictionary<System.Type, bool>();

    /// <summary>
    /// Per-type result cache filled at the end of CreateCustomObject; it can hold null when no
    /// candidate type was found, and later calls then return that null.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<System.Type, object> instances = new System.Collections.Generic.Dictionary<System.Type, object>();

    /// <summary>
    /// Loaded on the first CreateCustomObject call and reused for every later type; if
    /// LoadAssemblies throws, this stays null and the next call tries again.
    /// </summary>
    private System.Reflection.Assembly[] loadedAssemblies;

    private string[] searchFolders;

    /// <summary>
    /// Null is rejected because the search folders and the skipped file name both come from this
    /// assembly.
    /// </summary>
    public CB2020_6e3db(System.Reflection.Assembly assembly)
    {
        if (assembly == null)
        {
            throw new System.ArgumentNullException(typeof(System.Reflection.Assembly).Name);
        }
        this.assembly = assembly;
    }

    /// <summary>
    /// Search folders, computed on first read and cached; the order is base folder, relative search
    /// path entries, then the assembly folder, and LoadAssemblies scans them in that order.
    /// </summary>
    public string[] dpr
    {
        get
        {
            if (this.searchFolders == null)
            {
                this.searchFolders = CB2020_6e3db.GetSearchFolders(this.assembly);
            }
            return this.searchFolders;
        }
    }

    private static string[] GetSearchFolders(System.Reflection.Assembly assembly)
    {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();

        System.AppDomain currentDomain = System.AppDomain.CurrentDomain;
        string baseDirectory = currentDomain.BaseDirectory;
        // The base folder goes in first without a duplicate check, with trailing backslashes
        // trimmed so later duplicate checks compare like with like.
        CB2020_6e3db.AddFolder(list, baseDirectory.TrimEnd(new char[] { '\\' }));

        // Add the relative search path folders of the application domain
        string relativeSearchPath = currentDomain.RelativeSearchPath;
        if (relativeSearchPath != null)
        {
            // Entries are separated by semicolons; empty entries, as in "bin;;lib", are dropped.
            string[] array = relativeSearchPath.Split(
                new char[] { ';' },
                System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < array.Length; i++)
            {
                string text2 = array[i];
                // Relative entries are resolved against the base folder, so "bin" becomes
                // baseDirectory combined with "bin"; rooted entries are kept as given.
                string text3 = System.IO.Path.IsPathRooted(text2) ? text2 : System.IO.Path.Combine(baseDirectory, text2);
                // Folders that do not exist are skipped, since LoadAssemblies calls
                // Directory.GetFiles on each folder and that call throws for a missing one.
                if (System.IO.Directory.Exists(text3))
                {
                    CB2020_6e3db.AddFolderIfMissing(list, text3);
                }
            }
        }
        // An assembly loaded from the global assembly cache adds no folder; otherwise its folder
        // is added when PathUtil returns one.
        if (!assembly.GlobalAssemblyCache)
        {
            string assemblyDirectory = Microsoft.Licensing.Utils.PathUtil.GetAssemblyDirectory(assembly);
            if (assemblyDirectory != null)
            {
                CB2020_6e3db.AddFolderIfMissing(list, assemblyDirectory);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Trims trailing backslashes before comparing, so "X\" and "X" count once; List.Contains
    /// compares case-sensitively, so paths that differ only in case are both kept.
    /// </summary>
    private static void AddFolderIfMissing(System.Collections.Generic.List<string> folders, string folder)
    {
        string item = folder.TrimEnd(new char[] { '\\' });
        if (folders.Contains(item))
        {
            return;
        }
        CB2020_6e3db.AddFolder(folders, item);
    }

    private static void AddFolder(System.Collections.Generic.List<string> folders, string folder)
    {
        folders.Add(folder);
    }

    /// <summary>
    /// The lock on this instance keeps the lazy assembly list, the cache and the failed set
    /// consistent across threads; it also means a slow initializer blocks every other caller.
    /// </summary>
    public object wou(System.Type type, System.Action<object> initializer)
    {
        object @object;
        lock (this)
        {
            @object = this.CreateCustomObject(type, initializer);
        }
        return @object;
    }

    /// <summary>
    /// Returns the cached object, null for a type already marked failed, or a new instance, checked
    /// in that order; a type that is both cached and marked failed still returns its cached object.
    /// </summary>
    private object CreateCustomObject(System.Type type, System.Action<object> initializer)
    {
        if (this.loadedAssemblies == null)
        {
            this.loadedAssemblies = this.LoadAssemblies();
        }
        object obj;
        if (this.instances.TryGetValue(type, out obj))
        {
            return obj;
        }
        if (this.wow(type))
        {
            return null;
        }

        // Candidate types gathered across all loaded assemblies, in assembly load order.
        System.Collections.Generic.List<System.Type> list = new System.Collections.Generic.List<System.Type>();
        try
        {
            System.Reflection.Assembly[] array = this.loadedAssemblies;
            for (int i = 0; i < array.Length; i++)
            {
                System.Reflection.Assembly candidate = array[i];
                // Each assembly must hold exactly one assignable type: zero or several marks the
                // type failed, but scanning goes on and matches from other assemblies are still
                // used. Example: match counts 0, 1, 0 mark the type failed, yet the one candidate
                // is created and cached, and later calls get it from the cache.
                System.Type[] array2 = CB2020_6e3db.FindTypes(candidate, type);
                if (array2.Length != 1)
                {
                    this.MarkFailed(type);
                }
                else
                {
                    list.AddRange(array2);
                }
            }
        }
        catch
        {
            // GetTypes can throw for an assembly whose types cannot all be loaded; the type is
            // marked failed before the exception propagates, and nothing is cached.
            this.MarkFailed(type);
            throw;
        }
        object obj2 = null;
        // Every candidate is instantiated and initialized in turn, and obj2 keeps only the last
        // one; with no candidates obj2 stays null, and that null is cached.
        foreach (System.Type current in list)
        {
            try
            {
                // Activator.CreateInstance needs a public parameterless constructor; abstract
                // classes and interfaces can pass IsAssignableFrom but fail here.
                obj2 = System.Activator.CreateInstance(current);
            }
            catch (System.Exception innerException)
            {
                // A creation failure is wrapped with the candidate type in its message and does
                // not mark the type failed, so a later call scans again.
                throw new Microsoft.Licensing.Utils.GenException(
                    innerException,
                    "Failed instantiating custom object {0}",
                    new object[] { current });
            }
            try
            {
                initializer(obj2);
            }
            catch
            {
                // An initializer exception marks the type failed and returns null without caching,
                // so later calls return null through wow.
                this.MarkFailed(type);
                return null;
            }
        }
        // Add cannot meet an existing key, because the cache miss was checked above under the same
        // lock.
        this.instances.Add(type, obj2);
        return obj2;
    }

    /// <summary>
    /// True once MarkFailed has run for the type; reads the failed set without taking the lock.
    /// </summary>
    internal bool wow(System.Type type)
    {
        return this.failedTypes.ContainsKey(type);
    }

    private void MarkFailed(System.Type type)
    {
        this.failedTypes[type] = true;
    }

    private static System.Type[] FindTypes(
        System.Reflection.Assembly assembly, System.Type baseType)
    {
        // Assembly.GetTypes includes non-public types, so any assignable type in the assembly
        // counts toward the exactly-one rule.
        return CB2020_6e3db.FilterTypes(assembly.GetTypes(), baseType);
    }

    private static System.Type[] FilterTypes(
        System.Collections.Generic.IEnumerable<System.Type> types, System.Type baseType)
    {
        System.Collections.Generic.List<System.Type> list = new System.Collections.Generic.List<System.Type>();
        foreach (System.Type current in types)
        {
            // IsAssignableFrom is true for the base type itself, for derived classes and for
            // implementing types.
            if (baseType.IsAssignableFrom(current))
            {
                list.Add(current);
            }
        }
        return list.ToArray();
    }

    private System.Reflection.Assembly[] LoadAssemblies()
    {
        System.Collections.Generic.List<System.Reflection.Assembly> list = new System.Collections.Generic.List<System.Reflection.Assembly>();
        // Only the file name of the target assembly is kept, for example "Lib.dll", so a file with
        // that name is skipped in every folder.
        string thisFileName = System.IO.Path.GetFileName(new System.Uri(this.assembly.CodeBase).LocalPath);
        string[] array = this.dpr;
        for (int n = 0; n < array.Length; n++)
        {
            string path = array[n];
            // Each folder is searched with each pattern, so load order is folder first and then
            // pattern order; that order decides which candidate ends up returned.
            foreach (string searchPattern in CB2020_6e3db.GetSearchPatterns())
            {
                // Searches only the top level of the folder; a pattern containing * can match
                // several files.
                string[] array2 = System.IO.Directory.GetFiles(path, searchPattern);
                for (int i = 0; i < array2.Length; i++)
                {
                    string fileNameWithPath = array2[i];
                    System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName();
                    // An AssemblyName carrying only a CodeBase makes Assembly.Load load the file
                    // at that path.
                    assemblyName.CodeBase = fileNameWithPath;
                    string fileName = System.IO.Path.GetFileName(fileNameWithPath);
                    // A case-insensitive file-name match keeps the target assembly from being
                    // scanned as an extension of itself.
                    if (!fileName.Equals(thisFileName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            list.Add(System.Reflection.Assembly.Load(assemblyName));
                        }
                        catch (System.Exception t)
                        {
                            // A file that fails to load is logged twice, first its name and then
                            // the exception, and is skipped while the rest still load.
                            Microsoft.Licensing.Utils.Log.Write(
                                Microsoft.Licensing.Utils.LogSeverity.Warning,
                                "Failed to load Extension DLL: {0}", fileName);
                            Microsoft.Licensing.Utils.Log.Write(Microsoft.Licensing.Utils.LogSeverity.Warning, t);
                        }
                    }
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Builds DLL file patterns from the name of sb2020_6e3db.tsl, keeping the first occurrence of
    /// each and its order.
    /// </summary>
    private static string[] GetSearchPatterns()
    {
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        System.Reflection.AssemblyName name = sb2020_6e3db.tsl.GetName();
        foreach (string assemblyName in CB2020_6e3db.GetAssemblyNames(name.Name))
        {
            string item = assemblyName + ".dll";
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Yields five name variants from the Customizations formatter, ordered from three flags down
    /// to one flag and then Simple, followed by two fixed names, the last with a * wildcard.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<string> GetAssemblyNames(string name)
    {
        Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat[] array = new Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat[]
        {
            Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Redistributable
                | Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Culture
                | Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Platform,
            Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Redistributable
                | Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Culture,
            Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Redistributable
                | Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Platform,
            Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Redistributable,
            Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat.Simple
        };
        for (int i = 0; i < array.Length; i++)
        {
            Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations.CustomizationNameFormat format = array[i];
            yield return Microsoft.Licensing.RedistributableAssemblyNameFormatter.Probing.Customizations
                .GetCorrespondingCustomizationAssemblyName(name, format);
        }
        yield return "SLMCustomizations";
        yield return "Norrovo.*.Client";
        yield break;
    }
}

/*
 * Resolves metadata tokens to reflection members and caches each result by token. Every lookup
 * goes through GetEntry, which under one lock returns the cached entry or builds one. To build, it
 * asks the LC2020_6e3db source for the token's metadata and turns it into a type, field or method
 * entry. The typed accessors cast the entry to the kind they expect, so passing a field token to
 * pbu throws InvalidCastException. Method tokens yield a tT2020_6e3db target rather than a bare
 * MethodBase.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
internal class tc2020_6e3db
{
    private readonly LC2020_6e3db source;
    private readonly Dictionary<int, tc2020_6e3db.Entry> cache;
    private readonly object syncRoot = new object();

    internal tc2020_6e3db(LC2020_6e3db metadataSource)
    {
        if (metadataSource == null)
            throw new ArgumentNullException(typeof (LC2020_6e3db).Name);
        this.source = metadataSource;
        this.cache = new Dictionary<int, tc2020_6e3db.Entry>();
    }

    /// <summary>
    /// Accepts every entry kind. For a method entry this is the target's MethodBase, which is null
    /// for targets built without one.
    /// </summary>
    internal MemberInfo pbt(int token)
    {
        return this.GetEntry(token).Member;
    }

    internal tT2020_6e3db pbu(int token)
    {
        tc2020_6e3db.MethodEntry entry = (tc2020_6e3db.MethodEntry) this.GetEntry(token);
        return entry.Target;
    }

    internal FieldInfo pbv(int token)
    {
        tc2020_6e3db.FieldEntry entry = (tc2020_6e3db.FieldEntry) this.GetEntry(token);
        return entry.Field;
    }

    internal Type pbw(int token)
    {
        tc2020_6e3db.TypeEntry entry = (tc2020_6e3db.TypeEntry) this.GetEntry(token);
        // A type that still has generic parameters, such as List<T> rather than List<int>, cannot
        // be instantiated, so it is refused with the type named in the message.
        if (entry.ResolvedType.ContainsGenericParameters)
            throw new Microsoft.Licensing.Utils.GenException(
                "{{FE0CEEFE-A5A8-4ee7-8BAF-85218877ABC9}} '{0}'", (object) entry.ResolvedType);
        return entry.ResolvedType;
    }

    private tc2020_6e3db.Entry GetEntry(int token)
    {
        object lockObject = this.syncRoot;
        Monitor.Enter(lockObject);
        try
        {
            tc2020_6e3db.Entry entry;
            // The lock is held while the source is queried, so all resolution through this
            // instance runs one token at a time. A creation that throws is not cached, and the
            // next request for that token retries.
            if (this.cache.TryGetValue(token, out entry))
                return entry;
            LO2020_6e3db metadata = this.source.dtl(token);
            entry = tc2020_6e3db.CreateEntry(metadata);
            this.cache.Add(token, entry);
            return entry;
        }
        finally
        {
            Monitor.Exit(lockObject);
        }
    }

    private static tc2020_6e3db.Entry CreateEntry(LO2020_6e3db metadata)
    {
        Uj2020_6e3db typeMetadata;
        // Type metadata is tested first, then field, then method. Any other metadata kind throws a
        // wrapped TypeLoadException.
        if ((typeMetadata = (object) metadata as Uj2020_6e3db) != null)
            return tc2020_6e3db.CreateTypeEntry(typeMetadata);
        Ul2020_6e3db fieldMetadata;
        if ((fieldMetadata = (object) metadata as Ul2020_6e3db) != null)
            return tc2020_6e3db.CreateFieldEntry(fieldMetadata);
        UB2020_6e3db methodMetadata;
        if ((methodMetadata = (object) metadata as UB2020_6e3db) != null)
            return tc2020_6e3db.CreateMethodEntry(methodMetadata);
        throw new Microsoft.Licensing.Utils.GenException((Exception) new TypeLoadException(),
            "{{CE28A242-C4CA-4b28-910E-2E1E1B18F127}}");
    }

    private static tc2020_6e3db.TypeEntry CreateTypeEntry(Uj2020_6e3db metadata)
    {
        Type type = metadata.dmv();
        return new tc2020_6e3db.TypeEntry(type);
    }

    private static tc2020_6e3db.FieldEntry CreateFieldEntry(Ul2020_6e3db metadata)
    {
        FieldInfo field = metadata.lsx();
        return new tc2020_6e3db.FieldEntry(field);
    }

    private static tc2020_6e3db.MethodEntry CreateMethodEntry(UB2020_6e3db metadata)
    {
        return new tc2020_6e3db.MethodEntry(tc2020_6e3db.CreateMethodTarget(metadata));
    }

    private static tT2020_6e3db CreateMethodTarget(UB2020_6e3db metadata)
    {
        Assembly assembly = metadata.ncp().Assembly;
        bool isExternal = metadata.ftn;
        // When ftl is set, mpu is not called and the target carries only the assembly, the Guid
        // iax and the descriptor iaz. Otherwise the MethodBase is resolved and stored with them.
        // In both cases isExternal comes from ftn.
        if (metadata.ftl)
            return new tT2020_6e3db(assembly, metadata.ftk.iax, isExternal, metadata.ftk.iaz);
        MethodBase method = metadata.mpu();
        return new tT2020_6e3db(method, assembly, metadata.ftk.iax, isExternal, metadata.ftk.iaz);
    }

    /// <summary>
    /// Base entry holding the resolved MemberInfo; each subclass casts it back to its own kind.
    /// </summary>
    internal abstract class Entry
    {
        private readonly MemberInfo member;

        public Entry(MemberInfo member)
        {
            this.member = member;
        }

        public MemberInfo Member
        {
            get { return this.member; }
        }
    }

    private class FieldEntry : tc2020_6e3db.Entry
    {
        public FieldEntry(FieldInfo field)
            : base((MemberInfo) field)
        {
        }

        public FieldInfo Field
        {
            get { return (FieldInfo) this.Member; }
        }
    }

    private class TypeEntry : tc2020_6e3db.Entry
    {
        public TypeEntry(Type type)
            : base((MemberInfo) type)
        {
        }

        public Type ResolvedType
        {
            get { return (Type) this.Member; }
        }
    }

    private class MethodEntry : tc2020_6e3db.Entry
    {
        private readonly tT2020_6e3db target;

        /// <summary>
        /// The member stored for a method entry is the target's MethodBase, which may be null.
        /// </summary>
        public MethodEntry(tT2020_6e3db target)
            : base((MemberInfo) target.ubz)
        {
            this.target = target;
        }

        public tT2020_6e3db Target
        {
            get { return this.target; }
        }
    }
}

/*
 * Caches loaded modules by Guid. axe returns the cached entry for an id, or builds one: it invokes
 * the settings factory, reads a module from the byte array through a BinaryObjectReader, and
 * stores the new entry. Each entry pairs the module with a tc2020_6e3db resolver built over the
 * module's gep and with the settings' nix string. The data and the factory are used only on the
 * first request for an id; later calls with the same id ignore them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
internal class EJ2020_6e3db
{
    private readonly Dictionary<Guid, EJ2020_6e3db.ES2020_6e3db> entries;
    private readonly object syncRoot = new object();

    public EJ2020_6e3db()
    {
        this.entries = new Dictionary<Guid, EJ2020_6e3db.ES2020_6e3db>();
    }

    public EJ2020_6e3db.ES2020_6e3db axe(Guid id, byte[] data, Fn2020_6e3db<LL2020_6e3db> settingsFactory)
    {
        object lockObject = this.syncRoot;
        Monitor.Enter(lockObject);
        try
        {
            EJ2020_6e3db.ES2020_6e3db entry;
            // The lookup and the insert share one lock. Without it, two threads asking for the
            // same new id could both build an entry, and the second Add would throw on the
            // duplicate key.
            if (this.entries.TryGetValue(id, out entry))
                return entry;
            // The factory runs inside the lock, so a slow factory blocks every other axe caller.
            // If it throws, nothing is cached and the next call retries.
            entry = EJ2020_6e3db.CreateEntry(data, settingsFactory.Invoke());
            this.entries.Add(id, entry);
            return entry;
        }
        finally
        {
            Monitor.Exit(lockObject);
        }
    }

    private static EJ2020_6e3db.ES2020_6e3db CreateEntry(byte[] data, LL2020_6e3db settings)
    {
        Lt2020_6e3db module = EJ2020_6e3db.LoadModule(data, settings);
        return new EJ2020_6e3db.ES2020_6e3db(module, settings.nix);
    }

    private static Lt2020_6e3db LoadModule(byte[] data, LL2020_6e3db settings)
    {
        // The reader is disposed as soon as the module constructor returns.
        using (BinaryObjectReader reader = new BinaryObjectReader(data))
            return new Lt2020_6e3db(reader, settings);
    }

    internal class ES2020_6e3db
    {
        private readonly Lt2020_6e3db module;
        private readonly tc2020_6e3db resolver;
        private readonly string name;

        internal ES2020_6e3db(Lt2020_6e3db module, string name)
        {
            this.module = module;
            // The resolver is built once per entry, so its token cache is shared by everyone who
            // gets this entry.
            this.resolver = new tc2020_6e3db(module.gep);
            this.name = name;
        }

        public Lt2020_6e3db oqs
        {
            get { return this.module; }
        }

        public tc2020_6e3db oqt
        {
            get { return this.resolver; }
        }

        public string oqu
        {
            get { return this.name; }
        }
    }
}

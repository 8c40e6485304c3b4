/*
 * Keeps the set of license stores, keyed by StoreId, in step with what the enabled providers
 * report. Providers are built lazily for the store types hdb allows, and hda resets them. Each
 * refresh through hcu asks every provider for stores, initializes them with the shared keys and
 * session manager, adds new ids, disposes duplicates of ids already held and drops ids no longer
 * reported. hcw and hcx refresh first; hcv refreshes only while no store is held.
 */
using Microsoft.Licensing;
internal class Cj2020_6e3db : System.IDisposable
{
    /// <summary>
    /// Process-wide list of exception messages already logged by LogOnce; entries are only ever
    /// added.
    /// </summary>
    private static readonly System.Collections.Specialized.StringCollection loggedErrors = new System.Collections.Specialized.StringCollection();

    private readonly sd2020_6e3db storage;
    private readonly Ey2020_6e3db keys;
    private readonly Ct2020_6e3db context;
    private readonly sg2020_6e3db sessionManager;

    private Microsoft.Licensing.LicenseStoreType[] excludedStoreTypes;
    private CN2020_6e3db[] providers;

    /// <summary>
    /// Held stores by StoreId; an existing store is kept across refreshes, so callers get the same
    /// object for an id.
    /// </summary>
    private System.Collections.Hashtable stores = new System.Collections.Hashtable();

    internal Cj2020_6e3db(
        Ey2020_6e3db keys, sg2020_6e3db sessionManager, Ct2020_6e3db context, sd2020_6e3db storage)
    {
        this.storage = storage;
        this.context = context;
        this.sessionManager = sessionManager;
        this.keys = keys;

        // Starts with no exclusions and no providers; the providers are created on first use.
        this.hda(null);
    }

    public Microsoft.Licensing.ILicenseStore[] hct()
    {
        return this.hcu(false);
    }

    /// <summary>
    /// includeAll makes each provider answer through akb instead of sqn. Example: held {A, B} and
    /// providers report A' and C, so A' is disposed, C is added, B is removed and disposed, and the
    /// result holds A and C in hashtable order.
    /// </summary>
    public Microsoft.Licensing.ILicenseStore[] hcu(bool includeAll)
    {
        Microsoft.Licensing.ILicenseStore[] arrayStore;
        lock (this)
        {
            oG2020_6e3db[] array = this.CollectStores(includeAll);
            int num = array.Length;
            // Copy of the held ids; every id seen in this round is removed from it, so what
            // remains is stale.
            System.Collections.Hashtable hashtable = new System.Collections.Hashtable(this.stores);
            for (int i = 0; i < num; i++)
            {
                oG2020_6e3db store = array[i];
                if (store == null)
                {
                    // A null store stops the refresh partway, leaving the stores added earlier in
                    // this call in place.
                    throw new Microsoft.Licensing.Utils.GenException("{382D6B31-182A-4273-9ED3-3DD9E61E3801}");
                }
                // Clears the slot, so the array no longer refers to a store that now belongs to
                // the table or is disposed below.
                array[i] = null;
                string storeId = store.StoreId;
                oG2020_6e3db existing = (oG2020_6e3db)this.stores[storeId];
                if (existing == null)
                {
                    this.AddStore(store);
                }
                else
                {
                    // The fresh store for an id already held is disposed; the held instance stays.
                    store.Dispose();
                }
                hashtable.Remove(storeId);
            }
            foreach (string current in hashtable.Keys)
            {
                // Stale ids are removed and disposed only when StringUtil.IsStringInitialized
                // accepts them.
                if (Microsoft.Licensing.Utils.StringUtil.IsStringInitialized(current))
                {
                    this.RemoveStore(current);
                }
            }
            arrayStore = (Microsoft.Licensing.ILicenseStore[])Microsoft.Licensing.Utils.ArrayBuilder.CreateArray(
                this.stores.Values, typeof(Microsoft.Licensing.ILicenseStore), null);
        }
        return arrayStore;
    }

    public Microsoft.Licensing.ILicenseStore hcv(string storeId)
    {
        // Refreshes only when no store is held; otherwise the lookup uses the stores from the last
        // refresh, and a missing id gives null.
        if (stores.Count == 0)
        {
            var array = hct();
        }
        return (Microsoft.Licensing.ILicenseStore)stores[storeId];
    }

    public Microsoft.Licensing.ILicenseStore[] hcw(Microsoft.Licensing.LicenseStoreType storeType)
    {
        // Refreshes, then filters by type, passing an empty store id to hcz.
        return Cj2020_6e3db.hcz(storeType, "", this.hct());
    }

    public Microsoft.Licensing.ILicenseStore hcx(Microsoft.Licensing.LicenseStoreType storeType, string storeId)
    {
        return Cj2020_6e3db.hcy(storeType, storeId, this.hct());
    }

    /// <summary>
    /// Zero matches give null, exactly one gives that store, and two or more throw.
    /// </summary>
    internal static Microsoft.Licensing.ILicenseStore hcy(
        Microsoft.Licensing.LicenseStoreType storeType, string storeId,
        Microsoft.Licensing.ILicenseStore[] candidates)
    {
        Microsoft.Licensing.ILicenseStore[] array = Cj2020_6e3db.hcz(storeType, storeId, candidates);
        if (array.Length == 0)
        {
            return null;
        }
        if (array.Length != 1)
        {
            throw new Microsoft.Licensing.Utils.GenException(
                "More than 1 license found that match filter StoreType={0}, StoreId={1}",
                new object[]
                    {
                        storeType,
                        storeId
                    });
        }
        return array[0];
    }

    public void hda(Microsoft.Licensing.LicenseStoreType[] excluded)
    {
        this.excludedStoreTypes = excluded;
        // Dropping the providers makes the next Providers read rebuild them with the new
        // exclusions; stores already held stay until a later refresh drops them.
        this.Providers = null;
    }

    public bool hdb(Microsoft.Licensing.LicenseStoreType storeType)
    {
        // Exclusion is checked first, so it applies to StringLicense too; otherwise StringLicense
        // needs no storage, and the other types depend on storage.usu.
        if (this.excludedStoreTypes != null && -1 != System.Array.IndexOf<Microsoft.Licensing.LicenseStoreType>(this.excludedStoreTypes, storeType))
        {
            return false;
        }
        if (storeType == Microsoft.Licensing.LicenseStoreType.StringLicense)
        {
            return true;
        }
        return this.storage.usu;
    }

    private CN2020_6e3db[] Providers
    {
        get
        {
            if (this.providers == null)
            {
                this.providers = this.CreateProviders();
            }
            return this.providers;
        }
        set
        {
            this.providers = value;
        }
    }

    private CN2020_6e3db[] CreateProviders()
    {
        Microsoft.Licensing.Utils.ArrayBuilder arrayBuilder = new Microsoft.Licensing.Utils.ArrayBuilder();
        // Provider order is ClientId, SubmittedLock, StringLicense, which sets the order in which
        // stores are collected.
        if (this.hdb(Microsoft.Licensing.LicenseStoreType.ClientId))
        {
            arrayBuilder.Add(new sR2020_6e3db(this.Storage));
        }
        if (this.hdb(Microsoft.Licensing.LicenseStoreType.SubmittedLock))
        {
            arrayBuilder.Add(new sA2020_6e3db(this.Storage));
        }
        if (this.hdb(Microsoft.Licensing.LicenseStoreType.StringLicense))
        {
            arrayBuilder.Add(new sa2020_6e3db());
        }
        return (CN2020_6e3db[])arrayBuilder.GetArray(typeof(CN2020_6e3db));
    }

    private sd2020_6e3db Storage
    {
        get
        {
            return this.storage;
        }
    }

    private oG2020_6e3db[] CollectStores(bool includeAll)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        CN2020_6e3db[] array = this.Providers;
        for (int i = 0; i < array.Length; i++)
        {
            CN2020_6e3db provider = array[i];
            try
            {
                // A throw from akb or sqn skips that provider; if Initialize throws for one store,
                // the stores of that provider initialized before it stay in the list. Either way
                // the exception is logged once per message.
                oG2020_6e3db[] array2 = includeAll ? provider.akb() : provider.sqn();
                oG2020_6e3db[] array3 = array2;
                for (int j = 0; j < array3.Length; j++)
                {
                    oG2020_6e3db store = array3[j];
                    store.Initialize(this.keys, this.sessionManager);
                    arrayList.Add(store);
                }
            }
            catch (System.Exception exception)
            {
                Cj2020_6e3db.LogOnce(exception);
            }
        }
        System.Array array4 = arrayList.ToArray(typeof(oG2020_6e3db));
        return (oG2020_6e3db[])array4;
    }

    private static void LogOnce(System.Exception exception)
    {
        // Locks on the type object so all instances share one guard over the static message list.
        System.Type type = typeof(Cj2020_6e3db);
        System.Type obj = type;
        System.Threading.Monitor.Enter(obj);
        try
        {
            string message = exception.Message;
            // Deduplicates by message text, so different exceptions with the same message log only
            // the first.
            if (!Cj2020_6e3db.loggedErrors.Contains(message))
            {
                Cj2020_6e3db.loggedErrors.Add(message);
                Microsoft.Licensing.Utils.Log.Write(exception);
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(obj);
        }
    }

    private void AddStore(oG2020_6e3db store)
    {
        this.stores[store.StoreId] = store;
    }

    private void RemoveStore(string storeId)
    {
        // Disposes the removed store; an id with no store only has its entry removed.
        oG2020_6e3db store = (oG2020_6e3db)this.stores[storeId];
        this.stores.Remove(storeId);
        if (store != null)
        {
            store.Dispose();
        }
    }

    /// <summary>
    /// Disposes every held store under the same lock that refreshes take.
    /// </summary>
    public void Dispose()
    {
        lock (this)
        {
            if (this.stores != null)
            {
                foreach (object value in this.stores.Values)
                {
                    oG2020_6e3db store = value as oG2020_6e3db;
                    if (store != null)
                    {
                        store.Dispose();
                    }
                }
            }
        }
    }
}

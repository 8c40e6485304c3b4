/*
 * Holds the licensing runtime's customization settings and event handlers, and hands them to the
 * runtime on request. Properties may be set and handlers added only until the first read. The
 * first read runs under a lock: it asks a locator built from the given assembly for an
 * SLMRuntimeCustomizationBase instance, then runs the configure callback given at construction.
 * After that the configuration is sealed, and later adds or sets throw. Every read goes through
 * ReadConfigured, which TryInvoke, HasHandler and GetRequiredHandler build on. Store choice
 * follows the configured support, the location and any virtual registry handler; mau caches its
 * store, and after that the storage-installation methods throw.
 */
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;
using Norrovo.Distributor.Internal;
using System;
using System.Reflection;

internal class Ct2020_6e3db : ISLMCustomizations, IDisposable, DistributorCustomizations
{
  /// <summary>
  /// Returned unchanged by the DistributorHooks property; unlike the assembly and callback, the
  /// constructor does not null-check it.
  /// </summary>
  private readonly DistributorHooks hooks;
  private readonly CB2020_6e3db customizationLocator;
  private readonly Action<ISLMCustomizations> configure;
  /// <summary>
  /// Filled by mau on first access and never cleared; once set, CreateStoreBeforeUse throws, so any
  /// storage-installation call must come before the first mau access.
  /// </summary>
  private sd2020_6e3db store;
  /// <summary>
  /// Set to true only once, inside the lock, after the first read has loaded the customization and
  /// run the configure callback; from then on Configure throws.
  /// </summary>
  private bool configurationConsumed;
  /// <summary>
  /// Guards configurationConsumed and the handler fields, for adds through Configure and removes
  /// through Locked alike.
  /// </summary>
  private object syncRoot = new object();
  /// <summary>
  /// Set only when a customization instance initializes without throwing and implements
  /// IDisposable.
  /// </summary>
  private IDisposable customizationDisposable;
  private GetVirtualRegistryHandler getVirtualRegistry;
  private NoLicenseHandler noValidLicenses;
  private NoLicenseHandler concurrentUsageExceeded;
  private NoLicenseHandler totalUsageExceeded;
  private MethodExecutionAbandonedHandler methodExecutionAbandoned;
  private PreEvaluationReminderHandler preEvaluationReminder;
  private GetDistributorLicensesHandler getDistributorLicenses;
  private AttemptUseHandler attemptUse;
  private PersistentStoreSupport persistentStoreSupport;
  private StoreLocation storeLocation;

  /// <summary>
  /// Nothing runs here: the configure callback waits until the first read, so handlers and settings
  /// added in between are still accepted.
  /// </summary>
  internal Ct2020_6e3db(DistributorHooks e, Assembly f, Action<ISLMCustomizations> g)
  {
    if (g == null)
      throw new ArgumentNullException(typeof (Action<ISLMCustomizations>).Name);
    if (f == null)
      throw new ArgumentNullException(typeof (Assembly).Name);
    this.configure = g;
    this.hooks = e;
    this.customizationLocator = new CB2020_6e3db(f);
  }

  public void Dispose()
  {
    // A second Dispose finds the field null and returns, so repeated calls are harmless.
    if (this.customizationDisposable == null)
      return;
    this.customizationDisposable.Dispose();
    this.customizationDisposable = (IDisposable) null;
  }

  private object InstantiateCustomization(Type type)
  {
    return this.customizationLocator.wou(type, new Action<object>(this.InitializeCustomization));
  }

  /// <summary>
  /// Passed to the locator as a callback. It runs during the first read, before
  /// configurationConsumed is set, so Initialize may still add handlers and set properties on this
  /// object.
  /// </summary>
  private void InitializeCustomization(object instance)
  {
    SLMRuntimeCustomizationBase runtimeCustomizationBase = instance as SLMRuntimeCustomizationBase;
    if (runtimeCustomizationBase == null)
      return;
    try
    {
      runtimeCustomizationBase.Initialize((ISLMCustomizations) this);
      this.customizationDisposable = instance as IDisposable;
    }
    catch (Exception ex)
    {
      // A failed Initialize leaves customizationDisposable unset; LoadRuntimeCustomization logs
      // this exception and carries on, so the configure callback still runs.
      throw new GenException(ex, "Failed invoking Initialize", new object[0]);
    }
  }

  internal string[] mat
  {
    get
    {
      return this.customizationLocator.dpr;
    }
  }

  bool DistributorCustomizations.IsStorageRepositoryPotentiallyPersistent()
  {
    return this.GetMandatoryStore().usu;
  }

  bool DistributorCustomizations.IsStorageRepositoryAccessible()
  {
    return this.GetMandatoryStore().sul();
  }

  void DistributorCustomizations.InitializeStorageRepository()
  {
    this.GetMandatoryStore().sun();
  }

  void DistributorCustomizations.DangerousObliterateStorageRepository()
  {
    this.GetMandatoryStore().suo();
  }

  /// <summary>
  /// Reading the configuration here also seals it, the same as any other read.
  /// </summary>
  bool DistributorCustomizations.IsMandatoryStorageSupportConfigured()
  {
    return this.GetStoreConfiguration().Support == PersistentStoreSupport.Mandatory;
  }

  bool DistributorCustomizations.IsPersistentStorageSupportConfiguredAndInitialized()
  {
    // Builds a fresh store that is not cached. The result is true only when both usu and sum are
    // true. This throws if mau has already built the cached store.
    sd2020_6e3db sd2020_6e3db = this.CreateStoreBeforeUse(this.GetStoreConfiguration());
    if (sd2020_6e3db.usu && sd2020_6e3db.sum())
      return true;
    else
      return false;
  }

  private sI2020_6e3db GetMandatoryStore()
  {
    // Forcing Mandatory while keeping the configured location means CreateStore skips both the
    // no-persistence branch and the Optional-with-registry exception.
    return (sI2020_6e3db) (object) this.CreateStoreBeforeUse(new Ct2020_6e3db.StoreConfiguration(PersistentStoreSupport.Mandatory, this.GetStoreConfiguration().Location));
  }

  private sd2020_6e3db CreateStoreBeforeUse(Ct2020_6e3db.StoreConfiguration configuration)
  {
    if (this.store != null)
      throw new InvalidOperationException("All installation-related activities on the runtime instance being used must be carried out prior to performing any License Store Query or Manipulation activities");
    return this.CreateStore(configuration);
  }

  bool DistributorCustomizations.IsPersistentStorageAvailable
  {
    get
    {
      // Goes through mau, so reading this property fixes the cached store and blocks later
      // installation calls.
      sd2020_6e3db sd2020_6e3db = this.mau;
      if (sd2020_6e3db.usu && sd2020_6e3db.sum())
        return true;
      else
        return false;
    }
  }

  private Ct2020_6e3db.StoreConfiguration GetStoreConfiguration()
  {
    return this.ReadConfigured<Ct2020_6e3db.StoreConfiguration>(() => new Ct2020_6e3db.StoreConfiguration(this.persistentStoreSupport, this.storeLocation));
  }

  private sd2020_6e3db CreateStore(Ct2020_6e3db.StoreConfiguration configuration)
  {
    // Cases: None gives sD2020_6e3db without consulting the registry handler. With a registry,
    // Optional throws and Mandatory wraps the registry and the persistent store. Without a
    // registry, Mandatory returns the persistent store; Optional returns it only if sum is true,
    // and otherwise sD2020_6e3db.
    if (PersistentStoreSupport.None == configuration.Support)
      return (sd2020_6e3db) new sD2020_6e3db();
    StoreLocation location = configuration.Location;
    sI2020_6e3db persistentStore = sI2020_6e3db.haq(location);
    ISLMVirtualRegistry slmVirtualRegistry = this.GetVirtualRegistry();
    if (slmVirtualRegistry != null)
    {
      if (configuration.Support == PersistentStoreSupport.Optional)
        throw new ArgumentOutOfRangeException("PersistentStoreSupport", (object) PersistentStoreSupport.Optional, "Specifying PersistentStoreSupport.Optional is irreconcilable with having a VirtualRegistry. Please use PersistentStoreSupport.Mandatory instead.");
      return (sd2020_6e3db) new CP2020_6e3db(slmVirtualRegistry, persistentStore);
    }
    if (configuration.Support == PersistentStoreSupport.Mandatory || persistentStore.sum())
      return (sd2020_6e3db) persistentStore;
    return (sd2020_6e3db) new sD2020_6e3db();
  }

  public sd2020_6e3db mau
  {
    get
    {
      // The first access builds the store; later accesses return that same instance. Configuration
      // cannot change after the build, because building it has already sealed the configuration.
      if (this.store == null)
        this.store = this.CreateStore(this.GetStoreConfiguration());
      return this.store;
    }
  }

  private ISLMVirtualRegistry GetVirtualRegistry()
  {
    ISLMVirtualRegistry slmVirtualRegistry;
    // Gives null when no handler is subscribed; with several subscribers, a multicast delegate
    // returns the last handler's result.
    if (this.TryInvoke<GetVirtualRegistryHandler, ISLMVirtualRegistry>(handler => handler(), () => this.getVirtualRegistry, out slmVirtualRegistry))
      return slmVirtualRegistry;
    else
      return (ISLMVirtualRegistry) null;
  }

  /// <summary>
  /// aba, abb and abc differ only in the handler field they raise: no valid licenses, total usage
  /// exceeded and concurrent usage exceeded, in that order.
  /// </summary>
  public bool aba(Ug2020_6e3db l, ref bool m)
  {
    return this.RaiseNoLicense(() => this.noValidLicenses, l, ref m);
  }

  public bool abb(Ug2020_6e3db n, ref bool o)
  {
    return this.RaiseNoLicense(() => this.totalUsageExceeded, n, ref o);
  }

  public bool abc(Ug2020_6e3db p, ref bool q)
  {
    return this.RaiseNoLicense(() => this.concurrentUsageExceeded, p, ref q);
  }

  public void abd(MethodBase r, string s, ref object t, ref bool u)
  {
    // Does nothing without a handler; a handler may replace t and u through their refs.
    MethodExecutionAbandonedHandler doAbandonedHandler = this.ReadConfigured<MethodExecutionAbandonedHandler>(() => this.methodExecutionAbandoned);
    if (doAbandonedHandler == null)
      return;
    doAbandonedHandler(r, s, ref t, ref u);
  }

  public void abe(ref bool v)
  {
    PreEvaluationReminderHandler evaluationReminderHandler = this.ReadConfigured<PreEvaluationReminderHandler>(() => this.preEvaluationReminder);
    if (evaluationReminderHandler == null)
      return;
    evaluationReminderHandler(ref v);
  }

  /// <summary>
  /// If no handler is subscribed, cancel keeps the caller's value and the result is false.
  /// Otherwise cancel takes whatever the handler left in the args, which start with the caller's cancel.
  /// The sender is always null.
  /// </summary>
  private bool RaiseNoLicense(Fn2020_6e3db<NoLicenseHandler> getHandler, Ug2020_6e3db details, ref bool cancel)
  {
    bool cancelled = cancel;
    bool flag = this.TryRaise<NoLicenseHandler>(handler =>
    {
      // One args object is built per raise. Every subscriber in the multicast delegate sees it, so
      // a later handler sees an earlier handler's Cancel.
      NoLicenseHandlerArgs handlerArgs = new NoLicenseHandlerArgs(details.hqm, details.hqn, details.hqo, cancelled);
      handler((object) null, handlerArgs);
      cancelled = handlerArgs.Cancel;
    }, getHandler);
    cancel = cancelled;
    return flag;
  }

  internal bool mav
  {
    get
    {
      // Lets callers check before abg, which otherwise throws NotSupportedException when no
      // handler exists.
      return this.HasHandler<GetDistributorLicensesHandler>(() => this.getDistributorLicenses);
    }
  }

  internal byte[][] abg(string z, string aa)
  {
    return this.GetRequiredHandler<GetDistributorLicensesHandler>(() => this.getDistributorLicenses)(z, aa);
  }

  public bool maw
  {
    get
    {
      // Pairs with abh the same way mav pairs with abg.
      return this.HasHandler<AttemptUseHandler>(() => this.attemptUse);
    }
  }

  public UseLimitations abh(int ab, string ac, string ad, string ae)
  {
    return this.GetRequiredHandler<AttemptUseHandler>(() => this.attemptUse)(ab, ac, ad, ae);
  }

  /// <summary>
  /// Reads through ReadConfigured, so even a failing call seals the configuration.
  /// </summary>
  private T GetRequiredHandler<T>(Fn2020_6e3db<T> getHandler)
  {
    T handler = this.ReadConfigured<T>(getHandler);
    if (handler == null)
      throw new NotSupportedException();
    return handler;
  }

  DistributorHooks DistributorCustomizations.DistributorHooks
  {
    get
    {
      return this.hooks;
    }
  }

  event GetVirtualRegistryHandler ISLMCustomizations.OnGetVirtualRegistry
  {
    add
    {
      // Adds go through Configure and fail once the configuration is consumed; removes only take
      // the lock and are accepted at any time.
      this.Configure(() => this.getVirtualRegistry += value);
    }
    remove
    {
      this.Locked(() => this.getVirtualRegistry -= value);
    }
  }

  event NoLicenseHandler ISLMCustomizations.OnNoValidLicenses
  {
    add
    {
      this.Configure(() => this.noValidLicenses += value);
    }
    remove
    {
      this.Locked(() => this.noValidLicenses -= value);
    }
  }

  event NoLicenseHandler ISLMCustomizations.OnConcurrentUsageExceeded
  {
    add
    {
      this.Configure(() => this.concurrentUsageExceeded += value);
    }
    remove
    {
      this.Locked(() => this.concurrentUsageExceeded -= value);
    }
  }

  event NoLicenseHandler ISLMCustomizations.OnTotalUsageExceeded
  {
    add
    {
      this.Configure(() => this.totalUsageExceeded += value);
    }
    remove
    {
      this.Locked(() => this.totalUsageExceeded -= value);
    }
  }

  event MethodExecutionAbandonedHandler ISLMCustomizations.OnMethodExecutionAbandoned
  {
    add
    {
      this.Configure(() => this.methodExecutionAbandoned += value);
    }
    remove
    {
      this.Locked(() => this.methodExecutionAbandoned -= value);
    }
  }

  event PreEvaluationReminderHandler ISLMCustomizations.OnPreEvaluationReminder
  {
    add
    {
      this.Configure(() => this.preEvaluationReminder += value);
    }
    remove
    {
      this.Locked(() => this.preEvaluationReminder -= value);
    }
  }

  event GetDistributorLicensesHandler DistributorCustomizations.OnGetDistributorLicenses
  {
    add
    {
      this.Configure(() => this.getDistributorLicenses += value);
    }
    remove
    {
      this.Locked(() => this.getDistributorLicenses -= value);
    }
  }

  event AttemptUseHandler DistributorCustomizations.OnAttemptUse
  {
    add
    {
      this.Configure(() => this.attemptUse += value);
    }
    remove
    {
      this.Locked(() => this.attemptUse -= value);
    }
  }

  PersistentStoreSupport ISLMCustomizations.PersistentStoreSupport
  {
    get
    {
      // Reads the field directly, without the lock and without sealing the configuration.
      return this.persistentStoreSupport;
    }
    set
    {
      this.Configure(() => this.persistentStoreSupport = value);
    }
  }

  StoreLocation ISLMCustomizations.StoreLocation
  {
    get
    {
      return this.storeLocation;
    }
    set
    {
      // Order matters: PersistentStoreSupport must already be something other than None, or this
      // throws.
      this.Configure(() =>
      {
        if (this.persistentStoreSupport == PersistentStoreSupport.None)
          throw new InvalidOperationException("Cannot set a StoreLocation when PersistentStoreSupport is set to None");
        this.storeLocation = value;
      });
    }
  }

  private bool TryRaise<T>(Action<T> raise, Fn2020_6e3db<T> getHandler)
  {
    bool unused;
    // The bool result of invoke is discarded; the return value only tells whether a handler
    // existed.
    return this.TryInvoke<T, bool>(handler =>
    {
      raise(handler);
      return true;
    }, getHandler, out unused);
  }

  private bool TryInvoke<THandler, TResult>(Fe2020_6e3db<THandler, TResult> invoke, Fn2020_6e3db<THandler> getHandler, out TResult result)
  {
    // Any exception from the handler propagates to the caller, and result is not assigned.
    THandler handler = this.ReadConfigured<THandler>(getHandler);
    if (handler != null)
    {
      result = invoke(handler);
      return true;
    }
    result = default (TResult);
    return false;
  }

  private bool HasHandler<T>(Fn2020_6e3db<T> getHandler)
  {
    if (this.ReadConfigured<T>(getHandler) != null)
      return true;
    else
      return false;
  }

  private T ReadConfigured<T>(Fn2020_6e3db<T> read)
  {
    // The closure writes value inside the lock, so the read sees fields as they stood after the
    // first-use setup.
    T value = default (T);
    this.ConsumeConfiguration(() =>
    {
      this.LoadRuntimeCustomization();
      this.InvokeConfigure();
    }, () => value = read());
    return value;
  }

  private void InvokeConfigure()
  {
    // An exception here escapes the first read. The flag is not yet set, so the next read retries
    // both loading and configuring.
    this.configure((ISLMCustomizations) this);
  }

  private void LoadRuntimeCustomization()
  {
    try
    {
      // Any exception is logged and swallowed, so the configure callback runs whether or not a
      // customization was found.
      this.InstantiateCustomization(typeof (SLMRuntimeCustomizationBase));
    }
    catch (Exception ex)
    {
      Log.Write(ex);
    }
  }

  private void ConsumeConfiguration(Ct2020_6e3db.Operation firstUse, Ct2020_6e3db.Operation read)
  {
    this.Locked(() =>
    {
      if (!this.configurationConsumed)
      {
        // firstUse must finish before the flag is set, since the customization and callback still
        // need Configure to accept their changes.
        firstUse();
        this.configurationConsumed = true;
      }
      read();
    });
  }

  private void Configure(Ct2020_6e3db.Operation change)
  {
    this.Locked(() =>
    {
      if (this.configurationConsumed)
        throw new InvalidOperationException("Cannot apply any further Customizations - a Runtime API call has already consumed the configuration. Please ensure all set/add operations on the Customizations are performed immediately after creating an SLMRuntime via SLMRuntimeFactory.");
      change();
    });
  }

  private void Locked(Ct2020_6e3db.Operation operation)
  {
    object lockObject = this.syncRoot;
    // Monitor is reentrant, so Configure calls made from within firstUse on the same thread take
    // the lock again without blocking.
    System.Threading.Monitor.Enter(lockObject);
    try
    {
      operation();
    }
    finally
    {
      System.Threading.Monitor.Exit(lockObject);
    }
  }

  /// <summary>
  /// Immutable pair handed to CreateStore, so GetMandatoryStore can override support without
  /// touching the configured fields.
  /// </summary>
  private struct StoreConfiguration
  {
    private readonly PersistentStoreSupport support;
    private readonly StoreLocation location;

    public StoreConfiguration(PersistentStoreSupport support, StoreLocation location)
    {
      this.support = support;
      this.location = location;
    }

    public PersistentStoreSupport Support
    {
      get
      {
        return this.support;
      }
    }

    public StoreLocation Location
    {
      get
      {
        return this.location;
      }
    }
  }

  /// <summary>
  /// Parameterless callback used by Locked, Configure and ConsumeConfiguration.
  /// </summary>
  private delegate void Operation();
}

/// <summary>
/// Storage that sends every read and write to a virtual registry first and falls back to another
/// storage object when the virtual registry leaves its handled flag false or throws. Errors from
/// the virtual registry are logged at trace level and never propagate. Accessibility checks go only
/// to the virtual registry, while sun configures both and suo goes only to the fallback.
/// </summary>
internal class CP2020_6e3db : sd2020_6e3db
{
    private readonly Microsoft.Licensing.ISLMVirtualRegistry virtualRegistry;
    private readonly sI2020_6e3db fallback;

    public CP2020_6e3db(Microsoft.Licensing.ISLMVirtualRegistry virtualRegistry, sI2020_6e3db fallback)
    {
        if (fallback == null)
        {
            throw new System.ArgumentNullException(typeof(sI2020_6e3db).Name);
        }
        if (virtualRegistry == null)
        {
            throw new System.ArgumentNullException(typeof(Microsoft.Licensing.ISLMVirtualRegistry).Name);
        }
        this.fallback = fallback;
        this.virtualRegistry = virtualRegistry;
    }

    /// <summary>
    /// Always true, so Cj2020_6e3db.hdb enables every store type that is not excluded when this
    /// storage is used.
    /// </summary>
    public override bool usu
    {
        get
        {
            return true;
        }
    }

    public override bool sul()
    {
        return this.virtualRegistry.IsStorageAccessible();
    }

    public override bool sum()
    {
        return this.sul();
    }

    public override void sun()
    {
        this.virtualRegistry.ConfigurePermissions();
        this.fallback.sun();
    }

    public override void suo()
    {
        this.fallback.suo();
    }

    public override object sup(string keyName, string valueName, object defaultValue)
    {
        object result;
        // The callee sets this flag to claim the read; if it throws first, the flag stays false
        // and the fallback is asked.
        bool flag = false;
        try
        {
            result = this.virtualRegistry.VirtualRegistryReadValue(keyName, valueName, ref flag);
        }
        catch (System.Exception ex)
        {
            string text = string.Format("VirtualRegistryReadValue of '{0}':'{1}'", keyName, valueName);
            CP2020_6e3db.LogFailure(text, ex);
            result = null;
        }
        if (!flag)
        {
            // defaultValue reaches only the fallback; a claimed virtual read returns whatever the
            // virtual registry gave, even null.
            result = this.fallback.sup(keyName, valueName, defaultValue);
        }
        return result;
    }

    public override void suq(string keyName, string valueName, object value)
    {
        bool flag = false;
        try
        {
            this.virtualRegistry.VirtualRegistryWriteValue(keyName, valueName, value, ref flag);
        }
        catch (System.Exception ex)
        {
            string text = string.Format("VirtualRegistryWriteValue of '{0}' to '{1}':'{2}'", value, keyName, valueName);
            CP2020_6e3db.LogFailure(text, ex);
        }
        if (!flag)
        {
            // As in sup, a write the virtual registry did not claim, or that threw, goes to the
            // fallback instead.
            this.fallback.suq(keyName, valueName, value);
        }
    }

    /// <summary>
    /// Logs at DebugTrace with the exception type and message but no stack trace.
    /// </summary>
    private static void LogFailure(string operation, System.Exception exception)
    {
        string arg = string.Format("{0} failed with {1} '{2}'", operation, exception.GetType(), exception.Message);
        Microsoft.Licensing.Utils.Log.Write(Microsoft.Licensing.Utils.LogSeverity.DebugTrace, "{0}", arg);
    }
}

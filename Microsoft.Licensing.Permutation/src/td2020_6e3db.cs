/*
 * Base for a single call. It holds the context (jqg), the target (jqh), the popped arguments (jqk)
 * and the receiver (jql). mra pops the arguments from the context's cra stack and converts each to
 * its parameter type, then optionally pops the receiver. Subclasses supply PerformCall, which
 * makes the call. mrc runs PerformCall and afterwards writes every argument back to its slot, even
 * when the call throws. The signature nxp is built on first use: from reflection, or from
 * EF2020_6e3db when mqz has already set method data.
 */
using Microsoft.Licensing.Runtime;
using System;
using System.Reflection;
internal abstract class td2020_6e3db
{
    protected readonly tw2020_6e3db jqg;
    protected readonly tT2020_6e3db jqh;
    private tw2020_6e3db methodData;
    private tP2020_6e3db signature;
    protected td2020_6e3db.tD2020_6e3db[] jqk;
    protected td2020_6e3db.tD2020_6e3db jql;

    protected abstract void PerformCall();

    public td2020_6e3db(tw2020_6e3db context, tT2020_6e3db target)
    {
        this.jqg = context;
        this.jqh = target;
        if (this.jqg == null)
            throw new Microsoft.Licensing.Utils.GenException((Exception) new ArgumentNullException(),
                "{{2659C737-4436-467b-A8AD-6CCAE8732BB6}}");
        if (this.jqh == null)
            throw new Microsoft.Licensing.Utils.GenException((Exception) new ArgumentNullException(),
                "{{04F71638-E23B-45b0-923A-FE2893B9728E}}");
        this.signature = (tP2020_6e3db) null;
    }

    protected tP2020_6e3db nxp
    {
        get
        {
            if (this.signature == null)
                this.signature = this.CreateSignature();
            return this.signature;
        }
    }

    private tP2020_6e3db CreateSignature()
    {
        tP2020_6e3db result;
        // Which signature is built depends on whether mqz ran before the first read of nxp; the
        // choice is then fixed for the rest of the call.
        if (this.methodData == null)
        {
            MethodBase method = this.jqh.ubz;
            result = (tP2020_6e3db) new tI2020_6e3db(method);
        }
        else
            result = (tP2020_6e3db) new EF2020_6e3db(this.methodData);
        return result;
    }

    protected void mqz(tw2020_6e3db data)
    {
        if (data == null)
            throw new Microsoft.Licensing.Utils.GenException((Exception) new ArgumentNullException(),
                "{{7BB0F1A3-D6DC-4396-A75B-D60C80EE009C}}");
        this.methodData = data;
    }

    protected void mra(bool includeInstance)
    {
        // Only the first call pops. Later calls keep the same arguments, so RawCallMethod and the
        // engine's ExtractParameters can both call mra without popping twice.
        if (this.jqk != null)
            return;
        // ung must come before xvc and unh, which throw until the parameters are loaded.
        this.nxp.ung();
        int count = this.nxp.xvc;
        td2020_6e3db.tD2020_6e3db[] arguments = new td2020_6e3db.tD2020_6e3db[count];
        // Pops last-first because the last argument lies on top of the stack. For M(a, b), the
        // first pop yields b into index 1, then a into index 0. The receiver is popped after all
        // arguments, so it lies below them.
        for (int index = count - 1; 0 <= index; --index)
        {
            LH2020_6e3db slot = this.jqg.cra.nwv();
            Type parameterType = this.nxp.unh(index);
            Lm2020_6e3db rawValue = slot.bxe;
            // The converted value is used for the call, while the slot is kept alongside it so
            // that xjm can later store the final value back.
            Lm2020_6e3db value = rawValue.iny(parameterType, true);
            arguments[index] = new td2020_6e3db.tD2020_6e3db(slot, value);
        }
        this.jqk = arguments;
        if (!includeInstance)
            return;
        this.PrepareInstance();
    }

    private void PrepareInstance()
    {
        LH2020_6e3db slot = default(LH2020_6e3db);
        // For a static method no receiver is popped and the slot stays at its default.
        if (!this.nxp.xuz)
            slot = this.jqg.cra.nwv();
        Lm2020_6e3db value = slot.bxe;
        this.jql = new td2020_6e3db.tD2020_6e3db(slot, value);
    }

    public void mrc()
    {
        try
        {
            this.PerformCall();
        }
        finally
        {
            // Runs whether or not PerformCall throws, so ref and out results already copied into
            // jqk reach their slots.
            foreach (td2020_6e3db.tD2020_6e3db argument in this.jqk)
                argument.xjm();
        }
    }

    protected struct tD2020_6e3db
    {
        private LH2020_6e3db slot;
        private Lm2020_6e3db value;

        public tD2020_6e3db(LH2020_6e3db slot, Lm2020_6e3db value)
        {
            this.slot = slot;
            this.value = value;
        }

        public LH2020_6e3db awf
        {
            get { return this.slot; }
        }

        public Lm2020_6e3db awg
        {
            get { return this.value; }
        }

        /// <summary>
        /// Stores the current value back into the slot through uoz. This writes back updated
        /// arguments and receivers after a call.
        /// </summary>
        public void xjm()
        {
            this.awf.uoz(this.awg);
        }
    }
}

/*
 * Holds the state of one interpreted method invocation. It keeps the method descriptor oht
 * (instruction array gen, 'this' slot geo, argument and local descriptors), the type resolver ohu
 * and the engine services ohv. It also holds a value stack (cra), a 255-entry slot table shared by
 * arguments, locals and 'this' (crb), and the instruction pointer ohs. The loop fetches with uyt,
 * advances with uyu, jumps through crc or uzf and stops through uyv. Leaving protected regions
 * pushes records onto ohw, and uzl later pops and acts on them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Licensing.Utils;
using Norrovo.Engine;
using Norrovo.Engine.Execution.Internal;

namespace Microsoft.Licensing.Runtime
{
class tw2020_6e3db
{
    #region Section: Fields
    /// <summary>
    /// ohq is the register exposed through cqz and set by uys.
    /// </summary>
    LH2020_6e3db ohq; 

    #region Section: Core, Services, etc...
    readonly int ohr;
    
    /// <summary>
    /// ohs ranges from 0 to ohr inclusive, and the value ohr means that execution has finished.
    /// </summary>
    int ohs = 0;

    // Core
    readonly Lt2020_6e3db oht; 

    // Services
    readonly tc2020_6e3db ohu;
    readonly IExecutionEngineGenericArguments ohv;

    // Try-catch-finally
    Stack<tr2020_6e3db> ohw;
    /// <summary>
    /// ohx is the exception saved by uzi, which tL rethrows and uzh returns.
    /// </summary>
    Exception ohx;
    #endregion

    EL2020_6e3db ohp = new EL2020_6e3db();
    Ep2020_6e3db ohy;
    #endregion

    #region Section: Instantiation
    public tw2020_6e3db(Lt2020_6e3db add, tc2020_6e3db ade, IExecutionEngineGenericArguments adf)
    {
        oht = add;
        ohu = ade;
        ohv = adf;

        uyr();

        ohr = oht.gen.Length;
    }
    #endregion

    #region Section: Generic calculation
    void uyr()
    {
        // The slot table has a fixed 255 entries, so every slot number in the argument and local
        // descriptors must lie below 255.
        ohy = new Ep2020_6e3db(255);
    }
    #endregion

    #region Section: Registers
    public LH2020_6e3db cqz
    {
        get { return ohq; }
    }
    public void uys(LH2020_6e3db adg)
    {
        ohq = adg;
    }

    public EL2020_6e3db cra
    {
        get { return ohp; }
    }

    public Ep2020_6e3db crb
    {
        get { return ohy; }
    }
    #endregion

    #region Section: Instruction-related
    public Lz2020_6e3db uyt()
    {
        // Returning null when the pointer equals ohr is how the loop learns that execution has
        // finished.
        if (ohs == ohr)
            return null;

        Lz2020_6e3db ta =  oht.gen[ohs];
        return ta;
    }

    public int crc
    {
        set
        {
            // ohr itself is accepted as a target, which ends execution. Values below 0 or above
            // ohr throw.
            if (value < 0 || value > ohr)
                throw new LW2020_6e3db("{2216653C-A10F-4f4d-8CF0-66116826F89B}");

            ohs = value;
        }
    }
    public void uyu()
    {
        // Needed to move forward the main loop
        if (ohs == ohr)
            throw new LW2020_6e3db("{2216653C-A10F-4f4d-8CF0-66116826F89B}");

        ohs++;
    }

    /// <summary>
    /// Makes the Core execution engine loop end
    /// </summary>
    public void uyv()
    {
        ohs = ohr;
    }

    public Lt2020_6e3db crd
    {
        get { return oht; }
    }

    internal IExecutionEngineGenericArguments cre
    {
        get { return ohv; }
    }

    public tc2020_6e3db crf
    {
        get { return ohu; }
    }
    #endregion

    #region Section: 'this'
    public void uyw(Lm2020_6e3db adh)
    {
        // 'this' is stored in slot geo flagged as value-typed.
        ohy[oht.geo] = LH2020_6e3db.uov(adh, true);
    }

    public Lm2020_6e3db crg
    {
        get
        {
            // A geo of -1 means the method has no 'this', and a null-wrapped value is returned for
            // it.
            if (oht.geo == -1)
                return new Lm2020_6e3db(null);

            return ohy[oht.geo].bxe;
        }
    }
    #endregion

    #region Section: Args and payloads
    public void uyx(int adi, Lm2020_6e3db adj)
    {
        tz2020_6e3db tt = oht.jfc(adi);
        Type tw = ohu.pbw(tt.thh);
        // The value-type flag of an argument comes from its declared type, resolved through its
        // descriptor's thh token.
        LH2020_6e3db si = LH2020_6e3db.uov(adj, tw.IsValueType);

        ohy[tt.thg] = si;
    }
    /// <summary>
    /// Arguments are looked up through oht.jfc, while locals are looked up by indexing oht.geu.
    /// </summary>
    public int uyy(int adk)
    {
        tz2020_6e3db tt = oht.jfc(adk);
        return tt.thg;
    }

    public void uyz(int adl, LH2020_6e3db adm)
    {
        tz2020_6e3db tt = oht.geu[adl];

        LH2020_6e3db si = adm;

        // A non-null value-typed value is converted to the local's declared type. The converted
        // wrapper (uox) replaces it only when the runtime type changes; a reference-typed or null
        // value is stored as given.
        if (si.bxg)
        {
            Lm2020_6e3db bz0 = si.bxd;
            if (bz0.oye != null)
            {
                Type ty = crf.pbw(tt.thh);

                Lm2020_6e3db ch = si.bxe.iny(ty, false);
                Lm2020_6e3db bz1 = adm.bxe;
                if (ch.oye.GetType() != bz1.oye.GetType())
                    si = adm.uox(ch);
            }
        }

        ohy[tt.thg] = si;
    }
    #endregion

    #region Section: Locs
    public int uza(int adn)
    {
        tz2020_6e3db tt = oht.geu[adn];
        return tt.thg;
    }

    public LH2020_6e3db uzb(int ado)
    {
        int nt = uza(ado);
        LH2020_6e3db zt = ohy.hoi(nt);
        return zt;
    }
    #endregion

    #region Section: Stack
    public int uzc()
    {
        return oht.gem;
    }

    public Type uzd(int adp)
    {
        tz2020_6e3db tt = oht.jfc(adp);
        Type ty0 = crf.pbw(tt.thh);
        return ty0;
    }

    public Type uze()
    {
        int nt = oht.geq;
        Type ty1 = crf.pbw(nt);
        return ty1;
    }
    #endregion

    #region Section: Local Exception Records
    public LG2020_6e3db[] crh
    {
        get { return oht.gev; }
    }

    /// <summary>
    /// Jumps from adq to adr, using the exception records to see whether an exception block is
    /// being left. With no matching block, adr becomes the next instruction. Otherwise a record is
    /// pushed, holding adr when adr differs from the block's bwp or holding nothing when it equals
    /// bwp. Execution then continues at bwp, and uzl consumes the record there.
    /// </summary>
    public void uzf(int adq, int adr)
    {
        LM2020_6e3db g1 = new LM2020_6e3db(ohu, oht.gev);
        LG2020_6e3db hel = g1.grz(adq, adr);

        // 'index' is a valid block start or a no-block address
        if (hel == null)
        {
            ohs = adr;
            return;
        }

        // 'index' is a block end: either finally (for a leave), or the end of a try/catch/finally block
        if (adr != hel.hel.bwp)
            uzo(adr);
        else
            uzp();

        ohs = hel.hel.bwp;
    }

    public int uzg()
    {
        // This is the index one below the pointer, which uzk uses as the jump source.
        return ohs - 1;
    }

    public Exception uzh()
    {
        return ohx;
    }

    public void uzi(Exception ads)
    {
        ohx = ads;
    }

    public void uzj()
    {
        // Reports to the engine's execution stack that this method (gel) has been exited.
        this.cre.Stack.Exit(oht.gel);
    }

    public void uzk(int adt)
    {
        // Get current index
        int currentIndex = uzg();

        // Perform the jump
        uzf(currentIndex, adt);
    }

    public void uzl(bool adu)
    {
        // The most recently pushed record is consumed. Its kind decides whether to jump to a saved
        // target, rethrow a saved exception or do nothing.
        tr2020_6e3db a = ohw.Pop();

        tr2020_6e3db m = a;
        switch (m.dvp())
        {
            case tr2020_6e3db.eut.svm:
                uzk(m.dvr());
                break;

            case tr2020_6e3db.eut.svn:
                if (adu)
                {
                    Exception ex = m.dvq();
                    // The stack trace is preserved so that rethrowing keeps where the exception
                    // was first raised.
                    th2020_6e3db.eux(ex);

                    throw ex;
                }
                else
                    throw new LW2020_6e3db("{FE60B3FD-DBD9-4e9c-A279-FCB6BFE0ABD8}");

            case tr2020_6e3db.eut.svl:
                break;

            default:
                throw new LW2020_6e3db("{76ADC5AC-36F2-4285-998B-345BA0B6A642}");
        }
    }

    void uzm(tr2020_6e3db adv)
    {
        // The record stack is created on first use, so frames that never leave a protected block
        // do not allocate one.
        if (Object.Equals(ohw, null))
            ohw = new Stack<tr2020_6e3db>();

        ohw.Push(adv);
    }
    public void uzn(Exception adw)
    {
        tr2020_6e3db a2 = new tr2020_6e3db(adw);
        uzm(a2);
    }
    void uzo(int adx)
    {
        tr2020_6e3db a2 = new tr2020_6e3db(adx);
        uzm(a2);
    }
    void uzp()
    {
        tr2020_6e3db a2 = new tr2020_6e3db();
        uzm(a2);
    }
    #endregion
}
}

/*
 * Provides five instructions working on the frame's slot table, the 'this' value and exceptions.
 * tp loads an argument, either its value or a reference to its slot. tC pushes 'this'. ts pops a
 * value into a local, and tF loads a local or a reference to it. tL throws either the frame's
 * stored exception or the popped object.
 */
using System;

using Microsoft.Licensing.Utils;
using Norrovo.Engine;

namespace Microsoft.Licensing.Runtime
{
sealed class tp2020_6e3db : Lz2020_6e3db
{
    int akc;
    bool akd;

    public tp2020_6e3db()
    {
    }
    public tp2020_6e3db(int aaw, bool aax)
    {
        akc = aaw;
        akd = aax;
    }

    internal override void yma(tw2020_6e3db brg)
    {
        // The argument index is translated to a slot number by uyy, using the argument's
        // descriptor.
        int i = brg.uyy(akc);

        LH2020_6e3db e;
        if (akd)
        {
            // With akd set, a wrapper over the slot table and slot number is pushed instead of the
            // slot's current value, so writes through it reach the slot.
            VS2020_6e3db zr = new VS2020_6e3db(brg.crb, i);
            e = LH2020_6e3db.uow(zr);
        }
        else
        {
            e = brg.crb.hoi(i);
        }

        brg.cra.nwu(e);
    }

    public override void ymb(BinaryObjectReader bsg)
    {
        base.ymb(bsg);

        // The stream layout is the bool followed by the int, which is the reverse of the
        // constructor's parameter order.
        akd = bsg.ReadBool();
        akc = bsg.ReadInt32();
    }
}

sealed class tC2020_6e3db : Lz2020_6e3db
{
    public tC2020_6e3db()
    {
    }

    internal override void yma(tw2020_6e3db brh)
    {
        Lm2020_6e3db e = brh.crg;
        if (e.oye == null)
        {
            // Pushing 'this' fails when the frame has none, because crg then yields a null-wrapped
            // value.
            throw new LW2020_6e3db("{E2C1B02A-6B26-4fae-8421-9E8E948C0DBC}");
        }
        brh.cra.nwt(e, false);
    }
}

sealed class ts2020_6e3db : Lz2020_6e3db
{
    int ake;

    public ts2020_6e3db()
    {
        // ake stays -1 until ymb reads the local index from the stream.
        ake = -1;
    }
    public ts2020_6e3db(int aay)
    {
        ake = aay;
    }

    internal override void yma(tw2020_6e3db bri)
    {
        LH2020_6e3db e = bri.cra.nwv();
        // uyz stores the value and, for value-typed values, may convert it to the local's declared
        // type first.
        bri.uyz(ake, e);
    }

    public override void ymb(BinaryObjectReader bsh)
    {
        base.ymb(bsh);
        ake = bsh.ReadInt32();
    }
}

sealed class tF2020_6e3db : Lz2020_6e3db
{
    int ake;
    bool akd;

    public tF2020_6e3db()
    {
        ake = -1;
    }
    public tF2020_6e3db(int aaz, bool aba)
    {
        ake = aaz;
        akd = aba;
    }

    internal override void yma(tw2020_6e3db brj)
    {
        LH2020_6e3db r;
        if (akd)
        {
            // The reference form wraps the slot table and the local's slot number, found through
            // uza, and pushes them as a reference.
            VC2020_6e3db leH = new VC2020_6e3db(brj.crb, brj.uza(ake));
            brj.cra.nwt(new Lm2020_6e3db(leH), false);
        }
        else
        {
            r = brj.uzb(ake);
            // The value form pushes the slot's stored value together with the value-type flag it
            // was stored with.
            brj.cra.nwt(r.bxd, r.bxg);
        }
    }

    public override void ymb(BinaryObjectReader bsi)
    {
        base.ymb(bsi);

        akd = bsi.ReadBool();
        ake = bsi.ReadInt32();
    }
}

sealed class tL2020_6e3db : Lz2020_6e3db
{
    bool akf;

    public tL2020_6e3db()
    {
    }
    public tL2020_6e3db(bool abb)
    {
        akf = abb;
    }

    internal override void yma(tw2020_6e3db brk)
    {
        Exception ex = null;
        
        // With akf set, the exception saved on the frame through uzi is rethrown. Otherwise the
        // popped object is cast to Exception, which throws InvalidCastException for any other
        // object.
        if (akf)
            ex = brk.uzh();
        else
            ex = (Exception) brk.cra.nww(false).oye;

        throw ex;
    }

    public override void ymb(BinaryObjectReader bsj)
    {
        base.ymb(bsj);

        akf = bsj.ReadBool();
    }
}
}

/*
 * Maps one-byte opcodes to instruction types and reads and writes opcodes in a keyed form. The
 * constructor registers each instruction type through ajw, and a type's position in that sequence
 * picks its opcode byte. qcx turns an opcode back into a new instruction object through the map in
 * ipq. qcz writes each opcode XORed with the current key, then the key itself, and then advances
 * the key. qcy undoes this by XORing the two bytes it reads.
 */
using System;
using Microsoft.Licensing.Utils;
using Norrovo.Engine;

namespace Microsoft.Licensing.Runtime
{
sealed class tK2020_6e3db : FB2020_6e3db
{
    readonly LV2020_6e3db ipr;

    #region Section: State
    readonly tq2020_6e3db ipq = new tq2020_6e3db();

    byte ipu;
    #endregion

    byte ips = 0x1d;
    byte ipt = 0x8b;

    /// <summary>
    /// The order of these calls is part of the encoding: moving or inserting a type changes the
    /// opcode byte of every type registered after it.
    /// </summary>
    internal tK2020_6e3db(LV2020_6e3db acj)
    {
        ipr = acj;
        
        ajw(typeof(Le2020_6e3db));

        ajw(typeof(Lh2020_6e3db));

        ajw(typeof(ti2020_6e3db));
        ajw(typeof(tZ2020_6e3db));
        ajw(typeof(Fd2020_6e3db));

        ajw(typeof(tJ2020_6e3db));
        ajw(typeof(tu2020_6e3db));
        ajw(typeof(tp2020_6e3db));

        ajw(typeof(ts2020_6e3db));

        ajw(typeof(tF2020_6e3db));

        ajw(typeof(tv2020_6e3db));

        ajw(typeof(Ln2020_6e3db));

        ajw(typeof(to2020_6e3db));
        ajw(typeof(tC2020_6e3db));
        ajw(typeof(tU2020_6e3db));
        ajw(typeof(tV2020_6e3db));
        ajw(typeof(tQ2020_6e3db));

        ajw(typeof(tm2020_6e3db));
        ajw(typeof(tH2020_6e3db));

        ajw(typeof(tx2020_6e3db));

        ajw(typeof(tL2020_6e3db));

        ajw(typeof(tG2020_6e3db));

        ajw(typeof(FD2020_6e3db));

        ajw(typeof(Fj2020_6e3db));

        ajw(typeof(tS2020_6e3db));

        ajw(typeof(Lg2020_6e3db));

        ajw(typeof(tA2020_6e3db));
        ajw(typeof(tX2020_6e3db));

        ajw(typeof(Lb2020_6e3db));
        ajw(typeof(FI2020_6e3db));

        ajw(typeof(Lo2020_6e3db.LU2020_6e3db));

        rfn = ips;
    }

    internal byte rfn { get { return ipu; } set { ipu = value; } }

    public override Lz2020_6e3db qcx(Ff2020_6e3db bqh)
    {
        Type t = ajx(bqh);

        return aju(t);
    }
    internal static Lz2020_6e3db aju(Type ack)
    {
        object io = Activator.CreateInstance(ack);
        Lz2020_6e3db lz = (Lz2020_6e3db)io;

        return lz;
    }

    bool ajv()
    {
        return ipr == null;
    }
    /// <summary>
    /// Without ipr, the first type registered sees j = 0 and gets byte 1, and the third gets byte
    /// 3. With ipr, the byte is fpx[j] instead. gix adds to a Dictionary, so two entries that give
    /// equal Ff keys make it throw.
    /// </summary>
    Ff2020_6e3db ajw(Type acl)
    {
        int j = ipq.ktd;
        if (j >= 255)
            throw new LW2020_6e3db("{13D51B53-57FA-4b76-AC60-1A0BC02D546D}");

        byte b = 0;
        if (ajv())
        {
            b = (byte)(j + 1);
        }
        else
        {
            byte[] bz = ipr.fpx;
            if (bz == null)
                throw new LW2020_6e3db("{C0ADFBDC-D914-4e2e-9F09-04196AB399BF}");

            if (bz.Length < 0x100)
                throw new LW2020_6e3db("{791CFC00-4073-4af4-9F93-BA2173CE165A}");

            b = bz[j];
        }

        Ff2020_6e3db qd = new Ff2020_6e3db(b);
        ipq.gix(qd, acl);

        return qd;
    }
    Type ajx(Ff2020_6e3db acm)
    {
        Type tx = ipq[acm];
        return tx;
    }

    public override Ff2020_6e3db qcy(BinaryObjectReader bqj)
    {
        // Load encoded value
        byte loadBase = bqj.ReadByteValue();

        // Load key
        byte shifting = bqj.ReadByteValue();

        // Compute
        byte value = (byte)(loadBase ^ shifting);
        // For example, the bytes 0x18 then 0x1d give opcode 0x05, which is the pair qcz writes for
        // opcode 0x05 under key 0x1d.
        Ff2020_6e3db rm = new Ff2020_6e3db(value);
        return rm;
    }

    public override void qcz(BinaryObjectWriter bqm, Ff2020_6e3db bqn)
    {
        byte value0 = (byte)bqn.hux();

        // XOR with rfn
        byte value1 = (byte)(value0 ^ rfn);

        // Dump
        bqm.gex(value1);
        bqm.gex(rfn);

        // Increment
        rfn += ipt;
    }
}
}

/*
 * Implements the array instructions on the value stack: create (to), length (tU), element load or
 * element reference (tV), and element store (tQ). tt's ici pops the array. tE adds an element-type
 * token resolved by tym and static helpers for element checks. typ and tyq check that a value may
 * sit in an array of a given element type. Any element type other than object rejects both a null
 * value for a value type and an instance of an unrelated type with ArrayTypeMismatchException.
 */
using System;

using Microsoft.Licensing.Utils;
using Norrovo.Engine;

namespace Microsoft.Licensing.Runtime
{
abstract class tt2020_6e3db : Lz2020_6e3db
{
    internal tt2020_6e3db()
    {
    }
    #region Statics
    protected static Array ici(tw2020_6e3db abc)
    {
        Lm2020_6e3db bys = abc.cra.nww(false);
        // The popped value is cast to Array, so a non-array value throws InvalidCastException
        // here.
        Array array = (Array)bys.oye;

        return array;
    }
    #endregion
}

abstract class tE2020_6e3db : tt2020_6e3db
{
    int akg;

    internal tE2020_6e3db()
    {
    }
    public tE2020_6e3db(int abd)
    {
        akg = abd;
    }

    public override void ymb(BinaryObjectReader bsk)
    {
        base.ymb(bsk);
        akg = bsk.ReadInt32();
    }

    internal Type tym(tw2020_6e3db abe)
    {
        Type elementType = abe.crf.pbw(akg);
        // A token that resolves to no type is reported as LW rather than being passed on to
        // Array.CreateInstance.
        if (elementType == null)
            throw new LW2020_6e3db("{E4E7DE67-CC30-40a4-9ED0-A84A3792453A}");

        return elementType;
    }

    #region Statics
    protected static Type tyn(Array abf)
    {
        Type t0 = abf.GetType();
        if (t0 == null)
            throw new LW2020_6e3db("{A7FFD126-83F9-406e-953D-A5146CD83A0A}");

        Type t1 = t0.GetElementType();
        if (t1 == null)
            throw new LW2020_6e3db("{099F0BAC-2F68-48ea-A775-0F529BB4D281}");

        return t1;
    }
    protected static long tyo(tw2020_6e3db abg)
    {
        long value = abg.cra.nwz(true);

        return value;
    }
    protected static void typ(Type abh, Lm2020_6e3db abi)
    {
        // Arrays of object accept any value, including null, so no check is made for them.
        if (abh != typeof(object))
        {
            if (abi.oye == null)
            {
                if (abh.IsValueType)
                {
                    /*
                            The source object value is null, but the target type is a value type. To 
                            avoid ambiguities, we cannot copy the null value.
                    */

                    throw new ArrayTypeMismatchException();
                }
            }
            else
            {
                if (!abh.IsInstanceOfType(abi.oye))
                    throw new ArrayTypeMismatchException();
            }
        }
    }
    /// <summary>
    /// This matches typ but takes the value-type flag and a raw object directly. For example, an
    /// int[] with a null value throws, and a string[] holding 5 throws.
    /// </summary>
    protected static void tyq(bool abj, Type abk, object abl)
    {
        if (abk != typeof(object))
        {
            if (abl == null)
            {
                if (abj)
                    throw new ArrayTypeMismatchException();
            }
            else
            {
                if (!abk.IsInstanceOfType(abl))
                    throw new ArrayTypeMismatchException();
            }
        }
    }
    #endregion
}

sealed class to2020_6e3db : tE2020_6e3db
{
    public to2020_6e3db()
    {
    }
    public to2020_6e3db(int abm) : base(abm)
    {
    }

    internal override void yma(tw2020_6e3db brl)
    {
        // The size is on top of the stack and is popped before the element type is resolved. It is
        // narrowed to int before the array is created.
        long size = brl.cra.nwz(true);
        Type elementType = tym(brl);

        Array array = System.Array.CreateInstance(elementType, (int)size);

        Lm2020_6e3db bzc = new Lm2020_6e3db(array);
        // A new array is pushed flagged as value-typed.
        brl.cra.nwt(bzc, true);
    }
}

sealed class tU2020_6e3db : tt2020_6e3db
{
    public tU2020_6e3db()
    {
    }

    internal override void yma(tw2020_6e3db brm)
    {
        Array array = tt2020_6e3db.ici(brm);

        Lm2020_6e3db length = new Lm2020_6e3db(array.Length);
        brm.cra.nwt(length, true);
    }
}

sealed class tV2020_6e3db : tE2020_6e3db
{
    bool akd;

    public tV2020_6e3db()
    {
    }
    public tV2020_6e3db(int abn, bool abo) : base(abn)
    {
        akd = abo;
    }

    internal override void yma(tw2020_6e3db brn)
    {
        // The index is popped first and the array second, so the array was pushed before the
        // index.
        long i = tE2020_6e3db.tyo(brn);
        Array array = tt2020_6e3db.ici(brn);

        if (akd)
        {
            // The element-reference form pushes a wrapper over the array and index, flagged as a
            // reference, without reading the element.
            brn.cra.nwt(new Lm2020_6e3db(new Vu2020_6e3db(array, i)), false);
        }
        else
        {
            object o = array.GetValue((int)i);
            Type et = tE2020_6e3db.tyn(array);
            bool ev = et.IsValueType;
            // The element read is checked against the array's own element type, and its value-type
            // flag follows that type.
            tE2020_6e3db.tyq(ev, et, o);

            Lm2020_6e3db r = new Lm2020_6e3db(o);
            brn.cra.nwt(r, ev);
        }
    }

    public override void ymb(BinaryObjectReader bsl)
    {
        base.ymb(bsl);

        akd = bsl.ReadBool();
    }
}

sealed class tQ2020_6e3db : tE2020_6e3db
{
    public tQ2020_6e3db()
    {
    }
    public tQ2020_6e3db(int abp) : base(abp)
    {
    }

    internal override void yma(tw2020_6e3db bro)
    {
        // The pop order is value, then index, then array. The value is converted to the array's
        // element type through iny before typ checks it and SetValue stores it.
        Lm2020_6e3db i = bro.cra.nww(false);
        long j = tE2020_6e3db.tyo(bro);
        Array array = tt2020_6e3db.ici(bro);

        Type elementType = tE2020_6e3db.tyn(array);
        Lm2020_6e3db k = i.iny(elementType, false);
        tE2020_6e3db.typ(elementType, k);

        array.SetValue(k.oye, (int)j);
    }
}
}

/*
 * Implements a jump-table instruction. ymb reads an Int32 count and then that many target indices.
 * yma pops an index and, when it lies within the table, sets the instruction pointer to the entry
 * there. An out-of-range index leaves the pointer unchanged, so execution falls through. For
 * example, with the table {4, 9}, index 1 jumps to 9 and index 2 falls through. vpp rewrites each
 * target through btd.cuz when instructions are renumbered.
 */
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing.Runtime
{
sealed class tx2020_6e3db : Lz2020_6e3db
{
    public int[] akh;

    public tx2020_6e3db()
    {
    }
    public tx2020_6e3db(Lm2020_6e3db abw)
    {
        akh = (int[])abw.oye;
    }

    public override void ymb(BinaryObjectReader bso)
    {
        base.ymb(bso);

        int num = bso.ReadInt32();
        akh = new int[num];
        for (int i = 0; i < akh.Length; i++)
        {
            akh[i] = bso.ReadInt32();
        }
    }

    internal override void yma(tw2020_6e3db brr)
    {
        int i = brr.cra.nwy();

        if( i < akh.Length && i >= 0 )
            brr.crc = akh[i];
    }

    internal override void vpp(Fz2020_6e3db btd)
    {
        for (int i = 0; i < akh.Length; i++)
        {
            int oldIndex = akh[i];
            int newIndex = btd.cuz(oldIndex);
            akh[i] = newIndex;
        }
    }
}
}

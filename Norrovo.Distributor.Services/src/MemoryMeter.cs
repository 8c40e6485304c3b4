/*
 * Measures how much managed memory an action leaves allocated by forcing full collections before
 * and after it and comparing the totals.
 */
using System;
using System.Diagnostics;

static class MemoryMeter
{
    public static decimal MeasureKilobytes(Action action)
    {
        long before = GetCollectedMemory();
        action.Invoke();
        long after = GetCollectedMemory();
        // The byte difference is rounded up to whole kilobytes: 1500 bytes gives 2, and a drop of
        // 1500 bytes gives -1.
        decimal used = Math.Ceiling((decimal)(after - before) / 1024);
        Trace.WriteLine(string.Format("KsConsumed: {0} Before: {1} After: {2}", used, before, after));
        return used;
    }

    /// <summary>
    /// Collects, waits for finalizers, then collects again so objects released by finalizers are
    /// gone before the total is read.
    /// </summary>
    public static long GetCollectedMemory()
    {
        //garbage collect                           
        GC.Collect();
        //wait for finalized objects  to finish              
        GC.WaitForPendingFinalizers();
        //garbage collect because objects have been resurrected                                            
        GC.Collect();
        long mem = GC.GetTotalMemory(true);
        return mem;
    }
}

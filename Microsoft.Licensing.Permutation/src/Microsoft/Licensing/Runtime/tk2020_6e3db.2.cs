/*
 * Tracks method ids for the engine's execution stack under a single lock. Push records an id in
 * cvf once. Enter counts the active entries of each id in cve, and Exit decrements the count and
 * removes the id at zero. cvk reports whether every entered id has also been pushed.
 */
using System;
using System.Collections.Generic;
using Norrovo.Engine.Execution.Internal;

namespace Microsoft.Licensing.Runtime
{
class tk2020_6e3db : IExecutionStack
{
    #region Section: Fields
    readonly Dictionary<Guid, int> cve = new Dictionary<Guid, int>();
    readonly List<Guid> cvf = new List<Guid>();

    readonly object cvg = new object();

    int cvh;
    #endregion

    void IExecutionStack.Push(Guid methodId)
    {
        lock (cvg)
        {
            if (!cvf.Contains(methodId))
                cvf.Add(methodId);
        }
    }
    void IExecutionStack.Enter(Guid methodId)
    {
        lock (cvg)
        {
            if (cve.ContainsKey(methodId))
                cve[methodId]++;
            else
                cve.Add(methodId, 1);
        }
    }
    bool IExecutionStack.Exit(Guid methodId)
    {
        lock (cvg)
        {
            bool a = cvj(methodId);
            if (!a)
                return !cvf.Contains(methodId);

            bool b = cvk();
            bool c = true;
            cve[methodId]--;

            if (cve[methodId] == 0)
                c = cve.Remove(methodId);

            // The id was just found in cve, so Remove succeeds and c stays true. The result
            // therefore equals cvk's answer taken before the decrement.
            bool d = (b == c);
            return d;
        }
    }
    bool IExecutionStack.Pop(Guid methodId)
    {
        // Only every seventh call is checked (counter values 0, 7, 14 and so on). All other calls
        // return true at once, and the counter is incremented outside the lock.
        if (cvh++ % 7 != 0)
            return true;

        lock (cvg)
        {
            bool a = cvj(methodId);
            if (!a)
                return !cvf.Contains(methodId);

            bool b = cvk();
            return b;
        }
    }

    #region Section: Helpers
    bool cvj(Guid ady)
    {
        bool b = cve.ContainsKey(ady);
        return b;
    }
    bool cvk()
    {
        foreach (Guid guid in cve.Keys)
        {
            if (!cvf.Contains(guid))
                return false;
        }

        return true;
    }
    #endregion
}
}

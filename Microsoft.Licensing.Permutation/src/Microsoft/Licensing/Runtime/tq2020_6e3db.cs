/*
 * Stores the opcode-to-instruction-type map that tK fills during construction. ktd gives the
 * number of registered types, and gix adds one entry, throwing on a key that is already present.
 * The indexer throws LW for an unknown opcode instead of returning null.
 */
using System;
using System.Collections.Generic;

using Norrovo.Engine;

namespace Microsoft.Licensing.Runtime
{
sealed class tq2020_6e3db
{
    #region Section: State
    readonly Dictionary<Ff2020_6e3db, Type> ngc = new Dictionary<Ff2020_6e3db, Type>();
    #endregion

    public int ktd
    {
        get { return ngc.Count; }
    }

    public void gix(Ff2020_6e3db ach, Type aci)
    {
        ngc.Add(ach, aci);
    }
    /// <summary>
    /// IndexerName sets the name the compiled indexer property gets ("kte").
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("kte")]
    public Type this[Ff2020_6e3db oSVMOpCode]
    {
        get
        {
            Type t;
            if (!ngc.TryGetValue(oSVMOpCode, out t))
                throw new LW2020_6e3db("{F044BBA9-8BF8-482b-BC17-489456A45BD5}");

            return t;
        }
    }
}
}

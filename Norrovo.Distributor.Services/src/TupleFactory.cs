/*
 * Creates Pair, Triple or Quadruple values, with the overload chosen by the number of arguments.
 */
using Norrovo.Distributor.Services.Allocation.Repository;
using Norrovo.Distributor.Services.Core;

// ReSharper disable once CheckNamespace
internal static class TupleFactory
{
    /// <summary>
    /// Type arguments are inferred from the arguments, so callers write Create(a, b) instead of
    /// naming both types.
    /// </summary>
    public static Pair<TItem1, TItem2> Create<TItem1, TItem2>(TItem1 item1, TItem2 item2) { return new Pair<TItem1, TItem2>(item1, item2); }
    public static Triple<TItem1, TItem2, TItem3> Create<TItem1, TItem2, TItem3>(TItem1 item1, TItem2 item2, TItem3 item3) { return new Triple<TItem1, TItem2, TItem3>(item1, item2, item3); }
    public static Quadruple<TItem1, TItem2, TItem3, TItem4> Create<TItem1, TItem2, TItem3, TItem4>(TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4) { return new Quadruple<TItem1, TItem2, TItem3, TItem4>(item1, item2, item3, item4); }
}

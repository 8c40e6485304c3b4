/*
 * Keeps limitation entries grouped under string keys that are matched against resource names, plus
 * three boolean flags fixed at construction. The constructor and CheckResource pass their inputs
 * to SLMRuntime.ExecuteMethod. ResourceNames, Resources and NeedsNoUsageGathering all read the
 * Groups array, whose setter is private to this class.
 */
using System.Collections.Generic;
using System.Linq;

using M = Norrovo.Distributor.Services.Core.License;

internal class LimitationSet
{
    private readonly bool firstFlag;
    private readonly bool secondFlag;
    private readonly bool thirdFlag;
    
    private System.Linq.IGrouping<string, Cj2072_6e3db>[] groups;
    public System.Linq.IGrouping<string, Cj2072_6e3db>[] Groups { get { return groups; } private set { groups = value; } }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public LimitationSet(IEnumerable<M.FeatureResourceLimitations[]> limitations, bool firstFlag, bool secondFlag, bool thirdFlag)
    {
        object[] args = new object[4];
        args[0] = limitations;
        args[1] = firstFlag;
        args[2] = secondFlag;
        args[3] = thirdFlag;
        Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "7a61c3e224b2463eb4165c14f615ce7c", "", args, null, null);
    }

    /// <summary>
    /// Yields one key per group, in array order, and is evaluated lazily when enumerated.
    /// </summary>
    public IEnumerable<string> ResourceNames { get { return System.Linq.Enumerable.Select(Groups, group => group.Key); } }

    /// <summary>
    /// Builds a new object from the current names on every access.
    /// </summary>
    internal CM2072_6e3db Resources { get { return new CM2072_6e3db(CM2072_6e3db.ldx(ResourceNames)); } }

    public bool FirstFlag { get { return firstFlag; } }
    
    public bool SecondFlag { get { return secondFlag; } }
    
    public bool ThirdFlag { get { return thirdFlag; } }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal bool CheckResource(M.FeatureResource resource)
    {
        object[] args = new object[1];
        args[0] = resource;
        return (bool)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "dc23f62d978543d89b75561518c82fd7", "", args, null, null);
    }
    
    internal bool NeedsNoUsageGathering(M.FeatureResource resource)
    {
        // SingleOrDefault throws if two groups share the resource's name. With no match it returns
        // null, and the method then returns false.
        var match = System.Linq.Enumerable.SingleOrDefault(Groups, group => group.Key == resource.Name);
        if (match != null)
        {
            // True only when no entry in the group has diq set; an empty group gives true, because
            // All over no elements is true.
            return System.Linq.Enumerable.All(match, entry => !entry.diq);
        }
        return false;
    }
}

/*
 * Is a Flags enum, so a rule may combine Include and Exclude into the value 3.
 */
namespace Norrovo.Engine.Internal {
    using System;

    [Flags]
    public enum CodeRuleType {
        Include = 1,
        Exclude = 2,
    }
}

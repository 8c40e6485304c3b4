/*
 * Gives named objects value equality: two instances are equal only when their runtime types match
 * exactly and their names match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
internal class NamedItem : IEquatable<NamedItem> {

    [Obsolete("Only to be used for AutoMapping", true)]
    public NamedItem() { }

    public NamedItem(string name) {
        Name = name;
    }

    public static String JoinNames(IEnumerable<string> names) {
        // Duplicates are dropped before sorting, so {"b","a","b"} yields "a:b", whatever the input
        // order.
        return String.Join(":", names.Distinct().OrderBy(n => n).ToArray());
    }

    private string name;
    public String Name {
        get { return name; }
        internal set { name = value; }
    }

    public bool Equals(NamedItem that) {
        return IsSameType(that) && Name == that.Name;
    }

    public override int GetHashCode() {
        return Name.GetHashCode();
    }

    public static bool operator ==(NamedItem lhs, NamedItem rhs) {
        if (ReferenceEquals(lhs, rhs)) return true;
        // The casts to object keep these null checks from calling this operator again recursively.
        if (((object)lhs == null) || ((object)rhs == null)) return false;
        return lhs.Equals(rhs);
    }

    public static bool operator !=(NamedItem lhs, NamedItem rhs) {
        return !(lhs == rhs);
    }

    public override bool Equals(Object obj) {
        return IsSameType(obj) && Equals((NamedItem)obj);
    }

    private bool IsSameType(object other) {
        // Exact type comparison means a subclass instance never equals a base instance with the
        // same name.
        return other != null && other.GetType() == GetType();
    }
}

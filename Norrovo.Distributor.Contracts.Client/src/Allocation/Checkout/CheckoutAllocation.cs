/*
 * Pairs a feature identifier with its allocation limits and gives the pair value equality keyed on
 * the feature alone, so two allocations of one feature with different Limitations compare equal
 * and hash alike. Both Equals overloads demand identical runtime types, and the operators delegate
 * to Equals after handling references and nulls.
 */
using System;
using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Client.Allocation.Checkout
{
    [DataContract(
    Namespace = "http://licensing.example/Norrovo.Distributor"
    )]
    public class CheckoutAllocation
    :
    IEquatable<CheckoutAllocation>
    {
        [DataMember]
        public FeatureId Feature { get; set; }

        [DataMember]
        public AllocationLimitations Limitations { get; set; }

        #region Eq stuff

        public bool Equals(CheckoutAllocation that)
        {
            return IsTypeCompatibleWith(that)
                && Feature == that.Feature;
        }

        public override int GetHashCode()
        {
            // Requires Feature to be non-null; this agrees with Equals, which also looks only at
            // Feature.
            return Feature.GetHashCode();
        }

        public static bool operator ==(CheckoutAllocation lhs, CheckoutAllocation rhs)
        {
            // Two nulls are equal here, before any member is touched.
            if (object.ReferenceEquals(lhs, rhs)) return true;
            if ((object)lhs == null || (object)rhs == null) return false;
            return lhs.Equals(rhs);
        }

        public static bool operator !=(CheckoutAllocation lhs, CheckoutAllocation rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            return IsTypeCompatibleWith(obj)
                && Equals((CheckoutAllocation)obj);
        }

        private bool IsTypeCompatibleWith(object obj)
        {
            return obj != null && obj.GetType() == GetType();
        }

        #endregion Eq stuff
    }
}

/*
 * Wraps a Microsoft.Licensing license as the distributor's license type and defines the data
 * contracts built from it. License reads its inner license to answer distributor checks and to
 * build LicenseDetail and ActivationSummary snapshots. It also produces FeatureResourceLimitations
 * for each feature that is still within its expiry plus grace period and has runtime data.
 * LimitConversions turns raw limits into nullable values, where null means unlimited, and these
 * flow into LicenseFeature and FeatureResourceLimitations. FeatureResource compares by exact
 * runtime type and name, so it can serve as a key.
 */
using System;
using System.Collections.Generic;

namespace Norrovo.Distributor.Services.Core.License
{
    using Licensing = Microsoft.Licensing;

    /// <summary>
    /// Holds no state except the wrapped license, so every member reads it afresh on each call.
    /// </summary>
    public class License : IDistributorLicense
    {
        private readonly Licensing.ILicense innerLicense;

        /// <summary>
        /// Every member dereferences the stored license, so it must not be null.
        /// </summary>
        public License(Licensing.ILicense license)
        {
            innerLicense = license;
        }

        // Controleer of de license geldig en de Distributor-tag aan de license verbonden is.
        internal bool IsValidDistributor()
        {
            // IsValid is read first, so IsDistributor is never consulted for an invalid license.
            return innerLicense.IsValid && IsDistributor;
        }

        internal bool IsDistributor
        {
            get { return innerLicense.IsDistributor; }
        }


        Products.ProductId IDistributorLicense.ProductId
        {
            // A new ProductId is built from the product name and version on every access.
            get { return new Products.ProductId(innerLicense.ProductName, innerLicense.ProductVersion); }
        }


        /// <summary>
        /// Copies the inner license into a LicenseDetail in one call. The positional arguments must
        /// match the LicenseDetail constructor order, which takes the feature collection last and
        /// derives CanBeCheckedOut and the feature array from it.
        /// </summary>
        LicenseDetail IDistributorLicense.ToLicenseDetail()
        {
            // Remaining is TimeSpan.Zero for an invalid license. For a valid one it is null when
            // the expiry counts as unlimited, otherwise expiry minus the current UTC time: ten
            // days ahead gives about ten days, and a date already past gives a negative span.
            return new LicenseDetail(
                innerLicense.ActivationKey,
                innerLicense.State.ToString(),
                innerLicense.LicenseLevel == Licensing.LicenseLevel.Evaluation,
                innerLicense.IsRenewable,
                innerLicense.IsDistributor,
                innerLicense.VirtualMachinesAllowed,
                innerLicense.IsValid ? innerLicense.Limitations.ExpireDate.ToOptionalDate().Map(expDate => expDate.Subtract(DateTime.UtcNow)) : TimeSpan.Zero,
                innerLicense.LicenseRevision,
                innerLicense.Limitations.ExpireDate.ToOptionalDate(),
                innerLicense.ActualExpirationDate,
                innerLicense.IsSeatBased(),
                innerLicense.RequiresNamedUsers(),
                innerLicense.NamedUserLockDuration(),
                innerLicense.Features);
        }

        /// <summary>
        /// The interface cast is needed because ProductId is implemented explicitly and so is not
        /// reachable directly on this.
        /// </summary>
        ActivationSummary IDistributorLicense.ToSummary()
        {
            return new ActivationSummary(innerLicense.ActivationKey, ((IDistributorLicense)this).ProductId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        ActivationResult IDistributorLicense.ytx()
        {
            object[] args = new object[0];
            // Takes no inputs; the result of SLMRuntime.ExecuteMethod is cast to ActivationResult.
            return (ActivationResult)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "67c2ffea59ff4b5ea871ed7a0a172818", "", args, null, null);
        }

        /// <summary>
        /// These public properties delegate to the LicenseTagExtensions checks on the wrapped
        /// license.
        /// </summary>
        public bool IsSeatBased { get { return innerLicense.IsSeatBased(); } }

        public bool RequiresClient { get { return innerLicense.RequiresClient(); } }

        public bool RequiresNamedUsers { get { return innerLicense.RequiresNamedUsers(); } }

        public int? NamedUserLockDuration { get { return innerLicense.NamedUserLockDuration(); } }

        /// <summary>
        /// Kan null teruggeven op het moment dat er geen licentie emissie limieten zijn aangegeven in de license.
        /// </summary>
        public int? MaxConcurrentUsage
        {
            get 
            {
                // Counts above int.MaxValue are clamped to int.MaxValue by ToOptionalCount.
                return innerLicense.Limitations.ConcurrentUsageLimit.ToOptionalCount();
            }
        }

        /// <summary>
        /// Features whose expiry plus grace period is not after the current UTC time are dropped.
        /// The rest are inner-joined with FeaturesRuntimeData by name, so a feature without runtime
        /// data yields no entry, and a name repeated on either side yields one entry per pair. The
        /// result is deferred: the filter and time check run only when it is enumerated.
        /// </summary>
        public virtual IEnumerable<FeatureResourceLimitations> GenerateFeatureLimitations()
        {
            // Gathering usage is required when the feature asks for it or its total usage limit is
            // not unlimited. An available count of 0 stays 0 while an unlimited one becomes null,
            // and a null expiry is later stored as DateTime.MaxValue.
            var limitations =
                System.Linq.Enumerable.Join(
                    System.Linq.Enumerable.Where(
                        innerLicense.Features,
                        ff => ff.Limitations.ExpireDate.AddGracePeriod(ff.Limitations.GracePeriod) > DateTime.UtcNow),
                    innerLicense.FeaturesRuntimeData,
                    ff => ff.Name,
                    rd => rd.Name,
                    (ff, rd) => new FeatureResourceLimitations(
                        resource: FeatureResource.Create(ff.Name),
                        concurrentUsageLimit: ff.Limitations.ConcurrentUsageLimit.ToOptionalCount(),
                        usageAvailable: rd.Available.TotalUsageCount.ToOptionalAvailable(),
                        expireDate: ff.Limitations.ExpireDate.AddGracePeriod(ff.Limitations.GracePeriod).ToOptionalDate(),
                        requiresGatherUsage: ff.IsGatherUsage || !ff.Limitations.IsUnlimited(ff.Limitations.TotalUsageLimit)));
            return limitations;
        }
    }
        
        /// <summary>
        /// Licentie resource in de server datacontracts.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        public class FeatureResource : IEquatable<FeatureResource>
        {
            /// <summary>
            /// The name is the whole identity: equality and hashing use nothing else.
            /// </summary>
            private string name;
            
            /// <summary>
            /// Unlike Create, this constructor does not reject null; GetHashCode dereferences Name,
            /// so hashing needs a non-null name.
            /// </summary>
            public FeatureResource(string name) 
            {
                Name = name;
            }

            internal static FeatureResource Create(string resourceName) 
            {
                // A null name is rejected with an ArgumentException whose message is the type name
                // of string.
                if (resourceName == null)
                {
                    throw new ArgumentException(typeof(string).Name);
                }
                return new FeatureResource(resourceName);
            }

            public bool IsExecute
            {
                // The comparison is ordinal and case-sensitive, so "execute" in lower case does
                // not match.
                get { return string.Equals("Execute", Name); }
            }

            /// <summary>
            /// Name is the only serialized member. Its public setter also changes the hash code of
            /// an instance already held in a hash-based collection.
            /// </summary>
            [System.Runtime.Serialization.DataMember]
            public string Name { get { return name; } set { name = value; } }

            public bool Equals(FeatureResource that)
            {
                // IsSameType also covers null, so Equals(null) is false, and a subclass instance
                // never equals a base instance with the same name.
                return IsSameType(that) && Name == that.Name;
            }

            public override int GetHashCode()
            {
                return Name.GetHashCode();
            }

            public static bool operator ==(FeatureResource lhs, FeatureResource rhs)
            {
                // The reference check makes two nulls equal; exactly one null is unequal;
                // otherwise value equality decides.
                if (ReferenceEquals(lhs, rhs)) return true;
                if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null)) return false;
                return lhs.Equals(rhs);
            }

            public static bool operator !=(FeatureResource lhs, FeatureResource rhs)
            {
                return !(lhs == rhs);
            }

            public override bool Equals(Object obj)
            { 
               // The type check runs before the cast, so an argument of any other type returns
               // false instead of throwing.
               return IsSameType(obj) && Equals((FeatureResource)obj);
            }

            private bool IsSameType(Object other)
            {
                // Comparing exact runtime types rather than using an is-a check keeps Equals
                // symmetric between base and subclass instances.
                return other != null && other.GetType() == GetType();
            }
        }

        public sealed class ActivationResult
        {
            private readonly ActivationOutcome outcome;

            public ActivationResult(ActivationOutcome outcome)
            {
                this.outcome = outcome;
            }

            public ActivationOutcome Outcome { get { return outcome; } }
        }

        /// <summary>
        /// Pairs an activation key with its product id, as built by License.ToSummary.
        /// </summary>
        public sealed class ActivationSummary
        {
            private readonly string activationKey;

            private readonly Products.ProductId productId;

            public ActivationSummary(string activationKey, Products.ProductId productId)
            {
                this.activationKey = activationKey;
                this.productId = productId;
            }

            public string ActivationKey { get { return activationKey; } }
            public Products.ProductId ProductId { get { return productId; } }
        }

        /// <summary>
        /// A license snapshot whose fields are readonly and set once in the constructor; Features
        /// is materialized there with ToArray, so the source collection is not read again.
        /// </summary>
        public sealed class LicenseDetail
        {
            private readonly string activationKey;
            private readonly string internalState;
            private readonly bool isEvaluation;
            private readonly bool isRenewable;
            private readonly bool isDistributor;
            private readonly bool isVmAllowed;
            private readonly TimeSpan? remaining;
            private readonly int revision;
            private readonly DateTime? expireDate;
            private readonly DateTime actualExpirationDate;
            private readonly bool canBeCheckedOut;
            private readonly LicenseFeature[] features;
            private readonly bool isSeatBased;
            private readonly bool requiresNamedUsers;
            private readonly int? namedUserLockDuration;
            
            public LicenseDetail(string activationKey, string internalState, bool isEvaluation, bool isRenewable, bool isDistributor, bool isVmAllowed, TimeSpan? remaining, int revision, DateTime? expireDate, DateTime actualExpirationDate, bool isSeatBased, bool requiresNamedUsers, int? namedUserLockDuration, Licensing.IFeatureCollection collection)
            {
                this.activationKey = activationKey;
                this.internalState = internalState;
                this.isEvaluation = isEvaluation;
                this.isRenewable = isRenewable;
                this.isDistributor = isDistributor;
                this.isVmAllowed = isVmAllowed;
                this.remaining = remaining;
                this.expireDate = expireDate;
                this.actualExpirationDate = actualExpirationDate;
                this.revision = revision;
                // True only when no feature gathers usage; an empty collection gives true. The
                // collection is enumerated twice, here and for the feature array, so it must not
                // be null.
                canBeCheckedOut = !System.Linq.Enumerable.Any(collection, feature => feature.IsGatherUsage);
                this.isSeatBased = isSeatBased;
                this.requiresNamedUsers = requiresNamedUsers;
                this.namedUserLockDuration = namedUserLockDuration;
                // Each feature's raw limits pass through LimitConversions: unlimited values become
                // null and counts over int.MaxValue become int.MaxValue, while a concurrent limit
                // of 5 stays 5.
                features = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(collection, feature => new LicenseFeature(feature.Name, feature.Limitations.ConcurrentUsageLimit.ToOptionalCount(), feature.Limitations.ExpireDate.ToOptionalDate(), feature.Limitations.TotalUsageLimit.ToOptionalCount(), feature.Limitations.WorkingTimeLimit.ToOptionalTime())));
            }

            public string ActivationKey { get { return activationKey; } }
            public string InternalState { get { return internalState; } }
            public bool IsEvaluation { get { return isEvaluation; } }
            public bool IsRenewable { get { return isRenewable; } }
            public bool IsDistributor { get { return isDistributor; } }
            public bool IsVmAllowed { get { return isVmAllowed; } }
            public TimeSpan? Remaining { get { return remaining; } }
            public int Revision { get { return revision; } }
            /// <summary>
            /// It is exposed as nullable but always has a value, because the backing field is a
            /// non-nullable DateTime.
            /// </summary>
            public DateTime? ActualExpirationDate { get { return actualExpirationDate; } }
            public DateTime? ExpireDate { get { return expireDate; } }
            public bool CanBeCheckedOut { get { return canBeCheckedOut; } }
            public bool IsSeatBased { get { return isSeatBased; } }
            public bool RequiresNamedUsers { get { return requiresNamedUsers; } }
            public int? NamedUserLockDuration { get { return namedUserLockDuration; } }
            public LicenseFeature[] Features { get { return features; } }
        }

        /// <summary>
        /// Per-feature limits where null means unlimited. The setters are internal, so only this
        /// assembly can change them after construction.
        /// </summary>
        public sealed class LicenseFeature
        {
            private string name;
            
            private int? concurrentUsageLimit;

            private DateTime? expireDate;

            private int? totalUsageLimit;

            private TimeSpan? workingTimeLimit;

            public string Name
            {
                get { return name; }
                internal set { name = value; }
            }
            public int? ConcurrentUsageLimit
            {
                get { return concurrentUsageLimit; }
                internal set { concurrentUsageLimit = value; }
            }
            public DateTime? ExpireDate
            {
                get { return expireDate; }
                internal set { expireDate = value; }
            }
            public int? TotalUsageLimit
            {
                get { return totalUsageLimit; }
                internal set { totalUsageLimit = value; }
            }
            public TimeSpan? WorkingTimeLimit
            {
                get { return workingTimeLimit; }
                internal set { workingTimeLimit = value; }
            }

            public LicenseFeature(string name, int? concurrentUsageLimit, DateTime? expireDate, int? totalUsageLimit, TimeSpan? workingTimeLimit)
            {
                Name = name;
                ConcurrentUsageLimit = concurrentUsageLimit;
                ExpireDate = expireDate;
                TotalUsageLimit = totalUsageLimit;
                WorkingTimeLimit = workingTimeLimit;
            }
        }

        /// <summary>
        /// Limits for one resource as produced by License.GenerateFeatureLimitations; unlike the
        /// count limits, the expiry is stored as non-nullable.
        /// </summary>
        public class FeatureResourceLimitations
        {
            private readonly FeatureResource resource;
            private readonly int? concurrentUsageLimit;
            private readonly int? usageAvailable;
            private readonly DateTime expireDate;
            private readonly bool requiresGatherUsage;

            public FeatureResourceLimitations(FeatureResource resource, int? concurrentUsageLimit,
                int? usageAvailable, DateTime? expireDate, bool requiresGatherUsage)
            {
                this.resource = resource;
                this.concurrentUsageLimit = concurrentUsageLimit;
                this.usageAvailable = usageAvailable;
                // A null expiry is stored as DateTime.MaxValue, so a test such as ExpireDate > now
                // holds for every now earlier than DateTime.MaxValue.
                this.expireDate = expireDate ?? DateTime.MaxValue;
                this.requiresGatherUsage = requiresGatherUsage;
            }

            public FeatureResource Resource { get { return resource; } }
            public DateTime ExpireDate { get { return expireDate; } }
            public int? ConcurrentUsageLimit { get { return concurrentUsageLimit; } }
            /// <summary>
            /// Null means unlimited and 0 means none left, because ToOptionalAvailable keeps zero
            /// distinct from unlimited.
            /// </summary>
            public int? TotalUsageAvailable { get { return usageAvailable; } }
            public bool RequiresGatherUsage { get { return requiresGatherUsage; } }
        }

        public enum ActivationOutcome
        {
            Ok,
            NotDistributor,
            ForeignVendor,
            Invalid
        }
}

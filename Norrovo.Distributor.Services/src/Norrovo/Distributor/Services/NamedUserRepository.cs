/*
 * Backs named-user data for one product: HasExceededNamedUserLimit, Load and Save pass this
 * instance and their arguments to SLMRuntime.ExecuteMethod, and Exists is computed from Load.
 */
#region Using Directives

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Norrovo.Distributor.Internal;
using Norrovo.Distributor.Services.Core;
using Norrovo.Distributor.Services.NamedUsers;
using Norrovo.Distributor.Services.Products;

#endregion

namespace Norrovo.Distributor.Services
{
    internal class NamedUserRepository : INamedUserRepository
    {
        /// <summary>
        /// Held for the ProductId property; the members here pass only their own arguments to
        /// ExecuteMethod.
        /// </summary>
        private readonly ProductId _productId;
        private readonly DistributorRuntime _distributor;

        public NamedUserRepository(ProductId productId, DistributorRuntime distributor)
        {
            _productId = productId;
            _distributor = distributor;
        }

        public ProductId ProductId { get { return _productId; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasExceededNamedUserLimit(string username)
        {
            // The returned object is unboxed to bool, so a null or non-bool result throws.
            return (bool)Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this, "9defed95b81045a98e7a959b3386fac5", "", new object[] { username }, null, null);
        }

        /// <summary>
        /// True when the user holds a named seat of this product.
        /// </summary>
        bool INamedUserRepository.Exists(string username)
        {
            // Compares with string ==, which is ordinal and case-sensitive, so "UserA" and "usera"
            // count as different users; Any stops at the first match and throws
            // ArgumentNullException if Load returns null.
            return System.Linq.Enumerable.Any(((INamedUserRepository)this).Load(), user => user.UserName == username);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        NamedUserModel[] INamedUserRepository.Load()
        {
            return (NamedUserModel[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this, "be2b70ce05284675b43e8c3ce21e9384", "", new object[0], null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void INamedUserRepository.Save(IEnumerable<NamedUserModel> users)
        {
            // Passes users on as given, with no filtering before the call.
            Microsoft.Licensing.SLMRuntime.ExecuteMethod(
                this, "c79de4a62d3c42d0b6b9102c199245fd", "", new object[] { users }, null, null);
        }
    }
}

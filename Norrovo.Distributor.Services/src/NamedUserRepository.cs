/*
 * Serves named-user operations for one product per call. Each method converts the ProductId with
 * mm2020_6e3db.ufj and looks up that product's store with productStores.ooj. It then wraps the
 * store, storeContext and the converted id in a new Ht2020_6e3db and calls it through
 * IProductNamedUserStore. All and Available map the results through mE2020_6e3db. Assign and
 * Unassign turn two exception types into DistributorNamedUserServerFault values, which
 * WJ2020_6e3db.pui wraps for throwing. With WCF Single mode, the two fields are shared by all
 * calls, while each store object lives only for one call.
 */
using System;
using System.Linq;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;

[System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single)]
internal class NamedUserRepository : Norrovo.Distributor.Contracts.Server.INamedUserRepository {
    private readonly xI2020_6e3db productStores;
    private readonly mY2020_6e3db storeContext;

    public NamedUserRepository(xI2020_6e3db stores, mY2020_6e3db context) {
        productStores = stores;
        storeContext = context;
    }

    Norrovo.Distributor.Contracts.NamedUser[] Norrovo.Distributor.Contracts.Server.INamedUserRepository.All(Norrovo.Distributor.Contracts.ProductId productId) {
        // ufj runs twice per call: once for the lookup key and once as the id given to the
        // wrapper.
        Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore store = new Ht2020_6e3db(productStores.ooj(mm2020_6e3db.ufj(productId)), storeContext, mm2020_6e3db.ufj(productId));
        return mE2020_6e3db.apl(store.All());
    }

    /// <summary>
    /// lockDuration is handed to the store unchanged; no range check happens here.
    /// </summary>
    void Norrovo.Distributor.Contracts.Server.INamedUserRepository.Assign(Norrovo.Distributor.Contracts.ProductId productId, string username, int lockDuration) {
        Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore store = new Ht2020_6e3db(productStores.ooj(mm2020_6e3db.ufj(productId)), storeContext, mm2020_6e3db.ufj(productId));
        try {
            store.Assign(username, lockDuration);
        }
        catch (ArgumentException) {
            // ArgumentException and subclasses such as ArgumentNullException become
            // InvalidParameter here, whereas Unassign maps the same type to OperationFailed.
            throw WJ2020_6e3db.pui(new DistributorNamedUserServerFault {
                ServerFailureReason = NamedUserServerFailureReason.InvalidParameter
            });
        }
        catch (InvalidOperationException) {
            // Here InvalidOperationException means AllNamedUserLicensesInUse. In Unassign the same
            // type means NotAssigned. Exceptions of any other type propagate unchanged.
            throw WJ2020_6e3db.pui(new DistributorNamedUserServerFault {
                ServerFailureReason = NamedUserServerFailureReason.AllNamedUserLicensesInUse
            });
        }
    }

    void Norrovo.Distributor.Contracts.Server.INamedUserRepository.Unassign(Norrovo.Distributor.Contracts.ProductId productId, string username) {
        Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore store = new Ht2020_6e3db(productStores.ooj(mm2020_6e3db.ufj(productId)), storeContext, mm2020_6e3db.ufj(productId));
        try {
            store.Unassign(username);
        }
        catch (ArgumentException) {
            // Unlike Assign, an ArgumentException here is reported as a general OperationFailed
            // instead of InvalidParameter.
            throw WJ2020_6e3db.pui(new DistributorNamedUserServerFault { ServerFailureReason = NamedUserServerFailureReason.OperationFailed });
        }
        catch (InvalidOperationException) {
            throw WJ2020_6e3db.pui(new DistributorNamedUserServerFault { ServerFailureReason = NamedUserServerFailureReason.NotAssigned });
        }
    }

    Norrovo.Distributor.Contracts.NamedUserAvailablePosition[] Norrovo.Distributor.Contracts.Server.INamedUserRepository.Available(Norrovo.Distributor.Contracts.ProductId productId) {
        Norrovo.Distributor.Services.NamedUsers.IProductNamedUserStore store = new Ht2020_6e3db(productStores.ooj(mm2020_6e3db.ufj(productId)), storeContext, mm2020_6e3db.ufj(productId));
        return mE2020_6e3db.apn(store.Available());
    }
}

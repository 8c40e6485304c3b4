/*
 * Lets a host hook license-related events (virtual registry, missing licenses, usage limits,
 * abandoned methods, evaluation reminders) and choose how persistent storage and its location are
 * configured.
 */
namespace Microsoft.Licensing {
    public interface ISLMCustomizations {
        event GetVirtualRegistryHandler OnGetVirtualRegistry;
        event NoLicenseHandler OnNoValidLicenses;
        event NoLicenseHandler OnConcurrentUsageExceeded;
        event NoLicenseHandler OnTotalUsageExceeded;
        event MethodExecutionAbandonedHandler OnMethodExecutionAbandoned;
        event PreEvaluationReminderHandler OnPreEvaluationReminder;

        PersistentStoreSupport PersistentStoreSupport {
            get;
            set;
        }
        StoreLocation StoreLocation {
            get;
            set;
        }
    }
}

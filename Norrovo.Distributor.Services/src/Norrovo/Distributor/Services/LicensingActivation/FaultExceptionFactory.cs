/*
 * Shortcuts for creating typed WCF faults. The detail is either supplied or made by T's
 * parameterless constructor, and a reason message can optionally be added.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Services.LicensingActivation {
    internal static class FaultExceptionFactory
    {
        public static FaultException<T> Construct<T>() where T: new() {
            return Construct(new T());
        }

        public static FaultException<T> Construct<T>(T faultException) {
            return new FaultException<T>(faultException);
        }

        public static FaultException<T> Construct<T>(string message) where T : new()
        {
            // The message becomes the fault's FaultReason, while the detail stays a default T.
            return new FaultException<T>(new T(), new FaultReason(message));
        }
    }
}

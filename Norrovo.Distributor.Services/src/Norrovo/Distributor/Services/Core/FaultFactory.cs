/*
 * Wraps a detail object in a WCF FaultException<TDetail>, with or without a reason.
 */
using System.ServiceModel;

namespace Norrovo.Distributor.Services.Core
{
    internal static class FaultFactory
    {
        internal static FaultException<TDetail> Create<TDetail>(TDetail detail)
        {
            return new FaultException<TDetail>(detail);
        }

        /// <summary>
        /// The reason string serves both as the fault's reason text and as the name of its fault
        /// code.
        /// </summary>
        internal static FaultException<TDetail> Create<TDetail>(TDetail detail, string reason)
        {
            return new FaultException<TDetail>(detail, reason, new FaultCode(reason));
        }
    }
}

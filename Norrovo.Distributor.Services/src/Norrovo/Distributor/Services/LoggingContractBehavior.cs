/*
 * A WCF dispatch message inspector that passes each incoming request and each outgoing reply to a
 * static routine run through SLMRuntime.ExecuteMethod. It then puts the returned Message in place
 * of the original.
 */
using System.Runtime.CompilerServices;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Microsoft.Licensing;

namespace Norrovo.Distributor.Services
{
    internal class LoggingContractBehavior
        : IDispatchMessageInspector
    {
        /// <summary>
        /// The reply is passed by ref, so the Message returned by LogMessageSent is the one WCF
        /// goes on to send.
        /// </summary>
        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            reply = LogMessageSent(reply);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Message LogMessageSent(Message message)
        {
            var arguments = new object[] { message };
            return (Message)SLMRuntime.ExecuteMethod(null, "cbb4e8138b024dcab930188ae54676c0", "", arguments, null, null);
        }

        public object AfterReceiveRequest(ref Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
        {
            // The request is also passed by ref, so later dispatch stages see the returned Message
            // rather than the one received.
            request = LogMessageReceived(request);
            // Whatever is returned here comes back to BeforeSendReply as correlationState, which
            // that method does not read.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Message LogMessageReceived(Message message)
        {
            var arguments = new object[] { message };
            return (Message)SLMRuntime.ExecuteMethod(null, "4cedaed48490458ba30396608855be52", "", arguments, null, null);
        }
    }
}

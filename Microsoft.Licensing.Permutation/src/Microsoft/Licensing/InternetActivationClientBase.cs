/*
 * Holds the state that activation clients share: the initializer, the pending asynchronous
 * activation and the owner window. The nested ActivationProcessBase runs one web service call with
 * retries. Activate builds a fresh proxy for each attempt and hands it to the subclass's
 * AttemptActivate, which makes the call and records through SetRetryFlag whether the server wants
 * another try. The ServerWaiting and NetworkOperationComplete events bracket each attempt so a
 * client can update its status. ActivationClientImpl, for example, maps them to Connecting and
 * ConnectingDone.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Licensing.ActivationWS;
using Microsoft.Licensing.Utils;
using Norrovo.Runtime.Internal.Proxying;

namespace Microsoft.Licensing {
    /// <summary>
    /// Base class for activation clients that talk to the activation web service.
    /// </summary>
    internal abstract class InternetActivationClientBase {
        protected SLPermutationClientInitializer _initializer;
        /// <summary>
        /// The pending asynchronous call; ActivationClientImpl sets it in BeginActivate, rejects
        /// new activations while it is non-null, and clears it when the activation finishes.
        /// </summary>
        protected IAsyncResult inProcess;
        protected IWin32Window owner;

        public InternetActivationClientBase(SLPermutationClientInitializer initializer, IWin32Window owner) {
            this._initializer = initializer;
            this.owner = owner;
        }

        /// <summary>
        /// Runs one activation call against the web service, retrying while the server asks for it.
        /// </summary>
        internal abstract class ActivationProcessBase {
            /// <summary>
            /// Counts retries, not attempts: the loop runs attempts 0, 1 and 2, so a server that
            /// keeps asking for a retry is called at most three times.
            /// </summary>
            private const int MaxRetries = 2;
            private const int RetryDelayMilliseconds = 1000;
            private readonly string defaultUrl;
            /// <summary>
            /// Stays false unless AttemptActivate calls SetRetryFlag, so a subclass that never sets
            /// it gets exactly one attempt.
            /// </summary>
            private bool retry;

            public delegate void ActivationBookend();

            public event ActivationBookend ServerWaiting;
            public event ActivationBookend NetworkOperationComplete;

            public ActivationProcessBase(string defaultUrl) {
                this.defaultUrl = defaultUrl;
            }

            public void Activate(string url) {
                for (int attempt = 0; attempt <= MaxRetries; attempt++) {
                    this.OnServerWaiting();
                    // A new proxy is created for every attempt, so the URL and proxy credentials
                    // are resolved again each time.
                    BasicHttpBinding_IActivationWS wsProxy = this.CreateProxy(url);
                    this.AttemptActivate(wsProxy);
                    // Completion is raised after every attempt, the first and the final included.
                    this.OnNetworkOperationComplete();
                    // If AttemptActivate throws, the loop ends with that exception and
                    // NetworkOperationComplete is not raised for that attempt.
                    if (!this.retry)
                        break;
                    Thread.Sleep(RetryDelayMilliseconds);
                }
            }

            /// <summary>
            /// Overwritten on each attempt, so a success after a retry clears the flag and stops
            /// the loop.
            /// </summary>
            protected void SetRetryFlag(bool retry) {
                this.retry = retry;
            }

            protected abstract void AttemptActivate(BasicHttpBinding_IActivationWS wsProxy);

            private BasicHttpBinding_IActivationWS CreateProxy(string url) {
                BasicHttpBinding_IActivationWS wsProxy = new BasicHttpBinding_IActivationWS();
                wsProxy.Url = this.BuildUrl(url);
                ProxyCredentialsAdder.Instance.AddProxyCredentialsIfRequired(wsProxy);
                return wsProxy;
            }

            private string BuildUrl(string url) {
                string baseUrl = url;
                // An uninitialized url, as ActivationClientImpl passes with string.Empty, falls
                // back to the URL given to the constructor.
                if (!StringUtil.IsStringInitialized(baseUrl)) {
                    baseUrl = this.defaultUrl;
                }
                string scheme = "";
                string loweredUrl = baseUrl.ToLower();
                // The scheme test is case-insensitive because it runs on the lowered copy; only
                // the unlowered base is used in the result, so its casing is kept.
                if (!loweredUrl.StartsWith("http://") && !loweredUrl.StartsWith("https://")) {
                    scheme = "http://";
                }
                // The fixed service path is always appended, so callers pass only the host part,
                // with or without a scheme.
                return scheme + baseUrl + "/SLMServerWS/ActivationWS.svc";
            }

            private void OnServerWaiting() {
                // The null check skips raising the event when nobody has subscribed.
                if (this.ServerWaiting != null) {
                    this.ServerWaiting();
                }
            }

            private void OnNetworkOperationComplete() {
                if (this.NetworkOperationComplete != null) {
                    this.NetworkOperationComplete();
                }
            }
        }
    }
}

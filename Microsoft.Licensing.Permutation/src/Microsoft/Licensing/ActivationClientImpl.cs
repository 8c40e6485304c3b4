using System;
using System.Windows.Forms;
using Microsoft.Licensing.ActivationWS;
using Microsoft.Licensing.Utils;
using Norrovo.Runtime.Internal.Activation;

namespace Microsoft.Licensing {
    /// <summary>
    /// Implements <see cref="IActivationClient"/> through the ActivationWS web service.
    /// </summary>
    internal class ActivationClientImpl : InternetActivationClientBase, IActivationClient {
        #region Private variables..

        private string productName;
        private string productVersion;
        private ActivateStatus status;
        private Exception exception;
        private ILicense license;
        private bool canceled;

        #endregion Private variables..
        
        #region C'tor

        /// <summary>
        /// This class implementes <see cref="IActivationClient"/>
        /// </summary>
        /// <param name="initializer"></param>
        /// <param name="productName"></param>
        /// <param name="productVersion"></param>
        /// <param name="owner"></param>
        /// 
		internal ActivationClientImpl(SLPermutationClientInitializer initializer, string productName, string productVersion, IWin32Window owner)
            : base(initializer, owner) {
            this.productName = productName;
            this.productVersion = productVersion;

        }

        #endregion C'tor
        
        #region IActivateClient Members
        public ActivateStatus Status {
            get {
                // Reads take the same lock as SetActivationStatus, so a polling thread sees the
                // latest status written by the worker thread.
                lock (this) {
                    return this.status;
                }
            }
        }

        public ILicense InstalledLicense {
            get { return license;}
        }

        public bool Canceled {
            get { return canceled; }
        }
 
        public void BeginActivate(string sActivationKey, string sNote)
        {
            lock (this)
            {
                // Only one asynchronous activation may run at a time. inProcess is cleared in the
                // finally block of ActivateOnlineInternal.
                if (inProcess != null)
                    throw new InvalidOperationException("Activation is in process");
                
                AsyncActivateDG asyncActivateDG = new AsyncActivateDG(this.ActivateOnlineInternal);

                // The worker runs on a thread-pool thread. With no callback and EndInvoke never
                // called, an exception thrown there is not rethrown here; it is only kept in
                // ActivationException.
                inProcess = asyncActivateDG.BeginInvoke(sActivationKey, sNote, null, null);
            }
        }

        public void EndActivate()
        {
            IAsyncResult asyncResult = null;

            lock (this) 
            {
                // The handle is copied under the lock but waited on outside it, because the worker
                // takes the same lock to update status.
                asyncResult = this.inProcess;
            } 
            // If the worker has already cleared inProcess, this returns at once.
            if ((asyncResult != null) && (asyncResult.IsCompleted == false))
                asyncResult.AsyncWaitHandle.WaitOne();
        }


        public void Activate(string sActivationKey, string sNote)
        {
            lock (this)
            {
                // Only the asynchronous path is guarded. Concurrent synchronous calls are not
                // blocked, since they never set inProcess.
                if (inProcess != null)
                    throw new InvalidOperationException("Asynchronous activation is in process");
            }

            this.ActivateOnlineInternal(sActivationKey, sNote);
            
        }

        //The message for a general fault
        public Exception ActivationException
        {
            get { return this.exception; }
        }
        #endregion //IOnlinewLicensingActivator Members

        #region private functions
        
        private byte[ ] InternalActivationCreateRequest(string sActivationKey) 
        {
            this.SetActivationStatus(ActivateStatus.Starting);

            ILicenseRequestBuilder builder = this._initializer.GetLicenseRequestBuilder(sActivationKey, this.productName, this.productVersion);
            builder.AddAvailableLicenseStores();
            ILicenseRequest request = builder.CreateRequest();
            // The request is cast to IByteArrayWriteable. A request that does not implement it
            // throws an InvalidCastException, which the caller reports as CreateRequestFailed.
            Byte[] blobRequest = ((IByteArrayWriteable) request).GetAsByteArray(); 
            return blobRequest;
        }

        /// <summary>
        /// The async function that handles all activation process and updates the status along the way
        /// Is called through async calling the delegate.
        /// </summary>
        /// <param name="sActivationKey"></param>
        /// <param name="sNote"></param>
        private void ActivateOnlineInternal(string sActivationKey, string sNote)
        {
            try
            {
                // The results of any previous run are cleared so that callers never see stale
                // values.
                this.exception = null; //in case it was initialized in a previous call. - however, should be null in the first call anyway.
                this.license = null; //same as above - paranoia
                this.canceled = false; //same as above - paranoia

                byte[] blobRequest = null;
                
                //input validations - moved to function
                this.InputValidation(sActivationKey);

                // This is written without the lock, unlike the other status updates.
                this.status = ActivateStatus.Starting;

                //1.Request Creation
                try
                {
                    blobRequest = this.InternalActivationCreateRequest(sActivationKey);
                }
                catch (Exception e)
                {
                    //nobody is reporting further details of exception, 
                    //   so might as well at least log it.
                    Log.Write(e); 
                    throw new ActivationClientException(ActivationClientError.CreateRequestFailed,
                        "Failed creating license request.");
                }
                //End of request creation

                //2.Send request to server and receive a response.
                byte[] licenseBlob;
                // The empty url makes ActivationProcessBase fall back to the web service URL from
                // the network configurator. A non-success result code throws
                // ActivationServerException inside this call.
                this.SendReceiveLicense(string.Empty, blobRequest, sNote, out licenseBlob);
                // The server may report success but send no blob. That case is treated as a
                // failure.
                if (licenseBlob == null) //if the server returned a blob, then we are fine
                {

                    throw new ActivationClientException(ActivationClientError.NoLicenseReturned, "No license was returned.");
                }
                //END of step 2 - send and receive.

                //3.parse the received blob into a license
                ILicense license;
                try
                {
                    license = this._initializer.OpenLicense(licenseBlob);
                }
                catch (Exception e)
                {
                    //nobody is reporting further details of exception, so might as well at least log it.
                    Log.Write(e);
                    // A blob that cannot be parsed is reported with the same NoLicenseReturned
                    // code as a missing blob.
                    throw new ActivationClientException(ActivationClientError.NoLicenseReturned, "Cannot read the license returned by server.");
                }
                //end of step 3 - parse the blob into license

                //4.Verify the license reveived - extracted into function.
                this.VerifyLicenseReceived(license);
                //end of step 4 - verify the license received

                //5.Install the license
                this.SetActivationStatus(ActivateStatus.Installing);
                try
                {
                    this._initializer.InstallLicense(license);
                }
                catch (VirtualMachineNotAllowedException)
                {
                    throw new VirtualMachineNotAllowedException("The license cannot be installed on Virtual Machine");
                }
                catch (Exception e)
                {
                    //nobody is reporting further details of exception, so might as well at least log it.
                    Log.Write(e);
                    throw new ActivationClientException(ActivationClientError.CouldNotInstallLicense, "Failed installing the license.");
                }
                //end of 5 - install the license.
                this.license = license; //save for future reference through the public member.
            }
            catch (Exception e)
            {
                Log.Write(e);
                // The exception is kept for ActivationException and also rethrown. On the
                // asynchronous path the stored copy is the only one a caller can see.
                this.exception = e; //all the exceptions that were caught, are saved to be exposed publicly later..
                throw;
            }
            finally
            {
                // Done is set on both success and failure, so callers must also check
                // ActivationException to tell the two apart.
                this.SetActivationStatus(ActivateStatus.Done);
                // inProcess is cleared without the lock. A waiter that already copied the handle
                // still completes through its wait handle.
                this.inProcess = null; //this was set in the function calling which called this one, need to make sure it is
                                            //cleared regardless of success or failure
            }
        }

        private void InputValidation(string activationKey) {
            LicensePermutationManager.ValidateActivationKey(activationKey);
        }

        /// <summary>
        /// This function makes sure the license is valid and throws exception if = null, or not with hard-coded
        /// strings (non-localizable..).
        /// </summary>
        /// <param name="license"></param>
        private void VerifyLicenseReceived(ILicense license) {
            if (license == null)
                throw new ArgumentNullException();
            // A license with no product name is always rejected, even when no product name was
            // requested.
            if (StringUtil.IsNullOrEmpty(license.ProductName)) {
                throw new ActivationClientException(ActivationClientError.MissingProductNameOnLicense, 
                                    String.Format("The license issued for product '{0}' contains no product name!", this.productName));
            }
            else if(StringUtil.IsStringInitialized(this.productName) &&
                    string.Compare(license.ProductName, this.productName, true) != 0)
                        throw new ActivationClientException(ActivationClientError.ProductNameMismatch, license.ProductName, license.ProductVersion
                                                           , "The license was requested for product [" + this.productName + 
                                                            "], the returned license was issued for product [" + license.ProductName +"]");
            // The version check is independent of the name check and is also skipped when no
            // version was requested.
            if (StringUtil.IsStringInitialized(this.productVersion) &&
                   string.Compare(license.ProductVersion, this.productVersion, true) != 0)
                        throw new ActivationClientException(ActivationClientError.ProductVersionMismatch, license.ProductName, license.ProductVersion
                                                ,    "The license was requested for product [" + this.productName + "], version [" + this.productVersion + 
                                                    "] the returned license was issued for product [" + license.ProductName + "], version [" + license.ProductVersion + "]");
        }

        /// <summary>
        /// Write accesses to member status is always thread safe to avoid concurrency problem
        /// </summary>
        /// <param name="s"></param>
        private void SetActivationStatus(ActivateStatus s) {
            //just to make sure only one thread is sending updates..
            lock (this) {
                this.status = s;
            }
        }
        #endregion

        /// <summary>
        /// This class handles the activation process.
        /// </summary>
        private class ActivationProcess : ActivationProcessBase {
            private readonly byte[] blobRequest;
            private readonly string activationNote;
            private byte[] responseBlob;
            private ActivationError resultCode;

            public ActivationProcess(string activationUrl, byte[] blobRequest, string activationNote)
                : base(activationUrl) {
                this.blobRequest = blobRequest;
                this.activationNote = activationNote;
            }

            public byte[] ResponseBlob {
                get { return responseBlob; }
            }

            public ActivationError ResultCode {
                get { return resultCode; }
            }

            protected override void AttemptActivate(Microsoft.Licensing.ActivationWS.BasicHttpBinding_IActivationWS wsProxy) {

                ActivationHelpers.InternalActivationResponse response = ActivationHelpers.AttemptActivateLicenseRequest(wsProxy, blobRequest, activationNote);
                resultCode = response.ResultCode;
                responseBlob = response.ResponseBlob;

                // Only the RetryRequired code causes another attempt. Every other code, failures
                // included, ends the loop.
                this.SetRetryFlag(resultCode == ActivationError.RetryRequired);
            }
        }

        private delegate void AsyncActivateDG(string sActivationKey, string sNote);

        /// <summary>
        /// Sends license request to ActivateWS and receives response.
        /// </summary>
        /// <param name="activationWSurl">ActivationWS URL</param>
        /// <param name="blobRequest">Blob request to send</param>
        /// <param name="activationNote">Activation Note</param>
        /// <param name="responseBlob">The received activated blob</param>
        private void SendReceiveLicense(string activationWSurl, byte[] blobRequest, string activationNote, out byte[] responseBlob) {
            // activationWSurl is passed to Activate, and the configured URL is used only when it
            // is uninitialized.
            ActivationProcess process = new ActivationProcess(this._initializer.NetworkConfigurator.ActivatorWebServiceUrl, blobRequest, activationNote);
            process.ServerWaiting += new ActivationProcessBase.ActivationBookend(this.ProcessServerWaiting);
            process.NetworkOperationComplete += new ActivationProcessBase.ActivationBookend(this.ProcessNetworkOperationComplete);
            process.Activate(activationWSurl);
            ActivationError errorCode = process.ResultCode;
            // Any code other than Success, including a RetryRequired left after the last attempt,
            // becomes an ActivationServerException.
            if (errorCode != ActivationError.Success)
            {
                string error = ActivationHelpers.FormatErrorMessage(errorCode);
                
                throw new ActivationServerException(errorCode, error);
            }

            responseBlob = process.ResponseBlob;
        }

        #region Helpers that toggle the status on the client

        /// <summary>
        /// delegate for server waiting - for Asynch activation, sets connecting status for client.
        /// </summary>
        private void ProcessServerWaiting() {
            SetActivationStatus(ActivateStatus.Connecting);
        }

        /// <summary>
        /// delegate for network operation complete - for Asynch activation, sets connecting done for client..
        /// </summary>
        private void ProcessNetworkOperationComplete() {
            SetActivationStatus(ActivateStatus.ConnectingDone);
        }
        #endregion
    }
}

namespace Microsoft.Licensing.ActivationWS
{
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;

#pragma warning disable 1591
    /// <summary>
    ///     Represents a proxy for the IActivationWS HTTP web service.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "BasicHttpBinding_IActivationWS", Namespace = "http://tempuri.org/")]
    public partial class BasicHttpBinding_IActivationWS : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        private System.Threading.SendOrPostCallback ImportTypesOperationCompleted;
        private System.Threading.SendOrPostCallback ActivateLicenseOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public BasicHttpBinding_IActivationWS()
        {
            this.Url = "http://localhost/LicenseIssueWeb/SLMServerWS/ActivationWS.svc";
            if ((this.IsLocalFileSystemWebService(this.Url) == true))
            {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url
        {
            get
            {
                return base.Url;
            }
            set
            {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false)))
                {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials
        {
            get
            {
                return base.UseDefaultCredentials;
            }
            set
            {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event ImportTypesCompletedEventHandler ImportTypesCompleted;
        
        /// <remarks/>
        public event ActivateLicenseCompletedEventHandler ActivateLicenseCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/norrovo/IActivationWS/ImportTypes", RequestNamespace="http://www.vendor.example/norrovo/", ResponseNamespace="http://www.vendor.example/norrovo/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ImportTypes(ActivationError enErr1, [System.Xml.Serialization.XmlIgnoreAttribute()] bool enErr1Specified)
        {
            this.Invoke("ImportTypes", new object[] {
                        enErr1,
                        enErr1Specified});
        }

        /// <remarks/>
        public void ImportTypesAsync(ActivationError enErr1, bool enErr1Specified)
        {
            this.ImportTypesAsync(enErr1, enErr1Specified, null);
        }
        
        /// <remarks/>
        public void ImportTypesAsync(ActivationError enErr1, bool enErr1Specified, object userState)
        {
            if ((this.ImportTypesOperationCompleted == null))
            {
                this.ImportTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportTypesOperationCompleted);
            }
            this.InvokeAsync("ImportTypes", new object[] {
                        enErr1,
                        enErr1Specified}, this.ImportTypesOperationCompleted, userState);
        }
        
        private void OnImportTypesOperationCompleted(object arg)
        {
            if ((this.ImportTypesCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportTypesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/norrovo/IActivationWS/ActivateLicense", RequestNamespace="http://www.vendor.example/norrovo/", ResponseNamespace="http://www.vendor.example/norrovo/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true)]
        public byte[] ActivateLicense([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] licenseRequest, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string note)
        {
            object[] results = this.Invoke("ActivateLicense", new object[] {
                        licenseRequest,
                        note});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void ActivateLicenseAsync(byte[] licenseRequest, string note)
        {
            this.ActivateLicenseAsync(licenseRequest, note, null);
        }
        
        /// <remarks/>
        public void ActivateLicenseAsync(byte[] licenseRequest, string note, object userState)
        {
            if ((this.ActivateLicenseOperationCompleted == null))
            {
                this.ActivateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseOperationCompleted);
            }
            this.InvokeAsync("ActivateLicense", new object[] {
                        licenseRequest,
                        note}, this.ActivateLicenseOperationCompleted, userState);
        }
        
        private void OnActivateLicenseOperationCompleted(object arg)
        {
            if ((this.ActivateLicenseCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateLicenseCompleted(this, new ActivateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url)
        {
            if (((url == null) 
                        || (url == string.Empty)))
            {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0)))
            {
                return true;
            }
            return false;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IActivationWS1", Namespace="http://tempuri.org/")]
    public partial class BasicHttpBinding_IActivationWS1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback ImportTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateLicenseOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public BasicHttpBinding_IActivationWS1() {
            this.Url = "https://localhost/LicenseIssueWeb/SLMServerWS/ActivationWS.svc/SSL";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event ImportTypesCompletedEventHandler ImportTypesCompleted;
        
        /// <remarks/>
        public event ActivateLicenseCompletedEventHandler ActivateLicenseCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/norrovo/IActivationWS/ImportTypes", RequestNamespace="http://www.vendor.example/norrovo/", ResponseNamespace="http://www.vendor.example/norrovo/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ImportTypes(ActivationError enErr1, [System.Xml.Serialization.XmlIgnoreAttribute()] bool enErr1Specified) {
            this.Invoke("ImportTypes", new object[] {
                        enErr1,
                        enErr1Specified});
        }
        
        /// <remarks/>
        public void ImportTypesAsync(ActivationError enErr1, bool enErr1Specified) {
            this.ImportTypesAsync(enErr1, enErr1Specified, null);
        }
        
        /// <remarks/>
        public void ImportTypesAsync(ActivationError enErr1, bool enErr1Specified, object userState) {
            if ((this.ImportTypesOperationCompleted == null)) {
                this.ImportTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImportTypesOperationCompleted);
            }
            this.InvokeAsync("ImportTypes", new object[] {
                        enErr1,
                        enErr1Specified}, this.ImportTypesOperationCompleted, userState);
        }
        
        private void OnImportTypesOperationCompleted(object arg) {
            if ((this.ImportTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ImportTypesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/norrovo/IActivationWS/ActivateLicense", RequestNamespace="http://www.vendor.example/norrovo/", ResponseNamespace="http://www.vendor.example/norrovo/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true)]
        public byte[] ActivateLicense([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] licenseRequest, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string note) {
            object[] results = this.Invoke("ActivateLicense", new object[] {
                        licenseRequest,
                        note});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        public void ActivateLicenseAsync(byte[] licenseRequest, string note) {
            this.ActivateLicenseAsync(licenseRequest, note, null);
        }
        
        /// <remarks/>
        public void ActivateLicenseAsync(byte[] licenseRequest, string note, object userState) {
            if ((this.ActivateLicenseOperationCompleted == null)) {
                this.ActivateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseOperationCompleted);
            }
            this.InvokeAsync("ActivateLicense", new object[] {
                        licenseRequest,
                        note}, this.ActivateLicenseOperationCompleted, userState);
        }
        
        private void OnActivateLicenseOperationCompleted(object arg) {
            if ((this.ActivateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateLicenseCompleted(this, new ActivateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ActivateLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal ActivateLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
#pragma warning restore 1591
}

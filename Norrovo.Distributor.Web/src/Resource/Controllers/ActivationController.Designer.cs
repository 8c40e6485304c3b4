namespace Resource.Controllers {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ActivationController {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ActivationController() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resource.Controllers.ActivationController", typeof(ActivationController).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ActivationServerResponse_CommunicationError {
            get {
                return ResourceManager.GetString("ActivationServerResponse_CommunicationError", resourceCulture);
            }
        }

        public static string ActivationServerResponse_DeviceChanged {
            get {
                return ResourceManager.GetString("ActivationServerResponse_DeviceChanged", resourceCulture);
            }
        }

        public static string ActivationServerResponse_Disabled {
            get {
                return ResourceManager.GetString("ActivationServerResponse_Disabled", resourceCulture);
            }
        }

        public static string ActivationServerResponse_Expired {
            get {
                return ResourceManager.GetString("ActivationServerResponse_Expired", resourceCulture);
            }
        }

        public static string ActivationServerResponse_InvalidVersion {
            get {
                return ResourceManager.GetString("ActivationServerResponse_InvalidVersion", resourceCulture);
            }
        }

        public static string ActivationServerResponse_MaxActivationsExceeded {
            get {
                return ResourceManager.GetString("ActivationServerResponse_MaxActivationsExceeded", resourceCulture);
            }
        }

        public static string ActivationServerResponse_TagsChanged {
            get {
                return ResourceManager.GetString("ActivationServerResponse_TagsChanged", resourceCulture);
            }
        }

        public static string InstallLicenseState_AnyNotValid {
            get {
                return ResourceManager.GetString("InstallLicenseState_AnyNotValid", resourceCulture);
            }
        }

        public static string InstallLicenseState_ForeignVendorMessage {
            get {
                return ResourceManager.GetString("InstallLicenseState_ForeignVendorMessage", resourceCulture);
            }
        }

        public static string InstallLicenseState_NotDistributorLicense {
            get {
                return ResourceManager.GetString("InstallLicenseState_NotDistributorLicense", resourceCulture);
            }
        }

        public static string InstallLicense_InvalidFile {
            get {
                return ResourceManager.GetString("InstallLicense_InvalidFile", resourceCulture);
            }
        }

        public static string InstallSuccessMessage {
            get {
                return ResourceManager.GetString("InstallSuccessMessage", resourceCulture);
            }
        }

        public static string LicenseState_AnyNotValid {
            get {
                return ResourceManager.GetString("LicenseState_AnyNotValid", resourceCulture);
            }
        }

        public static string LicenseState_ForeignVendorMessage {
            get {
                return ResourceManager.GetString("LicenseState_ForeignVendorMessage", resourceCulture);
            }
        }

        public static string LicenseState_NotDistributorLicense {
            get {
                return ResourceManager.GetString("LicenseState_NotDistributorLicense", resourceCulture);
            }
        }

        public static string ManualActivationMessage {
            get {
                return ResourceManager.GetString("ManualActivationMessage", resourceCulture);
            }
        }

        public static string SuccessMessage {
            get {
                return ResourceManager.GetString("SuccessMessage", resourceCulture);
            }
        }
    }
}

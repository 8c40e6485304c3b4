using System;
using System.Globalization;
using System.Runtime.Serialization;
using Microsoft.Licensing.ActivationWS;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// An exception thrown when an attempt is made to install a license that 
    /// has an invalid format or license key. This can occur when a user enters a 
    /// license key in the wrong format.
    /// </summary>
    [Serializable]
    public class InvalidLicenseKeyException : ApplicationException
    {
        #region Fields
        /// <summary>
        /// Kept so callers can show or log the rejected key. It is null when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly string m_licenseKey;
        #endregion Fields

        #region Construction

        /// <summary>
        /// The license key stays null with this constructor.
        /// </summary>
        public InvalidLicenseKeyException()
        {}

        public InvalidLicenseKeyException(string message, string licenseKey) 
            : base(message)
        {
            m_licenseKey = licenseKey;
        }

        // A constructor is needed for serialization when an  
        // exception propagates from a remoting server to the client. 
        protected InvalidLicenseKeyException(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion Construction

        #region Properties
        public string LicenseKey 
        {
            get
            {
                return m_licenseKey;
            }
        }
        #endregion Properties
    } // class InvalidLicenseKeyException


    /// <summary>
    /// An exception thrown when an attempt is made to install a license that 
    /// is not applicable for a protected application the user is trying to install it to
    /// </summary>
    [Serializable]
    public class LicenseStoreIdMismatchException : ApplicationException
    {
        #region Fields
        /// <summary>
        /// Store ids are kept only to build Message. The base message is not used.
        /// </summary>
        private readonly string m_requiredProtectedPlatformStoreId;
        private readonly string m_actualProtectedPlatformStoreId;
        #endregion Fields

        #region Construction
        /// <summary>
        /// No message is passed to the base, because Message is overridden to describe both ids.
        /// </summary>
        public LicenseStoreIdMismatchException(string requiredStoreId, string actualStoreId) 
        {
            m_requiredProtectedPlatformStoreId = requiredStoreId;
            m_actualProtectedPlatformStoreId = actualStoreId;
        }

        // A constructor is needed for serialization when an  
        // exception propagates from a remoting server to the client. 
        protected LicenseStoreIdMismatchException (System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion  Construction

        public override string Message
        {
            get
            {
                // Uses the invariant culture so the text is the same on every machine locale.
                return string.Format
                (
                    CultureInfo.InvariantCulture, 
                    "Target StoreId mismatch, issued for: {0}, actual: {1}",
                    m_requiredProtectedPlatformStoreId,
                    m_actualProtectedPlatformStoreId
                );
            }
        }
    } // class LicenseStoreIdMismatchException
    
    ///<summary>
    /// An exception thrown when the system is unable to use the revision number in the license.
    /// This exception indicates that the user is using a license that was issued from a license server
    /// configured for a later version of the product.
    ///</summary>
    [Serializable]
    public class InvalidLicenseRevisionException : ApplicationException
    {
        
        #region Construction
        public InvalidLicenseRevisionException()
        {}

        public InvalidLicenseRevisionException(string message)
            : base(message)
        {}
        
        // A constructor is needed for serialization when an  
        // exception propagates from a remoting server to the client. 
        protected InvalidLicenseRevisionException(System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        #endregion Construction

    } // class InvalidLicenseRevisionException

    /// <summary>
    /// An exception thrown when attempting to execute an unlicensed,
    /// protected application
    /// </summary>
    [Serializable]
    public class NotLicensedException : ApplicationException
    {
        /// <summary>
        /// Same as the two-argument form with no inner exception.
        /// </summary>
        public NotLicensedException(string message) : this(message, null)
        {
        }

        public NotLicensedException(string message, Exception exception)
            : base(message, exception)
        {
        }
        
        #region Construction

        // A constructor is needed for serialization when an  
        // exception propagates from a remoting server to the client. 
        protected NotLicensedException(System.Runtime.Serialization.SerializationInfo info,   
            System.Runtime.Serialization.StreamingContext context) : base(info, context) 
        {
        }
        #endregion Construction
    } // class NotLicensedException

    /// <summary>
    /// An exception thrown when attempting to execute an unlicensed,
    /// protected application because of a temporary condition
    /// </summary>
    [Serializable]
    public class TemporaryConditionNotLicensedException : NotLicensedException
    {
        /// <summary>
        /// Derives from NotLicensedException, so handlers that catch the general case also catch
        /// this temporary one.
        /// </summary>
        public TemporaryConditionNotLicensedException(string message)
            : base(message)
        {
        }

        #region Construction

        // A constructor is needed for serialization when an  
        // exception propagates from a remoting server to the client. 
        protected TemporaryConditionNotLicensedException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            
        }
        #endregion Construction
    } // class TemporaryConditionNotLicensedException

    /// <summary>
    /// An exception thrown when the system detects the license integrity is violated.
    /// </summary>
    [Serializable]
    public class LicenseIntegrityException : ApplicationException
    {
        
        #region Construction
        /// <summary>
        /// Unlike the other license exceptions, this one has no serialization constructor.
        /// </summary>
        public LicenseIntegrityException()
        {}

        public LicenseIntegrityException(string message)
            : base(message)
        {}
        #endregion Construction
    
    } // class LicenseIntegrityException


    /// <summary>
    /// An exception thrown when the license store is in a state that
    /// does not allow the requested operation.
    /// </summary>
    [Serializable]
    public class LicenseStoreStateException : ApplicationException
    {
        
        #region Construction
        public LicenseStoreStateException()
        {}

        public LicenseStoreStateException(string message)
            : base(message)
        {}

        // A constructor is needed for serialization when an  
        // exception propagates from a remoting server to the client. 
        protected LicenseStoreStateException(System.Runtime.Serialization.SerializationInfo info, 
                    System.Runtime.Serialization.StreamingContext context) : base(info, context) 
        {
        }
        #endregion Construction
    } // class LicenseStoreStateException

    /// <summary>
    /// Exception type caused by invalid digital signature detected on signed 
    /// license
    /// </summary>
    [Serializable]
    public class InvalidDigitalSignatureException : ApplicationException
    {

        #region Construction

        public InvalidDigitalSignatureException()
        {}

        // A constructor is needed for serialization when an  
        // exception propagates from a remoting server to the client. 
        protected InvalidDigitalSignatureException(System.Runtime.Serialization.SerializationInfo info, 
                    System.Runtime.Serialization.StreamingContext context) : base(info, context) 
        {
        }
        #endregion Construction
    } // class InvalidDigitalSignatureException

    /// <summary>
    /// Used when Virtual Machines are not allowed to open license sessions.
    /// </summary>
    public class VirtualMachineNotAllowedException : ApplicationException
    {
        #region Construction

        /// <summary>
        /// This type is not marked Serializable.
        /// </summary>
        public VirtualMachineNotAllowedException()
        {}
        
        public VirtualMachineNotAllowedException(string sMsg) : base(sMsg) {}

        #endregion Construction
    } // class VirtualMachineNotAllowedException    

    /// <summary>
    /// Raised when an open license session stops being valid. It carries no message of its own.
    /// </summary>
    public class SessionInvalidatedException : ApplicationException
    {
        #region Construction
        public SessionInvalidatedException() { }
        #endregion Construction

    } //class SessionInvalidatedException

    /// <summary>
    /// Used when a license feature cannot be locked
    /// </summary>
    public class FeatureLockException : ApplicationException
    {
        #region Fields
        
        /// <summary>
        /// Holds a single name, or several names joined with commas by the array constructor.
        /// </summary>
        private readonly string m_sFeatureName;
        #endregion Fields
        
        #region Construction

        public FeatureLockException(string sFeatureName)
        {
            m_sFeatureName = sFeatureName;
        }

        /// <summary>
        /// Array form: {"A","B"} is stored as "A,B", so Message reports both names in one string.
        /// </summary>
        public FeatureLockException(string[] FeatureNames)
            : this (coalesce(FeatureNames))
        {
        }

        #endregion Construction


        #region Base overrides:
        /// <summary>
        /// Overrides the base message so it always names the feature and suggests the likely
        /// causes.
        /// </summary>
        public override string Message
        {
            get
            {
                return String.Format(@"Failed to lock license feature '{0}'. Verify that relevant license is installed, and concurrent usage limit is not exceeded.", m_sFeatureName);
            }
        }
        #endregion Base overrides

        #region Properties
        
        public string FeatureName
        {
            get
            {
                return m_sFeatureName;
            }
        }

        #endregion Properties

        #region Static implementation
        private static string coalesce(string[] featureNames)
        {
            // string.Join treats null elements as empty. A null array makes it throw before the
            // base constructor runs.
            return string.Join(",", featureNames);
        }
        #endregion Static implementation
    } // class FeatureLockException

    /// <summary>
    /// Used when asserting feature that has a limit.
    /// </summary>
    public class LimitExceededException : ApplicationException
    {
        #region Fields
        
        private readonly string m_sFeatureName;
        /// <summary>
        /// Typed as object so any kind of limit value can be reported. The message formats it with
        /// ToString.
        /// </summary>
        private readonly object m_oRequestedValue;
        #endregion Fields
        
        #region Construction

        public LimitExceededException(string sFeatureName, object oRequestedValue)
        {
            m_sFeatureName = sFeatureName;
            m_oRequestedValue = oRequestedValue;
        }

        #endregion Construction


        #region Base overrides:
        public override string Message
        {
            get
            {
                return String.Format
                (
                    "Max usage limit for feature '{0}' exceeded, Requested: {1}",
                    m_sFeatureName,
                    m_oRequestedValue
                );
            }
        }
        #endregion Base overrides
    } // class LimitExceededException

    /// <summary>
    /// An exception thrown when the system run-time finds violation of the 
    /// run-time asserts (e.g. corrupted files)
    /// </summary>
    public class RuntimeShieldException : ApplicationException
    {
        #region Construction
        public RuntimeShieldException(string sMsg) : base(sMsg) {}
        /// <summary>
        /// Keeps the underlying failure as the inner exception.
        /// </summary>
        public RuntimeShieldException(string sMsg, Exception oInner) : base(sMsg, oInner) {}

        #endregion Construction
    } // class RuntimeShieldException
    
    
    /// <summary>
    /// Exception thrown when execution is canceled.
    /// </summary>
    public class ExecutionCanceledException : ApplicationException
    {
        /// <summary>
        /// Uses an empty message rather than the framework default text.
        /// </summary>
        public ExecutionCanceledException()
            : this(string.Empty)
        {
        }
    
        #region Construction
        public ExecutionCanceledException(string sMsg) : base(sMsg) { }

        #endregion Construction
    } // class ExecutionCanceledException

    /// <summary>
    /// An exception thrown when the SLM Store is not accessible, such as 
    /// when calling assembly does not have sufficient permissions.
    /// </summary>
    public class StorageInaccessibleException : ApplicationException
    {
        #region Construction
        /// <summary>
        /// Internal, so only this library can give a custom reason. Public callers get the fixed
        /// text below.
        /// </summary>
        internal StorageInaccessibleException(string sMsg) : base(sMsg) {}
        public StorageInaccessibleException() : base
            (
                @"Licensing storage is inaccessible. The license store has insufficient permissions. An Installer needs to have successfully completed (with Administrator privileges) in order to execute protected code."
            )
        {
        }
        #endregion Construction
    } // class StorageInaccessibleException
}

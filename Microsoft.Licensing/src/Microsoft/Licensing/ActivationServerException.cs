using System;
using Microsoft.Licensing.ActivationWS;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Wrapper around Activation Server exceptions
    /// </summary>
    public class ActivationServerException : ApplicationException
    {
        /// <summary>
        /// The server's error code is kept so callers can branch on it without parsing the message.
        /// </summary>
        private readonly ActivationError m_enActivationError;
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="enActivationError">Error code obtained from Activation Server</param>
        public ActivationServerException(ActivationError enActivationError, string sMsg) : base (sMsg)
        {
              m_enActivationError = enActivationError;
        }

        /// <summary>
        /// Returns the Activation Server error code
        /// </summary>
        public ActivationError ActivationError
        {
            get
            {
                return m_enActivationError;
            }
        }
    } // class
}

/*
 * Event data holding one ActivateStatus value, set once by the constructor and exposed read-only
 * through Status.
 */
using System;
using Microsoft.Licensing.Utils;


namespace Microsoft.Licensing
{
    public class ActivateStatusEventArgs : EventArgs
    {
        private ActivateStatus m_status;

        public ActivateStatusEventArgs(ActivateStatus status)
        {
            m_status = status;
        }

        public ActivateStatus Status
        {
            get { return m_status; }
        }
    }
}

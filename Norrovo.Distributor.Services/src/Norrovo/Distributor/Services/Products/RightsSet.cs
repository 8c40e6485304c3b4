/*
 * Bundles a certificate chain, keyed by string with byte-array values, with a triple of rights
 * strings. Both are required and set only once.
 */
using System;
using System.Collections.Generic;
using Norrovo.Distributor.Services.Core;

namespace Norrovo.Distributor.Services.Products
{
    internal class RightsSet
    {
        private IDictionary<string, byte[]> certificateChain;
        private Triple<string, string, string> rights;

        public RightsSet(IDictionary<string, byte[]> certificateChain, Triple<string, string, string> rights)
        {
            // A null certificate chain or rights triple throws ArgumentNullException. The
            // dictionary is stored as given, so changes the caller makes to it later show through
            // CertificateChain.
            if (certificateChain == null)
            {
                throw new ArgumentNullException(typeof(IDictionary<string, string>).Name);
            }

            if (rights == null)
            {
                throw new ArgumentNullException(typeof(Pair<string, Pair<string, string>>).Name);
            }

            CertificateChain = certificateChain;
            Rights = rights;
        }

        public IDictionary<string, byte[]> CertificateChain
        {
            get { return this.certificateChain; }
            private set { this.certificateChain = value; }
        }

        public Triple<string, string, string> Rights
        {
            get { return this.rights; }
            private set { this.rights = value; }
        }
    }
}

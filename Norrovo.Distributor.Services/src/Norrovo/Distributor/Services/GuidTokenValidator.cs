/*
 * Defines a plain record for a named cookie, holding key and seed bytes, an expiry time and a
 * UniqueId. Also defines a validator whose static state is shared by every instance: a
 * process-wide cookie list and one cryptographic random generator.
 */
namespace Norrovo.Distributor.Services
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Xml;

    using Norrovo.Distributor.Contracts.Client;
    using Norrovo.Distributor.Contracts.Client.Diagnostics;
    using Norrovo.Distributor.Core;

    internal class CookieInformation
    {
        public string Name;

        public byte[] Key;

        public byte[] Seed;

        public DateTime Expiry;

        public UniqueId Id;
    }

    internal class GuidTokenValidator
    {
        /// <summary>
        /// One hour.
        /// </summary>
        const int CookieDurationInSeconds = 3600;

        private static readonly List<CookieInformation> _cookies = new List<CookieInformation>();

        static readonly RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
    }
}

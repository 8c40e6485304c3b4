/*
 * RSA key fields as byte arrays; only the private-key parts are marked NonSerialized, while
 * Exponent and Modulus are not.
 */
using System;
using Microsoft.Licensing.Permutation_6e3db;
using Microsoft.Licensing.Utils;
namespace Norrovo.Distributor.Services
{
    struct RsaKeyParameters
    {
        [NonSerialized]public byte[] P, Q, DP, DQ, InverseQ, D;
        public byte[] Exponent, Modulus;
    }
}

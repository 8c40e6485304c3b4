/*
 * Wraps an RSA provider built from an XML key string. CreateProvider rejects empty input, makes a
 * provider and hands it to ImportXmlKey, which reads the RSAKeyValue child elements into
 * RSAParameters and imports them. Encrypt and Decrypt use PKCS#1 v1.5 padding. The instance owns
 * its provider and disposes it, and RsaSigner reuses CreateProvider.
 */
using System;
using System.Security.Cryptography;
using System.Xml;

namespace Norrovo.Distributor.Services.CommunicationCryptography {
    internal class RsaEncrypter : IDisposable {
        private readonly RSACryptoServiceProvider _rsa;

        public RsaEncrypter(string xmlKey) {
            _rsa = CreateProvider(xmlKey);
        }

        public byte[] Encrypt(byte[] data) {
            // Passing false selects PKCS#1 v1.5 padding, so with a 2048-bit modulus at most 256 -
            // 11 = 245 bytes fit in one call.
            return _rsa.Encrypt(data, false);
        }

        public byte[] Decrypt(byte[] data) {
            // Needs the imported XML to have carried the private parameters.
            return _rsa.Decrypt(data, false);
        }

        public void Dispose() {
            ((IDisposable)_rsa).Dispose();
        }

        public static RSACryptoServiceProvider CreateProvider(string xmlKey) {
            if (string.IsNullOrEmpty(xmlKey)) {
                throw new ArgumentException("{7EA9C6E0-FEDC-43B8-9475-A2F3713C8380}");
            }
            // Only sizes the provider before import. ImportParameters then replaces the key, so
            // the imported modulus sets the real size.
            const int keySize = 2048;
            var provider = new RSACryptoServiceProvider(keySize);
            provider = ImportXmlKey(provider, xmlKey);
            return provider;
        }

        public static RSACryptoServiceProvider ImportXmlKey(RSACryptoServiceProvider provider, string xmlKey) {
            var parameters = new RSAParameters();
            // A null resolver stops the parser from fetching external DTDs or entities.
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(xmlKey);
            if (document.DocumentElement.Name.Equals("RSAKeyValue")) {
                // Unrecognised child elements are ignored, and a repeated element overwrites the
                // earlier value.
                foreach (XmlNode node in document.DocumentElement.ChildNodes) {
                    switch (node.Name) {
                        case "Modulus":
                            parameters.Modulus = FromBase64OrNull(node.InnerText);
                            break;
                        case "Exponent":
                            parameters.Exponent = FromBase64OrNull(node.InnerText);
                            break;
                        case "P":
                            parameters.P = FromBase64OrNull(node.InnerText);
                            break;
                        case "Q":
                            parameters.Q = FromBase64OrNull(node.InnerText);
                            break;
                        case "DP":
                            parameters.DP = FromBase64OrNull(node.InnerText);
                            break;
                        case "DQ":
                            parameters.DQ = FromBase64OrNull(node.InnerText);
                            break;
                        case "InverseQ":
                            parameters.InverseQ = FromBase64OrNull(node.InnerText);
                            break;
                        case "D":
                            parameters.D = FromBase64OrNull(node.InnerText);
                            break;
                    }
                }
            } else {
                throw new Exception("Invalid XML RSA key.");
            }
            provider.ImportParameters(parameters);
            return provider;
        }

        private static byte[] FromBase64OrNull(string text) {
            // Empty element text leaves the field null, so a public-only key imports with just
            // Modulus and Exponent set.
            return string.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);
        }
    }
}

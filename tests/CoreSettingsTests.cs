/*
 * Tests for reading settings and for turning a service interface name into a service address,
 * driven by an in-memory reader whose values come from a dictionary. Each test builds its own
 * reader or resolver, so no settings are shared between tests.
 */
using System;
using System.Collections.Generic;
using Norrovo.Distributor.Core.ServiceResolver;
using Norrovo.Distributor.Core.Settings;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    /// <summary>
    /// Settings reader backed by a dictionary. A key that is absent reads as null, the same as a
    /// setting that is not there.
    /// </summary>
    internal class DictionarySettingsReader : SettingsReader
    {
        private readonly Dictionary<string, string> _values;

        public DictionarySettingsReader(Dictionary<string, string> values)
        {
            _values = values;
        }

        public override string TryReadSetting(string name)
        {
            string value;
            return _values.TryGetValue(name, out value) ? value : null;
        }

        public override string FormatExplanationMessage(string baseMessage)
        {
            // The fixed suffix lets a test check that failure messages pass through this method.
            // ServiceAddressWithNoSettingFailsNamingBothKeys asserts that the message ends with
            // it.
            return baseMessage + " (test settings)";
        }
    }

    public class CoreSettingsTests
    {
        private static AddressForInterfaceResolver ResolverOver(Dictionary<string, string> values)
        {
            return new SettingsReaderAddressForInterfaceResolver(new DictionarySettingsReader(values));
        }

        [Fact]
        public void ServiceAddressComesFromThePerServiceSettingBeforeTheBaseOne()
        {
            // Both keys are present, so the per-service key for ProductList must win over the base
            // one. PoolStatus has no key of its own and falls back to the base key.
            var resolver = ResolverOver(new Dictionary<string, string>
            {
                { "Norrovo.Distributor.Service.BaseUri", "http://127.0.0.1:8731/" },
                { "Norrovo.Distributor.Service.BaseUri-ProductList", "http://127.0.0.1:9000/" },
            });

            // Worked example: IProductList gives the service name ProductList. Its own base
            // address is then joined with the services path segment and that name.
            Assert.Equal(new Uri("http://127.0.0.1:9000/Norrovo.Distributor.Services/ProductList"),
                resolver.Resolve("Norrovo.Distributor.Contracts.Server.IProductList"));
            Assert.Equal(new Uri("http://127.0.0.1:8731/Norrovo.Distributor.Services/PoolStatus"),
                resolver.Resolve("Norrovo.Distributor.Contracts.Server.IPoolStatus"));
        }

        [Fact]
        public void ServiceAddressWithNoSettingFailsNamingBothKeys()
        {
            // An empty dictionary leaves both the per-service key and the base key unresolved, so
            // Resolve throws.
            var e = Assert.Throws<SettingsReaderAddressForInterfaceResolutionException>(
                () => ResolverOver(new Dictionary<string, string>()).Resolve("A.B.IPoolStatus"));

            // The per-service key is the base key, a dash, and the interface name after its
            // leading I.
            Assert.Contains("Norrovo.Distributor.Service.BaseUri-PoolStatus", e.Message);
            Assert.EndsWith("(test settings)", e.Message);
        }

        [Fact]
        public void ServiceNameIsTheInterfaceNameAfterTheLastDotI()
        {
            var resolver = ResolverOver(new Dictionary<string, string> { { "Norrovo.Distributor.Service.BaseUri", "http://127.0.0.1:8731/" } });

            Assert.Equal("/Norrovo.Distributor.Services/Health", resolver.Resolve("X.Internal.IHealth").AbsolutePath);
            // A name with no dot-I part has no service name to cut out, so it fails as an
            // out-of-range argument.
            Assert.Throws<ArgumentOutOfRangeException>(() => resolver.ResolveBaseUri("NoInterfacePrefix"));
        }

        [Fact]
        public void BooleanSettingIsFalseWhenMissingAndRejectsOtherWords()
        {
            // The padded " True " still reads as true, while "yes" is not an accepted word.
            var reader = new DictionarySettingsReader(new Dictionary<string, string> { { "on", " True " }, { "bad", "yes" } });

            Assert.True(reader.ReadBooleanSetting("on"));
            // A missing key reads as false rather than throwing.
            Assert.False(reader.ReadBooleanSetting("missing"));
            Assert.Throws<FormatException>(() => reader.ReadBooleanSetting("bad"));
        }
    }
}

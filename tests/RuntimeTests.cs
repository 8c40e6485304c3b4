/*
 * Tests of the licensing runtime's own checks. It refuses to run a method for an unprotected
 * assembly, it validates permutation short ids as five hex digits, and its factory caches a
 * runtime per assembly that serves only one permutation.
 */
using System;
using Microsoft.Licensing;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class RuntimeTests
    {
        [Fact]
        public void ExecuteMethodFromAnUnprotectedAssemblyIsRefusedByTheRuntime()
        {
            // Any exception type is accepted here, and the type is then checked by its name only.
            var e = Assert.ThrowsAny<Exception>(
                () => SLMRuntime.ExecuteMethod(this, "52223376ae1e44339633d4866ef1ce42", "", new object[0], null, null));

            Assert.Equal("ImplementationLoadException", e.GetType().Name);
            Assert.Contains("Short Code: b0eb8", e.Message);
        }

        /// <summary>
        /// Null, four digits, six digits and a non-hex letter are each rejected.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("1a2b")]
        [InlineData("1a2b3c")]
        [InlineData("1a2g3")]
        public void PermutationShortIdMustBeFiveHexDigits(string id)
        {
            Assert.Throws<ArgumentException>(() => SLMRuntimeFactory.ValidatePermutationShortId(id));
        }

        [Fact]
        public void FactoryRefusesToCreateARuntimeWithoutItsAssembly()
        {
            // Mixed case passes validation, so only the missing assembly can make CreateSLMRuntime
            // throw.
            SLMRuntimeFactory.ValidatePermutationShortId("1A2b3");
            Assert.Throws<InvalidOperationException>(() => new SLMRuntimeFactory { PermutationShortId = "1a2b3" }.CreateSLMRuntime());
        }

        [Fact]
        public void ACachedRuntimeServesOnlyThePermutationItsEngineWasMadeFor()
        {
            var assembly = typeof(FactAttribute).Assembly;
            // Asking twice for the same permutation reuses the cached runtime. A different
            // permutation for the same assembly then fails with a mismatch message naming both
            // ids.
            SLMRuntimeFactory.CachedFor(assembly, "aaaaa");
            SLMRuntimeFactory.CachedFor(assembly, "aaaaa");

            var e = Assert.Throws<Microsoft.Licensing.Utils.GenException>(() => SLMRuntimeFactory.CachedFor(assembly, "bbbbb"));
            Assert.StartsWith("Mismatch 'aaaaa' != 'bbbbb'", e.Message);
        }

        [Fact]
        public void ThePermutationBesideTheRuntimeGivesItsShortId()
        {
            Assert.Equal("6e3db", RedistributableAssemblyNameFormatter.Probing.Permutations.DerivePermutationShortCodeFromPermutationsBeside(typeof(SLMRuntime).Assembly));
        }
    }
}

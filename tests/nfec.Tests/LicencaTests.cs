/*
 * Constructing nfecsharp without a licence must throw a plain Exception carrying the licence error
 * message.
 */
using System;
using Xunit;

namespace nfec.Tests
{
    public class LicencaTests
    {
        [Fact]
        public void CriarNfecsharpRecusaSemLicenca()
        {
            Exception e = Assert.Throws<Exception>(() => new nfecsharp());
            Assert.Equal("Licença inválida ou arquivo danificado", e.Message);
        }
    }
}

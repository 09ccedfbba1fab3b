/*
 * Runs util.NfeStatusServico against amb.Sefaz.Url for eight layout, connection and proxy-user
 * cases, and checks the time and reason it returns.
 */
using Xunit;

namespace nfec.Tests
{
    [Collection("sefaz")]
    public class StatusServicoTests
    {
        readonly Ambiente amb;

        /// <summary>
        /// xUnit hands in the Ambiente that is shared by every class in the "sefaz" collection.
        /// </summary>
        public StatusServicoTests(Ambiente amb)
        {
            this.amb = amb;
        }

        [Theory]
        [InlineData("4.00", "SOAP", "")]
        [InlineData("4.00", "NATIVA", "")]
        [InlineData("3.00", "SOAP", "")]
        [InlineData("2.00", "SOAP", "")]
        [InlineData("1.10", "SOAP", "")]
        // A proxy user and password kept without a proxy server: no proxy.
        [InlineData("4.00", "SOAP", "usuario")]
        [InlineData("3.00", "SOAP", "usuario")]
        [InlineData("2.00", "SOAP", "usuario")]
        public void StatusServicoDevolveHoraEMotivo(string layout, string conexao, string usuarioProxy)
        {
            // Both settings calls run in every case, so each case overwrites the values left by
            // the case before it.
            Ambiente.Registro("Software", "LAYOUTXSD", layout, "UF", "SP", "WSCONEXAO", conexao, "WSESCOLHA", "");
            Ambiente.Registro(@"Software\NFe-proxy", "Servidor", "", "Porta-Servidor", "", "Usuario", usuarioProxy, "Senha", usuarioProxy);

            string r = new util().NfeStatusServico("35", "2", amb.Serial, amb.Sefaz.Url, false);

            // The time ends in .000 and is joined to the reason with no separator.
            Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.000Serviço em Operação$", r);
        }
    }
}

using Xunit;

namespace nfec.Tests
{
    [Collection("sefaz")]
    public class StatusServicoTests
    {
        readonly Ambiente amb;

        public StatusServicoTests(Ambiente amb)
        {
            this.amb = amb;
        }

        [Theory]
        [InlineData("4.00", "SOAP")]
        [InlineData("4.00", "NATIVA")]
        [InlineData("3.00", "SOAP")]
        [InlineData("2.00", "SOAP")]
        [InlineData("1.10", "SOAP")]
        public void StatusServicoDevolveHoraEMotivo(string layout, string conexao)
        {
            Ambiente.Registro("Software", "LAYOUTXSD", layout, "UF", "SP", "WSCONEXAO", conexao, "WSESCOLHA", "");
            Ambiente.Registro(@"Software\NFe-proxy", "Servidor", "", "Porta-Servidor", "", "Usuario", "", "Senha", "");

            string r = new util().NfeStatusServico("35", "2", amb.Serial, amb.Sefaz.Url, false);

            Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.000Serviço em Operação$", r);
        }
    }
}

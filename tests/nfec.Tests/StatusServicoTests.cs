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
        [InlineData("SOAP")]
        [InlineData("NATIVA")]
        public void StatusServico4DevolveHoraEMotivo(string conexao)
        {
            Ambiente.Registro("Software", "LAYOUTXSD", "4.00", "UF", "SP", "WSCONEXAO", conexao, "WSESCOLHA", "");
            Ambiente.Registro(@"Software\NFe-proxy", "Servidor", "", "Porta-Servidor", "", "Usuario", "", "Senha", "");

            string r = new util().NfeStatusServico("35", "2", amb.Serial, amb.Sefaz.Url, false);

            Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d\.000Serviço em Operação$", r);
        }
    }
}

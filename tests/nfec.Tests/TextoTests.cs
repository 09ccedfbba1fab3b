/*
 * Checks the text helpers against fixed inputs with exact expected strings.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Xunit;

namespace nfec.Tests
{
    // The text helpers of util and ArquivoXML.
    public class TextoTests
    {
        [Fact]
        public void CortaTextoMantemOsPrimeirosDigitos()
        {
            // Keeps the first 3 characters and drops the rest.
            Assert.Equal("123", util.CortaTexto("12345", 3));
        }

        [Fact]
        public void LimpaTextoTrocaCedilhaPorCEEscapaOXml()
        {
            // Only the cedilla changes: ç becomes c, while ú keeps its accent.
            Assert.Equal("Acúcar", util.LimpaTexto("Açúcar"));
            Assert.Equal("Erro &amp; &lt;acerto&gt;", util.LimpaTexto("Erro & <acerto>"));
        }

        [Fact]
        public void ToJsonEscreveJsonComOXml()
        {
            ArquivoXML a = new ArquivoXML { Modelo = "55", XML = "<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\">\\</NFe>" };
            // Parsing the output back, rather than comparing text, checks that the quotes and
            // backslash in XML survive JSON escaping, whatever the key order.
            Dictionary<string, object> json = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(a.ToJson());
            Assert.Equal("55", json["Modelo"]);
            Assert.Equal(a.XML, json["XML"]);
        }
    }
}

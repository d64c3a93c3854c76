using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SIEM.Tests
{
    public class ItatibaTests
    {
        [Fact]
        public void J6_GerarRPSGravaONfdAssinadoEORetornoComONumeroDadoPeloServico()
        {
            string pasta = Ambiente.NovoBanco();
            Ambiente.Servicos();
            var nfse = new Itatiba.criaNfse { oCertificado = Ambiente.Certificado() };

            nfse.GerarRPS("1");
            string dir = Path.Combine(pasta, "NFSe", "101");
            string primeiro = File.ReadAllText(Path.Combine(dir, "NFse-1retLote.xml"));
            nfse.GerarRPS("1");
            string segundo = File.ReadAllText(Path.Combine(dir, "NFse-1retLote.xml"));

            Assert.True(File.Exists(Path.Combine(dir, "NFSe-101.xml")));
            Assert.Contains("<Signature", File.ReadAllText(Path.Combine(dir, "NFse-1rpsAss.xml")));
            int n1 = int.Parse(Regex.Match(primeiro, "<numeronfd>(\\d+)</numeronfd>").Groups[1].Value);
            int n2 = int.Parse(Regex.Match(segundo, "<numeronfd>(\\d+)</numeronfd>").Groups[1].Value);
            Assert.Equal(n1 + 1, n2);
            Assert.Single(Regex.Matches(segundo, "<retorno>"));
            Assert.Equal("", nfse.MsgResult);
        }
    }
}

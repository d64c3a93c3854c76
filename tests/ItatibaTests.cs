/*
 * Tests the Itatiba criaNfse. One GerarRPS writes the note XML, a signed RPS and the service's lot
 * reply under NFSe/101. A second run gets the next NFD number and overwrites the reply. A reply
 * file that cannot be written leaves a message in MsgResult. The reply also has to carry the
 * stored customer, value and emission date of note 1.
 */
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
            // Each reply is read right after its run because the second run writes to the same
            // file.
            string primeiro = File.ReadAllText(Path.Combine(dir, "NFse-1retLote.xml"));
            nfse.GerarRPS("1");
            string segundo = File.ReadAllText(Path.Combine(dir, "NFse-1retLote.xml"));

            Assert.True(File.Exists(Path.Combine(dir, "NFSe-101.xml")));
            Assert.Contains("<Signature", File.ReadAllText(Path.Combine(dir, "NFse-1rpsAss.xml")));
            int n1 = int.Parse(Regex.Match(primeiro, "<numeronfd>(\\d+)</numeronfd>").Groups[1].Value);
            int n2 = int.Parse(Regex.Match(segundo, "<numeronfd>(\\d+)</numeronfd>").Groups[1].Value);
            // The service hands out a new number on each call, so two runs differ by one, e.g. 7
            // then 8.
            Assert.Equal(n1 + 1, n2);
            // A single retorno element shows the file was replaced, not appended to.
            Assert.Single(Regex.Matches(segundo, "<retorno>"));
            Assert.Equal("", nfse.MsgResult);
            // The NFD carries note 1 as stored: its customer and its value.
            Assert.Contains("<cpfcnpjtomador>11222333000181</cpfcnpjtomador>", segundo);
            Assert.Contains("<valortotal>1000,00</valortotal>", segundo);
            Assert.Contains("<dataemissao>02/03/2026</dataemissao>", File.ReadAllText(Path.Combine(dir, "NFse-1rpsAss.xml")));
        }

        [Fact]
        public void GerarRPSQueNaoGravaORetornoDizPorQue()
        {
            string pasta = Ambiente.NovoBanco();
            Ambiente.Servicos();
            // A directory at the reply file's path makes writing the reply fail.
            Directory.CreateDirectory(Path.Combine(pasta, "NFSe", "101", "NFse-1retLote.xml"));
            var nfse = new Itatiba.criaNfse { oCertificado = Ambiente.Certificado() };

            nfse.GerarRPS("1");

            Assert.NotEqual("", nfse.MsgResult);
        }
    }
}

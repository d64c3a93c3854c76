/*
 * Drives the Elvanex criaNfse through generating, emitting and cancelling a service note against
 * the services started by Ambiente.Servicos. Each signed XML file those steps write is checked to
 * verify. A generation whose service does not answer must leave a message in MsgResult. Pedidos
 * counts answered requests in the request log so the test can see that generating made exactly
 * one.
 */
using AcessoDados;
using Elvanex;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Xml;
using Xunit;

namespace SIEM.Tests
{
    public class ElvanexTests
    {
        [Fact]
        public void J7_GerarEmitirECancelarDeixamOsXMLAssinados()
        {
            string pasta = Ambiente.NovoBanco();
            Ambiente.Servicos();
            // Counted before generating, so the later check sees exactly one new answered request.
            int pedidos = Pedidos();
            new ConexaoDB(TipoDB.Local).Exec_SQL("UPDATE Cad_Cliente SET Nome = ? WHERE Código = 1", "Comércio Exemplo & Filhos Ltda");
            var nfse = new criaNfse { oCertificado = Ambiente.Certificado() };

            nfse.GerarRPS("1");
            // Generating and emitting for note code 1 write under NFSe/101, while cancelling
            // writes under NFSe/1.
            string nota = Path.Combine(pasta, "NFSe", "101");
            Assert.Contains("<Numero>101</Numero>", File.ReadAllText(Path.Combine(nota, "NFSe-101.xml")));
            Assert.True(Assinado(Path.Combine(nota, "NFSe-101rpsAss.xml")));
            Assert.Equal(pedidos + 1, Pedidos());
            // The service took the note's RPS: it refuses one with an error, which is the result.
            Assert.Equal("", nfse.MsgResult);

            nfse.EmitirNfse("1");
            Assert.True(Assinado(Path.Combine(nota, "NFSe-101rpsConsAss.xml")));
            Assert.True(Assinado(Path.Combine(nota, "NFSe-101rpsEnvAss.xml")));

            nfse.CancelarNota("1");
            Assert.True(Assinado(Path.Combine(pasta, "NFSe", "1", "NFSe-1rpsCanAss.xml")));
        }

        [Fact]
        public void GerarRPSSemRespostaDoServicoMostraAFalha()
        {
            Ambiente.NovoBanco();
            var nfse = new criaNfse { oCertificado = Ambiente.Certificado() };

            // SemServico runs GerarRPS with the named web-service setting leading to no answer, so
            // the failure can only show up in MsgResult.
            Ambiente.SemServico(Elvanex.Properties.Settings.Default, "Elvanex_br_com_sigiss_elvanex_WebServiceSigISS", () => nfse.GerarRPS("1"));

            Assert.NotEqual("", nfse.MsgResult);
        }

        /// <summary>GerarNota requests the stand-in has answered (without an exception).</summary>
        static int Pedidos() =>
            File.Exists(Ambiente.Log) ? File.ReadLines(Ambiente.Log).Count(l => l.StartsWith("POST /elvanex/") && l.EndsWith(" 200")) : 0;

        /// <summary>
        /// Loads the file, takes its first XML-DSig Signature element and checks it with the key
        /// from its KeyInfo. A file without a Signature element makes LoadXml throw rather than
        /// return false.
        /// </summary>
        static bool Assinado(string arquivo)
        {
            var doc = new XmlDocument();
            doc.Load(arquivo);
            var assinatura = new SignedXml(doc);
            assinatura.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            return assinatura.CheckSignature();
        }
    }
}

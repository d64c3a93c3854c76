/*
 * Tests the Sydavia criaNfse. GerarRPS with a connector code signs the RPS, sends it through
 * IssWeb and stores the returned number and verification code on the note, while code 0 sends
 * nothing. A failing or refusing service leaves a message in MsgResult, and an empty configuration
 * warns by message box and writes nothing. CancelarNota writes a signed cancellation request. Note
 * columns are read through the Nota template.
 */
using AcessoDados;
using Sydavia;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace SIEM.Tests
{
    public class SydaviaTests
    {
        /// <summary>
        /// Format template: {0} takes a column name and ? the note code, e.g. NumeroNfse of note 1.
        /// </summary>
        const string Nota = "SELECT {0} FROM Faturamento_Servico_Nota WHERE Codigo = ?";

        [Fact]
        public void J4_GerarRPSAssinaEEnviaPeloIssWebEGravaANfseEmitida()
        {
            string pasta = Ambiente.NovoBanco();
            Ambiente.Servicos();
            var con = new ConexaoDB(TipoDB.Local);
            // The angle brackets in the name must still yield a signed RPS that loads as XML, and
            // the PIS value must come out as 16.25 with a dot.
            con.Exec_SQL("UPDATE Cad_Cliente SET Nome = ? WHERE Código = 1", "Comércio <Matriz> Ltda");
            con.Exec_SQL("UPDATE Faturamento_Servico_Nota_Itens SET vlPIS = 16.25 WHERE Nota = 1");
            var nfse = new criaNfse { oCertificado = Ambiente.Certificado() };

            nfse.GerarRPS("1", "8983");

            string dir = Path.Combine(pasta, "NFSe\\101");
            Assert.True(File.Exists(dir + "\\RPS-101.xml"));
            XmlDocument assinado = Xml(Path.Combine(dir, "NFSe-101rpsAss.xml"));
            Assert.Single(assinado.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl));
            Assert.Equal("16.25", assinado.GetElementsByTagName("ValorPis")[0].InnerText);
            // EnderecoArquivoXML holds the path of the service reply; its Numero and
            // CodigoVerificacao must match the columns stored on the note.
            XmlDocument resposta = Xml(con.Exec_MAX_String(string.Format(Nota, "EnderecoArquivoXML"), 1));
            string numero = resposta.GetElementsByTagName("Numero")[0].InnerText;
            string codigo = resposta.GetElementsByTagName("CodigoVerificacao")[0].InnerText;
            Assert.Equal(numero, con.Exec_MAX_String(string.Format(Nota, "NumeroNfse"), 1));
            Assert.Equal(codigo, con.Exec_MAX_String(string.Format(Nota, "CodVerificacao"), 1));
            Assert.Equal(1, con.Exec_MAX_Int(string.Format(Nota, "Autorizado"), 1));
            Assert.Contains(numero, nfse.MsgResult);
        }

        [Fact]
        public void CidadeSemConectorNaoEnvia()
        {
            Ambiente.NovoBanco();
            Ambiente.Servicos();
            var nfse = new criaNfse { oCertificado = Ambiente.Certificado() };

            nfse.GerarRPS("1", "0");

            Assert.Equal("", nfse.MsgResult);
            // With connector 0 nothing is sent, so NumeroNfse keeps the value it already had.
            Assert.Equal("2026000101", new ConexaoDB(TipoDB.Local).Exec_MAX_String(string.Format(Nota, "NumeroNfse"), 1));
        }

        [Fact]
        public void ConectorQueFalhaMostraOErro()
        {
            Ambiente.NovoBanco();
            var nfse = new criaNfse { oCertificado = Ambiente.Certificado() };

            // SemServico runs GerarRPS with the named connector setting leading to no answer, so
            // the failure must reach MsgResult.
            Ambiente.SemServico(Sydavia.Properties.Settings.Default, "Sydavia_IssWeb_Cidade", () => nfse.GerarRPS("1", "8983"));

            Assert.NotEqual("", nfse.MsgResult);
        }

        [Fact]
        public void J5_CancelarNotaSalvaOPedidoAssinadoQueVerifica()
        {
            string pasta = Ambiente.NovoBanco();
            new ConexaoDB(TipoDB.Local).Exec_SQL("UPDATE Faturamento_Servico_Nota SET NumeroNfse = ? WHERE Codigo = ?", "57", 2);

            new criaNfse { oCertificado = Ambiente.Certificado() }.CancelarNota("2");

            XmlNode pedido = Xml(Path.Combine(Path.Combine(pasta, "NFSe\\2"), "NFSe-2rpsCanAss.xml")).GetElementsByTagName("Pedido")[0];
            // The Pedido element is copied into its own document with whitespace kept, so the
            // signature is checked over that element alone.
            var isolado = new XmlDocument { PreserveWhitespace = true };
            isolado.LoadXml(pedido.OuterXml);
            Assert.Equal("57", isolado.GetElementsByTagName("Numero")[0].InnerText);
            var assinatura = new SignedXml(isolado);
            assinatura.LoadXml((XmlElement)isolado.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            Assert.True(assinatura.CheckSignature());
        }

        [Fact]
        public void ConfiguracaoVaziaAvisaENaoGeraNemEnvia()
        {
            string pasta = Ambiente.NovoBanco();
            var con = new ConexaoDB(TipoDB.Local);
            // Clearing config field 282 makes GerarRPS warn and stop before any folder, column or
            // MsgResult is written.
            con.Exec_SQL("UPDATE CD_CONFIG_DEFINE SET RESULTADO = '' WHERE CAMPO = ?", 282);
            string aviso = null;
            // Every 200 ms this closes each open form and records the type name of the last one
            // closed, so the warning box's type ends up in aviso.
            var fechar = new Timer { Interval = 200 };
            fechar.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    aviso = f.GetType().Name;
                    f.Close();
                }
            };
            fechar.Start();
            var nfse = new criaNfse { oCertificado = Ambiente.Certificado() };

            nfse.GerarRPS("1", "0");

            fechar.Stop();
            Assert.Equal("MessageBoxForm", aviso);
            Assert.False(Directory.Exists(Path.Combine(pasta, "NFSe\\101")));
            Assert.Equal("", con.Exec_MAX_String(string.Format(Nota, "EnderecoArquivoXML"), 1));
            Assert.Equal("", nfse.MsgResult);
        }

        [Fact]
        public void RpsRecusadoDevolveAMensagemENaoGravaANfse()
        {
            Ambiente.NovoBanco();
            Ambiente.Servicos();
            var con = new ConexaoDB(TipoDB.Local);
            con.Exec_SQL("UPDATE Cad_Cliente SET Nome = '' WHERE Código = 1");
            var nfse = new criaNfse { oCertificado = Ambiente.Certificado() };

            nfse.GerarRPS("1", "8983");

            // The service's refusal text comes back as MsgResult unchanged, and the note's number
            // and authorised flag stay as they were.
            Assert.Equal("Razão social do tomador não informada", nfse.MsgResult);
            Assert.Equal("2026000101", con.Exec_MAX_String(string.Format(Nota, "NumeroNfse"), 1));
            Assert.Equal(0, con.Exec_MAX_Int(string.Format(Nota, "Autorizado"), 1));
        }

        /// <summary>
        /// Load throws if the file is missing or is not well-formed XML.
        /// </summary>
        static XmlDocument Xml(string arquivo)
        {
            var doc = new XmlDocument();
            doc.Load(arquivo);
            return doc;
        }
    }
}

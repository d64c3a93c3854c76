/*
 * Runs the Vitória NFS-e module end to end against sample note 1. Each test builds a criaNfse with
 * the shared certificate and calls GerarRPS or CancelarNota. It then checks MsgResult and the note
 * row, which it reads again from the database. xUnit creates a new instance for each test, so the
 * constructor's fresh database, started services and unique NumeroNfse apply to every test
 * separately.
 */
using AcessoDados;
using System;
using System.Data;
using System.IO;
using Vitoria;
using Xunit;

namespace SIEM.Tests
{
    public class VitoriaTests
    {
        readonly ConexaoDB con;
        // A number of its own, so the stand-in's kept cancellations of earlier runs do not refuse it.
        readonly string numeroNfse = DateTime.Now.Ticks.ToString();

        public VitoriaTests()
        {
            Ambiente.NovoBanco();
            Ambiente.Servicos();
            con = new ConexaoDB(TipoDB.Local);
            // Ticks differ from run to run, so note 1 gets a number of its own, and
            // SegundoCancelamento expects this exact value in the refusal text.
            con.Exec_SQL("UPDATE Faturamento_Servico_Nota SET NumeroNfse = ? WHERE Codigo = 1", numeroNfse);
        }

        static criaNfse Nfse() => new criaNfse { oCertificado = Ambiente.Certificado() };

        /// <summary>
        /// Reads the row again on every call, so each assertion sees what the module has just
        /// stored rather than an earlier copy.
        /// </summary>
        DataRow Nota() => con.Get_DS("SELECT * FROM Faturamento_Servico_Nota WHERE Codigo = 1").Tables[0].Rows[0];

        [Fact]
        public void J2_GerarRPSGravaOProtocoloDoServicoEBloqueiaANota()
        {
            // A customer name with the XML-reserved characters &, < and >, so authorization only
            // succeeds if the generated XML carries them without breaking the document.
            con.Exec_SQL("UPDATE Cad_Cliente SET Nome = ? WHERE Código = 1", "Comércio Exemplo & Filhos <Matriz>");
            var nfse = Nfse();
            nfse.GerarRPS("1");

            DataRow nota = Nota();
            Assert.Equal("RPS AUTORIZADO COM SUCESSO!", nfse.MsgResult);
            // The protocol stored in IdNfse must also appear in the XML file whose path the module
            // saved in EnderecoArquivoXML.
            Assert.Contains("<Protocolo>" + nota["IdNfse"] + "</Protocolo>", File.ReadAllText(nota["EnderecoArquivoXML"].ToString()));
            Assert.True(Convert.ToBoolean(nota["Bloqueado"]));
            // The customer's own city (São Paulo) and the exigibility of setting 225 ("0" is sent as 2).
            string assinado = File.ReadAllText(Path.Combine("NFSe", "101", "NFSe-101rpsAss.xml"));
            Assert.Matches(@"<CodigoMunicipio>3550308</CodigoMunicipio>\s*<Uf>SP</Uf>", assinado);
            Assert.Contains("<ExigibilidadeISS>2</ExigibilidadeISS>", assinado);
        }

        [Fact]
        public void J3_CancelarNotaMarcaCanceladaComSituacao2()
        {
            var nfse = Nfse();
            nfse.CancelarNota("1");

            DataRow nota = Nota();
            // The success message names the code passed in, "1", while the refusal checked in
            // SegundoCancelamento carries the NumeroNfse set in the constructor.
            Assert.Equal("NFS-e Nº 1 CANCELADA COM SUCESSO!", nfse.MsgResult);
            Assert.True(Convert.ToBoolean(nota["Cancelado"]));
            Assert.Equal(2, Convert.ToInt32(nota["Situacao"]));
        }

        [Fact]
        public void LoteRecusadoMostraAMensagemEDeixaANotaDesbloqueada()
        {
            // No WHERE clause, so every company row loses its municipal registration, and the lot
            // comes back refused with the message below.
            con.Exec_SQL("UPDATE Cd_Empresa SET IM = ?", "");
            var nfse = Nfse();
            nfse.GerarRPS("1");

            Assert.Equal("Inscrição Municipal do prestador não informada.", nfse.MsgResult);
            Assert.False(Convert.ToBoolean(Nota()["Bloqueado"]));
        }

        [Fact]
        public void SegundoCancelamentoMostraARecusa()
        {
            // The first cancellation uses a separate instance, so the second instance's MsgResult
            // holds only the refusal.
            Nfse().CancelarNota("1");
            var nfse = Nfse();
            nfse.CancelarNota("1");

            Assert.Equal("NFS-e Nº " + numeroNfse + " já está cancelada.", nfse.MsgResult);
        }

        [Fact]
        public void EnvioECancelamentoSemRespostaDoServicoMostramAFalha()
        {
            var envio = Nfse();
            var cancelamento = Nfse();
            // Both calls run inside SemServico, which receives the settings object and the
            // service's setting name. Afterwards each call must report a failure, and the note
            // must be neither blocked nor cancelled.
            Ambiente.SemServico(Vitoria.Properties.Settings.Default, "Vitoria_br_gov_es_vitoria_wsnfse_NotaFiscalService", () =>
            {
                envio.GerarRPS("1");
                cancelamento.CancelarNota("1");
            });

            Assert.False(string.IsNullOrEmpty(envio.MsgResult));
            Assert.False(Convert.ToBoolean(Nota()["Bloqueado"]));
            Assert.NotEqual("", cancelamento.MsgResult);
            Assert.False(Convert.ToBoolean(Nota()["Cancelado"]));
        }
    }
}

/*
 * Runs SIEM.exe under mono with the plugnotas verb in a copied program folder and checks three
 * results. These are what it prints, what it writes to Faturamento_Servico_Nota in the local
 * database, and the request JSON it saves for each note. Each test instance gets its own folder
 * and database from the field initializers, then the constructor starts the services and copies
 * the program files in. Plug is the only way the tests act; Nota, Marcada and Json read the
 * effects afterwards.
 */
using AcessoDados;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace SIEM.Tests
{
    /// <summary>
    /// PlugNotas reads the program's folder from the entry assembly, so each test runs SIEM.exe
    /// as a process from a fresh folder holding a copy of it, its config and DB*.ini files that
    /// name a fresh database.
    /// </summary>
    public class PlugNotasTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the database and its folder exist
        /// before the program files are copied there.
        /// </summary>
        readonly string pasta = Ambiente.NovoBanco();
        readonly ConexaoDB banco = new ConexaoDB(TipoDB.Local);

        public PlugNotasTests()
        {
            Ambiente.Servicos();
            // File.Copy without overwrite throws if a file of that name is already in the folder.
            foreach (string arquivo in new[] { "SIEM.exe", "SIEM.exe.config", "JetSqlite.dll", "Newtonsoft.Json.dll", "DBLocal.ini", "DBMySQL.ini", "DBFirebird.ini" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, arquivo), Path.Combine(pasta, arquivo));
        }

        string Plug(params string[] args)
        {
            // Only the program path is quoted; the arguments are joined with spaces, so none of
            // them may contain one.
            var inicio = new ProcessStartInfo("mono", "\"" + Path.Combine(pasta, "SIEM.exe") + "\" plugnotas " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = pasta,
            };
            using (Process p = Process.Start(inicio))
            {
                // Reading all output before WaitForExit keeps a full stdout pipe from blocking the
                // child process.
                string saida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return saida;
            }
        }

        string Nota(string coluna, int codigo = 3)
        {
            // The column name is spliced into the SQL text while the code goes in as a parameter;
            // the default is note 3, which most tests send.
            return banco.Exec_MAX_String("SELECT " + coluna + " FROM Faturamento_Servico_Nota WHERE Codigo = ?", codigo);
        }

        bool Marcada(string coluna)
        {
            // Any non-zero value counts as set; a zero flag and a missing row both read as 0 and
            // give false.
            return banco.Exec_MAX_Int("SELECT " + coluna + " FROM Faturamento_Servico_Nota WHERE Codigo = 3") != 0;
        }

        /// <summary>A JSON file the program saved in NFSe\NFSe{codigo}.</summary>
        JToken Json(int codigo, string sufixo = "")
        {
            // Example: codigo 3 with sufixo "_Consulta" reads NFSe/NFSe3/JSON_Nota_3_Consulta.txt.
            string texto = File.ReadAllText(Path.Combine(pasta, "NFSe", "NFSe" + codigo, "JSON_Nota_" + codigo + sufixo + ".txt"));
            // DateParseHandling.None keeps date strings as text, so they compare exactly as the
            // program wrote them.
            return JsonConvert.DeserializeObject<JToken>(texto, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }

        [Fact]
        public void J10_EnviaConsultaCancelaEBaixaPdfEXml()
        {
            // Sending stores a documentId on the note, and the saved request has no intermediario
            // when none is set.
            Assert.Contains("Sucesso", Plug("enviar", "3"));
            Assert.NotEqual("", Nota("documentId"));
            Assert.Null(Json(3)[0]["intermediario"]);

            string consulta = Plug("consultar", "3");
            Assert.Contains("Status: CONCLUIDO", consulta);
            string numero = Nota("NumeroNfse");
            // The trailing newline makes the number match whole rather than as the prefix of a
            // longer one.
            Assert.Contains("Numero Nfse: " + numero + "\n", consulta);
            Assert.True(Marcada("Autorizado"));

            string cancela = Plug("cancelar", "3");
            Assert.NotEqual("", Nota("cancellationProtocol"));
            Assert.Contains("Protocolo: " + Nota("cancellationProtocol"), cancela);
            // The cancellation is still processing at the first consult: the note is not cancelled yet.
            Assert.Contains("Status: PROCESSANDO", Plug("consultar", "3"));
            Assert.False(Marcada("Cancelado"));
            // The second consult sees the cancellation finished and sets Cancelado.
            Plug("consultar", "3");
            Assert.True(Marcada("Cancelado"));

            Assert.Contains("OK", Plug("imprimir", "3"));
            Assert.StartsWith("%PDF-", File.ReadAllText(Path.Combine(pasta, "NFSe", "NFSe3", "Nota_3.pdf")));
            // The extra folder argument is where the xml verb writes NFSe_RPS_<code>.xml.
            Plug("xml", "3", pasta);
            string xml = File.ReadAllText(Path.Combine(pasta, "NFSe_RPS_3.xml"));
            Assert.Contains("<Numero>" + numero + "</Numero>", xml);
            Assert.Contains("<razaoSocial>Comercio Exemplo Ltda</razaoSocial>", xml);
        }

        [Fact]
        public void DeducoesVaoNaFormaDoisEBaseMenorQueOServicoViraDeducao()
        {
            banco.Exec_SQL("INSERT INTO Faturamento_Servico_Nota_Deducoes (CodigoNfse, TipoDeducao, CpfCnpj, NumeroDocumento, ValorDocumento, ValorUtilizadoDeducao) VALUES (3, 5, '11.222.333/0001-81', '77', 200, 80.5)");
            banco.Exec_SQL("UPDATE Faturamento_Servico_Nota_Itens SET vlBC_ISS = 400 WHERE Nota = 3");

            Plug("enviar", "3");

            // Worked numbers: the 80.5 deducted appears as forma 2 and as the service's deducoes,
            // and liquido 480.5 equals the new ISS base 400 plus that 80.5.
            JToken nota = Json(3)[0];
            Assert.Equal(2, (int)nota["deducao"][0]["forma"]);
            Assert.Equal(80.5, (double)nota["deducao"][0]["valorDeduzir"]);
            Assert.Equal(80.5, (double)nota["servico"][0]["valor"]["deducoes"]);
            Assert.Equal(480.5, (double)nota["servico"][0]["valor"]["liquido"]);
        }

        [Fact]
        public void ParcelaUnicaNoDiaEAVistaEVariasSaoTipoTres()
        {
            // A due date equal to the launch date makes note 1's single installment tipoPagamento
            // 1; note 2 keeps two installments, sent as type 3 and numbered 1 and 2.
            banco.Exec_SQL("UPDATE Financeiro_Movimento SET Data_Vencimento = Data_Lancamento WHERE Codigo_NF_Servico = 1");

            Plug("enviar", "1");
            Plug("enviar", "2");

            JToken unica = Json(1)[0]["parcelas"].Single();
            Assert.Equal(1, (int)unica["tipoPagamento"]);
            Assert.Equal("2026-03-02", (string)unica["dataVencimento"]);
            JToken[] varias = Json(2)[0]["parcelas"].ToArray();
            Assert.Equal(new[] { 3, 3 }, varias.Select(p => (int)p["tipoPagamento"]));
            Assert.Equal(new[] { 1, 2 }, varias.Select(p => (int)p["numero"]));
        }

        [Fact]
        public void IntermediarioInformadoVaiComOsDadosDoCliente()
        {
            // Points the intermediary at customer 2, whose document and name must be copied into
            // intermediario.
            banco.Exec_SQL("UPDATE Faturamento_Servico_Nota SET CodIntermediario = 2 WHERE Codigo = 3");

            Plug("enviar", "3");

            JToken intermediario = Json(3)[0]["intermediario"];
            Assert.Equal(1, (int)intermediario["tipo"]);
            Assert.Equal("123.456.789-09", (string)intermediario["cpfCnpj"]);
            Assert.Equal("João da Silva", (string)intermediario["razaoSocial"]);
        }

        [Fact]
        public void ItemSemCnaeVaiComOCnaeDaEmpresaMesmoDepoisDeUmItemComCnae()
        {
            // The first item gets its own CNAE and a new second item has none; the second must get
            // the company's, not the one left from the first.
            banco.Exec_SQL("UPDATE Faturamento_Servico_Nota_Itens SET Cnae = '6202300' WHERE Nota = 3");
            banco.Exec_SQL("INSERT INTO Faturamento_Servico_Nota_Itens (Codigo, Nota, Sequencia, Item, Descricao, VlTotal, vlBC_ISS, CST_ISS, pISS, vlISS) VALUES (4, 3, 2, 'SRV002', 'Consultoria em gestao', 100, 100, '17.01', 3, 3)");

            Plug("enviar", "3");

            Assert.Equal(new[] { "6202300", "6201501" }, Json(3)[0]["servico"].Select(s => (string)s["cnae"]));
        }

        [Fact]
        public void AmbienteNacionalMandaSimplesERegimeETomaONumeroDaDps()
        {
            // The extra nacional argument changes the request: regime and Simples rate are sent
            // and codigoTributacao is left out.
            Plug("enviar", "3", "nacional");

            JToken nota = Json(3)[0];
            Assert.Equal(1, (int)nota["regimeApuracaoTributaria"]);
            Assert.Null(nota["servico"][0]["codigoTributacao"]);
            Assert.Equal(6.0, (double)nota["servico"][0]["aliquotaSimplesNacional"]);

            Plug("consultar", "3", "nacional");
            // Consulting in nacional mode stores the DPS number from the saved _Consulta JSON in
            // the note's Nota column.
            Assert.Equal((string)Json(3, "_Consulta")["dps"]["numero"], Nota("Nota"));
        }

        [Fact]
        public void ChaveErradaERecusadaENadaFicaGravado()
        {
            string config = Path.Combine(pasta, "SIEM.exe.config");
            // Only the value of the PlugNotasToken key in the copied config changes; the config
            // next to the test assembly is untouched.
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "(key=\"PlugNotasToken\" value=\")[^\"]*", "${1}chave-errada"));

            Assert.Contains("Erro: Chave de acesso (x-api-key)", Plug("enviar", "3"));
            Assert.Equal("", Nota("documentId"));
        }

        [Fact]
        public void NotaRejeitadaPelaPrefeituraVoltaADesbloquear()
        {
            // An invalid tomador CPF/CNPJ passes the send, which sets Bloqueado, and is rejected
            // at consult, which clears it.
            banco.Exec_SQL("UPDATE Cad_Cliente SET CPF = '11.222.333/0001-00' WHERE Código = 1");
            Plug("enviar", "3");
            Assert.True(Marcada("Bloqueado"));

            string consulta = Plug("consultar", "3");

            Assert.Contains("Status: REJEITADO", consulta);
            Assert.Contains("Mensagem Retorno: CPF/CNPJ do tomador", consulta);
            Assert.False(Marcada("Bloqueado"));
        }
    }
}

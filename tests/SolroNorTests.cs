/*
 * Drives the FormListagemDAO list window and the FormDAO editor with no user. Controle reaches
 * private controls by field name, Clicar invokes private handlers by method name, and a timer in
 * Responder answers modal dialogs opened meanwhile. Notes are made by filling a FormDAO and saving
 * it. Janela then opens the list over a fixed period with one note selected for the send, consult
 * and export handlers. Relative paths such as NFo resolve against the current directory.
 */
using AcessoDados;
using SolroNor.Classes.Util;
using SolroNor.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SIEM.Tests
{
    /// <summary>
    /// J9: the "Gerenciador NF-e Ouro" window (FormListagemDAO) and its note editor (FormDAO),
    /// driven through their handlers; the dialogs they open are answered by Responder.
    /// </summary>
    public class SolroNorTests
    {
        [Fact]
        public void J9_NotaFeitaNoFormDAOEListadaNoPeriodoComSuaCor()
        {
            Ambiente.NovoBanco();
            var con = new ConexaoDB(TipoDB.Local);
            // Notes 1 and 2 get two different send states and the new note 3 gets none, so the
            // list shows three distinct row colours.
            con.Exec_SQL("UPDATE faturamento_nfo SET enviado = ?, autorizado = ? WHERE Numero = 1", true, true);
            con.Exec_SQL("UPDATE faturamento_nfo SET enviado = ? WHERE Numero = 2", true);
            NovaNota(con, new DateTime(2026, 3, 25, 9, 0, 0));

            using (var janela = new FormListagemDAO())
            {
                // Showing the window runs inside Responder so any modal message it opens is
                // answered instead of blocking the test.
                Responder(() => janela.Show());
                // The rows are read only after both dates are set; the end date is the new note's
                // emission day, so all three notes fall in the period.
                Controle<DateTimePicker>(janela, "DataInicial").Value = new DateTime(2026, 3, 1);
                Controle<DateTimePicker>(janela, "DataFinal").Value = new DateTime(2026, 3, 25);

                var linhas = Controle<DataGridView>(janela, "DataGridView").Rows.Cast<DataGridViewRow>().ToList();
                Assert.Equal(new[] { "1", "2", "3" }, linhas.Select(l => l.Cells["Numero"].Value.ToString()));
                Assert.Equal("Carlos Pereira", linhas[2].Cells["Vendedor"].Value);
                Assert.Equal("Comércio Exemplo Ltda", linhas[2].Cells["Comprador"].Value);
                // Colours are compared row by row in number order: note 1 sent and authorised,
                // note 2 sent only, note 3 unsent.
                Assert.Equal(new[] { Color.FromArgb(192, 255, 192), Color.FromArgb(255, 224, 192), Color.FromArgb(255, 192, 192) },
                             linhas.Select(l => l.DefaultCellStyle.BackColor));
            }
        }

        [Fact]
        public void J9_EnviarNFoAssinaEnviaConsultaEMarcaAutorizada()
        {
            var con = Preparar();
            Salvar(new FormDAO(con, "1"));
            FormListagemDAO janela = Janela(1);

            // Exactly one message box must appear, the success notice.
            List<string> mensagens = Responder(() => Clicar(janela, "BtnEnviar_Click"));

            var nota = con.Get_DS("SELECT enviado, autorizado, chaveAcesso, caminhoXML FROM faturamento_nfo WHERE Numero = 1").Tables[0].Rows[0];
            string chave = nota["chaveAcesso"].ToString();
            Assert.True((bool)nota["enviado"]);
            Assert.True((bool)nota["autorizado"]);
            // The access key must start with the fixed prefix shown and end in nine more digits.
            Assert.Matches("^260300052998224725000000001[0-9]{9}$", chave);
            Assert.Contains("NFo autorizada com sucesso!", mensagens.Single());
            Assert.Contains("<Signature", File.ReadAllText(Path.Combine("NFo", "DAO1-Ass.xml")));
            // caminhoXML points at a file named after the access key, with the same content as
            // DAO1-Ass.xml.
            Assert.Equal(File.ReadAllText(Path.Combine("NFo", "DAO1-Ass.xml")), File.ReadAllText(nota["caminhoXML"].ToString()));
            Assert.Equal(Path.GetFullPath(Path.Combine("NFo", chave + ".xml")), Path.GetFullPath(nota["caminhoXML"].ToString()));
        }

        [Fact]
        public void J9_ExportarXMLCopiaOXmlDaNotaSelecionadaEAbreAPasta()
        {
            Ambiente.NovoBanco();
            NovaNota(new ConexaoDB(TipoDB.Local), new DateTime(2026, 3, 25));
            FormListagemDAO janela = Janela(3);
            // EXPLORER_LOG names the file and stubs/bin is put first on PATH; the test then
            // expects the folder that was opened to be written to that file.
            string destino = Directory.CreateDirectory("exportados").FullName, log = Path.GetFullPath("explorer.log");
            Environment.SetEnvironmentVariable("EXPLORER_LOG", log);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Ambiente.Raiz, "stubs/bin") + ":" + Environment.GetEnvironmentVariable("PATH"));

            // Responder gives destino to the folder browser as its selected path before accepting
            // it.
            Responder(() => Clicar(janela, "BtnExportarXML_Click"), destino);

            Assert.Equal(File.ReadAllText(Path.Combine("NFo", "DAO3.xml")), File.ReadAllText(Path.Combine(destino, "DAO3.xml")));
            // The folder is opened by another process, so the log is polled for up to about 5
            // seconds (50 × 100 ms).
            for (int i = 0; i < 50 && !File.Exists(log); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal(destino, File.ReadAllText(log).Trim());
        }

        [Fact]
        public void J9_AbrirNotaMostraSeusDadosESalvaAsMudancas()
        {
            Ambiente.NovoBanco();
            var con = new ConexaoDB(TipoDB.Local);

            var form = new FormDAO(con, "2");
            Assert.Equal("2", Controle<TextBox>(form, "TboxNumero").Text);
            // Opening note 2 fills the controls from its stored row.
            Assert.Equal(new DateTime(2026, 3, 18, 15, 20, 0), Controle<DateTimePicker>(form, "DataEmissao").Value);
            Assert.Equal("Alfa Representações Ltda", Controle<ComboBox>(form, "CBoxVendedor").Text);
            Assert.Equal("João da Silva", Controle<ComboBox>(form, "CBoxComprador").Text);

            Controle<ComboBox>(form, "CBoxVendedor").Text = "Carlos Pereira";
            Salvar(form);
            // Saving replaces note 2's representative link instead of adding one: it now holds
            // representative 1 and the table still has two rows.
            Assert.Equal(1, con.Exec_MAX_Int("SELECT ID_Venda_Representante FROM faturamento_nfo_representante WHERE ID = 2"));
            Assert.Equal(2, con.Exec_MAX_Int("SELECT COUNT(*) FROM faturamento_nfo_representante"));
            Assert.Contains("<xNome>Carlos Pereira</xNome>", File.ReadAllText(con.Exec_MAX_String("SELECT caminhoXML FROM faturamento_nfo WHERE Numero = 2")));
        }

        [Fact]
        public void FormDAOComCampoObrigatorioVazioAvisaENaoGravaNada()
        {
            Ambiente.NovoBanco();
            var con = new ConexaoDB(TipoDB.Local);
            var form = new FormDAO(con, "");
            // A seller is picked but no buyer, so validation stops at the Comprador field.
            Controle<ComboBox>(form, "CBoxVendedor").SelectedIndex = 0;

            Assert.Equal(new[] { "Preencha o campo Comprador." }, Responder(() => Clicar(form, "BtnSalvar_Click")));
            Assert.Equal(2, con.Exec_MAX_Int("SELECT COUNT(*) FROM faturamento_nfo"));
            Assert.Equal(2, con.Exec_MAX_Int("SELECT COUNT(*) FROM faturamento_nfo_representante"));
            // A refused save must leave the database counts as they were and create no NFo folder.
            Assert.False(Directory.Exists("NFo"));
        }

        [Fact]
        public void NotaRecusadaPeloServicoNaoFicaEnviada()
        {
            var con = Preparar();
            // An empty customer name makes the service refuse the note.
            con.Exec_SQL("UPDATE Cad_Cliente SET Nome = '' WHERE Código = 1");
            Salvar(new FormDAO(con, "1"));
            FormListagemDAO janela = Janela(1);

            List<string> mensagens = Responder(() => Clicar(janela, "BtnEnviar_Click"));

            Assert.Contains("Nome do comprador ausente", mensagens.Single());
            var nota = con.Get_DS("SELECT enviado, chaveAcesso FROM faturamento_nfo WHERE Numero = 1").Tables[0].Rows[0];
            Assert.False((bool)nota["enviado"]);
            Assert.Equal("", nota["chaveAcesso"]);
        }

        [Fact]
        public void ConsultaDeChaveDesconhecidaNaoMudaNada()
        {
            var con = Preparar();
            // The stored key is unknown to the service, so consulting must leave caminhoXML and
            // the authorised count as they were.
            con.Exec_SQL("UPDATE faturamento_nfo SET enviado = ?, chaveAcesso = ?, caminhoXML = ? WHERE Numero = 1", true, "2603000000000000000000000001000000991", "/tmp/nota.xml");
            FormListagemDAO janela = Janela(1);

            Assert.Contains("NFo não localizada com a chave [2603000000000000000000000001000000991]", Responder(() => Clicar(janela, "BtnConsultar_Click")).Single());
            Assert.Equal("/tmp/nota.xml", con.Exec_MAX_String("SELECT caminhoXML FROM faturamento_nfo WHERE Numero = 1"));
            Assert.Equal(0, con.Exec_MAX_Int("SELECT COUNT(*) FROM faturamento_nfo WHERE autorizado"));
        }

        static ConexaoDB Preparar()
        {
            Ambiente.NovoBanco();
            Ambiente.Servicos();
            // Utils.Certificado is static, so it stays set for later tests in the same process.
            Utils.Certificado = Ambiente.Certificado();
            return new ConexaoDB(TipoDB.Local);
        }

        /// <summary>A new note (number 3) of Carlos Pereira to Comércio Exemplo, with a carrier.</summary>
        static void NovaNota(ConexaoDB con, DateTime emissao)
        {
            // An empty number opens the editor on a new note; with two notes already present it
            // becomes number 3.
            var form = new FormDAO(con, "");
            Controle<DateTimePicker>(form, "DataEmissao").Value = emissao;
            Controle<ComboBox>(form, "CBoxVendedor").Text = "Carlos Pereira";
            Controle<ComboBox>(form, "CBoxComprador").Text = "Comércio Exemplo Ltda";
            Controle<TextBox>(form, "TboxTranspCNPJ").Text = "04.252.011/0001-10";
            Controle<TextBox>(form, "TboxTranspNome").Text = "Transportes Rapidos";
            Salvar(form);
        }

        static void Salvar(FormDAO form)
        {
            Clicar(form, "BtnSalvar_Click");
            // A successful save sets DialogResult.OK; any other result fails the calling test
            // here.
            Assert.Equal(DialogResult.OK, form.DialogResult);
            form.Dispose();
        }

        /// <summary>The window listing March 2026, with note <paramref name="numero"/> selected.</summary>
        static FormListagemDAO Janela(int numero)
        {
            var janela = new FormListagemDAO();
            // The period spans the whole month; Single throws if the requested number is missing
            // from the grid or listed twice.
            Controle<DateTimePicker>(janela, "DataInicial").Value = new DateTime(2026, 3, 1);
            Controle<DateTimePicker>(janela, "DataFinal").Value = new DateTime(2026, 3, 31);
            Controle<DataGridView>(janela, "DataGridView").Rows.Cast<DataGridViewRow>()
                .Single(l => l.Cells["Numero"].Value.ToString() == numero.ToString()).Selected = true;
            return janela;
        }

        static T Controle<T>(object form, string nome)
        {
            // Looks up a private instance field on the runtime type; for an unknown name GetField
            // returns null and GetValue then throws NullReferenceException.
            return (T)form.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        static void Clicar(object form, string metodo)
        {
            // Calls a private handler with a null sender and empty EventArgs, as a click would,
            // without the form being shown.
            form.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs acao, answering every modal dialog it opens with OK: a message box's text is
        /// returned, a folder browser gets pasta.
        /// </summary>
        static List<string> Responder(Action acao, string pasta = null)
        {
            var mensagens = new List<string>();
            // A WinForms timer ticks on the message loop, so it still fires while a modal dialog
            // opened by acao is pumping messages.
            var relogio = new Timer { Interval = 50 };
            relogio.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // msgbox_text and owner are private fields of the toolkit's message box and
                    // folder dialog forms; on any other form they are null.
                    var texto = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    var dono = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (texto != null)
                        mensagens.Add((string)texto.GetValue(f));
                    if (dono != null && dono.GetValue(f) is FolderBrowserDialog escolha)
                        escolha.SelectedPath = pasta;
                    // A dialog with an accept button that is not a message box is clicked, so its
                    // own OK handling runs; message boxes and the rest are closed by setting
                    // DialogResult.
                    if (f.AcceptButton != null && texto == null)
                        f.AcceptButton.PerformClick();
                    else
                        f.DialogResult = DialogResult.OK;
                }
            };
            relogio.Start();
            try
            {
                acao();
            }
            finally
            {
                // Disposing stops the timer, so dialogs opened after acao returns are left alone.
                relogio.Dispose();
            }
            return mensagens;
        }
    }
}

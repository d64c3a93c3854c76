/*
 * Tests the data-access layer and the NF-e emitter reader against a fresh database from
 * Ambiente.NovoBanco. They open a folder's database through its DBLocal.ini and build a network
 * connection when no ini exists and the server dialog is cancelled. They also read an NF-e file's
 * emitter into a one-row table and run scalar queries with positional parameters.
 */
using AcessoDados;
using ConfiguracaoBackup.Util;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SIEM.Tests
{
    public class BaseTests
    {
        [Fact]
        public void J1_PastaComDBLocalAbreOBancoEConsultaOPrimeiroItem()
        {
            // The ini written next to it names SIEM.db inside the folder NovoBanco returned, so
            // ConexaoDBOPEN takes its connection from that folder.
            string pasta = Ambiente.NovoBanco();
            File.WriteAllText(Path.Combine(pasta, "DBLocal.ini"), "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(pasta, "SIEM.db"));

            DataTable itens = new ConexaoDBOPEN(TipoDB.Local, pasta)
                .Get_DS("SELECT TOP 1 * FROM Faturamento_Servico_Nota_Itens WHERE Faturamento_Servico_Nota_Itens.Nota=1;").Tables[0];

            Assert.Single(itens.Rows);
            Assert.Equal("1", itens.Rows[0]["Nota"].ToString());
            // Column 3 is read by position, so this check depends on the column order of
            // Faturamento_Servico_Nota_Itens.
            Assert.Equal("SRV001", itens.Rows[0][3].ToString());
        }

        [Fact]
        public void J1_SemArquivoEComODialogoCanceladoAConexaoAindaSeCria()
        {
            string pasta = Ambiente.NovoBanco();
            // With no DBRede.ini the constructor opens a Servidor form; this handler closes each
            // open one on the next idle, acting as a user who cancels.
            EventHandler cancelar = (s, e) =>
            {
                foreach (Form f in Application.OpenForms.OfType<Servidor>().ToArray())
                    f.Close();
            };
            Application.Idle += cancelar;
            try
            {
                new ConexaoDBOPEN(TipoDB.Rede, pasta);
            }
            finally
            {
                // Unhooked in finally so that a throwing constructor does not leave the handler
                // closing Servidor forms in later tests.
                Application.Idle -= cancelar;
            }

            // Cancelling the dialog must not write a DBRede.ini.
            Assert.False(File.Exists(Path.Combine(pasta, "DBRede.ini")));
        }

        [Fact]
        public void J8_NFeDaUmaLinhaComOEmitenteESeuEndereco()
        {
            // GeraDsEmit returns a DataSet whose EmitenteNFe table holds the emitter's fields,
            // address included, as columns of one row.
            DataTable emit = new LeNFeS.InEmitente().GeraDsEmit(Path.Combine(Ambiente.Raiz, "tests/dados/nfe.xml")).Tables["EmitenteNFe"];

            Assert.Single(emit.Rows);
            Assert.Equal("12345678000195", emit.Rows[0]["CNPJ"]);
            Assert.Equal("EMPRESA TESTE &amp; FILHOS LTDA", emit.Rows[0]["xNome"]);
            Assert.Equal("123456789110", emit.Rows[0]["IE"]);
            Assert.Equal("RUA DAS FLORES", emit.Rows[0]["xLgr"]);
            Assert.Equal("3523404", emit.Rows[0]["cMun"]);
            Assert.Equal("13250000", emit.Rows[0]["CEP"]);
        }

        [Fact]
        public void ConsultasEscalaresEParametros()
        {
            Ambiente.NovoBanco();
            var con = new ConexaoDB(TipoDB.Local);

            // A query with no matching row gives null from Exec_MAX_String and 0 from
            // Exec_MAX_Int.
            Assert.Null(con.Exec_MAX_String("SELECT Nome FROM Cad_Cliente WHERE Cad_Cliente.Código=999;"));
            Assert.Equal(0, con.Exec_MAX_Int("SELECT Código FROM Cad_Cliente WHERE Cad_Cliente.Código=999;"));

            // The ? markers are filled in order by the trailing arguments; the apostrophe and
            // ampersand in the name must come back unchanged.
            con.Exec_SQL("UPDATE Cad_Cliente SET Nome = ? WHERE Código = ?", "D'Ávila & Cia", 1);
            Assert.Equal("D'Ávila & Cia", con.Exec_MAX_String("SELECT Nome FROM Cad_Cliente WHERE Código = ?", 1));
        }
    }
}

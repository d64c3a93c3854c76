/*
 * Shows a fixed-size dialog with one text box. Pressing OK writes the trimmed text, followed by a
 * newline, over the file passed in, so that text becomes the first line that ConexaoDB(TipoDB)
 * later reads as its connection string. Cancel closes the dialog through its DialogResult and
 * leaves the file untouched.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AcessoDados
{
    /// <summary>
    /// Asks for the connection string of a database and writes it as the first line of its
    /// settings file. Cancel writes nothing.
    /// </summary>
    public class Servidor : Form
    {
        readonly string arquivo;
        readonly TextBox TboxConexao = new TextBox();

        public Servidor(string arquivo, TipoDB tipo)
        {
            this.arquivo = arquivo;
            // The title shows the enum name, e.g. "Servidor - Firebird" for TipoDB.Firebird.
            Text = "Servidor - " + tipo;
            ClientSize = new System.Drawing.Size(520, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;

            var LblConexao = new Label { Text = "String de conexão do banco de dados:", Left = 12, Top = 12, Width = 490 };
            TboxConexao.SetBounds(12, 36, 496, 22);
            var BtnOk = new Button { Text = "OK", Left = 352, Top = 72, DialogResult = DialogResult.OK };
            var BtnCancelar = new Button { Text = "Cancelar", Left = 433, Top = 72, DialogResult = DialogResult.Cancel };
            BtnOk.Click += BtnOk_Click;
            Controls.AddRange(new Control[] { LblConexao, TboxConexao, BtnOk, BtnCancelar });
            AcceptButton = BtnOk;
            CancelButton = BtnCancelar;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // WriteAllText replaces the whole file, so any later lines are lost; the dialog still
            // closes because the button carries DialogResult.OK.
            File.WriteAllText(arquivo, TboxConexao.Text.Trim() + Environment.NewLine);
        }
    }
}

/*
 * Collects a cancellation code and a reason for one note. When OK is pressed, it writes both
 * trimmed values to that note's row in Faturamento_Servico_Nota through the Firebird connection.
 * Both buttons carry DialogResult values that close the dialog, so the caller learns from
 * ShowDialog whether anything was stored.
 */
using AcessoDados;
using System;
using System.Windows.Forms;

namespace PlugNotas
{
    /// <summary>
    /// Asks for the cancellation code and reason of a note and stores them on it
    /// (CodigoCancelamento, MotivoCancelamento), which CancelaNfse then sends. OK stores and
    /// closes; Cancel closes without storing.
    /// </summary>
    public class CancelaPlug : Form
    {
        /// <summary>
        /// Compared with the Codigo column in the update; the same text also goes into the window
        /// title.
        /// </summary>
        readonly string numNfse;
        readonly TextBox TboxCodigo = new TextBox();
        readonly TextBox TboxMotivo = new TextBox();

        public CancelaPlug(string numNfse)
        {
            this.numNfse = numNfse;
            Text = "Cancelamento da NFSe " + numNfse;
            ClientSize = new System.Drawing.Size(420, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;

            var LblCodigo = new Label { Text = "Código do cancelamento:", Left = 12, Top = 12, Width = 160 };
            TboxCodigo.SetBounds(176, 10, 60, 22);
            var LblMotivo = new Label { Text = "Motivo:", Left = 12, Top = 44, Width = 160 };
            TboxMotivo.SetBounds(12, 66, 396, 22);
            var BtnOk = new Button { Text = "OK", Left = 252, Top = 110, DialogResult = DialogResult.OK };
            var BtnCancelar = new Button { Text = "Cancelar", Left = 333, Top = 110, DialogResult = DialogResult.Cancel };
            BtnOk.Click += BtnOk_Click;
            Controls.AddRange(new Control[] { LblCodigo, TboxCodigo, LblMotivo, TboxMotivo, BtnOk, BtnCancelar });
            AcceptButton = BtnOk;
            CancelButton = BtnCancelar;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // Values fill the "?" placeholders in order: code, reason, then the key. If no row
            // matches, zero rows change, no error is raised, and the returned count is ignored.
            new ConexaoDB(TipoDB.Firebird).Exec_SQL("UPDATE Faturamento_Servico_Nota SET CodigoCancelamento = ?, MotivoCancelamento = ? WHERE Codigo = ?",
                TboxCodigo.Text.Trim(), TboxMotivo.Text.Trim(), numNfse);
        }
    }
}

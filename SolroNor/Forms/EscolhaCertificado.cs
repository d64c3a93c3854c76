/*
 * Reads the current user's personal store once and keeps only certificates that have a private
 * key. It lists them by simple name and expiry date and preselects the first. List indexes map
 * straight onto the certificados array, since items are added in the same order. OK or a
 * double-click stores the selected certificate in Utils.Certificado.
 */
using SolroNor.Classes.Util;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace SolroNor.Forms
{
    /// <summary>
    /// Lists the current user's personal certificates that have a private key. OK sets
    /// Utils.Certificado to the selected one; Cancel leaves it as it was.
    /// </summary>
    public class EscolhaCertificado : Form
    {
        readonly ListBox ListaCertificados = new ListBox();
        readonly X509Certificate2[] certificados;

        public EscolhaCertificado()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            certificados = store.Certificates.Cast<X509Certificate2>().Where(c => c.HasPrivateKey).ToArray();
            store.Close();

            Text = "Escolha o Certificado Digital";
            ClientSize = new System.Drawing.Size(520, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ListaCertificados.SetBounds(12, 12, 496, 190);
            foreach (X509Certificate2 c in certificados)
                ListaCertificados.Items.Add(c.GetNameInfo(X509NameType.SimpleName, false) + "  (validade " + c.NotAfter.ToShortDateString() + ")");
            // With no certificate, the list is empty and OK leaves Utils.Certificado unchanged.
            if (certificados.Length > 0)
                ListaCertificados.SelectedIndex = 0;

            var BtnOk = new Button { Text = "OK", Left = 352, Top = 214, DialogResult = DialogResult.OK };
            var BtnCancelar = new Button { Text = "Cancelar", Left = 433, Top = 214, DialogResult = DialogResult.Cancel };
            BtnOk.Click += BtnOk_Click;
            // A double-click runs the same handler; the handler sets DialogResult itself to close
            // the form, because a ListBox has no DialogResult.
            ListaCertificados.DoubleClick += BtnOk_Click;
            Controls.AddRange(new Control[] { ListaCertificados, BtnOk, BtnCancelar });
            AcceptButton = BtnOk;
            CancelButton = BtnCancelar;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // A negative index means nothing is selected, e.g. when the list is empty.
            if (ListaCertificados.SelectedIndex >= 0)
                Utils.Certificado = certificados[ListaCertificados.SelectedIndex];
            DialogResult = DialogResult.OK;
        }
    }
}

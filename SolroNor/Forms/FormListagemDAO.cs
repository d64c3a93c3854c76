/*
 * Lists notes from the local database in a grid, filtered by emission date range and a text
 * filter, colours them by sent/authorized state, and runs the remote service calls for the
 * selected note. On load a certificate dialog is shown modally, then BuscarNotas fills the grid,
 * and date changes and Localizar refill it. Sending reads the row's XML path, signs it to a "-Ass"
 * file, gzips and base64-encodes it into JSON, and posts it with a client from GenerateClient. On
 * success it stores the access key and calls Consultar with the same client. The hidden grid
 * columns CaminhoXML, Autorizado, Enviado and ChaveAcesso hold the per-row state that the send,
 * query, PDF and export handlers read back.
 */
using AcessoDados;
using SolroNor.Classes.Util;
using SolroNor.Classes.Xml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.IO.Compression;
using SolroNor.Classes.JSON;
using Newtonsoft.Json;

namespace SolroNor.Forms
{
    public partial class FormListagemDAO : Form
    {
        /// <summary>
        /// One connection object is used by every query in this form and is also handed to each
        /// FormDAO dialog opened from here.
        /// </summary>
        ConexaoDB Conexao = new ConexaoDB(TipoDB.Local);

        public FormListagemDAO() { InitializeComponent(); }

        //CARREGAR NOTAS
        private void BuscarNotas()
        {
            // Clearing first makes each call replace the list instead of appending to it.
            DataGridView.Rows.Clear(); //LIMPA A TABELA DE NOTAS
            // Correlated subquery that resolves the seller name through the representative link
            // table. It refers to the outer faturamento_nfo row, so it only works when embedded in
            // the select below, as does the buyer subquery.
            string SqlNomeVendedor = "SELECT vendedor.Nome FROM (faturamento_nfo_representante as nfrepresent INNER JOIN Venda_Representante as vendedor ON nfrepresent.ID_Venda_Representante = vendedor.Código) WHERE nfrepresent.ID = faturamento_nfo.vendedor";
            string SqlNomeComprador = "SELECT cliente.Nome FROM (faturamento_nfo_comprador as nfcomprador INNER JOIN Cad_Cliente as cliente ON nfcomprador.ID_cad_cliente = cliente.Código) WHERE nfcomprador.ID = faturamento_nfo.comprador";
            // Dates become #MM/dd/yyyy# literals, and DateValue drops the time part of dh_emissao,
            // so a note emitted on 03/05 at 14:30 compares as 03/05 and still matches BETWEEN
            // #03/01# AND #03/05#. The filter text has single quotes doubled and is matched with
            // wildcards on both sides against the Vendedor and Comprador fields.
            string sql = "SELECT Numero, dh_emissao, dh_competencia, (" + SqlNomeVendedor + ") as Vendedor, (" + SqlNomeComprador + ") as Comprador, caminhoXML, autorizado, enviado, chaveAcesso FROM faturamento_nfo " + string.Format("WHERE (DateValue(dh_emissao) BETWEEN #{0:MM/dd/yyyy}# AND #{1:MM/dd/yyyy}#) AND (Vendedor LIKE '%{2}%' OR Comprador LIKE '%{3}%');", DataInicial.Value, DataFinal.Value, TboxFiltro.Text.Replace("'", "''"), TboxFiltro.Text.Replace("'", "''"));
            
            // The grid is filled only when exactly one table comes back; otherwise it stays empty
            // after the clear above.
            DataSet DS = Conexao.Get_DS(sql);
            //ATRIBUI TODAS AS NOTAS AO DATAGRIDVIEW
            if (DS.Tables.Count == 1)
            {
                foreach (DataRow r in DS.Tables[0].Rows)
                {
                    // Values are added by position, so their order must match the designer column
                    // order from Numero to ChaveAcesso. Competência keeps only the text before the
                    // first space. The two flags become bools by comparing with "True", so any
                    // other text becomes false.
                    DataGridView.Rows.Add(new object[] { r["Numero"].ToString(), // NUMERO NOTA
                                                         r["dh_emissao"].ToString(), // DATA EMISSÃO
                                                         r["dh_competencia"].ToString().Split(' ')[0], // DATA COMPETENCIA
                                                         r["Vendedor"].ToString(), // VENDEDOR
                                                         r["Comprador"].ToString(), // COMPRADOR
                                                         r["caminhoXML"].ToString(), // CAMINHO XML
                                                         r["autorizado"].ToString().Equals("True"), // AUTORIZADO
                                                         r["enviado"].ToString().Equals("True"), // ENVIADO
                                                         r["chaveAcesso"].ToString(),  // CHAVE ACESSO
                    });
                }

                //PINTA A COR DAS NOTAS ENVIADAS E AUTORIZADAS
                foreach (DataGridViewRow r in DataGridView.Rows)
                {
                    // Each cell holds a boxed bool set just above, so Equals(true) compares
                    // values. Sent and authorized rows turn green, sent but not authorized rows
                    // turn orange, and unsent rows turn red.
                    if (r.Cells["Enviado"].Value.Equals(true))
                    {
                        if (r.Cells["Autorizado"].Value.Equals(true))
                            r.DefaultCellStyle.BackColor = Color.FromArgb(192, 255, 192);
                        else
                            r.DefaultCellStyle.BackColor = Color.FromArgb(255, 224, 192);
                    }
                    else
                        r.DefaultCellStyle.BackColor = Color.FromArgb(255, 192, 192);
                }
            }
            // Removes the default selection of the first row, so handlers that need a selection
            // ask the user to pick a note.
            DataGridView.ClearSelection();
        }

        private string CriarGzip(string arquivo)
        {
            FileInfo fileToCompress = new FileInfo(arquivo);
            FileInfo compressedFile = new FileInfo(fileToCompress.FullName + ".gz");

            using (FileStream originalFileStream = fileToCompress.OpenRead())
            {
                using (FileStream compressedFileStream = compressedFile.Create())
                {
                    // leaveOpen is true so compressedFileStream stays usable after this GZipStream
                    // is disposed. Disposing it writes the gzip trailer, so the read-back below
                    // has to come after this block.
                    using (GZipStream compressionStream = new GZipStream(compressedFileStream, CompressionMode.Compress, true))
                    {
                        try
                        {

                            originalFileStream.CopyTo(compressionStream);
                        }
                        catch (Exception ex)
                        {
                            // A copy failure is only written to the console, and the method still
                            // returns whatever was compressed up to that point.
                            Console.WriteLine(ex.Message);
                        }
                    }

                    // Rewinds and reads the whole .gz back. For example, 4,000 compressed bytes
                    // give 1,334 groups of three, which is 5,336 base64 characters.
                    compressedFileStream.Position = 0;
                    var buffer = new byte[compressedFileStream.Length];
                    compressedFileStream.Read(buffer, 0, buffer.Length);
                    return Convert.ToBase64String(buffer);
                }
            }
        }

        /// <summary>
        /// Builds a client that presents Utils.Certificado as its TLS client certificate and also
        /// sends that certificate's public part in a header. The caller owns the client and must
        /// dispose it.
        /// </summary>
        private HttpClient GenerateClient()
        {
            var handler = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual,
                ClientCertificates =
                {
                    Utils.Certificado
                }
            };
            var client = new HttpClient(handler);
            client.DefaultRequestHeaders.Add("X-SSL-Client-Cert", Convert.ToBase64String(Utils.Certificado.Export(X509ContentType.Cert)));
            // Uses the first address DNS returns for this host name, which can be IPv4 or IPv6
            // depending on the resolution order.
            client.DefaultRequestHeaders.Add("X-Forwarded-For", Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].ToString());
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));

            return client;
        }

        /// <summary>
        /// Looks up the stored access key and queries its status. When the document is found, it
        /// saves the returned XML and marks the note authorized. diretorioXml is a directory.
        /// </summary>
        private void Consultar(int idNota, string diretorioXml, HttpClient inheritedClient = null)
        {
            HttpClient client;
            // Isso garante que o client criado aqui será destruido ao fim do processo.
            
            if (inheritedClient == null)
            {
                // A client is built here only when the caller did not pass one. BtnEnviar_Click
                // passes its own client, so the request reuses that client and leaves disposal to
                // it.
                client = GenerateClient();
            } 
            else
            {
                client = inheritedClient;
            }

            try
            {
                // idNota is formatted as an integer, so it needs no quoting. The key read here is
                // the one the send handler stores after a successful post.
                string chave = Conexao.Exec_MAX_String(String.Format("SELECT chaveAcesso FROM faturamento_nfo WHERE Numero = {0}", idNota));

                // The response body is parsed whatever the HTTP status code is; only
                // StatusProcessamento chooses the branch below.
                var response = client.GetAsync($"{Properties.Settings.Default.SolroNor_Servico}/API/solronor/{chave}").GetAwaiter().GetResult();
                string result = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                var nfo = JsonConvert.DeserializeObject<CreatedNfo>(result);

                string mensagem = "";
                switch (nfo.StatusProcessamento)
                {
                    case "DOCUMENTO_LOCALIZADO":
                        // The temporary gzip is named after the note number and the final XML
                        // after the access key, both inside diretorioXml. For example, note 15
                        // writes "15_Consulta.gz" and then "<key>.xml".
                        string NFoGZipPath = (diretorioXml + String.Format(@"\{0}_Consulta.gz", idNota));
                        string NFoXmlPath = (diretorioXml + @"\" + chave + ".xml");

                        // The service returns the XML gzipped and base64-encoded. The bytes go to
                        // disk first and are then decompressed from that file.
                        byte[] ret = Convert.FromBase64String(nfo.SolroNorXmlGZip); // CONVERTE O GZIP EM UM ARRAY DE BYTES, PARA GERAR UM ARQUIVO
                        using (FileStream file = File.Create(NFoGZipPath)) //CRIA UM ARQUIVO TEMPORÁRIO DE GZIP
                            file.Write(ret, 0, ret.Length);

                        //DESCOMPACTA O XML
                        using (FileStream originalFileStream = File.OpenRead(NFoGZipPath))
                        {
                            using (FileStream decompressedFileStream = File.Create(NFoXmlPath))
                            {
                                using (GZipStream decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                                {
                                    decompressionStream.CopyTo(decompressedFileStream);
                                }
                            }
                        }
                        // Only the decompressed XML remains once the temporary gzip is removed.
                        File.Delete(NFoGZipPath); //EXCLUI O ARQUIVO GZIP

                        //ATUALIZA NO CADASTRO DE NOTAS
                        Conexao.Exec_SQL(String.Format("UPDATE faturamento_nfo SET autorizado = true, caminhoXML = '{0}' WHERE Numero = {1}", NFoXmlPath.Replace("'", "''"), idNota));

                        mensagem = "NFo autorizada com sucesso! " + Environment.NewLine + Environment.NewLine + " Gzip XML retornado: [" + NFoXmlPath + "]";
                        break;

                    case "NENHUM_DOCUMENTO_LOCALIZADO":
                        mensagem = "NFo não localizada com a chave [" + chave + "]";
                        break;

                    case "REJEICAO":
                        // Errors are listed from 1, with the complement after a bar when it is
                        // present. The note is then marked not sent, so it shows red on the next
                        // reload.
                        mensagem = "NFo [" + chave + "] rejeitada: " + Environment.NewLine + Environment.NewLine;

                        if (nfo.Erros.Count > 0)
                            for (int i = 0; i < nfo.Erros.Count; i++)
                                mensagem += string.Format("[{0}] - {1} {2}", i + 1, nfo.Erros[i].Descricao, !String.IsNullOrEmpty(nfo.Erros[i].Complemento) ? "| " + nfo.Erros[i].Complemento : "") + Environment.NewLine + Environment.NewLine;

                        //ATUALIZA SITUAÇÃO PARA NÃO ENVIADO
                        Conexao.Exec_SQL(String.Format("UPDATE faturamento_nfo SET enviado = false WHERE Numero = {0}", idNota));
                        break;

                    default:
                        // An unrecognized status shows the raw response body after the status
                        // text.
                        mensagem = "[" + nfo.StatusProcessamento + "] - " + result;
                        break;
                }

                // Shown for every status branch, including the successful one.
                MessageBox.Show(mensagem, "Resultado", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception e)
            {
                // Any failure here, whether HTTP, JSON, file or database, is rethrown with a
                // prefix and only the inner message.
                throw new Exception("Falha na consulta da NFo:\n\n" + e.Message);
            } 
            finally
            {
                // Only a client created in this call is disposed; a client passed in stays open
                // for its caller.
                if (inheritedClient == null)
                    client.Dispose();
            }
        }

        //EVENTOS

        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if(e.RowIndex >= 0)
            {
                // Column 0 is Numero. Single full-row selection makes SelectedRows[0] the row that
                // was double-clicked.
                FormDAO form = new FormDAO(this.Conexao, DataGridView.SelectedRows[0].Cells[0].Value.ToString());
                form.ShowDialog();
            }
        }

        private void FormListagemDAO_Load(object sender, EventArgs e)
        {
            // Shown modally before the first load, so it closes before the grid is filled or any
            // button can be used.
            EscolhaCertificado escolha = new EscolhaCertificado();
            escolha.ShowDialog();

            // Selects the first filter option ("Cliente") so the list never starts with nothing
            // selected.
            CBoxFiltro.SelectedIndex = 0;
            BuscarNotas();
        }

        private void BtnLocalizar_Click(object sender, EventArgs e)
        {
            BuscarNotas();
        }

        private void BtnNovaNota_Click(object sender, EventArgs e)
        {
            // Opens the note dialog with an empty number instead of a selected row's number.
            FormDAO form = new FormDAO(this.Conexao, "");
            form.ShowDialog();
        }

        private void BtnEnviar_Click(object sender, EventArgs e)
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                try
                {
                    var linha = DataGridView.SelectedRows[0];
                    // The hidden column holds the unsigned XML path. The signed copy uses the same
                    // path with every ".xml" replaced, so "nota.xml" becomes "nota-Ass.xml".
                    var caminhoXml = linha.Cells["CaminhoXML"].Value.ToString();

                    string XmlNotaAssinada = caminhoXml.Replace(".xml", "-Ass.xml");

                    //DESERILIZA AS INFORMAÇÕES
                    Classes.Xml.DAO nota; 
                    // The note is deserialized only to read its Id, used as the signature
                    // reference, and NDAO, used after a successful send.
                    using (System.IO.Stream reader = new System.IO.FileStream(caminhoXml, FileMode.Open))
                    {
                        XmlSerializer serializador = new XmlSerializer(typeof(Classes.Xml.DAO));
                        nota = (Classes.Xml.DAO)serializador.Deserialize(reader);
                    }

                    //ASSINA O XML E SALVA COM O NOME -Ass
                    Utils.AssinarDocumento(caminhoXml, XmlNotaAssinada, "#" + nota.InfDAO.Id);

                    //ENVIA A NOTA
                    using (var client = GenerateClient())
                    {
                        // The signed file, not the original, is the one gzipped and base64-encoded
                        // into the request body.
                        Classes.JSON.EnvioNfo envio = new Classes.JSON.EnvioNfo(CriarGzip(XmlNotaAssinada));
                        string jsonFormatado = JsonConvert.SerializeObject(envio); // A INFORMAÇÃO DO ARQUIVO GZIP SERÁ INSERIDA NO JSON DE ENVIO            
                        var content = new StringContent(jsonFormatado);
                        // StringContent defaults to text/plain, so the content type is replaced
                        // with JSON.
                        content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                        var response = client.PostAsync(Properties.Settings.Default.SolroNor_Servico + "/API/solronor", content).GetAwaiter().GetResult(); //ENVIA O JSON CONTENDO O XML
                        string result = response.Content.ReadAsStringAsync().Result;

                        if (response.IsSuccessStatusCode)
                        {
                            var nfo = JsonConvert.DeserializeObject<Classes.JSON.CreatedNfo>(result);
                            string mensagem = "";
                            // The message gathers alerts, then errors. It is shown only for
                            // PROCESSADO_COM_ERROS, so any other status leaves it unused.
                            if (nfo.Alertas.Count > 0)
                            {
                                mensagem += "Alertas:" + Environment.NewLine;
                                for (int i = 0; i < nfo.Alertas.Count; i++)
                                    mensagem += string.Format("[{0}] - {1}", i + 1, nfo.Alertas[i].Descricao + Environment.NewLine);
                            }

                            mensagem += Environment.NewLine;

                            if (nfo.Erros.Count > 0)
                            {
                                mensagem += "Erros:"+ Environment.NewLine;
                                for (int i = 0; i < nfo.Erros.Count; i++)
                                    mensagem += string.Format("[{0}] - {1} {2}", i + 1, nfo.Erros[i].Descricao, !String.IsNullOrEmpty(nfo.Erros[i].Complemento) ? "| " + nfo.Erros[i].Complemento : "") + Environment.NewLine + Environment.NewLine;
                            }

                            switch (nfo.StatusProcessamento)
                            {
                                case "PROCESSADO_COM_SUCESSO":
                                    //ATUALIZA CONFIRMAÇÃO DE ENVIO E SALVA CHAVEACESSO; 
                                    int Numero = int.Parse(nota.InfDAO.NDAO);
                                    // The key and the sent flag are saved before querying because
                                    // Consultar reads chaveAcesso from the database by number. The
                                    // query reuses this client and does not dispose it. NDAO must
                                    // parse as an integer equal to the row's Numero.
                                    Conexao.Exec_SQL(String.Format("UPDATE faturamento_nfo SET enviado = true, chaveAcesso = '{0}' WHERE Numero = {1}", (nfo.ChaveAcesso ?? "").Replace("'", "''"), Numero));
                                    Consultar(Numero, Path.GetDirectoryName(caminhoXml), client);
                                    break;
                                case "PROCESSADO_COM_ERROS":
                                    MessageBox.Show(mensagem, "Resposta", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                            }
                        }
                        else
                        {
                            // For 400, the body goes through DeserializeObject and a cast to
                            // BadRequestNfo. If either throws, the status code and raw body are
                            // raised, as they are for every other failing status.
                            if (response.StatusCode == HttpStatusCode.BadRequest) //OCORREU UM ERRO DA SEFAZ
                            {
                                try
                                {
                                    var badRequest = (BadRequestNfo)JsonConvert.DeserializeObject(result);
                                }
                                catch
                                {
                                    throw new Exception(String.Format("[Código: {0}] | Json: [{1}]", response.StatusCode, result));
                                }
                            }
                            else
                                throw new Exception(String.Format("[Código: {0}] | Json: [{1}]", response.StatusCode, result));
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Rethrown with a prefix. Nothing in this handler catches it, so it leaves the
                    // Click event.
                    throw new Exception("Falha no envio da NFo:\n\n" + exception.Message);
                }
            }
        }

        private void BtnConsultar_Click(object sender, EventArgs e)
        {
            // The number comes from column 0 and the directory from the hidden XML path, so the
            // queried XML is written beside the existing one.
            if (DataGridView.SelectedRows.Count > 0 && DataGridView.SelectedRows[0].Index != -1)
                Consultar(int.Parse(DataGridView.SelectedRows[0].Cells[0].Value.ToString()), Path.GetDirectoryName(DataGridView.SelectedRows[0].Cells["CaminhoXML"].Value.ToString()));
            else MessageBox.Show("Selecione uma nota para consultar!", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Every date change reloads the grid at once, as does a change to the final date below.
        /// </summary>
        private void DataInicial_ValueChanged(object sender, EventArgs e)
        {
            BuscarNotas();
        }

        private void DataFinal_ValueChanged(object sender, EventArgs e)
        {
            BuscarNotas();
        }

        private void BtnConsultaPDFGov_Click(object sender, EventArgs e)
        {
            // In period mode, every row currently in the grid, meaning the current filter result,
            // opens one browser tab with its access key. A row that has no key yet gets an empty
            // chave.
            if (CkboxExportaPeriodo.Checked)
            {
                var resposta = MessageBox.Show("O gerenciador foi configurado para consultar o PDF de todas as notas do período." + "\n\n" + "Essa operação abrirá várias guias em seu navegador, podendo causar lentidão." + "\n\n" + "Deseja continuar?", "Aviso", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (resposta == DialogResult.Yes)
                    foreach (DataGridViewRow linha in DataGridView.Rows)
                    {
                        Process.Start(string.Format("{0}/consultapublica?chave={1}", Properties.Settings.Default.SolroNor_Servico, linha.Cells["ChaveAcesso"].Value));
                    }
            }
            else
            {
                // Needs exactly one selected row; the grid allows at most one because MultiSelect
                // is off.
                if(DataGridView.SelectedRows.Count == 1 && DataGridView.SelectedRows[0].Index != -1)
                {
                    Process.Start(string.Format("{0}/consultapublica?chave={1}", Properties.Settings.Default.SolroNor_Servico, DataGridView.SelectedRows[0].Cells["ChaveAcesso"].Value));
                }
                else MessageBox.Show("Selecione uma nota!", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void BtnExportarXML_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();

            // Nothing is copied or opened when the folder dialog is cancelled.
            if (folderBrowser.ShowDialog() == DialogResult.OK)
            {
                bool abrirPasta = false;
                // Period mode exports the XML of every listed note; otherwise only the selected
                // note's XML is exported.
                if (CkboxExportaPeriodo.Checked)
                {
                    List<string> caminhos = new List<string>();
                    foreach (DataGridViewRow linha in DataGridView.Rows)
                    {
                        caminhos.Add(linha.Cells["CaminhoXML"].Value.ToString());
                    }
                    ExportaXML(caminhos.ToArray(), folderBrowser.SelectedPath);
                    abrirPasta = true;
                }
                else
                {
                    if (DataGridView.SelectedRows.Count == 1 && DataGridView.SelectedRows[0].Index != -1)
                    {
                        ExportaXML(DataGridView.SelectedRows[0].Cells["CaminhoXML"].Value.ToString(), folderBrowser.SelectedPath);
                        abrirPasta = true;
                    }
                    else MessageBox.Show("Selecione uma nota para exportar!", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                if(abrirPasta)
                {
                    // Explorer opens only after an export was attempted, not when the user was
                    // asked to select a note.
                    Process.Start("explorer.exe", folderBrowser.SelectedPath);
                }
            }
        }

        /// <summary>
        /// Copies the notes in grid order; the first failing copy stops the remaining ones.
        /// </summary>
        private void ExportaXML(string[] caminhos, string diretorioFinal)
        {
            foreach(string caminho in caminhos)
            {
                ExportaXML(caminho, diretorioFinal);
            }
        }

        private void ExportaXML(string caminho, string diretorioFinal)
        {
            // The copy keeps the source file name. File.Copy without overwrite throws when that
            // name already exists in the folder, so exporting the same note twice into one folder
            // fails.
            File.Copy(caminho, diretorioFinal + "\\" + Path.GetFileName(caminho));
        }
    }
}

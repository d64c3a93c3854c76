/*
 * Sends, queries, cancels and downloads service invoices through a JSON HTTP API and mirrors each
 * outcome into the Faturamento_Servico_Nota table. Callers set StrEndereco and StrToken before the
 * first call, because whichever operation runs first gives the shared static HttpClient its base
 * address and x-api-key header, and no later call changes them. Each operation creates a new mySQL
 * ConexaoDB, clears retorno, issues its request, then leaves a readable summary in retorno and the
 * raw response in resultadosEnvio; the methods return nothing, so callers read those static
 * fields. EnviaNfse stores the returned document id, ConsultaNfse reads the status, and
 * CancelaNfse stores a cancellation protocol that makes later ConsultaNfse calls use the
 * cancellation-status route. Payloads, query responses and PDFs are saved under a per-number
 * folder beside the executable.
 */
using AcessoDados;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace PlugNotas
{
    public static class OperacoesNfse
    {
        /// <summary>
        /// SQL text of the statement about to run; each method overwrites it before every Exec_SQL
        /// call.
        /// </summary>
        private static string StrSelecao;
        /// <summary>
        /// Base URL used both as the client's BaseAddress and as the prefix of every request;
        /// ConsultaNfse also compares it with the production address.
        /// </summary>
        public static string StrEndereco;
        /// <summary>
        /// Sent as the x-api-key header only during the one-time client setup, so a token changed
        /// after the first call is not picked up.
        /// </summary>
        public static string StrToken;
        /// <summary>
        /// Read only in ConsultaNfse, to decide whether the dps number is also written to the Nota
        /// column.
        /// </summary>
        public static bool IsAmbienteNacional;
        /// <summary>
        /// Replaced at the start of every operation; if the constructor throws, the exception is
        /// swallowed and the previous instance, or null on the very first call, is used.
        /// </summary>
        private static ConexaoDB ConexaoDB;

        private static readonly HttpClient client = new HttpClient(); //manter http client estatico para reutilizar o DNS caso precise.
        /// <summary>
        /// Null properties are left out of outgoing JSON, and response keys with no matching member
        /// are ignored during deserialization.
        /// </summary>
        private static readonly JsonSerializerSettings configs = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, MissingMemberHandling = MissingMemberHandling.Ignore };
        /// <summary>
        /// Last HTTP response of any operation; each request replaces it.
        /// </summary>
        public static HttpResponseMessage resultadosEnvio = new HttpResponseMessage();
        /// <summary>
        /// Result text for the caller; emptied at the start of each operation and filled only after
        /// a response with content has been read.
        /// </summary>
        public static string retorno = "";

        /// <summary>
        /// Root for saved files; the NFSe\NFSe{number}\ subfolders are created beneath the entry
        /// executable's directory.
        /// </summary>
        private static string DiretorioSIEM = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        /// <summary>
        /// Backslashes are doubled, then single quotes are doubled, for a single-quoted MySQL
        /// literal: a'b\c becomes a''b\\c. Null stays null.
        /// </summary>
        private static string EscapaSql(string valor)
        {
            return valor == null ? null : valor.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Null becomes the bare keyword NULL; any other value is formatted with the invariant
        /// culture, escaped and quoted, so 15 becomes '15'.
        /// </summary>
        private static string ValorSql(object valor)
        {
            return valor == null ? "NULL" : "'" + EscapaSql(Convert.ToString(valor, CultureInfo.InvariantCulture)) + "'";
        }

        /// <summary>
        /// Serializes the list, saves it to disk and posts it to /nfse; on HTTP 200 the first
        /// returned document id is saved and the row whose Codigo equals numNfse is flagged
        /// Bloqueado. numNfse goes unquoted into the WHERE clause and into file names, so it is
        /// expected to be the numeric Codigo.
        /// </summary>
        public static async void EnviaNfse(List<Nfse> nota, string numNfse)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.mySQL);
            }
            catch { }
            retorno = "";
            //converter objeto de envio em json
            string jsonString = JsonConvert.SerializeObject(nota, configs);
            Console.WriteLine(jsonString);

            //salvando arquivo
            Directory.CreateDirectory(DiretorioSIEM+"\\NFSe\\NFSe" + numNfse + "\\");
            // WriteAllText replaces any earlier file for the same number, so only the latest
            // payload is kept.
            File.WriteAllText(DiretorioSIEM +"\\NFSe\\NFSe" + numNfse + "\\JSON_Nota_" + numNfse + ".txt", jsonString);

            //Fazendo o envio
            var httpContent = new StringContent(jsonString, Encoding.UTF8, "application/json");
            // Only the first operation to reach this point configures the client; each request
            // still passes the full URL built from StrEndereco.
            if (client.BaseAddress == null)
            {
                //configuração headers 1 vez apenas
                client.BaseAddress = new Uri(StrEndereco);
                client.DefaultRequestHeaders.Add("x-api-key", StrToken);
            }
            // Blocks until the response arrives; exceptions from the post are not caught in this
            // method.
            resultadosEnvio = client.PostAsync(StrEndereco + "/nfse", httpContent).GetAwaiter().GetResult();

            if (resultadosEnvio.Content != null)
            {

                //formatar a resposta recebida.
                string stringResposta = await resultadosEnvio.Content.ReadAsStringAsync();
                Console.WriteLine("JSON retornado do envio: " + stringResposta + " \n -----------------------------------");


                // Only 200 counts as success; any other status, including other 2xx codes, takes
                // the error branch.
                if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    RespostaOK resposta = JsonConvert.DeserializeObject<RespostaOK>((stringResposta), configs);
                    retorno = "Sucesso: " + resposta.message + "\n\n" + stringResposta;

                    // Only documents[0] is read. Flags in this table use -1 for set and 0 for
                    // cleared, as the other updates show.
                    StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.documentId = '{EscapaSql(resposta.documents[0].id)}', Faturamento_Servico_Nota.Bloqueado = -1 WHERE (((Faturamento_Servico_Nota.Codigo)={numNfse}))";
                    ConexaoDB.Exec_SQL(StrSelecao);
                }
                else
                {
                    try
                    {
                        RespostaErro resposta = JsonConvert.DeserializeObject<RespostaErro>((stringResposta), configs);
                        // Newtonsoft escapes real line breaks as \r\n inside JSON strings, so any
                        // CRLF in a text field shows this fixed message instead of the API's error
                        // text.
                        if(jsonString.Contains("\\r\\n"))
                        {
                            retorno = "Erro: " + "Quebras de linha foram encontradas no serviço, remova e tente novamente.\n\n" + (jsonString);
                        }
                        else
                        {
                            retorno = "Erro: " + resposta.error.message + "\n\n" + (jsonString);
                        }
                    }
                    catch
                    {
                        retorno = "Erro: " + stringResposta + "\n\n" + (jsonString);
                    }
                }
                // Appended in every branch, so error messages carry the sent JSON twice.
                retorno += "\n\nJSON Enviado:\n\n" + (jsonString);
            }

        }
        /// <summary>
        /// Queries the document status, or, when the row already has a cancellationProtocol, the
        /// cancellation status; consultaCancelar records which route was used so the body is parsed
        /// as the matching type.
        /// </summary>
        public static async void ConsultaNfse(string documentId, string numNfse)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.mySQL);
            }
            catch { }
            retorno = "";

            if (client.BaseAddress == null)
            {
                //configuração headers 1 vez apenas
                client.BaseAddress = new Uri(StrEndereco);
                client.DefaultRequestHeaders.Add("x-api-key", StrToken);
            }

            // Buscar dados para consultar
            StrSelecao = $"SELECT cancellationProtocol FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo = {numNfse};";
            // The protocol is written by CancelaNfse; null or empty means no cancellation has been
            // requested for this row.
            string protocoloCancelamento = ConexaoDB.Exec_MAX_String(StrSelecao);

            bool consultaCancelar = false;

            if (protocoloCancelamento != null && protocoloCancelamento != "")
            {
                //Consultar NFSe cancelando
                resultadosEnvio = client.GetAsync(StrEndereco + "/nfse/cancelar/status/" + protocoloCancelamento).GetAwaiter().GetResult();
                Console.WriteLine(resultadosEnvio);
                consultaCancelar = true;
            }
            else
            {
                //Consultar NFSe normal
                resultadosEnvio = client.GetAsync(StrEndereco + "/nfse/" + documentId).GetAwaiter().GetResult();
                Console.WriteLine(resultadosEnvio);
            }

            //pegando a resposta string
            if (resultadosEnvio.Content != null)
            {
                //formatar a resposta recebida.
                string stringResposta = await resultadosEnvio.Content.ReadAsStringAsync();
                Console.WriteLine(stringResposta);

                //salvando arquivo
                Directory.CreateDirectory(DiretorioSIEM + "\\NFSe\\NFSe" + numNfse + "\\");
                // Saved before the status check, so error bodies are kept too; each query
                // overwrites the previous file.
                File.WriteAllText(DiretorioSIEM +"\\NFSe\\NFSe" + numNfse + "\\JSON_Nota_" + numNfse + "_Consulta.txt", stringResposta);

                if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.OK && consultaCancelar == false)
                {
                    //Retorno Nfse
                    RetornoConsulta nfseConsultada = JsonConvert.DeserializeObject<RetornoConsulta>((stringResposta), configs);

                    retorno = "--- CONSULTA NFSE --- " + "\n Protocolo: " + nfseConsultada.protocol
                        + "\n Status: " + nfseConsultada.status + "\n Id: " + nfseConsultada.id + "\n Numero Nfse: " + nfseConsultada.numeroNfse
                        + "\n Codigo Verificação: " + nfseConsultada.codigoVerificacao + "\n Tipo Autorizacao: " + nfseConsultada.tipoAutorizacao;


                    // Status strings are compared exactly and case-sensitively; a status other
                    // than the four handled below leaves the database untouched.
                    if (nfseConsultada.status.Equals("CONCLUIDO"))
                    {
                        // With IsAmbienteNacional true, dps.numero 15, numeroNfse 88 and numNfse
                        // 7, this yields UPDATE Faturamento_Servico_Nota SET Autorizado = -1, Nota
                        // = '15', NumeroNfse = '88' WHERE Codigo = 7; otherwise the Nota
                        // assignment is omitted.
                        StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Autorizado = -1, {(IsAmbienteNacional && nfseConsultada.dps != null ? $"Nota = {ValorSql(nfseConsultada.dps.numero)}, " : "")}NumeroNfse = {ValorSql(nfseConsultada.numeroNfse)} WHERE Codigo = {numNfse}";
                        ConexaoDB.Exec_SQL(StrSelecao);
                    }
                    if (nfseConsultada.status.Equals("REJEITADO"))
                    {
                        // Clears the Bloqueado flag that EnviaNfse set on success.
                        StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Bloqueado = 0 WHERE (((Faturamento_Servico_Nota.Codigo)={numNfse}))";
                        ConexaoDB.Exec_SQL(StrSelecao);

                        // error or retorno may be absent from the response; the resulting
                        // NullReferenceException is caught and only logged. When both messages
                        // exist, the raw response is appended twice.
                        try
                        {
                            if (nfseConsultada.error.message != null)
                                retorno += "\n Mensagem: " + nfseConsultada.error.message + "\n\n" + stringResposta;
                        }
                        catch
                        {
                            Console.WriteLine("Sem mensagem de Erro");
                        }

                        try
                        {
                            if (nfseConsultada.retorno.mensagemRetorno != null)
                                retorno += "\n Mensagem Retorno: " + nfseConsultada.retorno.mensagemRetorno + "\n\n" + stringResposta;
                        }
                        catch
                        {
                            Console.WriteLine("Sem mensagem de Retorno");
                        }
                    }
                    // Only Cancelado is set here; Autorizado keeps its current value.
                    if(nfseConsultada.status.Equals("CANCELADO") || nfseConsultada.status.Equals("DENEGADO"))
                    {
                        //Nfse denegada
                        StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Cancelado = -1 WHERE (((Faturamento_Servico_Nota.Codigo)={numNfse}))";
                        ConexaoDB.Exec_SQL(StrSelecao);
                    }
                }
                else if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.OK & consultaCancelar == true)
                {
                    //Nfse cancelando
                    RetornoCancelar nfseConsultada = JsonConvert.DeserializeObject<RetornoCancelar>(stringResposta, configs);

                    retorno = "--- CONSULTA NFSE --- " + "\n Mensagem: " + nfseConsultada.message + "\n Resposta: " + nfseConsultada.data.response
                        + "\n Data: " + nfseConsultada.data.date + "\n Protocolo: " + nfseConsultada.data.protocol + "\n Status: " + nfseConsultada.data.status;


                    // With a status present, it is handled normally. With no status, the
                    // production address takes the warning branch, while any other address falls
                    // through to the else branch and treats the note as cancelled.
                    if (nfseConsultada.data.status != null || StrEndereco.Equals("https://api.plugnotas.com.br"))
                    {
                        if (nfseConsultada.data.status != null)
                        {
                            if (nfseConsultada.data.status.Equals("CONCLUIDO"))
                            {
                                // Sets Autorizado back to -1, undoing the 0 written by
                                // CancelaNfse, together with Cancelado.
                                StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Autorizado = -1, Faturamento_Servico_Nota.Cancelado = -1 WHERE (((Faturamento_Servico_Nota.Codigo)={numNfse}))";
                                ConexaoDB.Exec_SQL(StrSelecao);

                                // Shows a modal dialog, so this path needs an interactive desktop
                                // session and waits for the user's answer.
                                int qntFinanceiro = ConexaoDB.Exec_MAX_Int($"SELECT COUNT(Numerico) FROM Financeiro_Movimento WHERE Codigo_NF_Servico = {numNfse};");
                                if (qntFinanceiro > 0)
                                {
                                    //Perguntar se deseja desvincular
                                    DialogResult resultado = MessageBox.Show($"Atenção:\n\nNFSe Cancelada, mas existem {qntFinanceiro} movimentos financeiros vinculados à essa nota fiscal.\n\nDeseja estornar esses movimentos?", "Aviso", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                                    if (resultado == DialogResult.Yes)
                                    {
                                        //Sim
                                        StrSelecao = $"DELETE FROM Financeiro_Movimento WHERE Codigo_NF_Servico = {numNfse};";
                                        ConexaoDB.Exec_SQL(StrSelecao);
                                    }
                                }
                            }
                            if (nfseConsultada.data.status.Equals("REJEITADO"))
                            {
                                // A rejected cancellation restores Autorizado to -1;
                                // cancellationProtocol is kept, so later queries still go to the
                                // cancellation-status route.
                                StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Autorizado = -1 WHERE (((Faturamento_Servico_Nota.Codigo)={numNfse}))";
                                ConexaoDB.Exec_SQL(StrSelecao);

                                retorno += "\n Mensagem: " + nfseConsultada.message + "\n\n" + stringResposta;
                            }
                        }
                        else
                        {
                            retorno += "\n\nAtenção: \nInformação de STATUS não localizada. Isso pode indicar que a Nota Fiscal emitida foi utilizada para HOMOLOGAÇÃO da empresa.\n\nVerifique se a Nota Fiscal emitida se encontra no site da prefeitura e tente novamente!";
                        }
                    }
                    else
                    {
                        //Cancelada Nacional
                        StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Autorizado = -1, Faturamento_Servico_Nota.Cancelado = -1 WHERE (((Faturamento_Servico_Nota.Codigo)={numNfse}))";
                        // Reached only when the status is missing and StrEndereco is not the
                        // production address; this repeats the concluded-cancellation update and
                        // prompt.
                        ConexaoDB.Exec_SQL(StrSelecao);

                        int qntFinanceiro = ConexaoDB.Exec_MAX_Int($"SELECT COUNT(Numerico) FROM Financeiro_Movimento WHERE Codigo_NF_Servico = {numNfse};");
                        if (qntFinanceiro > 0)
                        {
                            //Perguntar se deseja desvincular
                            DialogResult resultado = MessageBox.Show($"Atenção:\n\nNFSe Cancelada, mas existem {qntFinanceiro} movimentos financeiros vinculados à essa nota fiscal.\n\nDeseja estornar esses movimentos?", "Aviso", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                            if (resultado == DialogResult.Yes)
                            {
                                //Sim
                                StrSelecao = $"DELETE FROM Financeiro_Movimento WHERE Codigo_NF_Servico = {numNfse};";
                                ConexaoDB.Exec_SQL(StrSelecao);
                            }
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Same fallback as in EnviaNfse: a body that is not a RespostaErro, or one
                        // without an error member, is shown raw.
                        RespostaErro resposta = JsonConvert.DeserializeObject<RespostaErro>((stringResposta), configs);
                        retorno = "--- CONSULTA NFSE --- " + "\n Erro: " + resposta.error.message + "\n\n" + (stringResposta);
                    }
                    catch
                    {
                        retorno = "--- CONSULTA NFSE --- " + "\n Erro: " + stringResposta;
                    }
                }
            }
        }
        /// <summary>
        /// Posts a cancellation request for documentId; on HTTP 200 it stores the returned protocol
        /// and sets Autorizado to 0, leaving the final state to ConsultaNfse. informaCodigo true
        /// sends a code and reason from the database as the body; false posts no body.
        /// </summary>
        public static async void CancelaNfse(string documentId, string numNfse, bool informaCodigo)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.mySQL);
            }
            catch { }
            retorno = "";

            if (client.BaseAddress == null)
            {
                //configuração headers 1 vez apenas
                client.BaseAddress = new Uri(StrEndereco);
                client.DefaultRequestHeaders.Add("x-api-key", StrToken);
            }

            //Fazendo o envio de cancelamento
            if (informaCodigo == true)
            {
                //Apenas Nfse Nacional

                DataRow dr = ConexaoDB.Get_DS($"SELECT CodigoCancelamento, MotivoCancelamento FROM Faturamento_Servico_Nota WHERE Codigo = {numNfse} AND Serie = '0';").Tables[0].Rows[0];

                CancelarBody cancelar = new CancelarBody
                {
                    codigo = dr[0].ToString(),
                    motivo = dr[1].ToString()
                };
                //converter objeto de envio em json
                string json = JsonConvert.SerializeObject(cancelar, configs).Replace(@"\r\n", "");


                StringContent body = new StringContent(json);
                // StringContent defaults to text/plain with a UTF-8 charset; only the media type
                // is changed here, so the charset is kept.
                body.Headers.ContentType.MediaType = "application/json";
                resultadosEnvio = client.PostAsync(StrEndereco + "/nfse/cancelar/" + documentId, body).GetAwaiter().GetResult();
            }
            else
            {
                //Todas
                resultadosEnvio = client.PostAsync(StrEndereco + "/nfse/cancelar/" + documentId, null).GetAwaiter().GetResult();
            }

            Console.WriteLine(resultadosEnvio);


            if (resultadosEnvio.Content != null)
            {
                //formatar a resposta recebida.
                string stringResposta = await resultadosEnvio.Content.ReadAsStringAsync();
                Console.WriteLine(stringResposta);

                if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    RetornoCancelar nfseCancelada = JsonConvert.DeserializeObject<RetornoCancelar>((stringResposta), configs);

                    retorno = "--- CANCELAR NFSE --- " + "\n Mensagem: " + nfseCancelada.message + "\n Protocolo: " + nfseCancelada.data.protocol;

                    // Storing the protocol is what switches later ConsultaNfse calls to the
                    // cancellation-status route.
                    StrSelecao = $"UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.cancellationProtocol = '{EscapaSql(nfseCancelada.data.protocol)}', Faturamento_Servico_Nota.Autorizado = 0 WHERE (((Faturamento_Servico_Nota.Codigo)={numNfse}))";
                    ConexaoDB.Exec_SQL(StrSelecao);
                }
                else
                {
                    try
                    {
                        RespostaErro resposta = JsonConvert.DeserializeObject<RespostaErro>((stringResposta), configs);
                        retorno = "--- CANCELAR NFSE --- " + "\n Erro: " + resposta.error.message + "\n\n" + (stringResposta);
                    }
                    catch
                    {
                        // The raw response is repeated twice in this fallback text.
                        retorno = "--- CANCELAR NFSE --- " + "\n Erro: " + stringResposta + "\n\n" + (stringResposta);
                    }
                }
            }
        }
        /// <summary>
        /// Downloads the PDF for documentId, saves it as Nota_{numNfse}.pdf and, when abrirArquivo
        /// is set, opens it; retorno is "OK" on success, a waiting message on 202 and error text
        /// otherwise.
        /// </summary>
        public static async void AbrePdf(string documentId, string numNfse, bool abrirArquivo)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.mySQL);
            }
            catch { }
            retorno = "";

            if (client.BaseAddress == null)
            {
                //configuração headers 1 vez apenas
                client.BaseAddress = new Uri(StrEndereco);
                client.DefaultRequestHeaders.Add("x-api-key", StrToken);
            }

            resultadosEnvio = client.GetAsync(StrEndereco + "/nfse/pdf/" + documentId).GetAwaiter().GetResult();
            Console.WriteLine(resultadosEnvio);

            if (resultadosEnvio.Content != null)
            {
                // The content is read twice, once as text for error messages and once as bytes for
                // the file; ReadAsStringAsync buffers the content, so the second read still works.
                string stringResposta = await resultadosEnvio.Content.ReadAsStringAsync();

                byte[] bytes = await resultadosEnvio.Content.ReadAsByteArrayAsync();

                if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    retorno = "OK";

                    //salvando arquivo
                    Directory.CreateDirectory(DiretorioSIEM + "\\NFSe\\NFSe" + numNfse + "\\");
                    // The folder is created first, because WriteAllBytes does not create missing
                    // directories; an existing PDF for the number is overwritten.
                    File.WriteAllBytes(DiretorioSIEM +"\\NFSe\\NFSe" + numNfse + "\\Nota_" + numNfse + ".pdf", bytes);

                    //abrir arquivo
                    if(abrirArquivo)
                        System.Diagnostics.Process.Start(DiretorioSIEM + "\\NFSe\\NFSe" + numNfse + "\\Nota_" + numNfse + ".pdf");
                }
                else if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.Accepted)
                {
                    // HTTP 202 means the PDF is not ready yet; nothing is saved.
                    retorno = "NFSe " + numNfse + ": PDF em processamento pelo PlugNotas, tente novamente em alguns minutos!";
                }
                else
                {
                    try
                    {
                        RespostaErro resposta = JsonConvert.DeserializeObject<RespostaErro>((stringResposta), configs);
                        retorno = "NFSe " + numNfse + ": Erro: " + resposta.error.message;
                    }
                    catch
                    {
                        retorno = "NFSe " + numNfse + ": Erro: " + stringResposta;
                    }
                }
            }
        }
        /// <summary>
        /// Downloads the XML for documentId into the caller's folder; with path D and numNfse 7,
        /// the file is D\NFSe_RPS_7.xml. Unlike AbrePdf, the folder is not created, and retorno
        /// stays empty on success, so an empty retorno signals a saved file.
        /// </summary>
        public static async void BaixaXml(string documentId, string numNfse, string path)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.mySQL);
            }
            catch { }
            retorno = "";

            if (client.BaseAddress == null)
            {
                //configuração headers 1 vez apenas
                client.BaseAddress = new Uri(StrEndereco);
                client.DefaultRequestHeaders.Add("x-api-key", StrToken);
            }

            resultadosEnvio = client.GetAsync(StrEndereco + "/nfse/xml/" + documentId).GetAwaiter().GetResult();
            Console.WriteLine(resultadosEnvio);

            if (resultadosEnvio.Content != null)
            {
                string stringResposta = await resultadosEnvio.Content.ReadAsStringAsync();

                byte[] bytes = await resultadosEnvio.Content.ReadAsByteArrayAsync();

                if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    //salvando arquivo
                    File.WriteAllBytes(path + "\\NFSe_RPS_" + numNfse + ".xml", bytes);

                }
                else if (resultadosEnvio.StatusCode == System.Net.HttpStatusCode.Accepted)
                {
                    // HTTP 202 means the XML is not ready yet; nothing is written.
                    retorno = "NFSe " + numNfse + ": XML em processamento pelo PlugNotas, tente novamente em alguns minutos!";
                }
                else
                {
                    try
                    {
                        // Same fallback as the other methods: a body that cannot be read as
                        // RespostaErro is shown raw.
                        RespostaErro resposta = JsonConvert.DeserializeObject<RespostaErro>((stringResposta), configs);
                        retorno = "NFSe " + numNfse + ": Erro: " + resposta.error.message;
                    }
                    catch
                    {
                        retorno = "NFSe " + numNfse + ": Erro: " + stringResposta;
                    }
                }
            }
        }
    }
}

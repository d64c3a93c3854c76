// Stand-in for the PlugNotas REST API (service notes) that PlugNotas's OperacoesNfse calls,
// under /plugnotas: POST /nfse, GET /nfse/{id}, POST /nfse/cancelar/{id},
// GET /nfse/cancelar/status/{protocol}, GET /nfse/pdf/{id}, GET /nfse/xml/{id}. Every call must
// carry the company's key in x-api-key, the one this program's own configuration holds
// (appSettings "PlugNotasChave" in Servicos.exe.config). A sent note is checked (provider, taker,
// services with values), given an id and kept in memory; the city then authorizes it with an
// NFS-e number and verification code, or rejects it when the taker's CPF/CNPJ check digits fail.
// A cancellation is still processing at its first status query and done from the second on.
// PDF and XML are made from what was sent.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Servicos
{
    public static class PlugNotas
    {
        class Nota
        {
            public string Id, Protocolo, Status, Motivo, CodigoVerificacao, ProtocoloCancelamento;
            public int NumeroNfse, NumeroDps, ConsultasCancelamento;
            public DateTime DataCancelamento;
            public JToken Enviada, Cancelamento;
        }

        static readonly string Chave = ConfigurationManager.AppSettings["PlugNotasChave"];
        /// <summary>
        /// Notes, ids and both counters live only in memory and are lost when the process restarts,
        /// unlike the real service.
        /// </summary>
        static readonly Dictionary<string, Nota> Notas = new Dictionary<string, Nota>();
        static int ultimaNfse, ultimaDps;

        public static Resposta Tratar(Pedido p)
        {
            if (string.IsNullOrEmpty(Chave) || p.Cabecalhos["x-api-key"] != Chave)
                return Erro(401, "Chave de acesso (x-api-key) inválida ou não informada.");
            string[] r = p.Caminho.TrimEnd('/').Split('/').Skip(2).ToArray();   // "/plugnotas/nfse/..." → nfse, ...
            if (r.Length > 0 && r[0] == "nfse")
            {
                if (p.Metodo == "POST" && r.Length == 1)
                    return Emitir(p.Corpo);
                if (p.Metodo == "POST" && r.Length == 3 && r[1] == "cancelar")
                    return Cancelar(r[2], p.Corpo);
                if (p.Metodo == "GET" && r.Length == 4 && r[1] == "cancelar" && r[2] == "status")
                    return StatusCancelamento(r[3]);
                if (p.Metodo == "GET" && r.Length == 3 && (r[1] == "pdf" || r[1] == "xml"))
                    return Documento(r[2], r[1]);
                if (p.Metodo == "GET" && r.Length == 2)
                    return Consultar(r[1]);
            }
            return Erro(404, "Rota não encontrada: " + p.Metodo + " " + p.Caminho);
        }

        static Resposta Emitir(string corpo)
        {
            JArray notas;
            try
            {
                notas = JArray.Load(new JsonTextReader(new StringReader(corpo)) { DateParseHandling = DateParseHandling.None });
            }
            catch (JsonException ex)
            {
                return Erro(400, "JSON inválido: " + ex.Message);
            }
            var falhas = new List<string>();
            for (int i = 0; i < notas.Count; i++)
                falhas.AddRange(Falhas(notas[i]).Select(f => "nota[" + i + "]." + f));
            if (notas.Count == 0)
                falhas.Add("nenhuma nota enviada");
            if (falhas.Count > 0)
                return Erro(400, "Falha na validação: " + string.Join("; ", falhas));

            string protocolo = Guid.NewGuid().ToString();
            var documentos = new JArray();
            foreach (JToken enviada in notas)
            {
                // The outcome is settled at send time, so the first GET already answers CONCLUIDO
                // or REJEITADO, whereas the real service checks with the city afterwards and can
                // still report the note as processing.
                var nota = new Nota { Id = Guid.NewGuid().ToString("N").Substring(0, 24), Protocolo = protocolo, Enviada = enviada, NumeroDps = ++ultimaDps };
                string tomador = Digitos(Texto(enviada, "tomador.cpfCnpj"));
                if (tomador != "" && !DocumentoValido(tomador))
                {
                    nota.Status = "REJEITADO";
                    nota.Motivo = "CPF/CNPJ do tomador inválido: " + Texto(enviada, "tomador.cpfCnpj");
                }
                else
                {
                    nota.Status = "CONCLUIDO";
                    // One counter serves every provider here, so NFS-e numbers run on across
                    // companies, while real NFS-e numbers are given by the city for each provider.
                    nota.NumeroNfse = ++ultimaNfse;
                    // The real verification code comes from the city's system; this one is just
                    // the first 8 hex digits of a SHA-1 over the id and the sent JSON.
                    using (var sha = SHA1.Create())
                        nota.CodigoVerificacao = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(nota.Id + enviada))).Replace("-", "").Substring(0, 8);
                }
                Notas[nota.Id] = nota;
                documentos.Add(new JObject { ["idIntegracao"] = Texto(enviada, "idIntegracao"), ["prestador"] = Digitos(Texto(enviada, "prestador.cpfCnpj")), ["id"] = nota.Id });
            }
            return Json(200, new JObject { ["documents"] = documentos, ["message"] = "Nota(as) em processamento", ["protocol"] = protocolo });
        }

        /// <summary>What the service refuses in a note before accepting it.</summary>
        static IEnumerable<string> Falhas(JToken n)
        {
            if (Texto(n, "idIntegracao") == "")
                yield return "idIntegracao: obrigatório";
            if (!DocumentoValido(Digitos(Texto(n, "prestador.cpfCnpj"))))
                yield return "prestador.cpfCnpj: CPF/CNPJ inválido";
            if (Texto(n, "tomador.razaoSocial") == "")
                yield return "tomador.razaoSocial: obrigatório";
            int tomador = Digitos(Texto(n, "tomador.cpfCnpj")).Length;
            if (tomador != 0 && tomador != 11 && tomador != 14)
                yield return "tomador.cpfCnpj: deve ter 11 ou 14 dígitos";
            if (!DateTime.TryParse(Texto(n, "rps.dataEmissao"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime _))
                yield return "rps.dataEmissao: data inválida";
            var servicos = n.SelectToken("servico") as JArray;
            if (servicos == null || servicos.Count == 0)
                yield return "servico: informe ao menos um serviço";
            for (int i = 0; servicos != null && i < servicos.Count; i++)
            {
                if (Texto(servicos[i], "codigo") == "")
                    yield return "servico[" + i + "].codigo: obrigatório";
                if (Texto(servicos[i], "discriminacao") == "")
                    yield return "servico[" + i + "].discriminacao: obrigatório";
                if (!(Numero(servicos[i], "valor.servico") > 0))
                    yield return "servico[" + i + "].valor.servico: deve ser maior que zero";
                if (!(Numero(servicos[i], "iss.aliquota") >= 0))
                    yield return "servico[" + i + "].iss.aliquota: obrigatório";
            }
        }

        static Resposta Consultar(string id)
        {
            if (!Notas.TryGetValue(id, out Nota nota))
                return Erro(404, "Nota não encontrada: " + id);
            var r = new JObject
            {
                ["id"] = nota.Id,
                ["idIntegracao"] = Texto(nota.Enviada, "idIntegracao"),
                ["protocol"] = nota.Protocolo,
                ["status"] = nota.Status,
                ["prestador"] = new JObject { ["cpfCnpj"] = Digitos(Texto(nota.Enviada, "prestador.cpfCnpj")) },
                ["tomador"] = new JObject { ["cpfCnpj"] = Digitos(Texto(nota.Enviada, "tomador.cpfCnpj")), ["razaoSocial"] = Texto(nota.Enviada, "tomador.razaoSocial") },
                ["dps"] = new JObject { ["numero"] = nota.NumeroDps },
            };
            if (nota.Status == "REJEITADO")
                r["retorno"] = new JObject { ["situacao"] = nota.Status, ["mensagemRetorno"] = nota.Motivo };
            else
            {
                r["numeroNfse"] = nota.NumeroNfse.ToString();
                r["codigoVerificacao"] = nota.CodigoVerificacao;
                r["tipoAutorizacao"] = "WEBSERVICE";
            }
            return Json(200, r);
        }

        static Resposta Cancelar(string id, string corpo)
        {
            if (!Notas.TryGetValue(id, out Nota nota))
                return Erro(404, "Nota não encontrada: " + id);
            if (nota.Status != "CONCLUIDO")
                return Erro(400, "A nota " + id + " não pode ser cancelada: situação " + nota.Status);
            JToken pedido = null;
            if (!string.IsNullOrWhiteSpace(corpo))
            {
                try
                {
                    pedido = JToken.Load(new JsonTextReader(new StringReader(corpo)));
                }
                catch (JsonException ex)
                {
                    return Erro(400, "JSON inválido: " + ex.Message);
                }
                if (Texto(pedido, "codigo") == "" || Texto(pedido, "motivo") == "")
                    return Erro(400, "Informe o codigo e o motivo do cancelamento.");
            }
            nota.Status = "CANCELADO";
            nota.Cancelamento = pedido;
            nota.ProtocoloCancelamento = Guid.NewGuid().ToString();
            nota.DataCancelamento = DateTime.Now;
            return Json(200, new JObject { ["message"] = "Cancelamento em processamento", ["data"] = new JObject { ["protocol"] = nota.ProtocoloCancelamento } });
        }

        static Resposta StatusCancelamento(string protocolo)
        {
            Nota nota = Notas.Values.FirstOrDefault(n => n.ProtocoloCancelamento == protocolo);
            if (nota == null)
                return Erro(404, "Protocolo de cancelamento não encontrado: " + protocolo);
            string resposta = "NFS-e " + nota.NumeroNfse + " cancelada" +
                (nota.Cancelamento == null ? "" : " (código " + Texto(nota.Cancelamento, "codigo") + ": " + Texto(nota.Cancelamento, "motivo") + ")");
            bool concluido = nota.ConsultasCancelamento++ > 0;
            return Json(200, new JObject
            {
                ["message"] = concluido ? "Cancelamento concluído" : "Cancelamento em processamento",
                ["data"] = new JObject { ["response"] = resposta, ["date"] = nota.DataCancelamento.ToString("yyyy-MM-ddTHH:mm:ss"), ["protocol"] = protocolo, ["status"] = concluido ? "CONCLUIDO" : "PROCESSANDO" }
            });
        }

        static Resposta Documento(string id, string tipo)
        {
            if (!Notas.TryGetValue(id, out Nota nota))
                return Erro(404, "Nota não encontrada: " + id);
            if (nota.Status != "CONCLUIDO" && nota.Status != "CANCELADO")
                return Erro(400, "A nota " + id + " não foi autorizada (" + nota.Status + ")");
            if (tipo == "xml")
            {
                var xml = new XElement("Nfse", new XElement("Numero", nota.NumeroNfse), new XElement("CodigoVerificacao", nota.CodigoVerificacao),
                                       new XElement("Situacao", nota.Status), JsonConvert.DeserializeXNode(nota.Enviada.ToString(), "Rps").Root);
                return new Resposta("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml.ToString(SaveOptions.DisableFormatting), 200, "application/xml; charset=utf-8");
            }
            var linhas = new List<string>
            {
                "NFS-e " + nota.NumeroNfse + "   Codigo de verificacao " + nota.CodigoVerificacao,
                "Prestador: " + Texto(nota.Enviada, "prestador.cpfCnpj"),
                "Tomador: " + Texto(nota.Enviada, "tomador.razaoSocial") + " - " + Texto(nota.Enviada, "tomador.cpfCnpj"),
            };
            foreach (JToken s in nota.Enviada.SelectToken("servico"))
                linhas.Add(Texto(s, "codigo") + " " + Texto(s, "discriminacao") + ": R$ " + Numero(s, "valor.servico").ToString("N2", new CultureInfo("pt-BR")));
            if (nota.Status == "CANCELADO")
                linhas.Add("NFS-e CANCELADA");
            return new Resposta(Pdf(linhas), "application/pdf");
        }

        /// <summary>A one-page PDF with the lines in Helvetica.</summary>
        static byte[] Pdf(IEnumerable<string> linhas)
        {
            // Only the given lines are drawn, from the top down with no page break, rather than
            // the city's formatted note that the real service returns.
            string conteudo = "BT /F1 11 Tf 50 800 Td 16 TL\n" +
                string.Concat(linhas.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n")) + "ET";
            string[] objetos =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + conteudo.Length + " >>\nstream\n" + conteudo + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Length; i++)
            {
                posicoes.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objetos.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int p in posicoes)
                pdf.Append(p.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.GetEncoding("ISO-8859-1").GetBytes(pdf.ToString());
        }

        static bool DocumentoValido(string d)
        {
            if ((d.Length != 11 && d.Length != 14) || d.Distinct().Count() == 1)
                return false;
            int[] pesos = d.Length == 11 ? new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 } : new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            for (int k = d.Length - 2; k < d.Length; k++)
            {
                int soma = 0;
                for (int i = 0; i < k; i++)
                    soma += (d[i] - '0') * pesos[pesos.Length - k + i];
                if (d[k] - '0' != (soma % 11 < 2 ? 0 : 11 - soma % 11))
                    return false;
            }
            return true;
        }

        static string Texto(JToken t, string caminho)
        {
            JToken v = t is JContainer ? t.SelectToken(caminho) : null;
            return v == null || v.Type == JTokenType.Null ? "" : v.ToString().Trim();
        }

        static double Numero(JToken t, string caminho)
        {
            JToken v = t is JContainer ? t.SelectToken(caminho) : null;
            return v != null && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? (double)v : double.NaN;
        }

        static string Digitos(string s)
        {
            return new string(s.Where(char.IsDigit).ToArray());
        }

        static Resposta Json(int status, JToken corpo)
        {
            return new Resposta(corpo.ToString(Formatting.None), status, "application/json; charset=utf-8");
        }

        static Resposta Erro(int status, string mensagem)
        {
            return Json(status, new JObject { ["error"] = new JObject { ["message"] = mensagem } });
        }
    }
}

// Stand-in for the SolroNor REST API that the "Gerenciador NF-e Ouro" window (SolroNor,
// FormListagemDAO) calls. POST /API/solronor takes {"XmlGzipBase64": …}, un-gzips the signed
// DAO XML, checks it (well-formed DAO, signature over infDAO that verifies, number and parties
// present, not authorised before) and answers CreatedNfo: PROCESSADO_COM_SUCESSO with an access
// key computed from the note, or PROCESSADO_COM_ERROS with Erros. GET /API/solronor/{chave}
// answers DOCUMENTO_LOCALIZADO with the authorised XML gzipped in Base64, or
// NENHUM_DOCUMENTO_LOCALIZADO. Authorised notes are kept in memory.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Servicos
{
    public static class SolroNor
    {
        const string Recurso = "/solronor/API/solronor";
        static readonly Dictionary<string, string> Autorizadas = new Dictionary<string, string>();
        /// <summary>
        /// Keys and the sequence live only in memory. After a restart, earlier keys give
        /// NENHUM_DOCUMENTO_LOCALIZADO and the sequence starts again at 1, unlike the real service.
        /// </summary>
        static int sequencia;

        public static Resposta Tratar(Pedido p)
        {
            if (!p.Caminho.StartsWith(Recurso, StringComparison.OrdinalIgnoreCase))
                return new Resposta("Recurso não encontrado: " + p.Caminho, 404, "text/plain");
            string chave = p.Caminho.Substring(Recurso.Length).Trim('/');
            if (p.Metodo == "POST" && chave == "")
                return Enviar(p);
            if (p.Metodo == "GET")
                return Consultar(chave);
            return new Resposta("Método não permitido", 405, "text/plain");
        }

        static Resposta Enviar(Pedido p)
        {
            string xml;
            try
            {
                byte[] gzip = Convert.FromBase64String((string)JObject.Parse(p.Corpo)["XmlGzipBase64"]);
                using (var leitor = new StreamReader(new GZipStream(new MemoryStream(gzip), CompressionMode.Decompress), Encoding.UTF8))
                    xml = leitor.ReadToEnd();
            }
            catch (Exception ex)
            {
                return Json(new { Mensagem = "Requisição inválida: " + ex.Message }, 400);
            }

            var erros = new List<object>();
            Action<string, string> erro = (d, c) => erros.Add(new { Descricao = d, Complemento = c });
            if (string.IsNullOrEmpty(p.Cabecalhos["X-SSL-Client-Cert"]))
                erro("Certificado do cliente ausente", "X-SSL-Client-Cert");

            var doc = new XmlDocument { PreserveWhitespace = true };
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                erro("XML mal formado", ex.Message);
                return Json(new { StatusProcessamento = "PROCESSADO_COM_ERROS", Erros = erros, Alertas = new object[0] });
            }

            XmlElement inf = doc.DocumentElement.Name == "DAO" ? doc.DocumentElement["infDAO"] : null;
            if (inf == null || inf.GetAttribute("Id") == "")
                erro("Documento não é um DAO", "esperado DAO/infDAO com atributo Id");
            else
            {
                XmlNodeList assinaturas = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                if (assinaturas.Count == 0)
                    erro("Assinatura ausente", null);
                else
                {
                    var assinatura = new SignedXml(doc);
                    assinatura.LoadXml((XmlElement)assinaturas[0]);
                    bool referenciaInf = assinatura.SignedInfo.References.Cast<Reference>().Any(r => r.Uri == "#" + inf.GetAttribute("Id"));
                    if (!referenciaInf || !assinatura.CheckSignature())
                        erro("Assinatura inválida", "a assinatura não confere com infDAO");
                }
                int numero;
                if (!int.TryParse(Texto(inf, "nDAO"), out numero) || numero <= 0)
                    erro("Número da nota ausente ou inválido", "nDAO");
                if (Texto(inf, "dhEmi") == "")
                    erro("Data de emissão ausente", "dhEmi");
                foreach (string parte in new[] { "vendedor", "comprador" })
                {
                    if (Texto(inf[parte], "xNome") == "")
                        erro("Nome do " + parte + " ausente", parte + "/xNome");
                    if (Documento(inf[parte]) == "")
                        erro("CNPJ ou CPF do " + parte + " ausente", parte + "/idCNPJ ou idCPF");
                }
            }

            if (erros.Count == 0)
            {
                if (Autorizadas.Values.Any(x => Igual(x, inf)))
                    erro("Duplicidade de nota", "nDAO " + Texto(inf, "nDAO") + " já autorizada para este vendedor");
                else
                {
                    string chave = Chave(inf, ++sequencia);
                    Autorizadas[chave] = xml;
                    Console.WriteLine("SolroNor: nota " + Texto(inf, "nDAO") + " autorizada, chave " + chave);
                    return Json(new { StatusProcessamento = "PROCESSADO_COM_SUCESSO", ChaveAcesso = chave, Erros = new object[0], Alertas = new object[0] });
                }
            }
            return Json(new { StatusProcessamento = "PROCESSADO_COM_ERROS", Erros = erros, Alertas = new object[0] });
        }

        static Resposta Consultar(string chave)
        {
            string xml;
            if (!Autorizadas.TryGetValue(chave, out xml))
                return Json(new { StatusProcessamento = "NENHUM_DOCUMENTO_LOCALIZADO", ChaveAcesso = chave, Erros = new object[0], Alertas = new object[0] });
            var gzip = new MemoryStream();
            using (var z = new GZipStream(gzip, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(xml);
                z.Write(bytes, 0, bytes.Length);
            }
            return Json(new { StatusProcessamento = "DOCUMENTO_LOCALIZADO", ChaveAcesso = chave, SolroNorXmlGZip = Convert.ToBase64String(gzip.ToArray()), Erros = new object[0], Alertas = new object[0] });
        }

        /// <summary>
        /// Year and month of issue (AAMM), the seller's document (14 digits), the number (9), the
        /// service's sequence (8) and a modulo-11 check digit.
        /// </summary>
        static string Chave(XmlElement inf, int seq)
        {
            string emissao = Texto(inf, "dhEmi");
            string corpo = emissao.Substring(2, 2) + emissao.Substring(5, 2) + Documento(inf["vendedor"]).PadLeft(14, '0')
                         + Texto(inf, "nDAO").PadLeft(9, '0') + seq.ToString().PadLeft(8, '0');
            int soma = 0, peso = 2;
            for (int i = corpo.Length - 1; i >= 0; i--, peso = peso == 9 ? 2 : peso + 1)
                soma += (corpo[i] - '0') * peso;
            int dv = 11 - soma % 11;
            return corpo + (dv >= 10 ? 0 : dv);
        }

        static bool Igual(string xmlAutorizado, XmlElement inf)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlAutorizado);
            XmlElement outro = doc.DocumentElement["infDAO"];
            return Texto(outro, "nDAO") == Texto(inf, "nDAO") && Documento(outro["vendedor"]) == Documento(inf["vendedor"]);
        }

        static string Documento(XmlElement parte)
        {
            if (parte == null) return "";
            string cnpj = Texto(parte["idCNPJ"], "CNPJ"), cpf = Texto(parte["idCPF"], "CPF");
            return cnpj != "" ? cnpj : cpf;
        }

        static string Texto(XmlElement pai, string nome)
        {
            return pai == null || pai[nome] == null ? "" : pai[nome].InnerText.Trim();
        }

        static Resposta Json(object corpo, int status = 200)
        {
            return new Resposta(JsonConvert.SerializeObject(corpo), status, "application/json; charset=utf-8");
        }
    }
}

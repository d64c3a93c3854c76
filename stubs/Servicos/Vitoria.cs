// Stand-in for the NFS-e web service of Vitória (ES) that Vitoria's criaNfse calls (NotaFiscalService):
// RecepcionarLoteRps receives a signed RPS lot, numbers it with a protocol and keeps it;
// CancelarNfse receives a signed cancellation request and keeps the cancelled NFS-e numbers, so a
// second cancellation of the same number is refused. Both answer the ABRASF message as a string.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Servicos
{
    public static class Vitoria
    {
        static readonly XNamespace Nfse = "http://www.abrasf.org.br/nfse.xsd";
        const string CodigoMunicipio = "3205309";
        static readonly Dictionary<string, string> Lotes = new Dictionary<string, string>();
        static readonly HashSet<string> Canceladas = new HashSet<string>();

        public static Resposta Tratar(Pedido p)
        {
            XElement operacao = Soap.Operacao(p.Corpo);
            string nome = operacao.Name.LocalName;
            string mensagem = Soap.Parametro(operacao, "mensagemXML") ?? "";
            XElement resposta;
            if (nome == "RecepcionarLoteRps")
                resposta = Lote(mensagem);
            else if (nome == "CancelarNfse")
                resposta = Cancelar(mensagem);
            else
                return new Resposta("Operação desconhecida: " + nome, 500, "text/plain");
            return Soap.Responder(new XElement(Nfse + (nome + "Response"),
                new XElement(Nfse + (nome + "Result"), resposta.ToString(SaveOptions.DisableFormatting))));
        }

        static XElement Lote(string mensagem)
        {
            const string raiz = "EnviarLoteRpsResposta";
            XDocument doc;
            string erro = Verificar(mensagem, out doc);
            if (erro != null)
                return Erro(raiz, erro);
            XElement lote = doc.Root.Element(Nfse + "LoteRps");
            if (lote == null)
                return Erro(raiz, "Lote RPS não informado.");
            if (Texto(lote, "CpfCnpj", "Cnpj") == "")
                return Erro(raiz, "CNPJ do prestador não informado.");
            if (Texto(lote, "InscricaoMunicipal") == "")
                return Erro(raiz, "Inscrição Municipal do prestador não informada.");
            var rps = lote.Descendants(Nfse + "IdentificacaoRps").ToList();
            if (rps.Count == 0 || rps.Any(r => Texto(r, "Numero") == ""))
                return Erro(raiz, "Número do RPS não informado.");

            string protocolo = DateTime.Now.ToString("yyyyMMdd") + (Lotes.Count + 1).ToString("D8");
            Lotes[protocolo] = mensagem;
            return new XElement(Nfse + raiz,
                new XElement(Nfse + "NumeroLote", Texto(lote, "NumeroLote")),
                new XElement(Nfse + "DataRecebimento", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")),
                new XElement(Nfse + "Protocolo", protocolo));
        }

        static XElement Cancelar(string mensagem)
        {
            const string raiz = "CancelarNfseResposta";
            XDocument doc;
            string erro = Verificar(mensagem, out doc);
            if (erro != null)
                return Erro(raiz, erro);
            XElement nfse = doc.Descendants(Nfse + "IdentificacaoNfse").FirstOrDefault();
            if (nfse == null || Texto(nfse, "Numero") == "")
                return Erro(raiz, "Número da NFS-e não informado.");
            if (Texto(nfse, "Cnpj") == "")
                return Erro(raiz, "CNPJ do prestador não informado.");
            if (Texto(nfse, "InscricaoMunicipal") == "")
                return Erro(raiz, "Inscrição Municipal do prestador não informada.");
            if (Texto(nfse, "CodigoMunicipio") != CodigoMunicipio)
                return Erro(raiz, "Código do município " + Texto(nfse, "CodigoMunicipio") + " não é o de Vitória (" + CodigoMunicipio + ").");
            string numero = Texto(nfse, "Numero");
            if (!Canceladas.Add(Texto(nfse, "Cnpj") + "/" + numero))
                return Erro(raiz, "NFS-e Nº " + numero + " já está cancelada.");
            return new XElement(Nfse + raiz,
                new XElement(Nfse + "Sucesso", "true"),
                new XElement(Nfse + "DataHora", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")));
        }

        /// <summary>Null when the message is well-formed and its signature verifies; else the error.</summary>
        static string Verificar(string mensagem, out XDocument doc)
        {
            doc = null;
            var xml = new XmlDocument { PreserveWhitespace = true };
            try
            {
                xml.LoadXml(mensagem);
            }
            catch (XmlException ex)
            {
                return "Arquivo enviado com erro na estrutura XML: " + ex.Message;
            }
            if (!Soap.AssinaturaValida(xml))
                return "Assinatura digital ausente ou inválida.";
            doc = XDocument.Parse(mensagem);
            return null;
        }

        static string Texto(XElement pai, params string[] caminho)
        {
            XElement e = pai;
            foreach (string nome in caminho)
                e = e?.Element(Nfse + nome);
            return e == null ? "" : e.Value.Trim();
        }

        static XElement Erro(string raiz, string mensagem)
        {
            return new XElement(Nfse + raiz, new XElement(Nfse + "ListaMensagemRetorno",
                new XElement(Nfse + "MensagemRetorno", new XElement(Nfse + "Mensagem", mensagem))));
        }
    }
}

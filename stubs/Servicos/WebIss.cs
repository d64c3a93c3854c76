// Stand-in for the WebIss NFS-e service of Aracaju (GerarNfse), called by WebIss's
// Aracaju.envianota through its NfseWSService proxy: it checks the header (well-formed) and the
// signed RPS it is sent (a well-formed GerarNfseEnvio whose signature verifies, with the provider and the values),
// gives an accepted one the next protocol and keeps it, and answers GerarNfseResposta with
// Protocolo, or with ListaMensagemRetorno/MensagemRetorno/Mensagem when it refuses the RPS.
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace Servicos
{
    public static class WebIss
    {
        static readonly XNamespace Nfse = "http://www.abrasf.org.br/nfse.xsd";
        static readonly XNamespace Ws = "http://nfse.abrasf.org.br";

        /// <summary>The RPS accepted, by protocol.</summary>
        static readonly Dictionary<long, string> Recebidos = new Dictionary<long, string>();

        public static Resposta Tratar(Pedido p)
        {
            XElement operacao = Soap.Operacao(p.Corpo);
            if (operacao == null || operacao.Name.LocalName != "GerarNfse")
                return new Resposta("Operação não suportada", 500, "text/plain");
            string xml = Soap.Parametro(operacao, "xml");
            string erro = Cabecalho(Soap.Parametro(operacao, "cabecalho")) ?? Conferir(xml);
            var resposta = new XElement(Nfse + "GerarNfseResposta");
            if (erro == null)
            {
                long protocolo = 20260000001 + Recebidos.Count;
                Recebidos[protocolo] = xml;
                resposta.Add(new XElement(Nfse + "Protocolo", protocolo));
            }
            else
                resposta.Add(new XElement(Nfse + "ListaMensagemRetorno",
                                 new XElement(Nfse + "MensagemRetorno", new XElement(Nfse + "Mensagem", erro))));
            string texto = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + resposta.ToString(SaveOptions.DisableFormatting);
            return Soap.Responder(new XElement(Ws + "GerarNfseResponse", new XElement("GerarNfseResult", texto)));
        }

        /// <summary>Why the header is refused, or null when it is well-formed.</summary>
        static string Cabecalho(string xml)
        {
            try
            {
                XElement.Parse(xml ?? "");
                return null;
            }
            catch (XmlException ex)
            {
                return "Cabeçalho mal formado: " + ex.Message;
            }
        }

        /// <summary>Why the RPS is refused, or null when it is accepted.</summary>
        static string Conferir(string xml)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            try
            {
                doc.LoadXml(xml ?? "");
            }
            catch (XmlException ex)
            {
                return "XML do RPS mal formado: " + ex.Message;
            }
            if (doc.DocumentElement.LocalName != "GerarNfseEnvio" || doc.DocumentElement.NamespaceURI != Nfse.NamespaceName)
                return "O XML enviado não é um GerarNfseEnvio.";
            if (!Soap.AssinaturaValida(doc))
                return "Assinatura digital do RPS ausente ou inválida.";
            XElement rps = XElement.Parse(xml);
            if (Valor(rps, "IdentificacaoRps", "Numero") == "")
                return "Número do RPS não informado.";
            if (Valor(rps, "Prestador", "Cnpj") == "" && Valor(rps, "Prestador", "Cpf") == "")
                return "CPF/CNPJ do prestador não informado.";
            decimal valor;
            if (!decimal.TryParse(Valor(rps, "Valores", "ValorServicos"), System.Globalization.NumberStyles.Number,
                                  System.Globalization.CultureInfo.InvariantCulture, out valor) || valor <= 0)
                return "Valor dos serviços não informado.";
            return null;
        }

        /// <summary>The text of the first <paramref name="campo"/> inside the first <paramref name="grupo"/>; "" when absent.</summary>
        static string Valor(XElement raiz, string grupo, string campo)
        {
            foreach (XElement g in raiz.Descendants(Nfse + grupo))
                foreach (XElement c in g.Descendants(Nfse + campo))
                    return c.Value.Trim();
            return "";
        }
    }
}

// Stand-in for the IssWeb NFS-e service of the cities Sydavia sends to (SOAP 1.1
// document/literal, namespace http://ws.issweb.sydavia.com.br/, one address per city:
// /sydavia/<city connector>), called by the city connectors (Sydavia.IssWeb.envianota) through
// IssWebWS.gerarNfse(GerarNfseEnvio, username, password). It checks the user and password and the
// signed Rps (InfDeclaracaoPrestacaoServico with its Id, a Signature whose reference names that Id
// and verifies, the provider's CNPJ, the taker, the values), gives an accepted RPS the city's next
// NFS-e number and a verification code computed from it, keeps it in memory and answers
// GerarNfseResposta with ListaNfse/CompNfse/Nfse/InfNfse, or with
// ListaMensagemRetorno/MensagemRetorno (Codigo, Mensagem) listing what it refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Servicos
{
    public static class Sydavia
    {
        static readonly XNamespace Ws = "http://ws.issweb.sydavia.com.br/";
        static readonly XNamespace Nfse = "http://www.abrasf.org.br/nfse.xsd";
        const string NsNfse = "http://www.abrasf.org.br/nfse.xsd";

        /// <summary>City → the RPS accepted there; the NFS-e number is position + 1.</summary>
        static readonly Dictionary<string, List<XmlDocument>> Notas = new Dictionary<string, List<XmlDocument>>(StringComparer.OrdinalIgnoreCase);

        public static Resposta Tratar(Pedido p)
        {
            string cidade = p.Caminho.Substring("/sydavia/".Length).Trim('/');
            XElement operacao = Soap.Operacao(p.Corpo);
            if (cidade == "" || operacao == null || operacao.Name != Ws + "gerarNfse")
                return new Resposta("Operação desconhecida: " + (operacao == null ? "" : operacao.Name.ToString()) + " em " + p.Caminho, 500, "text/plain");

            var erros = new List<string>();
            if (string.IsNullOrWhiteSpace(Soap.Parametro(operacao, "username")) || string.IsNullOrWhiteSpace(Soap.Parametro(operacao, "password")))
                erros.Add("E01|Usuário e senha do IssWeb devem ser informados");

            XElement rps = operacao.Element(Nfse + "GerarNfseEnvio")?.Element(Nfse + "Rps");
            if (rps == null)
                return Mensagens(erros.Append("E02|Elemento GerarNfseEnvio/Rps não informado"));
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(rps.ToString(SaveOptions.DisableFormatting));
            XmlElement inf = doc.DocumentElement["InfDeclaracaoPrestacaoServico", NsNfse];
            string id = inf == null ? "" : inf.GetAttribute("Id");
            if (id == "")
                return Mensagens(erros.Append("E03|InfDeclaracaoPrestacaoServico com atributo Id não informado"));

            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("n", NsNfse);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            if (doc.SelectSingleNode("/n:Rps/ds:Signature/ds:SignedInfo/ds:Reference[@URI='#" + id + "']", ns) == null)
                erros.Add("E04|Assinatura ausente ou sem referência a #" + id);
            else
            {
                try
                {
                    if (!Soap.AssinaturaValida(doc))
                        erros.Add("E05|Assinatura inválida");
                }
                catch (Exception ex)
                {
                    erros.Add("E05|Assinatura inválida: " + ex.Message);
                }
            }

            string cnpj = Texto(inf, "n:Prestador/n:CpfCnpj/n:Cnpj", ns);
            if (cnpj.Length != 14 || !cnpj.All(char.IsDigit))
                erros.Add("E06|CNPJ do prestador inválido: " + cnpj);
            string tomador = Texto(inf, "n:Tomador/n:IdentificacaoTomador/n:CpfCnpj/n:Cnpj", ns) + Texto(inf, "n:Tomador/n:IdentificacaoTomador/n:CpfCnpj/n:Cpf", ns);
            if ((tomador.Length != 14 && tomador.Length != 11) || !tomador.All(char.IsDigit))
                erros.Add("E07|CPF/CNPJ do tomador inválido: " + tomador);
            if (Texto(inf, "n:Tomador/n:RazaoSocial", ns) == "")
                erros.Add("E08|Razão social do tomador não informada");
            if (!decimal.TryParse(Texto(inf, "n:Servico/n:Valores/n:ValorServicos", ns), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal valor) || valor <= 0)
                erros.Add("E09|Valor dos serviços inválido");
            if (!decimal.TryParse(Texto(inf, "n:Servico/n:Valores/n:Aliquota", ns), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal aliquota) || aliquota < 0)
                erros.Add("E10|Alíquota inválida");
            if (erros.Count > 0)
                return Mensagens(erros);

            List<XmlDocument> notas;
            lock (Notas)
            {
                if (!Notas.TryGetValue(cidade, out notas))
                    Notas[cidade] = notas = new List<XmlDocument>();
                notas.Add(doc);
            }
            int numero = notas.IndexOf(doc) + 1;
            string codigo;
            using (var sha = SHA1.Create())
                codigo = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(cidade.ToUpperInvariant() + "|" + cnpj + "|" + numero))).Replace("-", "").Substring(0, 9);
            return Responder(new XElement(Nfse + "ListaNfse",
                new XElement(Nfse + "CompNfse",
                    new XElement(Nfse + "Nfse",
                        new XElement(Nfse + "InfNfse", new XAttribute("Id", "Nfse" + numero),
                            new XElement(Nfse + "Numero", numero),
                            new XElement(Nfse + "CodigoVerificacao", codigo),
                            new XElement(Nfse + "DataEmissao", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")))))));
        }

        static string Texto(XmlElement inf, string caminho, XmlNamespaceManager ns)
        {
            XmlNode no = inf.SelectSingleNode(caminho, ns);
            return no == null ? "" : no.InnerText.Trim();
        }

        /// <summary>The refusal: one MensagemRetorno per "codigo|mensagem".</summary>
        static Resposta Mensagens(IEnumerable<string> erros)
        {
            return Responder(new XElement(Nfse + "ListaMensagemRetorno",
                erros.Select(e => new XElement(Nfse + "MensagemRetorno",
                    new XElement(Nfse + "Codigo", e.Split('|')[0]),
                    new XElement(Nfse + "Mensagem", e.Split('|')[1])))));
        }

        static Resposta Responder(XElement conteudo)
        {
            return Soap.Responder(new XElement(Ws + "gerarNfseResponse", new XElement(Nfse + "GerarNfseResposta", conteudo)));
        }
    }
}

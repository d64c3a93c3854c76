// Stand-in for Itatiba's NFD entry web service (WSEntrada, SOAP 1.1 document/literal, namespace
// http://webservices.sil.com/), called by Itatiba's criaNfse.GerarRPS through
// WSEntradaService.nfdEntrada(login, senha, cidade, xml). It checks the login, the city code and
// the signed tbnfd XML (well-formed, the signature inside nfd verifies, the fields an NFD needs),
// numbers the NFD per issuer (city + municipal registration), keeps it in memory and answers the
// reply as the "return" string: <retorno> with the number given, or with the errors found.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Servicos
{
    public static class Itatiba
    {
        static readonly XNamespace Ns = "http://webservices.sil.com/";
        static readonly CultureInfo Br = new CultureInfo("pt-BR");

        /// <summary>Issuer (city/municipal registration) → the NFDs accepted, the number is position + 1.</summary>
        static readonly Dictionary<string, List<XmlDocument>> Notas = new Dictionary<string, List<XmlDocument>>();

        public static Resposta Tratar(Pedido p)
        {
            XElement operacao = Soap.Operacao(p.Corpo);
            if (operacao == null || operacao.Name != Ns + "nfdEntrada")
                return new Resposta("Operação desconhecida: " + (operacao == null ? "" : operacao.Name.ToString()), 500, "text/plain");

            var erros = new List<string>();
            // Login and password only need to be non-blank here, while the real service
            // authenticates them.
            if (string.IsNullOrWhiteSpace(Soap.Parametro(operacao, "login")))
                erros.Add("Login não informado");
            if (string.IsNullOrWhiteSpace(Soap.Parametro(operacao, "senha")))
                erros.Add("Senha não informada");
            if (!int.TryParse(Soap.Parametro(operacao, "cidade"), out int cidade) || cidade <= 0)
                erros.Add("Código da cidade inválido");

            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(Soap.Parametro(operacao, "xml") ?? "");
            }
            catch (XmlException ex)
            {
                return Retorno(erros.Append("XML mal formado: " + ex.Message));
            }
            XmlElement nfd = doc.DocumentElement.Name == "tbnfd" ? doc.DocumentElement["nfd"] : null;
            if (nfd == null)
                return Retorno(erros.Append("Elemento tbnfd/nfd não encontrado"));

            var assinado = new XmlDocument();
            assinado.LoadXml(nfd.OuterXml);
            try
            {
                if (!Soap.AssinaturaValida(assinado))
                    erros.Add("Assinatura ausente ou inválida");
            }
            catch (Exception ex)
            {
                erros.Add("Assinatura inválida: " + ex.Message);
            }

            foreach (string campo in new[] { "inscricaomunicipalemissor", "razaotomador", "cpfcnpjtomador" })
                if (string.IsNullOrWhiteSpace(nfd[campo]?.InnerText))
                    erros.Add("Campo obrigatório não informado: " + campo);
            string documento = nfd["cpfcnpjtomador"]?.InnerText.Trim() ?? "";
            if (documento != "" && !((documento.Length == 11 || documento.Length == 14) && documento.All(char.IsDigit)))
                erros.Add("cpfcnpjtomador inválido: " + documento);
            if (!DateTime.TryParseExact(nfd["dataemissao"]?.InnerText, "dd/MM/yyyy", Br, DateTimeStyles.None, out DateTime _))
                erros.Add("dataemissao inválida (dd/mm/aaaa)");

            XmlNodeList servicos = nfd.SelectNodes("tbservico/servico");
            if (servicos.Count == 0)
                erros.Add("Nenhum serviço informado (tbservico/servico)");
            decimal total = 0;
            foreach (XmlElement servico in servicos)
            {
                bool quantidadeOk = decimal.TryParse(servico["quantidade"]?.InnerText, NumberStyles.Number, Br, out decimal quantidade) && quantidade > 0;
                bool valorOk = decimal.TryParse(servico["valorunitario"]?.InnerText, NumberStyles.Number, Br, out decimal valor) && valor >= 0;
                if (!quantidadeOk)
                    erros.Add("Serviço com quantidade inválida");
                if (!valorOk)
                    erros.Add("Serviço com valorunitario inválido");
                if (string.IsNullOrWhiteSpace(servico["descricao"]?.InnerText))
                    erros.Add("Serviço sem descricao");
                total += quantidade * valor;
            }
            if (erros.Count > 0)
                return Retorno(erros);

            // Issued NFDs are held only in memory, so each issuer's numbering starts again at 1
            // after a restart, unlike the real service, which keeps what it issued.
            string emissor = cidade + "/" + nfd["inscricaomunicipalemissor"].InnerText.Trim();
            if (!Notas.ContainsKey(emissor))
                Notas[emissor] = new List<XmlDocument>();
            Notas[emissor].Add(doc);
            int numero = Notas[emissor].Count;

            return Responder(new XElement("retorno",
                new XElement("numeronfd", numero),
                new XElement("inscricaomunicipalemissor", nfd["inscricaomunicipalemissor"].InnerText.Trim()),
                new XElement("cpfcnpjtomador", documento),
                new XElement("valortotal", total.ToString("0.00", Br)),
                new XElement("mensagem", "NFD " + numero + " gerada com sucesso")));
        }

        static Resposta Retorno(IEnumerable<string> erros)
        {
            return Responder(new XElement("retorno", erros.Select(e => new XElement("erro", e))));
        }

        static Resposta Responder(XElement retorno)
        {
            return Soap.Responder(new XElement(Ns + "nfdEntradaResponse",
                new XElement("return", retorno.ToString(SaveOptions.DisableFormatting))));
        }
    }
}

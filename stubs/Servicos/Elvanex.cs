// Stand-in for Elvanex's SigISS web service (Elvanex's proxy WebServiceSigISS): the SOAP
// operation GerarNota, which takes the RPS (tcDescricaoRps) and answers the note it generated
// (tcRetornoNota) or the list of errors (tcEstruturaDescricaoErros, one DescricaoErro each).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Servicos
{
    public static class Elvanex
    {
        static readonly XNamespace Ns = "http://elvanex.sigiss.com.br/";
        /// <summary>Accepted RPS per provider CNPJ; a note's number is its place in the list.</summary>
        static readonly Dictionary<string, List<XElement>> Notas = new Dictionary<string, List<XElement>>();
        static readonly NumberFormatInfo Virgula = new NumberFormatInfo { NumberDecimalSeparator = "," };

        public static Resposta Tratar(Pedido p)
        {
            XElement operacao = Soap.Operacao(p.Corpo);
            if (operacao == null || operacao.Name != Ns + "GerarNota")
                return new Resposta("Operação desconhecida.", 500, "text/plain");
            XElement rps = operacao.Element(Ns + "DescricaoRps") ?? new XElement("vazio");
            string Campo(string nome) => ((string)rps.Element(Ns + nome) ?? "").Trim();

            var erros = new List<string>();
            if (!Documento(Campo("cnpj"), 14))
                erros.Add("CNPJ do prestador inválido.");
            if (!Regex.IsMatch(Campo("ccm"), @"^\d{1,15}$"))
                erros.Add("CCM (inscrição municipal) do prestador inválido.");
            // Any non-empty password passes here, while the real service authenticates the
            // provider.
            if (Campo("senha") == "")
                erros.Add("Senha não informada.");
            foreach (string valor in new[] { "valor", "base", "aliquota_simples" })
                if (!decimal.TryParse(Campo(valor), NumberStyles.AllowDecimalPoint, Virgula, out decimal v))
                    erros.Add("Valor inválido em " + valor + ": '" + Campo(valor) + "'.");
            if (!int.TryParse(Campo("servico"), out int servico) || servico <= 0)
                erros.Add("Código do serviço inválido.");
            if (!Documento(Campo("tomador_cnpj"), 11) && !Documento(Campo("tomador_cnpj"), 14))
                erros.Add("CPF/CNPJ do tomador inválido.");
            if (Campo("tomador_razao") == "" || Campo("tomador_endereco") == "")
                erros.Add("Razão social e endereço do tomador são obrigatórios.");
            if (!Regex.IsMatch(Campo("tomador_CEP"), @"^\d{8}$"))
                erros.Add("CEP do tomador inválido.");
            if (!Regex.IsMatch(Campo("tomador_cod_cidade"), @"^\d{7}$"))
                erros.Add("Código IBGE da cidade do tomador inválido.");
            if (!DateTime.TryParseExact(Campo("rps_ano") + "-" + Campo("rps_mes") + "-" + Campo("rps_dia"), "yyyy-M-d",
                                        CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data) || data > DateTime.Today)
                erros.Add("Data do RPS inválida.");

            var resposta = new XElement(Ns + "GerarNotaResponse");
            if (erros.Count > 0)
            {
                resposta.Add(new XElement(Ns + "DescricaoErros",
                    erros.Select(e => new XElement(Ns + "item", new XElement(Ns + "DescricaoErro", e)))));
                return Soap.Responder(resposta);
            }
            int numero;
            // Notes live only in this process's memory, so numbering starts again at 1 for every
            // CNPJ after a restart, whereas the real service keeps the notes it issued.
            lock (Notas)
            {
                if (!Notas.ContainsKey(Campo("cnpj")))
                    Notas[Campo("cnpj")] = new List<XElement>();
                Notas[Campo("cnpj")].Add(rps);
                numero = Notas[Campo("cnpj")].Count;
            }
            resposta.Add(new XElement(Ns + "RetornoNota", new XElement(Ns + "Nota", numero)), new XElement(Ns + "DescricaoErros"));
            return Soap.Responder(resposta);
        }

        /// <summary>CPF (11 digits) or CNPJ (14 digits) with valid check digits, not all digits equal.</summary>
        static bool Documento(string doc, int tamanho)
        {
            if (!Regex.IsMatch(doc, @"^\d{" + tamanho + "}$") || doc.Distinct().Count() == 1)
                return false;
            int[] d = doc.Select(c => c - '0').ToArray();
            for (int n = tamanho - 2; n < tamanho; n++)
            {
                int soma = 0;
                for (int i = 0; i < n; i++)
                    soma += d[i] * (tamanho == 11 ? n + 1 - i : (n - i - 1) % 8 + 2);
                int resto = soma % 11;
                if (d[n] != (resto < 2 ? 0 : 11 - resto))
                    return false;
            }
            return true;
        }
    }
}

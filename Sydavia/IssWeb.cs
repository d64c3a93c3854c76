/*
 * Sends one signed RPS to a city's IssWeb service and turns the reply into a message. Each city is
 * a subclass of IssWeb with no members. envianota puts the runtime class name into the service
 * address, so the class chosen for a city decides where the request goes. The reply is saved
 * first. Only a reply that carries ListaNfse marks the note as issued in the local database;
 * otherwise the service's messages are returned.
 */
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using AcessoDados;
using Sydavia.br.gov.sp.inubiapaulista.nfse;
using Sydavia.br.gov.sp.obravio.nfse;

namespace Sydavia
{
    /// <summary>
    /// The IssWeb connector of a city: sends the signed RPS that GerarRPS saved to the city's
    /// IssWeb gerarNfse (its address is the setting Sydavia_IssWeb_Cidade with the connector's
    /// class name in it), with settings 281 and 282 as the service's user and password, writes
    /// the reply to the retLote file stored in EnderecoArquivoXML and records an issued NFS-e on
    /// the note. Returns the message for MsgResult.
    /// </summary>
    public class IssWeb
    {
        /// <summary>
        /// assinado is a file path that XmlDocument.Load reads. nNFSE must parse as a long, because
        /// it is the note's Codigo.
        /// </summary>
        public string envianota(string assinado, string cfg281, string cfg282, string nNFSE, X509Certificate2 certificado)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(assinado);
            IssWebWS ws = new IssWebWS();
            // GetType gives the subclass, not IssWeb, so for a Jaru instance the format turns {0}
            // into Jaru.
            ws.Url = string.Format(Properties.Settings.Default.Sydavia_IssWeb_Cidade, GetType().Name);
            // The certificate is presented as the client certificate of the call.
            ws.ClientCertificates.Add(certificado);
            // Only the Rps child of the signed document's root, in the ABRASF namespace, is sent.
            // It is passed as the same element, so the signature over it still applies. cfg281 and
            // cfg282 go as the call's extra arguments.
            GerarNfseResposta resposta = ws.gerarNfse(new GerarNfseEnvio { Rps = xml.DocumentElement["Rps", "http://www.abrasf.org.br/nfse.xsd"] }, cfg281, cfg282);

            ConexaoDB conexao = new ConexaoDB(TipoDB.Local);
            long codigo = long.Parse(nNFSE);
            // The reply is saved whatever it contains, before the outcome is checked.
            criaNfse.SalvaXML(conexao.Exec_MAX_String("SELECT EnderecoArquivoXML FROM Faturamento_Servico_Nota WHERE Codigo = ?", codigo), resposta);
            if (resposta.ListaNfse != null)
            {
                // On success, reads the InfNfse under CompNfse, stores its Numero and
                // CodigoVerificacao, and sets Autorizado to true.
                tcInfNfse nfse = resposta.ListaNfse.CompNfse.Nfse.InfNfse;
                conexao.Exec_SQL("UPDATE Faturamento_Servico_Nota SET NumeroNfse = ?, CodVerificacao = ?, Autorizado = ? WHERE Codigo = ?", nfse.Numero, nfse.CodigoVerificacao, true, codigo);
                return "NFS-e " + nfse.Numero + " autorizada. Código de verificação: " + nfse.CodigoVerificacao;
            }
            // Without ListaNfse, the messages are joined one per line and TrimEnd drops the last
            // line break. A reply with neither list gives an empty string.
            string msg = "";
            foreach (tcMensagemRetorno mensagem in resposta.ListaMensagemRetorno ?? new tcMensagemRetorno[0])
                msg += mensagem.Mensagem + "\r\n";
            return msg.TrimEnd();
        }
    }

    /// <summary>
    /// Each city class only supplies its name to the address. A new city is one more empty subclass
    /// whose name is the path segment of its service.
    /// </summary>
    public class JoseBonifacio : IssWeb { }
    public class Bacabal : IssWeb { }
    public class Amambai : IssWeb { }
    public class ChapadaoDoSul : IssWeb { }
    public class DoisIrmaosBuriti : IssWeb { }
    public class Jaciara : IssWeb { }
    public class BjdoItabopoana : IssWeb { }
    public class CardosoMoreira : IssWeb { }
    public class EspigaodOeste : IssWeb { }
    public class Jaru : IssWeb { }
    public class JiParana : IssWeb { }
    public class TalraVia : IssWeb { }
    public class Alvinlandia : IssWeb { }
    public class AracoiabaDaSerra : IssWeb { }
    public class Avare : IssWeb { }
    public class BadyBassit : IssWeb { }
    public class Bariri : IssWeb { }
    public class Brodowski : IssWeb { }
    public class CabraliaPaulista : IssWeb { }
    public class Cajobi : IssWeb { }
    public class CapeladoAlto : IssWeb { }
    public class Castilho : IssWeb { }
    public class Cedral : IssWeb { }
    public class Colombia : IssWeb { }
    public class Duartina : IssWeb { }
    public class Obravio : IssWeb { }
    public class Guara : IssWeb { }
    public class Ibate : IssWeb { }
    public class Ibitinga : IssWeb { }
    public class InubiaPaulista : IssWeb { }
    public class Mendonca : IssWeb { }
    public class Mirandopolis : IssWeb { }
    public class Mirassolandia : IssWeb { }
    public class Mongagua : IssWeb { }
    public class FenteLin : IssWeb { }
    public class Morungaba : IssWeb { }
    public class NovaAlianca : IssWeb { }
    public class PalmaresPaulista : IssWeb { }
    public class Panorama : IssWeb { }
    public class Paraguacu : IssWeb { }
    public class PatrocinioPaulista : IssWeb { }
    public class PaulodeFaria : IssWeb { }
    public class Pontal : IssWeb { }
    public class Quata : IssWeb { }
    public class Queiroz : IssWeb { }
    public class RibeiraoBonito : IssWeb { }
    public class DranoZa : IssWeb { }
    public class Sabino : IssWeb { }
    public class Sales : IssWeb { }
    public class SalesOliveira : IssWeb { }
    public class SaltodePirapora : IssWeb { }
    public class StaCruzConceicao : IssWeb { }
    public class StAntoniodePosse : IssWeb { }
    public class BelleTix : IssWeb { }
    public class SerraAzul : IssWeb { }
    public class Ubarana : IssWeb { }
    public class Urania : IssWeb { }
    public class SudMennuci : IssWeb { }
}

/*
 * Sends one signed RPS file to an NFS-e web service, appends the raw reply to a per-RPS file, and
 * reads the reply. If the reply carries a Protocolo, the matching invoice row is locked and the
 * protocol is stored in it. envianota returns a status text, or "erro" if the database connection
 * or the RPS number fails. Exception messages go to mensagemErro and are not returned.
 */
using AcessoDados;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Services;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace WebIss
{
	internal class Aracaju
	{
		private string StrSelecao;

		private ConexaoDB ConexaoDB;

		private XmlDocument xmlDoc = new XmlDocument();

		/// <summary>
		/// Keeps only the message of the last caught exception.
		/// </summary>
		private string mensagemErro = "";

		/// <summary>
		/// Because this is a field, a value set by an earlier call on the same instance stays until
		/// a later step overwrites it.
		/// </summary>
		private string MsgResult = "";

		public X509Certificate2 oCertificado;

		public string envianota(string caminho, string rps, X509Certificate2 ocertificado)
		{
			string path = "";
			long numeroRps = 0;
			oCertificado = ocertificado;
			try
			{
				ConexaoDB = new ConexaoDB(TipoDB.Local);
			}
			catch
			{
				return "erro";
			}
			try
			{
				// Only a leading sign is allowed, so "12" parses to 12, while " 12" throws and the
				// method returns "erro".
				numeroRps = long.Parse(rps, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
				path = Path.Combine(Environment.CurrentDirectory, "NFSe\\" + rps);
			}
			catch
			{
				return "erro";
			}
			// For rps "12" this is NFSe\12\NFSe-12retLote.xml under the current directory.
			string file = Path.Combine(path, "NFSe-" + rps + "retLote.xml");
			br.com.webiss.araguainato.NfseWSService nfseWSService = new br.com.webiss.araguainato.NfseWSService();
			try
			{
				nfseWSService.ClientCertificates.Add(oCertificado);
				// The timeout is in milliseconds, so 30000 is 30 seconds.
				nfseWSService.Timeout = 30000;
				string resposta = "Erro";
				try
				{
					// Reads the signed RPS file it is given (left in NFSe\<rps> by the module that builds it).
					xmlDoc.Load(caminho);
					string xml = GetXML(xmlDoc);
					string cabecalho = "<Cabecalho Versao =\"1\" xmlns=\"\"></Cabecalho>";
					resposta = nfseWSService.GerarNfse(cabecalho, xml);
				}
				catch (Exception ex)
				{
					mensagemErro = ex.Message;
				}
				try
				{
					using (StreamWriter streamWriter = new StreamWriter(file, append: true))
					{
						streamWriter.WriteLine(resposta);
						streamWriter.Close();
					}
				}
				catch (Exception ex)
				{
					mensagemErro = ex.Message;
				}
				// When the call threw, resposta is still "Erro", so it falls into the unavailable
				// branch.
				if (resposta.IndexOf("GerarNfseResposta") > 0)
				{
					// Parses the reply just received, not the file it was appended to, which also
					// holds the replies of earlier runs for the same RPS.
					XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(resposta));
					xmlTextReader.XmlResolver = null;
					// Holds the name of the most recently opened element, so each text node is
					// matched to its enclosing tag.
					string elemento = xmlTextReader.Name;
					string mensagem = string.Empty;
					string protocolo = string.Empty;
					while (xmlTextReader.Read())
					{
						switch (xmlTextReader.NodeType)
						{
						case XmlNodeType.Element:
							elemento = xmlTextReader.Name;
							break;
						case XmlNodeType.Text:
							if (elemento == "Protocolo")
							{
								protocolo = xmlTextReader.Value;
								StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Bloqueado = True, Faturamento_Servico_Nota.IdNfse = '" + protocolo.Replace("'", "''") + "' WHERE (((Faturamento_Servico_Nota.Codigo)=" + numeroRps.ToString(CultureInfo.InvariantCulture) + "))";
								ConexaoDB.Exec_SQL(StrSelecao);
								System.Threading.Thread.Sleep(5000);
								MsgResult = "RPS AUTORIZADO COM SUCESSO!";
							}
							// Each Mensagem overwrites MsgResult, so the last one read wins, even
							// over an earlier success text.
							if (elemento == "Mensagem")
							{
								mensagem = xmlTextReader.Value;
								MsgResult = mensagem;
							}
							break;
						}
					}
				}
				else
				{
					MsgResult = "WebService indisponível no momento. Aguarde alguns minutos e tente novamente!";
				}
			}
			catch (Exception ex)
			{
				mensagemErro = ex.Message;
			}
			finally
			{
				nfseWSService.Dispose();
			}
			nfseWSService.Dispose();
			return MsgResult;
		}

		public static string GetXML(object obj)
		{
			MemoryStream memoryStream = new MemoryStream();
			XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
			xmlSerializerNamespaces.Add("", "http://www.abrasf.org.br/nfse.xsd");
			XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
			// Writes UTF-8 without a byte-order mark, so the returned string does not start with a
			// BOM character.
			XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false));
			xmlSerializer.Serialize(xmlTextWriter, obj, xmlSerializerNamespaces);
			byte[] bytes = memoryStream.ToArray();
			return new UTF8Encoding().GetString(bytes);
		}
	}
}

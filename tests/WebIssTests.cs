/*
 * Sends signed RPS files for sample note 1 directly to WebIss.Aracaju.envianota and checks both
 * the returned message and what was stored for the note. Each test resets the database and
 * services itself. Rps then builds and signs the document, and Salvar writes it to
 * NFSe/1/NFSe-1.xml under the folder NovoBanco returned. Nota reads IdNfse and Bloqueado back
 * through a new local connection. A successful send must store the protocol from the saved lot
 * reply as IdNfse and block the note; a refused send must leave IdNfse empty and the note
 * unblocked.
 */
using AcessoDados;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace SIEM.Tests
{
    public class WebIssTests
    {
        /// <summary>
        /// ABRASF namespace, used both in the built document and in every element lookup, since
        /// GetElementsByTagName and XName match on the namespace as well as the local name.
        /// </summary>
        const string Nfse = "http://www.abrasf.org.br/nfse.xsd";

        [Fact]
        public void J11_RpsAssinadoEnviadoGravaOProtocoloEBloqueiaANota()
        {
            string pasta = Ambiente.NovoBanco();
            Ambiente.Servicos();
            string arquivo = Salvar(pasta, Rps(Ambiente.Certificado()));
            // The signed sample of note 1 used by the README's example command.
            File.Copy(arquivo, Path.Combine(Ambiente.Raiz, "run/webiss-rps-1.xml"), true);

            string msg = new WebIss.Aracaju().envianota(arquivo, "1", Ambiente.Certificado());

            Assert.Equal("RPS AUTORIZADO COM SUCESSO!", msg);
            // Single throws unless the reply saved beside the RPS holds exactly one Protocolo, so
            // a missing reply or a missing protocol fails the test here.
            string protocolo = XDocument.Load(Path.Combine(pasta, "NFSe/1/NFSe-1retLote.xml")).Descendants(XName.Get("Protocolo", Nfse)).Single().Value;
            DataRow nota = Nota();
            Assert.Equal(protocolo, nota["IdNfse"]);
            Assert.True(Convert.ToBoolean(nota["Bloqueado"]));
        }

        [Fact]
        public void RpsAlteradoDepoisDeAssinadoVoltaComAMensagemENadaGravaEReenviadoEAutorizado()
        {
            string pasta = Ambiente.NovoBanco();
            Ambiente.Servicos();
            XmlDocument rps = Rps(Ambiente.Certificado());
            // Changed after signing, so the digest over the element with Id rps1 no longer matches
            // and the signature check fails.
            rps.GetElementsByTagName("ValorServicos", Nfse)[0].InnerText = "10.00";

            string msg = new WebIss.Aracaju().envianota(Salvar(pasta, rps), "1", Ambiente.Certificado());

            Assert.Equal("Assinatura digital do RPS ausente ou inválida.", msg);
            DataRow nota = Nota();
            Assert.Equal("", nota["IdNfse"].ToString());
            Assert.False(Convert.ToBoolean(nota["Bloqueado"]));

            // Sent again, signed as it should be, beside the refusal's reply: it is authorized.
            msg = new WebIss.Aracaju().envianota(Salvar(pasta, Rps(Ambiente.Certificado())), "1", Ambiente.Certificado());
            Assert.Equal("RPS AUTORIZADO COM SUCESSO!", msg);
            Assert.NotEqual("", Nota()["IdNfse"].ToString());
        }

        /// <summary>The RPS of sample note 1, signed as the module that builds it does.</summary>
        static XmlDocument Rps(X509Certificate2 certificado)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<GerarNfseEnvio xmlns=\"" + Nfse + "\"><Rps><InfDeclaracaoPrestacaoServico Id=\"rps1\">" +
                "<Rps><IdentificacaoRps><Numero>101</Numero><Serie>1</Serie><Tipo>1</Tipo></IdentificacaoRps>" +
                "<DataEmissao>2026-03-02</DataEmissao><Status>1</Status></Rps><Competencia>2026-03-02</Competencia>" +
                "<Servico><Valores><ValorServicos>1000.00</ValorServicos><Aliquota>2.00</Aliquota></Valores><IssRetido>2</IssRetido>" +
                "<ItemListaServico>1.07</ItemListaServico><Discriminacao>Suporte tecnico em informatica</Discriminacao>" +
                "<CodigoMunicipio>2800308</CodigoMunicipio><ExigibilidadeISS>1</ExigibilidadeISS></Servico>" +
                "<Prestador><CpfCnpj><Cnpj>12345678000195</Cnpj></CpfCnpj><InscricaoMunicipal>123456</InscricaoMunicipal></Prestador>" +
                "<Tomador><IdentificacaoTomador><CpfCnpj><Cnpj>11222333000181</Cnpj></CpfCnpj></IdentificacaoTomador>" +
                "<RazaoSocial>Comércio Exemplo Ltda</RazaoSocial></Tomador></InfDeclaracaoPrestacaoServico></Rps></GerarNfseEnvio>");
            var assinatura = new SignedXml(doc) { SigningKey = certificado.PrivateKey };
            // Points at the Id attribute rps1 on InfDeclaracaoPrestacaoServico; the enveloped
            // transform keeps the Signature element itself out of the digest.
            var referencia = new Reference("#rps1");
            referencia.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            referencia.AddTransform(new XmlDsigC14NTransform());
            assinatura.AddReference(referencia);
            assinatura.KeyInfo = new KeyInfo();
            assinatura.KeyInfo.AddClause(new KeyInfoX509Data(certificado));
            assinatura.ComputeSignature();
            // DocumentElement.FirstChild is the outer Rps, so the Signature is placed inside it,
            // after InfDeclaracaoPrestacaoServico, as its sibling.
            doc.DocumentElement.FirstChild.AppendChild(doc.ImportNode(assinatura.GetXml(), true));
            return doc;
        }

        /// <summary>Leaves the RPS where the module that builds it does: NFSe\1\ in the current folder.</summary>
        static string Salvar(string pasta, XmlDocument rps)
        {
            // The same path on every call, so a second Salvar in one test replaces the first file.
            string arquivo = Path.Combine(pasta, "NFSe/1/NFSe-1.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            rps.Save(arquivo);
            return arquivo;
        }

        static DataRow Nota()
        {
            // Opens a new connection on each call and selects only IdNfse and Bloqueado, passing
            // the code 1 as a parameter.
            return new ConexaoDB(TipoDB.Local).Get_DS("SELECT IdNfse, Bloqueado FROM Faturamento_Servico_Nota WHERE Codigo = ?", 1).Tables[0].Rows[0];
        }
    }
}

/*
 * Builds a municipal service-invoice request (RPS) from database rows, signs it with an X.509
 * certificate, sends it to a SOAP service and stores the reply; a second path asks the same
 * service to cancel an issued invoice. GerarRPS and CancelarNota each read the provider, taker and
 * invoice data, write the XML as text, pass it to Assinar and save the signed result. They then
 * send it through GetXML and scan the saved reply for the elements that update the invoice row and
 * MsgResult. Assinar leaves its output in the shared xmlDoc field, and callers read it from there,
 * so oCertificado must be set before either public operation is called.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.Security;
using Vitoria.br.gov.es.vitoria.wsnfse;
using Itatiba;

namespace Vitoria
{
    /// <summary>
    /// Holds state shared by all its methods: the connection, the reused query text and table, the
    /// signed document and the last result message. Each public operation opens its own connection.
    /// Service and file errors end up in MsgResult, while a non-numeric invoice code throws
    /// ArgumentException.
    /// </summary>
    public class criaNfse
    {
        /// <summary>
        /// SQL text reused for every query; each statement overwrites the previous one.
        /// </summary>
        string StrSelecao;
        AcessoDados.ConexaoDB ConexaoDB;

        /// <summary>
        /// Reused result table, overwritten in turn by the company row, the invoice row, the client
        /// row and the invoice row again.
        /// </summary>
        DataTable TabSimples;
        /// <summary>
        /// Assinar loads the text to be signed into this document and appends the signature to it.
        /// Callers save and send this same instance after Assinar returns, so the order load, sign,
        /// save, send must hold.
        /// </summary>
        XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Outcome shown to the caller: a success text, the last Mensagem found in the reply, or an
        /// exception message.
        /// </summary>
        public String MsgResult { get; set; } = "";

        /// <summary>
        /// Used both to sign the XML and as the client certificate of the web service call; a null
        /// value makes Assinar throw when it reads PrivateKey.
        /// </summary>
        public X509Certificate2 oCertificado = null;
        /// <summary>
        /// Output folder of the current operation; GerarRPS names it after the RPS number and
        /// CancelarNota after the internal invoice code.
        /// </summary>
        string NfseFolderPath = "";
        /// <summary>
        /// RPS values filled by GerarRPS from the invoice row and its first item, then written into
        /// the XML.
        /// </summary>
        Dados dados = new Dados();
        /// <summary>
        /// Protocol text taken from the send reply; GerarRPS also stores it in the invoice's IdNfse
        /// column.
        /// </summary>
        string protoc = "";

        /// <summary>
        /// Reads the company, client, invoice and first invoice item, builds the batch XML with one
        /// RPS, and rewrites the invoice's output folder. It saves the unsigned and signed files,
        /// sends the signed batch and appends the reply to the retLote file. It then parses that
        /// file: a Protocolo blocks the invoice and stores the protocol, and a Mensagem becomes
        /// MsgResult. Most lookups swallow their exceptions, leaving default values in the XML; row
        /// access on missing rows throws.
        /// </summary>
        public void GerarRPS(string nNFSE)
        {
            // Rejects a code that is not an integer before any database work, since the text is
            // placed straight into the SQL below.
            nNFSE = ValidarCodigoNota(nNFSE);

            try
            {
                // A failed connection is swallowed and the field keeps its previous value, null on
                // first use, so the first query then throws.
                ConexaoDB = new AcessoDados.ConexaoDB(AcessoDados.TipoDB.Local);
            }
            catch { }

            string nomeXML = "";
            string nomeXmlAss = "";
            string nomeXmlRetLote = "";
            string nomeXmlLote = "";


            //
            // Variáveis
            DateTime vdataEmissao = System.DateTime.Now;
            //

            // Dados do Prestador
            PrestadorSiem Prestador = new PrestadorSiem();
            // Only the first company row is used as the service provider.
            StrSelecao = "SELECT * FROM Cd_Empresa;";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            if (TabSimples.Rows.Count > 0)
            {
                // Keeps only the digits of a formatted CNPJ, e.g. "12.345.678/0001-90" becomes
                // "12345678000190".
                Prestador.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                Prestador.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();
                Prestador.CNAE = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNAE")].ToString();
                // int.Parse throws on an empty or non-numeric CRT or city value.
                Prestador.RegimeTributacao = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("CRT")].ToString());
                Prestador.CodigoMunicipioSiem = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("Cidade")].ToString());
                // Only 1 and 2 leave this point: 1 stays 1, and any other regime such as 3 becomes
                // 2.
                if (Prestador.RegimeTributacao != 1) Prestador.RegimeTributacao = 2;

                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + Prestador.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    // On failure the IBGE code stays at its default and is still written into the
                    // XML.
                    Prestador.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch { }

                StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + Prestador.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    Prestador.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);
                    if (Prestador.CodigoPaisBacen != null)
                    {
                        // Drops the first character of the country code, e.g. "01058" becomes
                        // "1058"; on an empty string Remove throws, and the catch below leaves it
                        // empty.
                        Prestador.CodigoPaisBacen = Prestador.CodigoPaisBacen.Remove(0, 1);
                    }
                }
                catch { }

            // Cliente
            StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + nNFSE + ";";
            // Column 6 of the invoice row holds the client code; a code with no invoice row throws
            // here at Rows[0].
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            string Cliente = TabSimples.Rows[0][6].ToString();
            StrSelecao = "SELECT * FROM Cad_Cliente WHERE Cad_Cliente.Código=" + Cliente + ";";
            // The client code read from the invoice is placed unquoted into the SQL, so it must be
            // numeric.
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];

            if (TabSimples != null)
            {
                ClienteSiem Tomador = new ClienteSiem();

                // Client fields are read by column position, so a change in the Cad_Cliente column
                // order changes what ends up in the XML.
                Tomador.Codigo = long.Parse(TabSimples.Rows[0][0].ToString());
                Tomador.TipoPessoa = int.Parse(TabSimples.Rows[0][1].ToString());
                // The digit count left after removing punctuation decides later whether the taker
                // is sent as Cnpj or Cpf.
                Tomador.CpfCnpj = TabSimples.Rows[0][7].ToString().Replace(".", "").Replace("-", "").Replace("/", "");
                // Accents are stripped from name, address, district and e-mail before they are
                // escaped into the XML.
                Tomador.RazaoSocial = removeEspecial(TabSimples.Rows[0][2].ToString());

                Tomador.Endereco = removeEspecial(TabSimples.Rows[0][11].ToString());
                Tomador.Bairro = removeEspecial(TabSimples.Rows[0][14].ToString());
                // The local city key of the client drives the IBGE, state and country lookups
                // below.
                Tomador.CodigoMunicipioSiem = long.Parse(TabSimples.Rows[0][13].ToString());

                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + Tomador.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    Tomador.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch { }

                // The state abbreviation comes from the city's region key, through a nested
                // select.
                StrSelecao = "SELECT Estado FROM Cad_Estado WHERE Cad_Estado.Código=(SELECT Região FROM Cad_Cidade WHERE Cad_Cidade.Código=" + Tomador.CodigoMunicipioSiem.ToString() + ");";
                try
                {
                    Tomador.Uf = ConexaoDB.Exec_MAX_String(StrSelecao);
                }
                catch { }

                StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + Tomador.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    Tomador.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);
                    if (Tomador.CodigoPaisBacen != null)
                    {
                        Tomador.CodigoPaisBacen = Tomador.CodigoPaisBacen.Remove(0, 1);
                    }
                }
                catch { }

                // CEP keeps digits only, e.g. "29.050-000" becomes "29050000".
                Tomador.Cep = TabSimples.Rows[0][12].ToString().Replace(".", "").Replace("-", "");
                Tomador.Telefone = TabSimples.Rows[0][3].ToString();
                Tomador.Email = removeEspecial(TabSimples.Rows[0][36].ToString());

                // RPS
                StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + nNFSE + ";";
                // Reloads the invoice row, because TabSimples now holds the client row.
                TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];

                DataTable TabItens = null;
                if (TabSimples != null)
                {
                    // The id is "00" followed by series and number, e.g. series "1" and number
                    // "25" give "00125". It becomes the batch Id "Lote00125" that the signature
                    // reference points to.
                    dados.IdRPS = "00" + TabSimples.Rows[0][2].ToString() + TabSimples.Rows[0][1].ToString();
                    // DateTime.Parse uses the current culture to read the stored date text.
                    dados.DataEmissao = DateTime.Parse(TabSimples.Rows[0][4].ToString());
                    dados.Status = 1;
                    dados.Numero = TabSimples.Rows[0][1].ToString();
                    dados.Serie = TabSimples.Rows[0][2].ToString();
                    dados.Tipo = 1;

                    // Only the first item is fetched, and its values stand for the whole RPS.
                    StrSelecao = "SELECT TOP 1 * FROM Faturamento_Servico_Nota_Itens WHERE Faturamento_Servico_Nota_Itens.Nota=" + TabSimples.Rows[0][0].ToString() + ";";
                    TabItens = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                    if (TabItens != null)
                    {
                        // decimal.Round(x, 2) rounds a midpoint to even, so 10.125 becomes 10.12
                        // and 10.135 becomes 10.14.
                        dados.ValorServicos = decimal.Round(decimal.Parse(TabItens.Rows[0][7].ToString()), 2);
                        dados.ValorDeducoes = decimal.Round(decimal.Zero, 2);
                        // PIS is read by column name; the other amounts are read by position.
                        dados.ValorPis = decimal.Round(decimal.Parse(TabItens.Rows[0]["vlPIS"].ToString()), 2);
                        dados.ValorCofins = decimal.Round(decimal.Parse(TabItens.Rows[0][26].ToString()), 2);
                        dados.ValorInss = decimal.Round(decimal.Parse(TabItens.Rows[0][28].ToString()), 2);
                        dados.ValorIr = decimal.Round(decimal.Parse(TabItens.Rows[0][34].ToString()), 2);
                        dados.ValorCsll = decimal.Round(decimal.Parse(TabItens.Rows[0][29].ToString()), 2);
                        dados.OutrasRetencoes = decimal.Round(decimal.Zero, 2);
                        dados.ValorIss = decimal.Round(decimal.Parse(TabItens.Rows[0][14].ToString()), 2);
                        dados.Aliquota = decimal.Round(decimal.Parse(TabItens.Rows[0][13].ToString()), 2);
                        dados.DescontoCondicionado = decimal.Round(decimal.Parse(TabItens.Rows[0][31].ToString()), 2);
                        dados.DescontoIncondicionado = decimal.Round(decimal.Zero, 2);
                        dados.NatuOp = TabItens.Rows[0][9].ToString();

                        // A retained ISS amount above zero gives 1; zero or a negative value gives
                        // 2.
                        dados.IssRetido = sbyte.Parse(decimal.Parse(TabItens.Rows[0][15].ToString()) > 0 ? "1" : "2");
                        dados.ResponsavelRetencao = 1;
                        dados.Discriminacao = TabItens.Rows[0][4].ToString();
                        // The item table must have a Discriminacao column. Its text is joined to
                        // column 4 with no separator, and the whole is trimmed below.
                        if (TabItens.Rows[0][TabItens.Columns.IndexOf("Discriminacao")] != null)
                        {
                            dados.Discriminacao = dados.Discriminacao + TabItens.Rows[0][TabItens.Columns.IndexOf("Discriminacao")].ToString();
                        }

                        StrSelecao = "SELECT Estoque_Itens.ISS_TRIBUTACAO FROM Estoque_Itens WHERE (((Estoque_Itens.Código)='" + TabItens.Rows[0][3].ToString() + "'))";
                        // The service item code is sent twice: once with its dots removed and once
                        // unchanged as the municipal tax code.
                        dados.ItemListaServico = TabItens.Rows[0][10].ToString();

                        dados.Discriminacao = dados.Discriminacao.Trim();
                    }

                    try
                    {
                        // The output folder is NFSe under the current directory, with a subfolder
                        // named after the RPS number.
                        NfseFolderPath = Path.Combine(Environment.CurrentDirectory, "NFSe\\" + dados.Numero);
                    }
                    catch { }

                    // Reads config field 225, then replaces every 0 digit with 2, so 0 becomes 2
                    // and 1 stays 1; a value such as 10 would become 12.
                    long Exigibilidade = Convert.ToInt64(ConexaoDB.Exec_MAX_Int("SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=225))").ToString().Replace("0", "2"));

                    //
                    // Item Lista Serviço
                    //
                    string IdIss = "";

                    // Quotes in the service code are doubled so it fits inside the SQL string
                    // literal.
                    StrSelecao = "SELECT FATURAMENTO_TIPO_ISS.CODIGO FROM FATURAMENTO_TIPO_ISS WHERE (((FATURAMENTO_TIPO_ISS.MUN)='" + dados.ItemListaServico.Replace("'", "''") + "'))";
                    try
                    {
                        IdIss = ConexaoDB.Exec_MAX_String(StrSelecao);
                    }
                    catch { }

                    // Criação do XML de envio do RPS
                    string xmlStr = "";
                    // The request is built as plain text in the ABRASF namespace; only the
                    // free-text fields further down are escaped.
                    xmlStr += "<EnviarLoteRpsEnvio xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\">".Trim();
                    // This Id must match the "#Lote" reference passed to Assinar, or the signature
                    // would point at no element.
                    xmlStr = xmlStr + "<LoteRps Id=\"Lote" + dados.IdRPS + "\" versao=\"2.01\">";
                    // Each batch carries exactly one RPS, so both the batch number and the count
                    // are fixed at 1.
                    xmlStr += "<NumeroLote>1</NumeroLote>";

                    xmlStr += "<CpfCnpj>";
                    xmlStr = xmlStr + "<Cnpj>" + Prestador.Cnpj + "</Cnpj>";
                    xmlStr += "</CpfCnpj>";
                    xmlStr = xmlStr + "<InscricaoMunicipal>" + Prestador.InscricaoMunicipal + "</InscricaoMunicipal>";

                    xmlStr += "<QuantidadeRps>1</QuantidadeRps>";
                    xmlStr += "<ListaRps>";
                    xmlStr += "<Rps>";
                    xmlStr += "<InfDeclaracaoPrestacaoServico>";
                    xmlStr += "<Rps>";
                    xmlStr += "<IdentificacaoRps>";
                    xmlStr = xmlStr + "<Numero>" + dados.Numero + "</Numero>";
                    xmlStr = xmlStr + "<Serie>" + dados.Serie + "</Serie>";
                    xmlStr += "<Tipo>1</Tipo>";
                    xmlStr += "</IdentificacaoRps>";
                    // Issue date and competence are written as the same date in yyyy-MM-dd form.
                    xmlStr = xmlStr + "<DataEmissao>" + dados.DataEmissao.ToString("yyyy-MM-dd") + "</DataEmissao>";
                    xmlStr += "<Status>1</Status>";
                    xmlStr += "</Rps>";
                    xmlStr = xmlStr + "<Competencia>" + dados.DataEmissao.ToString("yyyy-MM-dd") + "</Competencia>";
                    xmlStr += "<Servico>";
                    xmlStr += "<Valores>";
                    // decimal.ToString() follows the current culture and adds no group separators,
                    // so swapping the comma gives a dot decimal, e.g. 1500,50 becomes 1500.50.
                    xmlStr = xmlStr + "<ValorServicos>" + dados.ValorServicos.ToString().Replace(",", ".") + "</ValorServicos>";
                    xmlStr = xmlStr + "<ValorPis>" + dados.ValorPis.ToString().Replace(",", ".") + "</ValorPis>";
                    xmlStr = xmlStr + "<ValorCofins>" + dados.ValorCofins.ToString().Replace(",", ".") + "</ValorCofins>";
                    xmlStr = xmlStr + "<ValorInss>" + dados.ValorInss.ToString().Replace(",", ".") + "</ValorInss>";
                    xmlStr = xmlStr + "<ValorIr>" + dados.ValorIr.ToString().Replace(",", ".") + "</ValorIr>";
                    xmlStr = xmlStr + "<ValorCsll>" + dados.ValorCsll.ToString().Replace(",", ".") + "</ValorCsll>";
                    xmlStr += "<OutrasRetencoes>0.00</OutrasRetencoes>";
                    xmlStr = xmlStr + "<ValorIss>" + dados.ValorIss.ToString().Replace(",", ".") + "</ValorIss>";
                    // The rate is stored as a percentage and sent as a fraction, so a rate of 5 is
                    // sent with the value 0.05.
                    xmlStr = xmlStr + "<Aliquota>" + (dados.Aliquota / 100).ToString().Replace(",", ".") + "</Aliquota>";
                    xmlStr = xmlStr + "<DescontoIncondicionado>" + dados.DescontoIncondicionado.ToString().Replace(",", ".") + "</DescontoIncondicionado>";
                    xmlStr = xmlStr + "<DescontoCondicionado>" + dados.DescontoCondicionado.ToString().Replace(",", ".") + "</DescontoCondicionado>";
                    xmlStr += "</Valores>";
                    // 1 means the ISS is retained and 2 means it is not, as set from the item's
                    // retained amount.
                    xmlStr += ("<IssRetido>" + dados.IssRetido.ToString() + "</IssRetido>").Trim();
                    // Dots are removed here only, e.g. "14.01" is sent as 1401, while the next
                    // element keeps "14.01".
                    xmlStr = xmlStr + "<ItemListaServico>" + dados.ItemListaServico.Replace(".", "") + "</ItemListaServico>";
                    xmlStr += ("<CodigoTributacaoMunicipio>" + dados.ItemListaServico + "</CodigoTributacaoMunicipio>").Trim();
                    // SecurityElement.Escape turns &, <, >, quote and apostrophe into entities so
                    // the description cannot break the markup.
                    xmlStr += ("<Discriminacao>" + SecurityElement.Escape(dados.Discriminacao) + "</Discriminacao>").Trim();
                    // The service location is the taker's IBGE city code, not the provider's.
                    xmlStr += ("<CodigoMunicipio>" + Tomador.CodigoMunicipioIbge.ToString() + "</CodigoMunicipio>").Trim();
                    xmlStr = xmlStr + "<ExigibilidadeISS>" + Exigibilidade + "</ExigibilidadeISS>";
                    xmlStr += "</Servico>".Trim();
                    xmlStr += "<Prestador>";
                    xmlStr += "<CpfCnpj>";
                    xmlStr = xmlStr + "<Cnpj>" + Prestador.Cnpj + "</Cnpj>";
                    xmlStr += "</CpfCnpj>";
                    xmlStr = xmlStr + "<InscricaoMunicipal>" + Prestador.InscricaoMunicipal + "</InscricaoMunicipal>";
                    xmlStr += "</Prestador>";
                    xmlStr += "<Tomador>";
                    xmlStr += "<IdentificacaoTomador>";
                    xmlStr += "<CpfCnpj>";
                    
                    // A 14-digit document is sent as Cnpj; every other length, such as an 11-digit
                    // CPF, is sent as Cpf.
                    if (Tomador.CpfCnpj.Length == 14)
                    {
                        // Trim removes the indentation inside the literal, so only the element
                        // itself is appended.
                        xmlStr += ("            <Cnpj>" + Tomador.CpfCnpj + "</Cnpj>").Trim();
                    }
                    else
                    {
                        xmlStr += ("            <Cpf>" + Tomador.CpfCnpj + "</Cpf>").Trim();
                    }
                    
                    
                    
                    xmlStr += "</CpfCnpj>";
                    xmlStr += "</IdentificacaoTomador>";
                    xmlStr = xmlStr + "<RazaoSocial>" + SecurityElement.Escape(Tomador.RazaoSocial) + "</RazaoSocial>";
                    xmlStr += "<Endereco>";
                    xmlStr = xmlStr + "<Endereco>" + SecurityElement.Escape(Tomador.Endereco) + "</Endereco>";
                    // The street number is always sent as 0, because the address is kept whole in
                    // Endereco.
                    xmlStr += "<Numero>0</Numero>";
                    xmlStr = xmlStr + "<Bairro>" + SecurityElement.Escape(Tomador.Bairro) + "</Bairro>";
                    xmlStr += "<CodigoMunicipio>" + Tomador.CodigoMunicipioIbge + "</CodigoMunicipio>"; //TOMADOR CIDADE
                    xmlStr = xmlStr + "<Uf>" + Tomador.Uf + "</Uf>";
                    xmlStr += "</Endereco>";
                    xmlStr += "</Tomador>";
                    // Special regime, issue-incentive flag and status are fixed values, whatever
                    // the invoice holds.
                    xmlStr += "<RegimeEspecialTributacao>6</RegimeEspecialTributacao>";
                    // Sends the regime normalised above (1 or 2) as the Simples Nacional option.
                    xmlStr += ("<OptanteSimplesNacional>" + Prestador.RegimeTributacao.ToString().Replace("3", "2") + "</OptanteSimplesNacional>").Trim();
                    xmlStr += "<IncentivoFiscal>2</IncentivoFiscal>";
                    xmlStr += "</InfDeclaracaoPrestacaoServico>";
                    xmlStr += "</Rps>";
                    xmlStr += "</ListaRps>";
                    xmlStr += "</LoteRps>";
                    xmlStr += "</EnviarLoteRpsEnvio>";

                    //
                    // Diretório NFSe
                    //
                    if (Directory.Exists(NfseFolderPath))
                    {
                        // The folder is wiped and recreated, so files from an earlier attempt with
                        // the same RPS number are lost. It also means the retLote file written in
                        // append mode below starts empty.
                        Directory.Delete(NfseFolderPath, true);
                        Directory.CreateDirectory(NfseFolderPath);
                    }
                    else
                    {
                        Directory.CreateDirectory(NfseFolderPath);
                    }

                    // The unsigned request is saved first; the signed copy goes to the rpsAss
                    // file.
                    string nomeXMLRPS = NfseFolderPath + "\\NFSe-" + dados.Numero + ".xml";

                    if (!File.Exists(nomeXMLRPS))
                    {
                        File.WriteAllText(nomeXMLRPS, xmlStr);
                    }
                    else
                    {
                        File.Delete(nomeXMLRPS);
                        File.WriteAllText(nomeXMLRPS, xmlStr);
                    }

                    // These names share the NFSe-<number> prefix inside the folder; only the
                    // signed file and the reply file are written by the code below.
                    nomeXML = Path.Combine(NfseFolderPath, "NFSe-" + dados.Numero + "rps.xml");
                    nomeXmlAss = Path.Combine(NfseFolderPath, "NFSe-" + dados.Numero + "rpsAss.xml");
                    nomeXmlLote = Path.Combine(NfseFolderPath, "NFSe-" + dados.Numero + "envLote.xml");
                    nomeXmlRetLote = Path.Combine(NfseFolderPath, "NFSe-" + dados.Numero + "retLote.xml");

                    //
                    // Atualiza o Endereco do XML na NFSe
                    //
                    StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.EnderecoArquivoXML='" + nomeXmlRetLote.Replace("'", "''") + "' where Codigo=" + nNFSE + ";";
                    // The reply path is recorded on the invoice before sending, so it is stored
                    // even when the call fails.
                    ConexaoDB.Exec_SQL(StrSelecao);

                    String erro = null;

                    //
                    // Grava o NFSe PROVISÓRIA
                    //
                    nomeXML = nomeXMLRPS;
                    // If the unsigned file could not be written the method returns quietly,
                    // leaving MsgResult unchanged.
                    if (!File.Exists(nomeXML)) return;
                    XmlDocument docProvisorio = new XmlDocument();
                    docProvisorio.PreserveWhitespace = false;
                    docProvisorio.Load(nomeXML);

                    //
                    // remove a marcação Signature que vem na Provisória para depois reescrever a mesma.
                    try
                    {
                        XmlNodeList signature = docProvisorio.GetElementsByTagName("Signature");

                        foreach (XmlNode node in signature)
                        {
                            docProvisorio.DocumentElement.ChildNodes[0].RemoveChild(node);
                        }
                    }
                    catch (Exception e)
                    {
                        // erro keeps only the last exception message from the steps in this
                        // method, and that message becomes MsgResult when no valid reply arrives.
                        erro = e.Message;
                    }
                    //
                    //

                    Assinar(xmlStr, "#Lote" + dados.IdRPS, "LoteRps", oCertificado);

                    //
                    // Grava o XML assinado
                    //
                    UTF8Encoding utf8WithoutBom = new UTF8Encoding(false);
                    // Saves the document that Assinar has just signed, as UTF-8 without a
                    // byte-order mark.
                    using (TextWriter tw = new StreamWriter(nomeXmlAss, false, utf8WithoutBom))
                    {
                        xmlDoc.Save(tw);
                    }
                    //
                    //

                    NotaFiscalService wsnotasfiscais = new NotaFiscalService();
                    
                    try
                    {
                      try
                      {
                        // The same certificate that signed the batch authenticates the HTTPS call;
                        // the timeout is 30000 ms, i.e. 30 seconds.
                        wsnotasfiscais.ClientCertificates.Add(oCertificado);
                        wsnotasfiscais.Timeout = 30000;
                        // Stays "Erro" when the call throws, and that text is then written to the
                        // reply file.
                        string _resultado = "Erro";
                        try
                        {
                            // Processar RPS
                                _resultado = wsnotasfiscais.RecepcionarLoteRps(GetXML(xmlDoc));
                        
                        }

                        catch (Exception e)
                        {
                            erro = e.Message;
                        }

                        //gravar o retorno
                        try
                        {
                            // Append mode adds this reply to the reply file, which is new because
                            // the folder was recreated above.
                            using (StreamWriter outfile = new StreamWriter(nomeXmlRetLote, true))
                            {
                                outfile.WriteLine(_resultado);
                                outfile.Close();
                            }

                        }
                        catch (Exception e)
                        {
                            erro = e.Message;
                        }

                        // The reply is parsed only when it contains the response element at a
                        // position after the first character. A failed call, which leaves "Erro",
                        // skips parsing and its cause is the result.
                        if (_resultado.IndexOf("EnviarLoteRpsResposta") > 0)
                        {
                            // The saved file is parsed rather than the string; with no resolver,
                            // external references in it are not fetched.
                            XmlTextReader textReader = new XmlTextReader(nomeXmlRetLote);
                            textReader.XmlResolver = null;
                            string element = textReader.Name;

                            // The reader remembers the last element name and interprets text nodes
                            // under it. Text under Protocolo is taken as the protocol, and text
                            // under Mensagem becomes the result message.
                            while (textReader.Read())
                            {
                                switch (textReader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        element = textReader.Name;
                                        break;
                                    case XmlNodeType.Text:
                                        if (element == "Protocolo")
                                        {
                                            protoc = textReader.Value;
                                            // Marks the invoice as blocked and stores the protocol
                                            // in IdNfse, which CancelarNota later reads; quotes in
                                            // the protocol are doubled.
                                            StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Bloqueado = True, Faturamento_Servico_Nota.IdNfse = '" + protoc.Replace("'", "''") + "' WHERE (((Faturamento_Servico_Nota.Codigo)=" + nNFSE + "))";
                                            ConexaoDB.Exec_SQL(StrSelecao);

                                            // Pauses the calling thread for five seconds before
                                            // reporting success.
                                            Thread.Sleep(5000);
                                            MsgResult = "RPS AUTORIZADO COM SUCESSO!";
                                        }

                                        if (element == "Mensagem")
                                        {
                                            // A later Mensagem overwrites an earlier one or the
                                            // success text, so the last one in document order
                                            // wins.
                                            MsgResult = textReader.Value;
                                        }

                                        break;
                                }
                            }
                            textReader.Close();
                        }
                        else
                        {
                            // erro is null when no exception occurred, and MsgResult then becomes
                            // null.
                            MsgResult = erro;
                        }
                      }
                      catch (Exception ex)
                      {
                          // Exceptions from setting up the call are kept in erro only; MsgResult
                          // is not changed for them.
                          erro = ex.Message;
                      }
                    }
                    finally
                    {
                        // The service proxy is released whether or not the call or the parsing
                        // throws.
                        wsnotasfiscais.Dispose();
                    }
                    wsnotasfiscais.Dispose();
                }

            }
            }
        }

        /// <summary>
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign within the long
        /// range, so "12a" throws while " 12 " passes. The original text, spaces included, is
        /// returned unchanged.
        /// </summary>
        private static string ValidarCodigoNota(string nNFSE)
        {
            long codigo;
            if (!long.TryParse(nNFSE, NumberStyles.Integer, CultureInfo.InvariantCulture, out codigo))
                throw new ArgumentException("Código da nota inválido.", "nNFSE");
            return nNFSE;
        }

        /// <summary>
        /// Maps each listed accented vowel and ç or Ç to its plain letter, and deletes ª and º; all
        /// other characters are left as they are. For example, "São João nº 5" becomes "Sao Joao n
        /// 5".
        /// </summary>
        private string removeEspecial(string Original)
        {
            string Modificada = Original;
            Modificada = Modificada.Replace("á", "a");
            Modificada = Modificada.Replace("à", "a");
            Modificada = Modificada.Replace("â", "a");
            Modificada = Modificada.Replace("ã", "a");
            Modificada = Modificada.Replace("é", "e");
            Modificada = Modificada.Replace("è", "e");
            Modificada = Modificada.Replace("í", "i");
            Modificada = Modificada.Replace("ì", "i");
            Modificada = Modificada.Replace("ó", "o");
            Modificada = Modificada.Replace("ò", "o");
            Modificada = Modificada.Replace("õ", "o");
            Modificada = Modificada.Replace("ô", "o");
            Modificada = Modificada.Replace("ú", "u");
            Modificada = Modificada.Replace("ù", "u");
            Modificada = Modificada.Replace("ü", "u");
            Modificada = Modificada.Replace("ç", "c");

            Modificada = Modificada.Replace("Á", "A");
            Modificada = Modificada.Replace("À", "A");
            Modificada = Modificada.Replace("Â", "A");
            Modificada = Modificada.Replace("Ã", "A");
            Modificada = Modificada.Replace("É", "E");
            Modificada = Modificada.Replace("È", "E");
            Modificada = Modificada.Replace("Í", "I");
            Modificada = Modificada.Replace("Ì", "I");
            Modificada = Modificada.Replace("Ó", "O");
            Modificada = Modificada.Replace("Ò", "O");
            Modificada = Modificada.Replace("Õ", "O");
            Modificada = Modificada.Replace("Ô", "O");
            Modificada = Modificada.Replace("Ú", "U");
            Modificada = Modificada.Replace("Ù", "U");
            Modificada = Modificada.Replace("Ü", "U");
            Modificada = Modificada.Replace("Ç", "C");

            Modificada = Modificada.Replace("ª", "");
            Modificada = Modificada.Replace("º", "");

            return Modificada;
        }

        /// <summary>
        /// Serialises any object with XmlSerializer, maps the ABRASF namespace to the default
        /// prefix, and writes the UTF-8 text to the given file, replacing it.
        /// </summary>
        public static void SalvaXML(string filename, object objSomeObject)
        {
            MemoryStream MyMem = new MemoryStream();

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();ns.Add("", "http://www.abrasf.org.br/nfse.xsd");
            XmlSerializer s = new XmlSerializer(objSomeObject.GetType());
            XmlTextWriter w = new XmlTextWriter(MyMem, new UTF8Encoding(false));
            s.Serialize(w, objSomeObject, ns);
            // BaseStream is the same MemoryStream passed to the writer, so its bytes are the
            // serialised XML.
            MyMem = (MemoryStream)w.BaseStream;
            Byte[] byteArray = MyMem.ToArray();

            UTF8Encoding utf8Decode = new UTF8Encoding();
            StreamWriter MyFile = File.CreateText(filename);
            MyFile.Write(utf8Decode.GetString(byteArray));
            MyFile.Close();
        }

        /// <summary>
        /// Same serialisation as SalvaXML, but it returns the text; the send paths use it to turn
        /// the signed xmlDoc into the string sent to the service.
        /// </summary>
        public static string GetXML(object obj)
        {
            MemoryStream MyMem = new MemoryStream();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();ns.Add("", "http://www.abrasf.org.br/nfse.xsd");
            XmlSerializer s = new XmlSerializer(obj.GetType());
            XmlTextWriter w = new XmlTextWriter(MyMem, new UTF8Encoding(false));
            s.Serialize(w, obj, ns);
            MyMem = (MemoryStream)w.BaseStream;
            Byte[] byteArray = MyMem.ToArray();

            UTF8Encoding utf8Decode = new UTF8Encoding();
            return utf8Decode.GetString(byteArray);
        }

        /// <summary>
        /// Replaces the content of the shared xmlDoc with the given text and signs it with the
        /// certificate's RSA private key. It embeds the certificate in KeyInfo and appends the
        /// Signature element as the last child of the root. The cast throws InvalidCastException
        /// unless the key is an RSACryptoServiceProvider. An empty _uri references the whole
        /// document, and "#Lote..." references the element with that Id.
        /// </summary>
        public XmlDocument Assinar(string mensagemXML, string _uri, string _Node, X509Certificate2 certificado)
        {
            RSACryptoServiceProvider Key = new RSACryptoServiceProvider(); 
            SignedXml signedXml = null;
            KeyInfo keyInfo = new KeyInfo();
            // LoadXml discards whatever the shared document held from an earlier call.
            xmlDoc.LoadXml(mensagemXML);
            Key = (RSACryptoServiceProvider)certificado.PrivateKey;
            keyInfo.AddClause(new KeyInfoX509Data(certificado));
            signedXml = new SignedXml(xmlDoc);
            signedXml.SigningKey = Key;
            signedXml.KeyInfo = keyInfo;
            Reference reference = new Reference();
            reference.Uri = _uri;
            // The enveloped transform leaves the Signature element out of the digest; C14N without
            // comments then normalises the referenced content.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigC14NTransform(false));
            signedXml.AddReference(reference);
            signedXml.ComputeSignature();
            XmlElement xmlDigitalSignature = signedXml.GetXml();
            // For the batch, the signature lands after LoteRps inside EnviarLoteRpsEnvio; for a
            // cancellation, it lands after Pedido.
            xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
            return xmlDoc;
        }

        /// <summary>
        /// Reads the provider data and the stored NFS-e number, and builds and signs a cancellation
        /// request over the whole document. It sends the request, overwrites the reply file and
        /// scans it. A Sucesso of "true" marks the invoice as cancelled, and a Mensagem becomes
        /// MsgResult. Any exception during the send or the write ends the method with that message
        /// in MsgResult.
        /// </summary>
        public void CancelarNota(string nNFSE)
        {
            nNFSE = ValidarCodigoNota(nNFSE);

            try
            {
                ConexaoDB = new AcessoDados.ConexaoDB(AcessoDados.TipoDB.Local);
            }
            catch { }

            string erro = "";
            string nomeXmlRetCanc = "";
            string _CodigoVerificacao = "";
            string _NumeroNFSe = "";

            //
            // Dados do Prestador
            //
            PrestadorSiem Prestador = new PrestadorSiem();
            // Same provider lookup as in GerarRPS, limited to the fields the cancellation needs.
            StrSelecao = "SELECT * FROM Cd_Empresa;";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            if (TabSimples.Rows.Count > 0)
            {
                Prestador.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                Prestador.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();
                Prestador.CodigoMunicipioSiem = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("Cidade")].ToString());

                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + Prestador.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    Prestador.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch { }
            }

            // IdNfse holds the protocol stored by GerarRPS after a successful send.
            StrSelecao = "SELECT IdNfse FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + nNFSE + ";";
            _CodigoVerificacao = ConexaoDB.Exec_MAX_String(StrSelecao);

            StrSelecao = "SELECT NumeroNfse FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + nNFSE + ";";
            // The NFS-e number identifies the note to cancel; it must already be stored on the
            // invoice row.
            _NumeroNFSe = ConexaoDB.Exec_MAX_String(StrSelecao);

            try
            {
                // In this method the folder name comes from the internal invoice code passed in;
                // it is created when absent.
                NfseFolderPath = Path.Combine(Environment.CurrentDirectory, "NFSe\\" + nNFSE);
                Directory.CreateDirectory(NfseFolderPath);
            }
            catch { }

            string xmlStr = "";

            // The request text is built from trimmed literals; none of the inserted values is
            // escaped.
            xmlStr += "<CancelarNfseEnvio xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns=\"http://www.abrasf.org.br/nfse.xsd\">".Trim();
            xmlStr += "<Pedido>".Trim();
            xmlStr += "<InfPedidoCancelamento>".Trim();
            xmlStr += "<IdentificacaoNfse>".Trim();
            xmlStr += ("<Numero>" + _NumeroNFSe + "</Numero>").Trim();
            xmlStr += ("<Cnpj>" + Prestador.Cnpj + "</Cnpj>").Trim();
            xmlStr += ("<InscricaoMunicipal>" + Prestador.InscricaoMunicipal + "</InscricaoMunicipal>").Trim();
            xmlStr += ("<CodigoMunicipio>" + Prestador.CodigoMunicipioIbge.ToString() + "</CodigoMunicipio>").Trim();
            xmlStr += "</IdentificacaoNfse>".Trim();
            // The cancellation code element carries the provider's CNPJ.
            xmlStr += ("<CodigoCancelamento>" + Prestador.Cnpj + "</CodigoCancelamento>").Trim();
            xmlStr += "</InfPedidoCancelamento>".Trim();
            xmlStr += "</Pedido>".Trim();
            xmlStr += "</CancelarNfseEnvio>".Trim();

            //
            // Assinar
            //
            Assinar(xmlStr, "", "InfPedidoCancelamento", oCertificado);
            //

            string nomeXmlCanAss = Path.Combine(NfseFolderPath, "NFSe-" + nNFSE + "rpsCanAss.xml");

            // Saves the signed cancellation request as UTF-8 without a byte-order mark.
            UTF8Encoding utf8WithoutBom = new UTF8Encoding(false);
            using (TextWriter tw = new StreamWriter(nomeXmlCanAss, false, utf8WithoutBom))
            {
                xmlDoc.Save(tw);
            }

            NotaFiscalService wsnotasfiscais = new NotaFiscalService();
            
            try
            {
                // Same client certificate and 30-second timeout as the send path.
                wsnotasfiscais.ClientCertificates.Add(oCertificado);
                wsnotasfiscais.Timeout = 30000;
                string _resultado = "Erro";
                try
                {
                    // Cancelmento da NFSe
                        _resultado = wsnotasfiscais.CancelarNfse(GetXML(xmlDoc));
                    
                }

                catch (Exception e)
                {
                    // erro starts empty, so a non-empty value means the call or the file write
                    // threw.
                    erro = e.Message;
                }

                // The reply file sits in the folder named after the internal invoice code.
                nomeXmlRetCanc = Path.Combine(NfseFolderPath, "NFSe-" + nNFSE + "retEnvCanc.xml");
                //gravar o retorno cancelamento
                try
                {
                    // The cancellation reply replaces this file, which is then read back below.
                    using (StreamWriter outfile = new StreamWriter(nomeXmlRetCanc, false))
                    {
                        outfile.WriteLine(_resultado);
                        outfile.Close();
                    }

                }
                catch (Exception e)
                {
                    erro = e.Message;
                }

            }
            finally
            {
                wsnotasfiscais.Dispose();
            }

            // A failed call leaves "Erro" in the file, which is no XML: its cause is the result.
            if (erro != "")
            {
                MsgResult = erro;
                return;
            }

            // Reached only when the call and the write both succeeded, so the file holds the
            // service reply.
            XmlTextReader textReader = new XmlTextReader(nomeXmlRetCanc);
            textReader.XmlResolver = null;
            string element = textReader.Name;

            while (textReader.Read())
            {
                switch (textReader.NodeType)
                {
                    case XmlNodeType.Element:
                        element = textReader.Name;
                        break;
                    case XmlNodeType.Text:
                        // Only the exact, case-sensitive text "true" cancels; any other value
                        // leaves this text node without checking for Mensagem.
                        if (element == "Sucesso")
                        {
                            if (string.Compare(textReader.Value, "true") == 0)
                            {
                                // Sets the cancelled flag and situation 2 on the invoice
                                // identified by the internal code.
                                StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Cancelado = True, Faturamento_Servico_Nota.Situacao= 02 WHERE (((Faturamento_Servico_Nota.Codigo)=" + nNFSE + "))";
                                ConexaoDB.Exec_SQL(StrSelecao);

                                // The success message quotes the internal invoice code, not the
                                // NFS-e number.
                                MsgResult = "NFS-e Nº " + nNFSE + " CANCELADA COM SUCESSO!";
                            }
                            else
                                break;
                        }

                        if (element == "Mensagem")
                        {
                            // A Mensagem after Sucesso replaces the success text, so the last
                            // message read is what the caller sees.
                            MsgResult = textReader.Value;
                        }

                        break;
                }

            }
            textReader.Close();

        }
    }

    /// <summary>
    /// Taker data that GerarRPS reads by column position from Cad_Cliente; the local city key is
    /// used to look up the IBGE code, the state and the country code.
    /// </summary>
    class ClienteSiem
    {
        public long Codigo { get; set; }
        public int TipoPessoa { get; set; }
        public string CpfCnpj { get; set; }
        public string RazaoSocial { get; set; }
        public string InscricaoMunicipal { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public long CodigoMunicipioSiem { get; set; }
        public long CodigoMunicipioIbge { get; set; }
        public string Uf { get; set; }
        public string CodigoPaisBacen { get; set; }
        public string Cep { get; set; }
        public string Telefone { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// RPS values that GerarRPS collects from the invoice row and its first item before writing the
    /// XML.
    /// </summary>
    class Dados
    {
        /// <summary>
        /// "00" followed by series and number; prefixed with "Lote" it is both the batch Id and the
        /// signature reference.
        /// </summary>
        public string IdRPS { get; set; }
        public DateTime DataEmissao { get; set; }
        public sbyte Status { get; set; }
        public string Numero { get; set; }
        public string Serie { get; set; }
        public sbyte Tipo { get; set; }
        public string NatuOp { get; set; }
        public decimal ValorServicos { get; set; }
        public decimal ValorDeducoes { get; set; }
        public decimal ValorPis { get; set; }
        public decimal ValorCofins { get; set; }
        public decimal ValorInss { get; set; }
        public decimal ValorIr { get; set; }
        public decimal ValorCsll { get; set; }
        public decimal OutrasRetencoes { get; set; }
        public decimal ValorIss { get; set; }
        /// <summary>
        /// Kept as a percentage with two decimals, and divided by 100 when written into the XML.
        /// </summary>
        public decimal Aliquota { get; set; }
        public decimal DescontoCondicionado { get; set; }
        public decimal DescontoIncondicionado { get; set; }
        /// <summary>
        /// 1 when the item's retained ISS is above zero, otherwise 2.
        /// </summary>
        public sbyte IssRetido { get; set; }
        public sbyte ResponsavelRetencao { get; set; }
        public string Discriminacao { get; set; }
        public string ItemListaServico { get; set; }
        public sbyte ExigibilidadeISS { get; set; }
    }
}

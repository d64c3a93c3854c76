/*
 * Reads company, customer and billing data from the local database and builds NFS-e request XML in
 * the ABRASF namespace. GerarRPS concatenates a GerarNfseEnvio request, writes it to disk and
 * reloads it. It then signs the InfDeclaracaoPrestacaoServico element with oCertificado and passes
 * the signed file to a connector class chosen by city code, whose reply lands in MsgResult.
 * CancelarNota follows the same read, build, sign and save steps for a CancelarNfseEnvio request,
 * but it only saves the signed file. Assinar signs arbitrary XML into the shared xmlDoc field,
 * while SalvaXML and GetXML serialize objects with the ABRASF namespace as the default. Both
 * GerarRPS and CancelarNota reassign ConexaoDB, StrSelecao and TabSimples, so the two share that
 * per-instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AcessoDados;
using Itatiba;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography;
using System.Security;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;


namespace Sydavia
{
    /// <summary>
    /// Holds the connection and query scratch state used by GerarRPS and CancelarNota, plus the
    /// certificate that both use for signing; callers assign oCertificado and read MsgResult.
    /// </summary>
    public  class criaNfse
    {
        /// <summary>
        /// SQL text of the statement about to run. It is overwritten before every query, so after a
        /// call it holds the last statement issued.
        /// </summary>
        private string StrSelecao; 
        /// <summary>
        /// Recreated at the start of GerarRPS and CancelarNota. If the constructor throws, the
        /// exception is swallowed and the field keeps its earlier value, which is null on first
        /// use, so the first Get_DS call then fails.
        /// </summary>
        private ConexaoDB ConexaoDB;
        /// <summary>
        /// Reused for the company, note and customer queries in turn; each assignment replaces the
        /// rows read before, which is why the note is queried a second time after the customer.
        /// </summary>
        private DataTable TabSimples = null;
        /// <summary>
        /// Assigned only by the city dispatch at the end of GerarRPS. It keeps "" or the previous
        /// call's value when no city code matches, when the rate settings are missing, or when the
        /// method returns early.
        /// </summary>
        public string MsgResult { get; set; } = "";
        /// <summary>
        /// Its PrivateKey becomes the SigningKey, and the certificate itself is embedded as
        /// X509Data in the signature's KeyInfo. It must hold a usable private key before GerarRPS
        /// or CancelarNota is called.
        /// </summary>
        public X509Certificate2 oCertificado;
        /// <summary>
        /// Touched only by Assinar, which reloads it on every call and returns this same instance,
        /// so a later call replaces content that an earlier caller may still hold.
        /// </summary>
        private System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

        /// <summary>
        /// Generates the RPS XML for billing record nNFSE, writes it under NFSe\&lt;Numero&gt; in
        /// the current directory, signs it with oCertificado and sends it through the city
        /// connector of Cidade (the city's code). oCertificado must be set before the call, because
        /// the signing step reads its private key.
        /// </summary>
        public  void GerarRPS(string nNFSE,string Cidade)
        {


            // A failed connection is ignored here; the first query below then throws outside any
            // handler.
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Local);
            }
            catch {
            }
            // endXML is the per-note output folder; arquivoRPS, assina and retlote are file paths
            // inside it, all filled in once the XML has been built.
            string endXML = "";
            string arquivoRPS = "";
            string assina = "";
            string retlote = "";

            // Collects the provider's data from the first Cd_Empresa row; its CNPJ, municipal
            // registration and IBGE code go into the Servico and Prestador elements.
            PrestadorSiem cabec = new PrestadorSiem();




            // Everything after this query, including sending, sits inside the row-count check
            // below, so an empty Cd_Empresa makes GerarRPS return without doing anything.
            StrSelecao = "SELECT * FROM Cd_Empresa;";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            if (TabSimples.Rows.Count > 0)
            {

                // Strips CNPJ punctuation, turning "12.345.678/0001-90" into "12345678000190".
                cabec.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                cabec.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();
                // CRT is parsed with int.Parse, so an empty or non-numeric value throws here
                // uncaught. The number later decides whether RegimeEspecialTributacao is written
                // and what OptanteSimplesNacional holds.
                cabec.RegimeTributacao = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("CRT")].ToString());

                // The company's internal city code, which is then used to look up its IBGE and
                // country codes in Cad_Cidade.
                cabec.CodigoMunicipioSiem = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("Cidade")].ToString());

                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + cabec.CodigoMunicipioSiem.ToString() + ";";

                try
                {
                    // A failing lookup is swallowed and leaves CodigoMunicipioIbge unchanged, so
                    // the XML then carries whatever value PrestadorSiem starts with.
                    cabec.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch
                {

                }
                StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + cabec.CodigoMunicipioSiem.ToString() + ";";

                try
                {
                    cabec.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);
                    if (cabec.CodigoPaisBacen != null)
                    {
                        // Drops the first character of the stored country code. An empty string
                        // makes Remove throw, and the catch below swallows that, leaving the empty
                        // value in place.
                        cabec.CodigoPaisBacen = cabec.CodigoPaisBacen.Remove(0, 1);
                    }
                }
                catch
                {

                }
            // long.Parse makes the value in the SQL purely numeric: "00042" becomes 42, and a
            // non-numeric nNFSE throws FormatException uncaught.
            StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + long.Parse(nNFSE).ToString() + ";";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];


            // Column 6 of the note row holds the customer code, read by position, so the table's
            // column order matters. A missing note makes Rows[0] throw.
            string codigo_cliente = TabSimples.Rows[0][6].ToString();



            // Fetches the customer. Only the Tables[0] reference is checked below; an empty result
            // still throws at Rows[0].
            StrSelecao = "SELECT * FROM Cad_Cliente WHERE Cad_Cliente.Código=" + long.Parse(codigo_cliente).ToString() + ";";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            if (TabSimples != null)
            {
                ClienteSiem cliente = new ClienteSiem();
                // The customer fields below are read by column position, so reordering Cad_Cliente
                // columns shifts every value.
                cliente.Codigo = long.Parse(TabSimples.Rows[0][0].ToString());
                cliente.TipoPessoa = int.Parse(TabSimples.Rows[0][1].ToString());
                // Removes dots, dashes and slashes; the length of the result later decides between
                // Cnpj and Cpf.
                cliente.CpfCnpj = TabSimples.Rows[0][7].ToString().Replace(".", "").Replace("-", "").Replace("/", "");
                cliente.RazaoSocial = removeEspecial(TabSimples.Rows[0][2].ToString());
                cliente.Endereco = removeEspecial(TabSimples.Rows[0][11].ToString());
                cliente.Bairro = removeEspecial(TabSimples.Rows[0][14].ToString());
                // Column 13 is the customer's own city code, used for the IBGE, state and country
                // lookups that follow.
                cliente.CodigoMunicipioSiem = long.Parse(TabSimples.Rows[0][13].ToString());
                cliente.MunPrestacao = TabSimples.Rows[0][21].ToString();
                // When column 21 is "2", the city code comes from column 22 instead. Every later
                // lookup for the customer, and so the Tomador address code and Uf, then uses that
                // city.
                if (cliente.MunPrestacao == "2")
                {
                    cliente.CodigoMunicipioSiem = long.Parse(TabSimples.Rows[0][22].ToString());
                }
                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + cliente.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    cliente.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch
                {
                }
                // Resolves the customer's state in one query through the city's Região column. A
                // failure leaves Uf unchanged.
                StrSelecao = "SELECT Estado FROM Cad_Estado WHERE Cad_Estado.Código=(SELECT Região FROM Cad_Cidade WHERE Cad_Cidade.Código=" + cliente.CodigoMunicipioSiem.ToString() + ");";

                try
                {
                    cliente.Uf = ConexaoDB.Exec_MAX_String(StrSelecao);
                }
                catch 
                {
                }



                StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + cliente.CodigoMunicipioSiem.ToString() + ";";

                try
                {
                    cliente.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);
                    if (cliente.CodigoPaisBacen != null)
                    {
                        cliente.CodigoPaisBacen = cliente.CodigoPaisBacen.Remove(0, 1);
                    }
                }
                catch
                {

                }
                // Removes CEP punctuation, so "12.345-678" becomes "12345678".
                cliente.Cep = TabSimples.Rows[0][12].ToString().Replace(".", "").Replace("-", "");
                cliente.Telefone = TabSimples.Rows[0][3].ToString();
                // The email is cleaned like the other text fields.
                cliente.Email = removeEspecial(TabSimples.Rows[0][36].ToString());




                // The note is queried again because TabSimples now holds the customer row.
                StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + long.Parse(nNFSE).ToString() + ";";
                TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                DataTable taxas = null;

                if (TabSimples != null)
                {
                    Dados dados = new Dados();
                    // Builds "rps00" followed by serie and numero, so serie "1" and numero "250"
                    // give "rps001250".
                    dados.IdRPS = "rps00" + TabSimples.Rows[0][2].ToString() + TabSimples.Rows[0][1].ToString();
                    // DateTime.Parse uses the current culture, so the stored text must match that
                    // culture's date format.
                    dados.DataEmissao = DateTime.Parse(TabSimples.Rows[0][4].ToString());
                    dados.DataServico = DateTime.Parse(TabSimples.Rows[0][5].ToString());
                    // Status and Tipo are fixed at 1; only Serie and Numero vary per note.
                    dados.Status = sbyte.Parse("1");
                    dados.Numero = TabSimples.Rows[0][1].ToString();
                    dados.Serie = TabSimples.Rows[0][2].ToString();
                    dados.Tipo = sbyte.Parse("1");

                    // Column 0 is the note's key. TOP 1 means only one item row feeds every value
                    // below, even when the note has several items.
                    StrSelecao = "SELECT TOP 1 * FROM Faturamento_Servico_Nota_Itens WHERE Faturamento_Servico_Nota_Itens.Nota=" + long.Parse(TabSimples.Rows[0][0].ToString()).ToString() + ";";
                    taxas = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                    if (taxas != null)
                    {
                        // decimal.Round uses banker's rounding: 1234.565 gives 1234.56 and
                        // 1234.575 gives 1234.58. Rounding does not pad zeros, so 12.3 stays 12.3.
                        dados.ValorServicos = decimal.Round(decimal.Parse(taxas.Rows[0][7].ToString()), 2);
                        dados.ValorDeducoes = decimal.Round(decimal.Zero, 2);
                        // vlPIS is read by column name, while the other taxes use fixed positions.
                        dados.ValorPis = decimal.Round(decimal.Parse(taxas.Rows[0]["vlPIS"].ToString()), 2);
                        dados.ValorCofins = decimal.Round(decimal.Parse(taxas.Rows[0][26].ToString()), 2);
                        dados.ValorInss = decimal.Round(decimal.Parse(taxas.Rows[0][28].ToString()), 2);
                        dados.ValorIr = decimal.Round(decimal.Parse(taxas.Rows[0][34].ToString()), 2);
                        dados.ValorCsll = decimal.Round(decimal.Parse(taxas.Rows[0][29].ToString()), 2);
                        dados.OutrasRetencoes = decimal.Round(decimal.Zero, 2);
                        dados.ValorIss = decimal.Round(decimal.Parse(taxas.Rows[0][14].ToString()), 2);
                        // Not rounded here; the four-decimal format used when writing it controls
                        // its precision.
                        dados.Aliquota = decimal.Parse(taxas.Rows[0][13].ToString());
                        dados.DescontoCondicionado = decimal.Round(decimal.Zero, 2);
                        dados.DescontoIncondicionado = decimal.Round(decimal.Zero, 2);
                        dados.NatuOp = taxas.Rows[0][9].ToString();
                        // Any retained amount above zero in column 15 gives IssRetido 1; zero or
                        // negative gives 2. For example, 12.50 yields 1 and 0.00 yields 2.
                        dados.IssRetido = sbyte.Parse(decimal.Parse(taxas.Rows[0][15].ToString()) > decimal.Zero ? "1" : "2");
                        dados.ResponsavelRetencao = sbyte.Parse("1");
                        // Column 4 goes through removeEspecial, while the Discriminacao column
                        // appended below is added raw and with no separator.
                        dados.Discriminacao = removeEspecial(taxas.Rows[0][4].ToString());
                        // A DBNull cell is not null, so this check passes for any existing column
                        // and appends DBNull's empty text. A missing column gives index -1, and
                        // the indexer throws.
                        if (taxas.Rows[0][taxas.Columns.IndexOf("Discriminacao")] != null)
                        {
                            dados.Discriminacao += taxas.Rows[0][taxas.Columns.IndexOf("Discriminacao")].ToString();
                        }
                        // sbyte.Parse throws on an empty or non-numeric ExigibilidadeISS value.
                        dados.ExigibilidadeISS = sbyte.Parse(taxas.Rows[0]["ExigibilidadeISS"].ToString());

                        dados.ItemListaServico = taxas.Rows[0][10].ToString();
                    }
                    // The path depends on the process's current directory at call time, and the
                    // folder is named after the note number, not the billing code.
                    try
                    {
                        endXML = System.IO.Path.Combine(Environment.CurrentDirectory, "NFSe\\" + dados.Numero);
                    }
                    catch { }





                    // Turns every CRLF into "|", so "Line A\r\nLine B" becomes "Line A|Line B". A
                    // lone LF is left as is.
                    dados.Discriminacao = dados.Discriminacao.Replace("\r\n", "|");

                    string Regime_Especial_Tributacao = "";
                    string aliquota_Cnae = "";
                    string Aliquota_Espv = "";
                    string optante_simples_nacional = "";


                    // Setting 435 falls back to "6" when absent. It is only written when the
                    // company's CRT is 1.
                    StrSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=435))";
                    Regime_Especial_Tributacao = ConexaoDB.Exec_MAX_String(StrSelecao);
                    if(Regime_Especial_Tributacao == null)
                    {
                        Regime_Especial_Tributacao = "6";
                    }

                    // Settings 281 and 282 are not placed in the XML; they are handed to the city
                    // connector.
                    StrSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=281))";
                    aliquota_Cnae = ConexaoDB.Exec_MAX_String(StrSelecao);
                    StrSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=282))";
                    Aliquota_Espv = ConexaoDB.Exec_MAX_String(StrSelecao);
                    // Setting 268 falls back to "2" and is written into the IncentivoFiscal
                    // element.
                    StrSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=268))";
                    optante_simples_nacional = ConexaoDB.Exec_MAX_String(StrSelecao);
                    if(optante_simples_nacional == null)
                    {
                        optante_simples_nacional = "2";
                    }
                    // Both rate settings (281 and 282) are passed to every connector. If either is
                    // empty or missing, the user is warned and nothing is generated or sent.
                    if(string.IsNullOrEmpty(Aliquota_Espv) || string.IsNullOrEmpty(aliquota_Cnae))
                    {
                        // Only a dialog is shown: no file is written, nothing is sent and
                        // MsgResult is untouched.
                        MessageBox.Show("Alguma configuração necessária para a emissão não está preenchida!! Entre em contato com a Solnovex Sistemas");
                    }
                    else
                    {
                        string xmlStr = "";
                        // The XML is built by concatenation; removeEspecial removes only "&" and
                        // "'", so customer and item text is escaped where it is written.
                        xmlStr = xmlStr + "<GerarNfseEnvio xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">";
                        // The default namespace is declared on Rps, so Rps and everything below it
                        // is in the ABRASF namespace while the GerarNfseEnvio root has none.
                        xmlStr = xmlStr + "<Rps xmlns=\"http://www.abrasf.org.br/nfse.xsd\">";
                        // The Id "Rps" plus Numero must match the reference URI built before
                        // signing; changing one without the other breaks the signature lookup.
                        xmlStr = xmlStr + "<InfDeclaracaoPrestacaoServico Id=\"Rps" + dados.Numero + "\">";
                        xmlStr = xmlStr + "<Rps>";
                        xmlStr = xmlStr + "<IdentificacaoRps>";
                        xmlStr = xmlStr + "<Numero>" + (dados.Numero) + "</Numero>";
                        // Trim only strips whitespace at the fragment's ends; here it only matters
                        // for ValorCsll, whose leading space it removes.
                        xmlStr = xmlStr + ("<Serie>" + (dados.Serie) + "</Serie>").Trim();
                        xmlStr = xmlStr + ("<Tipo>" + (dados.Tipo).ToString() + "</Tipo>").Trim();
                        xmlStr = xmlStr + "</IdentificacaoRps>";
                        // Competencia also takes DataEmissao; DataServico is not written to the
                        // XML.
                        xmlStr = xmlStr + "<DataEmissao>" + (dados.DataEmissao).ToString("yyyy-MM-dd") + "</DataEmissao>";
                        xmlStr = xmlStr + "<Status>1</Status>";
                        xmlStr = xmlStr + "</Rps>";
                        xmlStr = xmlStr + "<Competencia>" + (dados.DataEmissao).ToString("yyyy-MM-dd") + "</Competencia>";
                        xmlStr = xmlStr + "<Servico>";
                        xmlStr = xmlStr + "<Valores>";
                        // The "0.00" format plus the comma replacement makes output
                        // culture-independent: 1500 under a comma-decimal culture gives "1500,00",
                        // then "1500.00". No group separators are produced.
                        xmlStr = xmlStr + "<ValorServicos>" + (dados.ValorServicos).ToString("0.00").Replace(",", ".") + "</ValorServicos>";
                        // These values use plain ToString, so they keep their own scale: 12.3 is
                        // written as "12.3" and 0 as "0". The comma replacement handles
                        // comma-decimal cultures.
                        xmlStr = xmlStr + ("<ValorPis>" + (dados.ValorPis).ToString().Replace(",", ".") + "</ValorPis>").Trim();
                        xmlStr = xmlStr + ("<ValorCofins>" + (dados.ValorCofins).ToString().Replace(",", ".") + "</ValorCofins>").Trim();
                        xmlStr = xmlStr + ("<ValorInss>" + (dados.ValorInss).ToString().Replace(",", ".") + "</ValorInss>").Trim();
                        xmlStr = xmlStr + ("<ValorIr>" + (dados.ValorIr).ToString().Replace(",", ".") + "</ValorIr>").Trim();
                        xmlStr = xmlStr + (" <ValorCsll>" + (dados.ValorCsll).ToString().Replace(",", ".") + "</ValorCsll>").Trim();

                        // Always four decimals, for example 2.5 becomes "2.5000".
                        xmlStr = xmlStr + "<Aliquota>" + (dados.Aliquota).ToString("0.0000").Replace(",", ".") + "</Aliquota>";
                        xmlStr = xmlStr + "</Valores>";
                        xmlStr = xmlStr + "<IssRetido>" + (dados.IssRetido).ToString() + "</IssRetido>";
                        xmlStr = xmlStr + "<ItemListaServico>" + dados.ItemListaServico + "</ItemListaServico>";
                        // SecurityElement.Escape turns <, >, &, " and ' into entities, so free
                        // text cannot break the XML. The same is applied to RazaoSocial, Endereco
                        // and Bairro.
                        xmlStr = xmlStr + "<Discriminacao>" + SecurityElement.Escape(dados.Discriminacao) + "</Discriminacao>";
                        // Both CodigoMunicipio and MunicipioIncidencia use the provider's IBGE
                        // code, not the customer's.
                        xmlStr = xmlStr + "<CodigoMunicipio>" + (cabec.CodigoMunicipioIbge).ToString() + "</CodigoMunicipio>";
                        // CodigoPais is a fixed literal; ExigibilidadeISS is the item's.
                        xmlStr = xmlStr + "<CodigoPais>1058</CodigoPais>";
                        xmlStr = xmlStr + "<ExigibilidadeISS>" + dados.ExigibilidadeISS + "</ExigibilidadeISS>";
                        xmlStr = xmlStr + "<MunicipioIncidencia>" + (cabec.CodigoMunicipioIbge).ToString() + "</MunicipioIncidencia>";
                        xmlStr = xmlStr + "</Servico>";
                        xmlStr = xmlStr + "<Prestador>";
                        xmlStr = xmlStr + "<CpfCnpj>";
                        xmlStr = xmlStr + "<Cnpj>" + cabec.Cnpj + "</Cnpj>";
                        xmlStr = xmlStr + "</CpfCnpj>";
                        xmlStr = xmlStr + "<InscricaoMunicipal>" + cabec.InscricaoMunicipal + "</InscricaoMunicipal>";
                        xmlStr = xmlStr + "</Prestador>";
                        xmlStr = xmlStr + "<Tomador>";
                        xmlStr = xmlStr + "<IdentificacaoTomador>";
                        xmlStr = xmlStr + "<CpfCnpj>".Trim();
                        // Exactly 14 digits selects Cnpj; any other length, empty included, is
                        // written as Cpf.
                        if (cliente.CpfCnpj.Length == 14)
                        {
                            xmlStr = xmlStr + ("            <Cnpj>" + cliente.CpfCnpj + "</Cnpj>").Trim();
                        }
                        else
                        {
                            xmlStr = xmlStr + ("            <Cpf>" + cliente.CpfCnpj + "</Cpf>").Trim();
                        }

                        // Trim removes the leading spaces, so the closing tag sits right after the
                        // Cnpj or Cpf element.
                        xmlStr = xmlStr + "              </CpfCnpj>".Trim();
                        xmlStr = xmlStr + "</IdentificacaoTomador>";
                        xmlStr = xmlStr + "<RazaoSocial>" + SecurityElement.Escape(cliente.RazaoSocial) + "</RazaoSocial>";
                        xmlStr = xmlStr + "<Endereco>";
                        xmlStr = xmlStr + "<Endereco>" + SecurityElement.Escape(cliente.Endereco) + "</Endereco>";
                        // The street number is always written as 0.
                        xmlStr = xmlStr + "<Numero>0</Numero>";
                        xmlStr = xmlStr + "<Bairro>" + SecurityElement.Escape(cliente.Bairro) + "</Bairro>";
                        xmlStr = xmlStr + "<CodigoMunicipio>" + (cliente.CodigoMunicipioIbge).ToString() + "</CodigoMunicipio>";
                        // Uf and Cep are written without escaping.
                        xmlStr = xmlStr + "<Uf>" + (cliente.Uf) + "</Uf>";
                        xmlStr = xmlStr + "<Cep>" + cliente.Cep + "</Cep>";
                        xmlStr = xmlStr + "</Endereco>";
                        xmlStr = xmlStr + "<Contato>";
                        // Contato is always written empty.
                        xmlStr = xmlStr + "</Contato>";
                        xmlStr = xmlStr + "</Tomador>";
                        // RegimeEspecialTributacao appears only when CRT is 1.
                        if (cabec.RegimeTributacao == 1)
                        {
                            xmlStr = xmlStr + "<RegimeEspecialTributacao>" + Regime_Especial_Tributacao + "</RegimeEspecialTributacao>";
                        }
                        // Every "3" in the CRT text becomes "2", so CRT 1 gives "1", and CRT 2 or
                        // 3 gives "2".
                        xmlStr = xmlStr + "<OptanteSimplesNacional>" + cabec.RegimeTributacao.ToString().Replace("3", "2") + "</OptanteSimplesNacional>";
                        xmlStr = xmlStr + "<IncentivoFiscal>" + optante_simples_nacional + "</IncentivoFiscal>";
                        xmlStr = xmlStr + "</InfDeclaracaoPrestacaoServico>";
                        xmlStr = xmlStr + "</Rps>";
                        xmlStr = xmlStr + "</GerarNfseEnvio>";


                        // CreateDirectory also creates the parent NFSe folder when it is missing.
                        if (System.IO.Directory.Exists(endXML))
                        {
                            
                        }
                        else
                        {
                            System.IO.Directory.CreateDirectory(endXML);
                        }

                        // Any older file of the same name is deleted first, so the file always
                        // holds this run's XML. WriteAllText writes UTF-8 without a BOM.
                        string enderNota = endXML + "\\RPS-" + dados.Numero + ".xml";
                        if (System.IO.File.Exists(enderNota))
                            System.IO.File.Delete(enderNota);
                        if (!System.IO.File.Exists(enderNota))
                        {
                            System.IO.File.WriteAllText(enderNota, xmlStr);
                        }
                        


                        // arquivoRPS is replaced by enderNota below; the signed output goes to
                        // assina.
                        arquivoRPS = System.IO.Path.Combine(endXML, "NFSe-" + (dados.Numero) + "rps.xml");
                        assina = System.IO.Path.Combine(endXML, "NFSe-" + (dados.Numero) + "rpsAss.xml");
                        retlote = System.IO.Path.Combine(endXML, "NFSe-" + dados.Numero + "retLote.xml");
                        
                        // Records the retLote path with quotes doubled before signing and sending,
                        // so the row holds the path even when a later step fails. This method does
                        // not write that file itself.
                        StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.EnderecoArquivoXML='"+retlote.Replace("'", "''")+"' where Codigo=" +long.Parse(nNFSE).ToString() +";";
                        ConexaoDB.Exec_SQL(StrSelecao);



                        string msgErro = null;


                        arquivoRPS = enderNota;
                        // Returns quietly, with MsgResult untouched, if the unsigned file could
                        // not be found.
                        if (!System.IO.File.Exists(arquivoRPS))
                        {
                            return;
                        }



                        XmlDocument xmldoc = new XmlDocument();
                        // Loading from disk means the signed content is exactly what was written
                        // above.
                        xmldoc.Load(arquivoRPS);



                        try
                        {

                            // Looks for Signature elements under Rps. The freshly rewritten file
                            // has none, and any exception goes only into msgErro.
                            XmlNodeList list = xmldoc.GetElementsByTagName("Signature");
                            foreach (XmlNode node in list)
                            {
                                xmldoc.DocumentElement.ChildNodes[0].RemoveChild(node);
                            }
                        }
                        catch (Exception ex)
                        {
                            msgErro = ex.Message;
                        }

                        XmlNodeList nodeList = xmldoc.GetElementsByTagName("InfDeclaracaoPrestacaoServico");
                        // Only the InfDeclaracaoPrestacaoServico element is copied into a separate
                        // document, so the digest covers that element alone.
                        string nodeString = nodeList[0].OuterXml;
                        XmlDocument doc = new XmlDocument();
                        // Keeps whitespace as loaded so canonicalization sees the same text that
                        // the final document carries.
                        doc.PreserveWhitespace = true;
                        doc.LoadXml(nodeString);

                        // Removes an older signed file before it is rewritten below.
                        if (System.IO.File.Exists(assina))
                            System.IO.File.Delete(assina);

                        Reference reference = new Reference();
                        // The "#Rps" plus Numero fragment resolves to the Id attribute set when
                        // the XML was built.
                        reference.Uri = "#" + "Rps" + dados.Numero;

                        // The enveloped transform excludes the signature from its own digest, and
                        // C14N canonicalizes the element before hashing.
                        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                        reference.AddTransform(new XmlDsigC14NTransform());

                        SignedXml signedXml = new SignedXml(doc);
                        // The certificate must carry an accessible private key; without one,
                        // ComputeSignature cannot sign.
                        signedXml.SigningKey = oCertificado.PrivateKey;
                        signedXml.AddReference(reference);
                        signedXml.ComputeSignature();
                        // KeyInfo is set after computing because it is not part of SignedInfo;
                        // GetXml still includes it.
                        KeyInfo keyInfo = new KeyInfo();
                        keyInfo.AddClause(new KeyInfoX509Data(oCertificado));
                        signedXml.KeyInfo = keyInfo;

                        XmlElement xml = signedXml.GetXml();
                        // The signature is appended inside Rps, the root's first child, as the
                        // element after InfDeclaracaoPrestacaoServico.
                        xmldoc.DocumentElement.ChildNodes[0].AppendChild(xmldoc.ImportNode(xml, true));

                        var encoding = new UTF8Encoding(false); // without BOM

                        // Writes the signed document without a BOM; this is the file path every
                        // connector below receives.
                        using (System.IO.TextWriter writer = new System.IO.StreamWriter(assina, false, encoding))
                        {
                            xmldoc.Save(writer);
                        }

                        // Each connector receives the signed file path, both rate settings, the
                        // billing code and the certificate, and its return value goes into
                        // MsgResult. An exception from a connector puts its message there.
                        try
                        {
                            // Cidade is compared as an exact string. When no code matches, nothing
                            // is sent and MsgResult keeps its earlier value.
                            if (Cidade == "8983")//JOSE BONIFACIO
                            {
                                JoseBonifacio jb = new JoseBonifacio();
                                MsgResult = jb.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "2314")//Bacabal
                            {
                                Bacabal bb = new Bacabal();
                                MsgResult = bb.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "3936")//Amambai
                            {
                                Amambai amb = new Amambai();
                                MsgResult = amb.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "3975")//ChapadaoDoSul
                            {
                                ChapadaoDoSul cps = new ChapadaoDoSul();
                                MsgResult = cps.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "3990")//DoisIrmaosBuriti
                            {
                                DoisIrmaosBuriti dib = new DoisIrmaosBuriti();
                                MsgResult = dib.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "4206")//Jaciara
                            {
                                Jaciara jc = new Jaciara();
                                MsgResult = jc.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "6626")//BjdoItabopoana
                            {
                                BjdoItabopoana bit = new BjdoItabopoana();
                                MsgResult = bit.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "6641")//CardosoMoreira
                            {
                                CardosoMoreira cm = new CardosoMoreira();
                                MsgResult = cm.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "7078")//EspigaodOeste
                            {
                                EspigaodOeste eo = new EspigaodOeste();
                                MsgResult = eo.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "7083")//Jaru
                            {
                                Jaru jr = new Jaru();
                                MsgResult = jr.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "7084")//JiParana
                            {
                                JiParana ji = new JiParana();
                                MsgResult = ji.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8572")//TalraVia
                            {
                                TalraVia tv = new TalraVia();
                                MsgResult = tv.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8575")//Alvinlandia
                            {
                                Alvinlandia al = new Alvinlandia();
                                MsgResult = al.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8603")//AracoiabaDaSerra
                            {
                                AracoiabaDaSerra ad = new AracoiabaDaSerra();
                                MsgResult = ad.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8626")//Avare
                            {
                                Avare av = new Avare();
                                MsgResult = av.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8632")//BadyBassit
                            {
                                // The variable name bb is reused from an earlier branch, which is
                                // legal because each branch is its own block scope.
                                BadyBassit bb = new BadyBassit();
                                MsgResult = bb.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8642")//Bariri
                            {
                                Bariri ba = new Bariri();
                                MsgResult = ba.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8692")//Brodowski
                            {
                                Brodowski br = new Brodowski();
                                MsgResult = br.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8698")//CabraliaPaulista
                            {
                                CabraliaPaulista cp = new CabraliaPaulista();
                                MsgResult = cp.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8711")//Cajobi
                            {
                                Cajobi ca = new Cajobi();
                                MsgResult = ca.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8732")//CapeladoAlto
                            {
                                CapeladoAlto capa = new CapeladoAlto();
                                MsgResult = capa.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8743")//Castilho
                            {
                                Castilho c = new Castilho();
                                MsgResult = c.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8748")//Cedral
                            {
                                Cedral ce = new Cedral();
                                MsgResult = ce.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8759")//Colombia
                            {
                                Colombia com = new Colombia();
                                MsgResult = com.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8795")//Duartina
                            {
                                Duartina dud = new Duartina();
                                MsgResult = dud.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8854")//Obravio       
                            {
                                Obravio ob = new Obravio();
                                MsgResult = ob.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8859")//Guara       
                            {
                                Guara gua = new Guara();
                                MsgResult = gua.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8884")//Ibate       
                            {
                                Ibate ibat = new Ibate();
                                MsgResult = ibat.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8888")//Ibitinga       
                            {
                                Ibitinga ibi = new Ibitinga();
                                MsgResult = ibi.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "8910")//InubiaPaulista       
                            {
                                InubiaPaulista ip = new InubiaPaulista();
                                MsgResult = ip.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9048")//Mendonca       
                            {
                                Mendonca men = new Mendonca();
                                MsgResult = men.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9056")//Mirandopolis       
                            {
                                Mirandopolis miri = new Mirandopolis();
                                MsgResult = miri.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9059")//Mirassolandia       
                            {
                                Mirassolandia mira = new Mirassolandia();
                                MsgResult = mira.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9066")//Mongagua       
                            {
                                Mongagua mon = new Mongagua();
                                MsgResult = mon.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9070")//FenteLin       
                            {
                                FenteLin fl = new FenteLin();
                                MsgResult = fl.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9079")//Morungaba       
                            {
                                Morungaba mm = new Morungaba();
                                MsgResult = mm.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9094")//NovaAlianca       
                            {
                                NovaAlianca na = new NovaAlianca();
                                MsgResult = na.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9132")//PalmaresPaulista       
                            {
                                PalmaresPaulista pal = new PalmaresPaulista();
                                MsgResult = pal.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9136")//Panorama       
                            {
                                Panorama pn = new Panorama();
                                MsgResult = pn.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9137")//Paraguacu       
                            {
                                Paraguacu pg = new Paraguacu();
                                MsgResult = pg.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9153")//PatrocinioPaulista       
                            {
                                PatrocinioPaulista pat = new PatrocinioPaulista();
                                MsgResult = pat.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9157")//PaulodeFaria       
                            {
                                PaulodeFaria pf = new PaulodeFaria();
                                MsgResult = pf.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9205")//Pontal       
                            {
                                Pontal pt = new Pontal();
                                MsgResult = pt.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9230")//Quata       
                            {
                                Quata qt = new Quata();
                                MsgResult = qt.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9231")//Queiroz       
                            {
                                Queiroz qz = new Queiroz();
                                MsgResult = qz.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9245")//RibeiraoBonito       
                            {
                                RibeiraoBonito rb = new RibeiraoBonito();
                                MsgResult = rb.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9247")//DranoZa       
                            {
                                DranoZa dz = new DranoZa();
                                MsgResult = dz.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9272")//Sabino       
                            {
                                Sabino sb = new Sabino();
                                MsgResult = sb.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9274")//Sales       
                            {
                                Sales sl = new Sales();
                                MsgResult = sl.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9275")//SalesOliveira       
                            {
                                SalesOliveira so = new SalesOliveira();
                                MsgResult = so.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9280")//SaltodePirapora       
                            {
                                SaltodePirapora sdp = new SaltodePirapora();
                                MsgResult = sdp.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9290")//StaCruzConceicao       
                            {
                                StaCruzConceicao sta = new StaCruzConceicao();
                                MsgResult = sta.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9320")//StAntoniodePosse       
                            {
                                StAntoniodePosse sap = new StAntoniodePosse();
                                MsgResult = sap.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9346")//BelleTix       
                            {
                                BelleTix bt = new BelleTix();
                                MsgResult = bt.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9378")//SerraAzul       
                            {
                                SerraAzul sa = new SerraAzul();
                                MsgResult = sa.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9448")//Ubarana       
                            {
                                Ubarana uburan = new Ubarana();
                                MsgResult = uburan.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "9454")//Urania       
                            {
                                Urania urani = new Urania();
                                MsgResult = urani.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                            else if (Cidade == "10113")//SudMennuci       
                            {
                                // The last branch; a new city needs another branch of the same
                                // shape with its connector class.
                                SudMennuci sudme = new SudMennuci();
                                MsgResult = sudme.envianota(assina, aliquota_Cnae, Aliquota_Espv, nNFSE, oCertificado);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Only the exception message reaches the caller; the stack trace is
                            // dropped.
                            MsgResult = ex.Message;
                        }
                    }
                }
            }
            }

        }
        /// <summary>
        /// Replaces precomposed Portuguese accented letters with plain ones, removes ª, º and
        /// apostrophes, and turns &amp; into "E". For example, "Pão &amp; Cia D'Ávila" becomes "Pao
        /// E Cia DAvila". Characters not listed, including decomposed combining accents, pass
        /// through unchanged, and a null argument throws.
        /// </summary>
        private string removeEspecial(string Original)
        {
            string Valor = Original;
            Valor = Valor.Replace("á", "a");
            Valor = Valor.Replace("à", "a");
            Valor = Valor.Replace("â", "a");
            Valor = Valor.Replace("ã", "a");
            Valor = Valor.Replace("é", "e");
            Valor = Valor.Replace("ê", "e");
            Valor = Valor.Replace("è", "e");
            Valor = Valor.Replace("í", "i");
            Valor = Valor.Replace("ì", "i");
            Valor = Valor.Replace("ó", "o");
            Valor = Valor.Replace("ò", "o");
            Valor = Valor.Replace("õ", "o");
            Valor = Valor.Replace("ô", "o");
            Valor = Valor.Replace("ú", "u");
            Valor = Valor.Replace("ù", "u");
            Valor = Valor.Replace("ü", "u");
            Valor = Valor.Replace("ç", "c");
            Valor = Valor.Replace("Á", "A");
            Valor = Valor.Replace("À", "A");
            Valor = Valor.Replace("Â", "A");
            Valor = Valor.Replace("Ã", "A");
            Valor = Valor.Replace("É", "E");
            Valor = Valor.Replace("È", "E");
            Valor = Valor.Replace("Í", "I");
            Valor = Valor.Replace("Ì", "I");
            Valor = Valor.Replace("Ó", "O");
            Valor = Valor.Replace("Ò", "O");
            Valor = Valor.Replace("Õ", "O");
            Valor = Valor.Replace("Ô", "O");
            Valor = Valor.Replace("Ú", "U");
            Valor = Valor.Replace("Ù", "U");
            Valor = Valor.Replace("Ü", "U");
            Valor = Valor.Replace("Ç", "C");
            Valor = Valor.Replace("ª", "");
            Valor = Valor.Replace("º", "");
            // Replacing & rather than escaping it keeps the word readable once concatenated into
            // XML.
            Valor = Valor.Replace("&", "E");
            Valor = Valor.Replace("'", "");
            return Valor;
        }

        /// <summary>
        /// Serializes any object with XmlSerializer into memory as UTF-8 without a BOM, then
        /// decodes the bytes and writes the text to filename through File.CreateText, which
        /// overwrites an existing file.
        /// </summary>
        public static void SalvaXML(string filename, object objSomeObject)
        {
            System.IO.MemoryStream mem = new System.IO.MemoryStream();
            System.Xml.Serialization.XmlSerializerNamespaces ns;
            ns = new System.Xml.Serialization.XmlSerializerNamespaces();

            // Mapping the empty prefix to the ABRASF namespace makes it the default namespace, so
            // elements come out unprefixed and the xsi and xsd declarations are left out.
            ns.Add("", "http://www.abrasf.org.br/nfse.xsd");
            System.Xml.Serialization.XmlSerializer xs;
            xs = new System.Xml.Serialization.XmlSerializer(objSomeObject.GetType());

            System.Xml.XmlTextWriter xtr;
            xtr = new System.Xml.XmlTextWriter(mem, new UTF8Encoding(false));

            xs.Serialize(xtr, objSomeObject, ns);
            // BaseStream is the same MemoryStream created above, so the cast cannot fail.
            mem = (System.IO.MemoryStream)xtr.BaseStream;
            // ToArray copies the whole buffer whatever the stream position is.
            byte[] UTF8EncodedXML = (mem.ToArray());

            UTF8Encoding UTF8 = new UTF8Encoding();

            // CreateText writes UTF-8 without a BOM, matching the serializer's encoding.
            System.IO.StreamWriter sw = System.IO.File.CreateText(filename);

            sw.Write(UTF8.GetString(UTF8EncodedXML));

            sw.Close();
        }

        /// <summary>
        /// Same serialization as SalvaXML, but it returns the UTF-8-decoded XML text instead of
        /// writing a file.
        /// </summary>
        public static String GetXML(Object obj)
        {
            System.IO.MemoryStream mem = new System.IO.MemoryStream();
            System.Xml.Serialization.XmlSerializerNamespaces ns;
            ns = new System.Xml.Serialization.XmlSerializerNamespaces();

            ns.Add("", "http://www.abrasf.org.br/nfse.xsd");
            System.Xml.Serialization.XmlSerializer xs;
            xs = new System.Xml.Serialization.XmlSerializer(obj.GetType());

            System.Xml.XmlTextWriter xtr;
            xtr = new System.Xml.XmlTextWriter(mem, new UTF8Encoding(false));

            xs.Serialize(xtr, obj, ns);
            mem = (System.IO.MemoryStream)xtr.BaseStream;
            byte[] UTF8EncodedXML = (mem.ToArray());
            UTF8Encoding UTF8 = new UTF8Encoding();
            return UTF8.GetString(UTF8EncodedXML);
        }
        /// <summary>
        /// Builds a cancellation request for billing code nNFSE from the company data and the
        /// note's stored NumeroNfse. It signs InfPedidoCancelamento with oCertificado and saves the
        /// result as rpsCanAss.xml; nothing is sent and nothing is returned.
        /// </summary>
        public void CancelarNota(string nNFSE)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Local);
            }
            catch { }
            string msgErro = "";
            string nfse = "";
            string num = "";

            PrestadorSiem cabec = new PrestadorSiem();
            StrSelecao = "SELECT * FROM Cd_Empresa;";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            // Unlike GerarRPS, only the company fields depend on this check; with an empty
            // Cd_Empresa the request is still built from cabec's unset values.
            if (TabSimples.Rows.Count > 0)
            {

                cabec.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                cabec.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();

                cabec.CodigoMunicipioSiem = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("Cidade")].ToString());

                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + cabec.CodigoMunicipioSiem.ToString() + ";";

                try
                {
                    cabec.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch
                {

                }
            }
            StrSelecao = "SELECT IdNfse FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + long.Parse(nNFSE).ToString() + ";";
            nfse = ConexaoDB.Exec_MAX_String(StrSelecao);
            StrSelecao = "SELECT NumeroNfse FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + long.Parse(nNFSE).ToString() + ";";
            // NumeroNfse goes into the Numero element; a null result concatenates as an empty
            // string.
            num = ConexaoDB.Exec_MAX_String(StrSelecao);






            //Diretorio aonde será criado o arquivo a ser transmitido
            string endXML = "";
            try
            {
                // The folder is named after the billing code nNFSE, while GerarRPS names it after
                // the note number, so the two can write into different folders.
                endXML = System.IO.Path.Combine(Environment.CurrentDirectory, "NFSe\\" + nNFSE);
            }
            catch { }


            string xmlStr = "";
            xmlStr = xmlStr + "<CancelarNfseEnvio xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">".Trim();

            xmlStr = xmlStr + "<Pedido xmlns=\"http://www.abrasf.org.br/nfse.xsd\">";
            // The Id "Cancelamento_" plus the CNPJ is what the signature reference points to
            // below.
            xmlStr = xmlStr + ("<InfPedidoCancelamento Id=\"Cancelamento_" + cabec.Cnpj + "\">").Trim();
            xmlStr = xmlStr + "<IdentificacaoNfse>".Trim();
            xmlStr = xmlStr + ("<Numero>" + num + "</Numero>").Trim();
            xmlStr = xmlStr + "<CpfCnpj>";
            xmlStr = xmlStr + "<Cnpj>" + cabec.Cnpj + "</Cnpj>";
            xmlStr = xmlStr + "</CpfCnpj>";
            // Dots are removed from the municipal registration here, although GerarRPS writes it
            // as stored.
            xmlStr = xmlStr + ("<InscricaoMunicipal>" + cabec.InscricaoMunicipal.Replace(".", "") + "</InscricaoMunicipal>").Trim();
            xmlStr = xmlStr + ("<CodigoMunicipio>" + cabec.CodigoMunicipioIbge.ToString() + "</CodigoMunicipio>").Trim();
            xmlStr = xmlStr + "</IdentificacaoNfse>".Trim();
            // The cancellation code is fixed at 2.
            xmlStr = xmlStr + "<CodigoCancelamento>2</CodigoCancelamento>".Trim();
            xmlStr = xmlStr + "</InfPedidoCancelamento>".Trim();
            xmlStr = xmlStr + "</Pedido>".Trim();
            xmlStr = xmlStr + "</CancelarNfseEnvio>".Trim();



            // Both branches call CreateDirectory, which does nothing when the folder already
            // exists.
            if (System.IO.Directory.Exists(endXML))
            {
                System.IO.Directory.CreateDirectory(endXML);
            }
            else
            {
                System.IO.Directory.CreateDirectory(endXML);
            }


            string assinarXM = System.IO.Path.Combine(endXML, "NFSe-" + nNFSE + "rpsCanAss.xml");
            XmlDocument xmldoc = new XmlDocument();
            // Parsed straight from the string; no unsigned cancellation file is written.
            xmldoc.LoadXml(xmlStr);

            try
            {

                XmlNodeList list = xmldoc.GetElementsByTagName("Signature");
                foreach (XmlNode node in list)
                {
                    xmldoc.DocumentElement.ChildNodes[0].RemoveChild(node);
                }
            }
            catch (Exception ex)
            {
                msgErro = ex.Message;
            }

            // Only InfPedidoCancelamento is copied into its own document, so the digest covers
            // that element alone.
            XmlNodeList nodeList = xmldoc.GetElementsByTagName("InfPedidoCancelamento");
            string nodeString = nodeList[0].OuterXml;
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(nodeString);

            if (System.IO.File.Exists(assinarXM))
                System.IO.File.Delete(assinarXM);

            Reference reference = new Reference();
            // Must match the Id written into InfPedidoCancelamento.
            reference.Uri = "#" + "Cancelamento_" + cabec.Cnpj;

            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigC14NTransform());

            SignedXml signedXml = new SignedXml(doc);
            signedXml.SigningKey = oCertificado.PrivateKey;
            signedXml.AddReference(reference);
            signedXml.ComputeSignature();
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(oCertificado));
            signedXml.KeyInfo = keyInfo;

            XmlElement xml = signedXml.GetXml();
            // The signature is appended inside Pedido, the root's first child, after
            // InfPedidoCancelamento.
            xmldoc.DocumentElement.ChildNodes[0].AppendChild(xmldoc.ImportNode(xml, true));

            var encoding = new UTF8Encoding(false); // without BOM

            // Overwrites the signed file without a BOM; the caller picks the result up from disk.
            using (System.IO.TextWriter writer = new System.IO.StreamWriter(assinarXM, false, encoding))
            {
                xmldoc.Save(writer);
            }
        }
        /// <summary>
        /// Signs mensagemXML with an enveloped signature whose reference is _uri, then inserts it
        /// at a fixed node path and returns the shared xmlDoc field.
        /// </summary>
        public XmlDocument Assinar(string mensagemXML, string _uri, string _Node, X509Certificate2 certificado)
        {
            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            SignedXml signedXml = null;
            KeyInfo keyInfo = new KeyInfo();

            xmlDoc.LoadXml(mensagemXML);
            // The cast requires the private key to be an RSACryptoServiceProvider; any other key
            // type throws InvalidCastException.
            key = (RSACryptoServiceProvider)certificado.PrivateKey;

            keyInfo.AddClause(new KeyInfoX509Data(certificado));

            signedXml = new SignedXml(xmlDoc);
            signedXml.SigningKey = key;
            // KeyInfo is set before computing here, which gives the same result because KeyInfo is
            // outside SignedInfo.
            signedXml.KeyInfo = keyInfo;

            Reference reference = new Reference();
            reference.Uri = _uri;
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            // Passing false excludes comments, the same as the parameterless transform used in
            // GerarRPS.
            reference.AddTransform(new XmlDsigC14NTransform(false));

            signedXml.AddReference(reference);
            signedXml.ComputeSignature();

            XmlElement envelopedSignature = signedXml.GetXml();
            // Follows the root's second child, then the first child three levels down; XML of any
            // other shape throws here.
            xmlDoc.DocumentElement.ChildNodes[1].ChildNodes[0].ChildNodes[0].ChildNodes[0].AppendChild(xmlDoc.ImportNode(envelopedSignature, true));
            return xmlDoc;
        }
    }
}

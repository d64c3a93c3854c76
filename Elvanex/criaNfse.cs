/*
 * Turns a service-invoice record of the local database into NFS-e requests, signs them with an
 * X.509 certificate and keeps requests and replies as files under an NFSe folder in the current
 * directory. GerarRPS gathers company, client, note and first-item rows, builds the RPS batch XML,
 * writes and signs it, then sends a field-by-field RPS description through a web-service proxy.
 * EmitirNfse and CancelarNota read values stored in the note row (protocol, note number, NFS-e
 * number), build consult or cancel messages, sign and save them, and read reply files back to
 * update the row when they hold a reply. All three share the connection, the certificate, the
 * signed document held in xmlDoc and MsgResult, so oCertificado must be set first and calls on one
 * instance must not overlap.
 */
using AcessoDados;
using Elvanex.br.com.sigiss.elvanex;
using Itatiba;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Serialization;

namespace Elvanex
{
    /// <summary>
    /// Holds per-instance state that lasts between calls: the connection, the last SQL text and
    /// table, the note data in dados and the signed document in xmlDoc. Values a call doesn't
    /// overwrite carry over from an earlier call on the same instance.
    /// </summary>
    public class criaNfse
    {
        #region AVISO IMPORTANTE (muito importante) - DADOS NA CLASSE
        
        /// <summary>
        /// Target of every Assinar call: each call reloads it with the new message and appends the
        /// signature, and callers then save this field rather than the return value. A second
        /// signing replaces the first, so the signed copy must be saved before signing again.
        /// </summary>
        readonly XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Set by each public method from a note number or record code; if Path.Combine throws on
        /// that value, the path from the previous call stays.
        /// </summary>
        private string NfseFolderPath = "";
        /// <summary>
        /// Filled by GerarRPS from the note and its first item; fields not assigned there keep
        /// their defaults or values from an earlier call.
        /// </summary>
        Dados dados = new Dados();
        /// <summary>
        /// EmitirNfse and CancelarNota declare a local of the same name, which hides this field
        /// inside them.
        /// </summary>
        string protoc = "";
        #endregion



        #region PROPRIEDADES
        /// <summary>
        /// Scratch SQL text, overwritten before each query; after a call it holds the last
        /// statement built.
        /// </summary>
        private string StrSelecao;
        private ConexaoDB ConexaoDB;
        private DataTable TabSimples;
        /// <summary>
        /// Written on failure by GerarRPS and during reply parsing by the other methods. It is not
        /// reset when a call starts, so after a call that writes nothing it still shows the earlier
        /// text.
        /// </summary>
        public string MsgResult { get; set; } = "";
        #endregion

        #region NFSE
        /// <summary>
        /// Must be set before any public method runs: Assinar reads its private key, and GerarRPS
        /// also attaches it to the web-service client. A null value makes Assinar throw.
        /// </summary>
        public X509Certificate2 oCertificado;
        #endregion

        #region Gerar NFS-e
        /// <summary>
        /// Expects nNFSE to be the numeric Codigo of a Faturamento_Servico_Nota row. The outcome is
        /// the files in the note folder, the EnderecoArquivoXML update and MsgResult. Many lookups
        /// swallow their exceptions, but the row reads, parses and file writes outside try blocks
        /// throw to the caller.
        /// </summary>
        public void GerarRPS(string nNFSE)
        {
            try
            {
                // A failed connect is swallowed; the field then keeps its value from an earlier
                // call, or stays null on the first, and the Get_DS call below fails instead.
                ConexaoDB = new ConexaoDB(TipoDB.Local);
            }
            catch { }

            // long.Parse throws on text such as "12a" or on values beyond Int64; the parsed value
            // is what goes into the queries below, so the note code reaches the SQL as digits
            // only.
            long codigoNota = long.Parse(nNFSE);

            string _erro = "";
            string _nomearq1 = "", _nomearq2 = "", _nomearq4 = "";
            string StrErro;
            string codigoTomador;

            PrestadorSiem prest = new PrestadorSiem();

            StrSelecao = "SELECT * FROM Cd_Empresa;";
            // Only the first company row is used; with none, nothing else in the method runs.
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            if (TabSimples.Rows.Count > 0)
            {
                // Strips the mask from the CNPJ: "12.345.678/0001-90" becomes "12345678000190".
                prest.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                prest.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();
                prest.CNAE = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNAE")].ToString();
                // int.Parse throws if CRT is empty or not numeric, ending the call before anything
                // is written.
                prest.RegimeTributacao = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("CRT")].ToString());
                prest.CodigoMunicipioSiem = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("Cidade")].ToString());

                // Collapses CRT to two values: 1 stays 1 and any other code, such as 3, becomes 2.
                if (prest.RegimeTributacao != 1)
                    prest.RegimeTributacao = 2;

                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + prest.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    // If the lookup throws, CodigoMunicipioIbge keeps whatever value the new
                    // PrestadorSiem gave it, and that value goes into MunicipioPrestacaoServico.
                    prest.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch { }

                StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + prest.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    prest.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);

                    if (prest.CodigoPaisBacen != null)
                    {
                        // Drops the first character: "0123" becomes "123". An empty string makes
                        // Remove throw; the catch swallows it and the property stays empty.
                        prest.CodigoPaisBacen = prest.CodigoPaisBacen.Remove(0, 1);
                    }
                }
                catch { }

                //TOMADOR
                StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
                TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                // Columns are read by position here and below: column 6 of the note row is taken
                // as the client code, so reordering the table's columns changes what is read. No
                // matching row makes Rows[0] throw.
                codigoTomador = TabSimples.Rows[0][6].ToString();

                StrSelecao = "SELECT * FROM Cad_Cliente WHERE Cad_Cliente.Código=" + codigoTomador + ";";
                TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                // The check guards only a null table; an empty result still throws at Rows[0].
                if (TabSimples != null)
                {
                    ClienteSiem tom = new ClienteSiem();
                    tom.Codigo = long.Parse(TabSimples.Rows[0][0].ToString());
                    tom.TipoPessoa = int.Parse(TabSimples.Rows[0][1].ToString());
                    // Removing the mask lets the length pick the XML element later:
                    // "123.456.789-09" becomes the 11-digit "12345678909" and is sent as Cpf,
                    // while a 14-digit value is sent as Cnpj.
                    tom.CpfCnpj = TabSimples.Rows[0][7].ToString().Replace(".", "").Replace("-", "").Replace("/", "");
                    // ToString on a DBNull cell gives an empty string, so removeEspecial receives
                    // no null from these reads.
                    tom.RazaoSocial = removeEspecial(TabSimples.Rows[0][2].ToString()); //RemoveSpecialCharacters
                    tom.Endereco = removeEspecial(TabSimples.Rows[0][11].ToString());
                    tom.Bairro = removeEspecial(TabSimples.Rows[0][14].ToString());
                    // long.Parse throws on an empty city cell, ending the call before any file is
                    // written.
                    tom.CodigoMunicipioSiem = long.Parse(TabSimples.Rows[0][13].ToString());

                    StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + tom.CodigoMunicipioSiem.ToString() + ";";
                    try
                    {
                        tom.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                    }
                    catch { }

                    // The state comes from Cad_Estado through the city's Região column; a failed
                    // lookup leaves Uf as it was, and that value goes into Estado.
                    StrSelecao = "SELECT Estado FROM Cad_Estado WHERE Cad_Estado.Código=(SELECT Região FROM Cad_Cidade WHERE Cad_Cidade.Código=" + tom.CodigoMunicipioSiem.ToString() + ");";
                    try
                    {
                        tom.Uf = ConexaoDB.Exec_MAX_String(StrSelecao);
                    }
                    catch { }

                    StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + tom.CodigoMunicipioSiem.ToString() + ";";
                    try
                    {
                        tom.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);

                        if (tom.CodigoPaisBacen != null)
                        {
                            tom.CodigoPaisBacen = tom.CodigoPaisBacen.Remove(0, 1);
                        }
                    }
                    catch { }

                    tom.Cep = TabSimples.Rows[0][12].ToString().Replace(".", "").Replace("-", "");
                    tom.Telefone = TabSimples.Rows[0][3].ToString();

                    // The e-mail also passes through removeEspecial, and it reaches only the
                    // service request, not the XML.
                    tom.Email = removeEspecial(TabSimples.Rows[0][36].ToString());

                    //DADOS DA NOTA, ITENS E IMPOSTOS
                    StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
                    // The note row is read again because TabSimples now holds the client row.
                    TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                    DataTable TabItens = null;
                    if (TabSimples != null)
                    {
                        // IdRPS is "00" + series + number: series "1" and number "57" give
                        // "00157".
                        dados.IdRPS = "00" + TabSimples.Rows[0][2].ToString() + TabSimples.Rows[0][1].ToString();
                        dados.DataEmissao = DateTime.Parse(TabSimples.Rows[0][4].ToString());
                        dados.Status = sbyte.Parse("1");
                        dados.Numero = TabSimples.Rows[0][1].ToString();
                        dados.Serie = TabSimples.Rows[0][2].ToString();
                        dados.Tipo = sbyte.Parse("1");

                        // TOP 1 means only the first item row of the note feeds the values below;
                        // further items are not read.
                        StrSelecao = "SELECT TOP 1 * FROM Faturamento_Servico_Nota_Itens WHERE Faturamento_Servico_Nota_Itens.Nota=" + TabSimples.Rows[0][0].ToString() + ";";
                        TabItens = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                        if (TabItens != null)
                        {
                            // decimal.Parse follows the current culture, and decimal.Round uses
                            // banker's rounding: 10.005 gives 10.00 and 10.015 gives 10.02.
                            dados.ValorServicos = decimal.Round(decimal.Parse(TabItens.Rows[0][7].ToString()), 2);
                            dados.ValorDeducoes = decimal.Round(decimal.Zero, 2);
                            dados.ValorCofins = decimal.Round(decimal.Parse(TabItens.Rows[0][26].ToString()), 2); //Tabela de Impostos
                            dados.ValorInss = decimal.Round(decimal.Parse(TabItens.Rows[0][28].ToString()), 2);
                            dados.ValorIr = decimal.Round(decimal.Parse(TabItens.Rows[0][34].ToString()), 2);
                            dados.ValorCsll = decimal.Round(decimal.Parse(TabItens.Rows[0][29].ToString()), 2);
                            dados.OutrasRetencoes = decimal.Round(decimal.Zero, 2);
                            dados.ValorIss = decimal.Round(decimal.Parse(TabItens.Rows[0][14].ToString()), 2);
                            dados.Aliquota = decimal.Round(decimal.Parse(TabItens.Rows[0][13].ToString()), 2);
                            dados.DescontoCondicionado = decimal.Round(decimal.Parse(TabItens.Rows[0][31].ToString()), 2);
                            dados.DescontoIncondicionado = decimal.Round(decimal.Zero, 2);
                            dados.NatuOp = TabItens.Rows[0][9].ToString();
                            // Any positive value in column 15 marks the ISS as withheld (1); zero
                            // or a negative value gives 2. A non-numeric cell throws.
                            dados.IssRetido = sbyte.Parse(decimal.Parse(TabItens.Rows[0][15].ToString()) > 0 ? "1" : "2");
                            dados.ResponsavelRetencao = sbyte.Parse("1");
                            dados.Discriminacao = TabItens.Rows[0][4].ToString();

                            // A DataRow indexer returns DBNull, not null, for an empty cell, and
                            // its text is empty, so an empty cell appends nothing. The column must
                            // exist: IndexOf returns -1 otherwise and the indexer throws.
                            if (TabItens.Rows[0][TabItens.Columns.IndexOf("Discriminacao")] != null)
                            {
                                dados.Discriminacao += TabItens.Rows[0][TabItens.Columns.IndexOf("Discriminacao")].ToString();
                            }
                            StrSelecao = "SELECT Estoque_Itens.ISS_TRIBUTACAO FROM Estoque_Itens WHERE (((Estoque_Itens.Código)='" + TabItens.Rows[0][3].ToString() + "'))";
                            // Column 10 holds the service item code with its dot; the XML gets it
                            // with dots removed and the service request parses it as an integer.
                            dados.ItemListaServico = TabItens.Rows[0][10].ToString();
                            // Trimming after the append removes spaces at both ends of the
                            // combined text.
                            dados.Discriminacao = dados.Discriminacao.Trim();

                        }
                        // The folder is keyed by the RPS number alone, so a note with the same
                        // number in another series uses and clears the same folder.
                        try { NfseFolderPath = Path.Combine(Environment.CurrentDirectory, "NFSe\\" + dados.Numero); }
                        catch { }


                        // Every 0 digit in the stored flag becomes 2: a stored 0 is sent as 2 and
                        // a stored 1 as 1. Unlike the lookups around it, a failure here is not
                        // caught.
                        long lIncentivador = Convert.ToInt64(ConexaoDB.Exec_MAX_Int("SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=225))").ToString().Replace("0", "2"));
                        string strSQLCodServico = "";
                        StrSelecao = "SELECT FATURAMENTO_TIPO_ISS.CODIGO FROM FATURAMENTO_TIPO_ISS WHERE (((FATURAMENTO_TIPO_ISS.MUN)='" + dados.ItemListaServico.Replace("'", "''") + "'))";
                        try
                        {
                            strSQLCodServico = ConexaoDB.Exec_MAX_String(StrSelecao);
                        }
                        catch { }

                        
                        string _XMLGeraNFSe;
                        _XMLGeraNFSe = "";
                        // The XML is built by string concatenation; free text is escaped where it is
                        // inserted. Element order follows the order of the appends below.
                        _XMLGeraNFSe += "<EnviarLoteRpsEnvio xmlns:xs=\"http://www.nfsebrasil.net.br/nfse/rps/xsd/rps.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">";
                        _XMLGeraNFSe += "<LoteRps>";
                        _XMLGeraNFSe += "<NumeroLote>1</NumeroLote>";
                        _XMLGeraNFSe += "<CpfCnpj>";
                        _XMLGeraNFSe += "<Cnpj>" + prest.Cnpj + "</Cnpj>";
                        _XMLGeraNFSe += "</CpfCnpj>";
                        _XMLGeraNFSe += "<InscricaoMunicipal>" + prest.InscricaoMunicipal + "</InscricaoMunicipal>";
                        _XMLGeraNFSe += "<QuantidadeRps>1</QuantidadeRps>";
                        _XMLGeraNFSe += "<ListaRps>";
                        _XMLGeraNFSe += "<Rps>";
                        _XMLGeraNFSe += "<InfRps>";
                        _XMLGeraNFSe += "<IdentificacaoRps>";
                        _XMLGeraNFSe += "<Numero>" + dados.Numero + "</Numero>";
                        _XMLGeraNFSe += "<Serie>" + dados.Serie + "</Serie>";
                        _XMLGeraNFSe += "<Tipo>1</Tipo>";
                        _XMLGeraNFSe += "</IdentificacaoRps>";
                        // Formatting with a space and then replacing it with T yields the form
                        // yyyy-MM-ddTHH:mm:ss.
                        _XMLGeraNFSe += "<DataEmissao>" + dados.DataEmissao.ToString("yyyy-MM-dd HH:mm:ss").Replace(" ", "T") + "</DataEmissao>";
                        _XMLGeraNFSe += "<NaturezaOperacao>" + dados.NatuOp + "</NaturezaOperacao>";
                        _XMLGeraNFSe += "<OptanteSimplesNacional>" + prest.RegimeTributacao.ToString().Replace("3", "2") + "</OptanteSimplesNacional>";
                        _XMLGeraNFSe += "<IncentivadorCultural>" + lIncentivador.ToString() + "</IncentivadorCultural>";
                        _XMLGeraNFSe += "<Status>1</Status>";
                        _XMLGeraNFSe += "<RegimeEspecialTributacao>1</RegimeEspecialTributacao>";
                        _XMLGeraNFSe += "<Servico>";
                        _XMLGeraNFSe += "<Valores>";
                        // decimal.ToString follows the current culture; turning a comma into a
                        // point gives the XML a point separator either way, as 1234,50 becomes
                        // 1234.50. The amounts below use the same step.
                        _XMLGeraNFSe += "<ValorServicos>" + dados.ValorServicos.ToString().Replace(",", ".") + "</ValorServicos>";
                        _XMLGeraNFSe += "<ValorPis>" + dados.ValorPis.ToString().Replace(",", ".") + "</ValorPis>";
                        _XMLGeraNFSe += "<ValorCofins>" + dados.ValorCofins.ToString().Replace(",", ".") + "</ValorCofins>";
                        _XMLGeraNFSe += "<ValorInss>" + dados.ValorInss.ToString().Replace(",", ".") + "</ValorInss>";
                        _XMLGeraNFSe += "<ValorIr>" + dados.ValorIr.ToString().Replace(",", ".") + "</ValorIr>";
                        _XMLGeraNFSe += "<ValorCsll>" + dados.ValorCsll.ToString().Replace(",", ".") + "</ValorCsll>";
                        _XMLGeraNFSe += "<IssRetido>" + dados.IssRetido.ToString() + "</IssRetido>";
                        _XMLGeraNFSe += "<ValorIss>" + dados.ValorIss.ToString().Replace(",", ".") + "</ValorIss>";
                        // BaseCalculo and ValorLiquidoNfse both repeat the service value, so the
                        // deductions and withheld taxes above don't lower them.
                        _XMLGeraNFSe += "<BaseCalculo>" + dados.ValorServicos.ToString().Replace(",", ".") + "</BaseCalculo>";
                        // The stored rate is a percentage and the XML takes a fraction: a rate of
                        // 5.00 is sent with the value 0.05.
                        _XMLGeraNFSe += "<Aliquota>" + (dados.Aliquota / 100).ToString().Replace(",", ".") + "</Aliquota>";
                        _XMLGeraNFSe += "<ValorLiquidoNfse>" + dados.ValorServicos.ToString().Replace(",", ".") + "</ValorLiquidoNfse>";
                        _XMLGeraNFSe += "<DescontoIncondicionado>" + dados.DescontoIncondicionado.ToString().Replace(",", ".") + "</DescontoIncondicionado>";
                        _XMLGeraNFSe += "<DescontoCondicionado>" + dados.DescontoCondicionado.ToString().Replace(",", ".") + "</DescontoCondicionado>";
                        _XMLGeraNFSe += "</Valores>";
                        // Drops dots from the item code: "14.01" becomes "1401".
                        _XMLGeraNFSe += "<ItemListaServico>" + dados.ItemListaServico.Replace(".", "") + "</ItemListaServico>";
                        _XMLGeraNFSe += "<Discriminacao>" + SecurityElement.Escape(dados.Discriminacao) + "</Discriminacao>";
                        _XMLGeraNFSe += "<MunicipioPrestacaoServico>" + prest.CodigoMunicipioIbge.ToString() + "</MunicipioPrestacaoServico>";
                        _XMLGeraNFSe += "</Servico>";
                        _XMLGeraNFSe += "<Prestador>";
                        _XMLGeraNFSe += "<CpfCnpj>";
                        _XMLGeraNFSe += "<Cnpj>" + prest.Cnpj + "</Cnpj>";
                        _XMLGeraNFSe += "</CpfCnpj>";
                        _XMLGeraNFSe += "<InscricaoMunicipal>" + prest.InscricaoMunicipal + "</InscricaoMunicipal>";
                        _XMLGeraNFSe += "</Prestador>";
                        _XMLGeraNFSe += "<Tomador>";
                        _XMLGeraNFSe += "<IdentificacaoTomador>";
                        _XMLGeraNFSe += "<CpfCnpj>";
                        // Decides by the cleaned length alone: exactly 14 characters means a CNPJ;
                        // anything else, an empty value included, is sent as a CPF.
                        if (tom.CpfCnpj.Length == 14)
                        {
                            _XMLGeraNFSe += ("            <Cnpj>" + tom.CpfCnpj + "</Cnpj>").Trim();
                        }
                        else
                        {
                            _XMLGeraNFSe += ("            <Cpf>" + tom.CpfCnpj + "</Cpf>").Trim();
                        }
                        _XMLGeraNFSe += "</CpfCnpj>";
                        _XMLGeraNFSe += "</IdentificacaoTomador>";
                        _XMLGeraNFSe += "<RazaoSocial>" + SecurityElement.Escape(tom.RazaoSocial) + "</RazaoSocial>";
                        _XMLGeraNFSe += "<Endereco>";
                        _XMLGeraNFSe += "<Endereco>" + SecurityElement.Escape(tom.Endereco) + "</Endereco>";
                        // The address number is sent as 0, here and in the service request below.
                        _XMLGeraNFSe += "<Numero>0</Numero>";
                        _XMLGeraNFSe += "<Bairro>" + SecurityElement.Escape(tom.Bairro) + "</Bairro>";
                        _XMLGeraNFSe += "<Cidade>" + tom.CodigoMunicipioIbge.ToString() + "</Cidade>";
                        _XMLGeraNFSe += "<Estado>" + tom.Uf + "</Estado>";
                        _XMLGeraNFSe += "<Cep>" + tom.Cep + "</Cep>";
                        _XMLGeraNFSe += "</Endereco>";
                        _XMLGeraNFSe += "</Tomador>";
                        _XMLGeraNFSe += "</InfRps>";
                        _XMLGeraNFSe += "</Rps>";
                        _XMLGeraNFSe += "</ListaRps>";
                        _XMLGeraNFSe += "</LoteRps>";
                        _XMLGeraNFSe += "</EnviarLoteRpsEnvio>";

                        #region[Geraarquivo XML a partir da string e salva em pasta, e executa soap]

                        // Deleting recursively removes every file from an earlier run for this
                        // number, signed copies and reply files included, before fresh ones are
                        // written.
                        if (Directory.Exists(NfseFolderPath))
                        {
                            Directory.Delete(NfseFolderPath, true);
                            Directory.CreateDirectory(NfseFolderPath);
                        }
                        else
                        {
                            Directory.CreateDirectory(NfseFolderPath);
                        }

                        // Built with a backslash, so the path assumes Windows separators, as does
                        // the NFSe\\ folder name.
                        string _pathArqXMLGeraNFSe = NfseFolderPath + "\\" + "NFSe-" + dados.Numero + ".xml";
                        if (!File.Exists(_pathArqXMLGeraNFSe))
                        {
                            //cria arquivo
                            File.WriteAllText(_pathArqXMLGeraNFSe, _XMLGeraNFSe);
                        }
                        else
                        {
                            File.Delete(_pathArqXMLGeraNFSe);
                            File.WriteAllText(_pathArqXMLGeraNFSe, _XMLGeraNFSe);
                        }

                        // All three names share the prefix NFSe-<number>; _nomearq1 is replaced by
                        // the plain XML path below, and _nomearq4 is the reply file recorded in
                        // the note row.
                        _nomearq1 = Path.Combine(NfseFolderPath, "NFSe-" + dados.Numero + "rps.xml");
                        _nomearq2 = Path.Combine(NfseFolderPath, "NFSe-" + dados.Numero + "rpsAss.xml");
                        _nomearq4 = Path.Combine(NfseFolderPath, "NFSe-" + dados.Numero + "retLote.xml");

                        // Records the reply file path in the note row before the send; single
                        // quotes are doubled for the SQL literal, so a folder named it's is
                        // written as it''s and stored intact.
                        StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.EnderecoArquivoXML='" + _nomearq4.Replace("'", "''") + "' where Codigo=" + codigoNota.ToString() + ";";
                        ConexaoDB.Exec_SQL(StrSelecao);

                        StrErro = null;


                        _nomearq1 = _pathArqXMLGeraNFSe;
                        // Returning here skips signing and sending while the note row already
                        // holds the reply path.
                        if (!File.Exists(_nomearq1)) return;

                        XmlDocument doc = new XmlDocument();
                        doc.PreserveWhitespace = false;

                        // Loading parses the file written above, so markup broken by an unescaped
                        // value throws here, outside any catch, and ends the call.
                        doc.Load(_nomearq1);

                        try
                        {
                            // Removes Signature elements found in the loaded copy from the root's
                            // first child; a Signature elsewhere makes RemoveChild throw, and the
                            // message goes to StrErro.
                            XmlNodeList nodeList = doc.GetElementsByTagName("Signature");
                            foreach (XmlNode node in nodeList)
                            {
                                doc.DocumentElement.ChildNodes[0].RemoveChild(node); //removing duplicate Signature
                            }
                        }
                        catch (Exception e)
                        {
                            StrErro = e.Message;
                        }

                        // Signs the string built above, not the loaded doc: the result lands in
                        // the xmlDoc field, which is why the save below writes xmlDoc. The
                        // reference covers the whole document, so the Signature becomes the root's
                        // last child, after LoteRps.
                        Assinar(_XMLGeraNFSe, "", "LoteRps", this.oCertificado);
                        // UTF-8 without a byte-order mark; the writer opened with append false
                        // replaces any existing rpsAss file.
                        var encoding = new UTF8Encoding(false);

                        //CRIANDO O XML COM A ASSINATURA EM TEXTO
                        using (TextWriter tw = new StreamWriter(_nomearq2, false, encoding))
                        {
                            xmlDoc.Save(tw);
                        }

                        //preenche todas os dados necessários para emitir nota
                        tcDescricaoRps rps = new tcDescricaoRps();
                        rps.ccm = prest.InscricaoMunicipal;
                        rps.cnpj = prest.Cnpj;
                        rps.senha = "senha";
                        rps.aliquota_simples = "0";
                        // int.Parse accepts only digits once dots are gone, so "14.01" gives 1401
                        // and a letter in the code throws, outside any catch.
                        rps.servico = int.Parse(dados.ItemListaServico.Replace(".", ""));
                        rps.situacao = "tp";
                        // Two decimals and a forced comma: 1234.5 formats as "1234.50" or
                        // "1234,50" by culture, and both become "1234,50". This is the reverse of
                        // the XML amounts, which use a point.
                        rps.valor = dados.ValorServicos.ToString("0.00").Replace(".", ",");
                        rps.@base = dados.ValorServicos.ToString("0.00").Replace(".", ",");
                        rps.descricaoNF = dados.Discriminacao;
                        rps.tomador_tipo = 4;
                        rps.tomador_cnpj = tom.CpfCnpj;
                        rps.tomador_email = tom.Email;
                        rps.tomador_razao = tom.RazaoSocial;
                        rps.tomador_endereco = tom.Endereco;
                        rps.tomador_numero = "0";
                        rps.tomador_bairro = tom.Bairro;
                        rps.tomador_CEP = tom.Cep;
                        rps.tomador_cod_cidade = tom.CodigoMunicipioIbge.ToString();
                        // rps_num needs a numeric RPS number; int.Parse throws on anything else,
                        // outside any catch.
                        rps.rps_num = int.Parse(dados.Numero);
                        rps.rps_serie = dados.Serie;
                        // Day, month and year go as separate integers taken from the emission
                        // date.
                        rps.rps_dia = dados.DataEmissao.Day;
                        rps.rps_mes = dados.DataEmissao.Month;
                        rps.rps_ano = dados.DataEmissao.Year;

                        tcEstruturaDescricaoErros[] errors;

                        WebServiceSigISS serv = new WebServiceSigISS();
                        try
                        {
                            serv.ClientCertificates.Add(this.oCertificado);
                            // The timeout is in milliseconds: 30000 lets the call wait 30 seconds.
                            serv.Timeout = 30000;
                            try
                            {
                                // GetXML's string is discarded; if serializing the signed document
                                // throws, GerarNota is skipped and the message goes to MsgResult.
                                GetXML(xmlDoc);
                                serv.GerarNota(rps, out errors);
                                // A refused RPS comes back with its errors; the first one is the
                                // result. An accepted one has none.
                                if (errors != null && errors.Length > 0)
                                {
                                    _erro = errors[0].DescricaoErro.ToString();    //ver se deu erro na transmissão
                                    MsgResult = _erro;
                                }
                            }
                            catch (Exception ex)
                            {
                                StrErro = ex.Message;
                                MsgResult = StrErro;
                            }
                            try
                            {
                                // Opening the writer in append mode only creates the retLote file,
                                // empty when new, at the path already stored in
                                // EnderecoArquivoXML; an existing file is left unchanged.
                                using (StreamWriter wr = new StreamWriter(_nomearq4, true))
                                {
                                    wr.Close();
                                }
                            }
                            catch (Exception ex)
                            {
                                StrErro = ex.Message;
                            }
                        }
                        catch (Exception ex)
                        {
                            StrErro = ex.Message;
                        }
                        finally
                        {
                            serv.Dispose();
                        }

                        serv.Dispose();

                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Maps only the listed Portuguese accented letters and ç to plain ASCII, and removes ª and
        /// º. Other characters, including upper-case Ê, are left unchanged. Null
        /// input throws.
        /// </summary>
        private string removeEspecial(string Original)
        {
            // Lower-case ê, like the upper-case one, has no mapping, and letters such as ä or ñ
            // also pass through. The replacements don't overlap, so their order doesn't change the
            // result.
            string result = Original;

            result = result.Replace("á", "a");
            result = result.Replace("à", "a");
            result = result.Replace("â", "a");
            result = result.Replace("ã", "a");
            result = result.Replace("é", "e");
            result = result.Replace("è", "e");
            result = result.Replace("í", "i");
            result = result.Replace("ì", "i");
            result = result.Replace("ó", "o");
            result = result.Replace("ò", "o");
            result = result.Replace("õ", "o");
            result = result.Replace("ô", "o");
            result = result.Replace("ú", "u");
            result = result.Replace("ù", "u");
            result = result.Replace("ü", "u");
            result = result.Replace("ç", "c");

            result = result.Replace("Á", "A");
            result = result.Replace("À", "A");
            result = result.Replace("Â", "A");
            result = result.Replace("Ã", "A");
            result = result.Replace("É", "E");
            result = result.Replace("È", "E");
            result = result.Replace("Í", "I");
            result = result.Replace("Ì", "I");
            result = result.Replace("Ó", "O");
            result = result.Replace("Ò", "O");
            result = result.Replace("Õ", "O");
            result = result.Replace("Ô", "O");
            result = result.Replace("Ú", "U");
            result = result.Replace("Ù", "U");
            result = result.Replace("Ü", "U");
            result = result.Replace("Ç", "C");

            result = result.Replace("ª", "");
            result = result.Replace("º", "");

            return result;
        }

        #endregion



        #region SERIALIZA XML

        /// <summary>
        /// Serializes any object with XmlSerializer and writes the XML text to filename, creating
        /// or overwriting it.
        /// </summary>
        public static void SalvaXML(string filename, object objSomeObject)
        {
            MemoryStream objMemStram = new MemoryStream();

            // Create an XmlSerializerNamespaces object.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();

            // Add namespaces.
            ns.Add("", "http://www.abrasf.org.br/nfse.xsd");  //xmlns="http://www.abrasf.org.br/nfse.xsd"

            // The object's runtime type decides the element layout; passing explicit namespaces
            // makes the URI the default one and keeps the serializer from adding its own xsi and
            // xsd declarations.
            XmlSerializer objXmlSer = new XmlSerializer(objSomeObject.GetType());      //carrega todas as classes na ordem que estao

            //Internal Memory Stream of the XML
            XmlTextWriter xtw = new XmlTextWriter(objMemStram, new UTF8Encoding(false));
            // The writer encodes without a byte-order mark, so the bytes decoded below don't start
            // with a BOM character.
            objXmlSer.Serialize(xtw, objSomeObject, ns);             //XmlWriter Version

            // String version of the XML
            byte[] byteArray = objMemStram.ToArray();
            UTF8Encoding objEncoder = new UTF8Encoding();

            // Write out the actual XML to disk
            System.IO.StreamWriter objSW = System.IO.File.CreateText(filename);
            // File.CreateText writes UTF-8 without a byte-order mark and truncates an existing
            // file.
            objSW.Write(objEncoder.GetString(byteArray));
            objSW.Close();
        }

        /// <summary>
        /// Same serialization as SalvaXML, returning the XML text instead of writing a file.
        /// Callers in this class pass the xmlDoc field and ignore the result, so only its
        /// exceptions affect them.
        /// </summary>
        public static string GetXML(object obj)
        {
            MemoryStream objMemStram = new MemoryStream();

            // Create an XmlSerializerNamespaces object.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();

            // Add namespaces.
            ns.Add("", "http://www.abrasf.org.br/nfse.xsd");  //xmlns="http://www.abrasf.org.br/nfse.xsd"

            XmlSerializer objXmlSer = new XmlSerializer(obj.GetType());      //carrega todas as classes na ordem que estao


            //Internal Memory Stream of the XML
            XmlTextWriter xtw = new XmlTextWriter(objMemStram, new UTF8Encoding(false));
            objXmlSer.Serialize(xtw, obj, ns);             //XmlWriter Version

            // String version of the XML
            byte[] byteArray = objMemStram.ToArray();
            UTF8Encoding objEncoder = new UTF8Encoding();

            return objEncoder.GetString(byteArray);
        }
        #endregion



        #region ASSINAR Responsavel pelo envio de RPS, depois da criação de RPS
        public XmlDocument Assinar(string mensagemXML, string _uri, string _Node, X509Certificate2 certificado)
        {
            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            SignedXml signedXml = null;

            KeyInfo keyInfo = new KeyInfo();

            //Recupera mensagem que será assinada
            xmlDoc.LoadXml(mensagemXML);

            //Lê a chave privada do certificado
            key = (RSACryptoServiceProvider)certificado.PrivateKey;

            //Adiciona informações do certificado à assinatura
            keyInfo.AddClause(new KeyInfoX509Data(certificado));

            // SignedXml works on xmlDoc as LoadXml just refilled it; malformed mensagemXML throws
            // at LoadXml before this point.
            signedXml = new SignedXml(xmlDoc);
            // The key is PrivateKey cast to RSACryptoServiceProvider: a certificate without a
            // private key leaves it null and ComputeSignature fails, and an RSA key of another
            // type makes the cast throw.
            signedXml.SigningKey = key;

            signedXml.KeyInfo = keyInfo;

            Reference reference = new Reference();
            // An empty URI references the whole document, root included.
            reference.Uri = _uri;

            // The enveloped transform leaves the Signature element out of the digest and C14N
            // without comments canonicalizes the rest, so the signature stays valid once appended
            // inside the signed root.
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(env);
            reference.AddTransform(new XmlDsigC14NTransform(false));

            signedXml.AddReference(reference);

            //Cria uma assinatura
            signedXml.ComputeSignature();

            //assinatura
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            //Adiciona a assinatura ao XML
            xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));

            // Returns the shared field, not a copy; the next Assinar call reloads it.
            return xmlDoc;
        }
        #endregion




        #region EMITIR NFSe
        /// <summary>
        /// Expects nNFSE to be the note's Codigo. Reads the stored protocol and note number, builds
        /// and signs a lot-status query and a lot query, saves the signed copies and appends a
        /// status line to each reply file; the row is updated only when reply parsing finds the
        /// verification code.
        /// </summary>
        public void EmitirNfse(string nNFSE)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Local);
            }
            catch { }

            long codigoNota = long.Parse(nNFSE);

            string _nomearq2 = "", _nomearq3 = "", _nomearq4 = "", _nomearq5 = "";

            // Blocks the calling thread for 10 seconds (10000 ms) before any database access.
            Thread.Sleep(10000);
            string protoc, strErro;
            string NnFSe;
            PrestadorSiem prest = new PrestadorSiem();

            StrSelecao = "SELECT * FROM Cd_Empresa;";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            // Only CNPJ and IM are read; with no company row they stay as the new PrestadorSiem
            // left them and go into both requests.
            if (TabSimples.Rows.Count > 0)
            {
                prest.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                prest.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();

            }

            string TextStr;

            StrSelecao = "SELECT IdNfse FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
            // IdNfse holds the protocol that both queries send; this local hides the class field
            // of the same name.
            protoc = ConexaoDB.Exec_MAX_String(StrSelecao);

            StrSelecao = "SELECT Nota FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
            NnFSe = ConexaoDB.Exec_MAX_String(StrSelecao);

            // The folder comes from the note's Nota column and is not created here: if it is
            // missing, the StreamWriter below throws DirectoryNotFoundException outside any catch.
            try { NfseFolderPath = Path.Combine(Environment.CurrentDirectory, "NFSe\\" + NnFSe); }
            catch { }

            #region[CONSULTA SE LOTE FOI PROCESSADO - ConsultarSituacaoLoteRpsEnvio]

            TextStr = "";
            // Trimming each piece keeps the message on one line with no whitespace between tags;
            // tipos-prefixed elements use the tipos namespace and the rest the default one.
            TextStr += ("<ConsultarSituacaoLoteRpsEnvio xmlns=\"http://www.ginfes.com.br/servico_consultar_situacao_lote_rps_envio_v03.xsd\" xmlns:tipos=\"http://www.ginfes.com.br/tipos_v03.xsd\">").Trim();
            TextStr += ("<Prestador>").Trim();
            TextStr += ("<tipos:Cnpj>" + prest.Cnpj + "</tipos:Cnpj>").Trim();
            TextStr += ("<tipos:InscricaoMunicipal>" + prest.InscricaoMunicipal + "</tipos:InscricaoMunicipal>").Trim();
            TextStr += ("</Prestador>").Trim();
            TextStr += ("<Protocolo>" + protoc + "</Protocolo>").Trim();
            TextStr += ("</ConsultarSituacaoLoteRpsEnvio>").Trim();

            // Signing reloads xmlDoc with this query, which the next lines save as rpsConsAss.
            Assinar(TextStr, "", "ConsultarSituacaoLoteRpsEnvio", this.oCertificado);


            _nomearq2 = Path.Combine(NfseFolderPath, "NFSe-" + NnFSe + "rpsConsAss.xml");
            var encoding = new UTF8Encoding(false);
            using (TextWriter tw = new StreamWriter(_nomearq2, false, encoding))
            {
                xmlDoc.Save(tw);
            }

            try
            {
                string _erro = "Erro";
                try
                {
                    GetXML(xmlDoc);

                    // _erro turns from "Erro" to empty only when GetXML succeeds, and that text is
                    // the line written to the reply file.
                    _erro = "";
                }
                catch (Exception ex)
                {
                    strErro = ex.Message;
                }
                // This reply file is named by the record code nNFSE, while the signed copies use
                // the note number NnFSe.
                _nomearq3 = Path.Combine(NfseFolderPath, "NFSe-" + nNFSE + "retCons.xml");
                try
                {
                    // Append mode keeps lines from earlier runs, so the file grows by one line per
                    // call.
                    using (StreamWriter wr = new StreamWriter(_nomearq3, true))
                    {
                        wr.WriteLine(_erro);  //CONSULTA SE FOI ENVIADO O LOTE
                        wr.Close();
                    }

                    //CONSULTA SE FOI PROCESSADO O LOTE
                    if (_erro.IndexOf("ns3:ConsultarSituacaoLoteRpsResposta") > 0)
                    {
                        // Parsing needs the marker at an index above 0: absent, or at the very
                        // start of the text, it is skipped. The reader remembers the last element
                        // opened, so each text node is matched against its enclosing element by
                        // prefixed name.
                        XmlTextReader reader = new XmlTextReader(_nomearq3);
                        string _nomeEle = reader.Name;
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    _nomeEle = reader.Name;
                                    break;
                                default:
                                    if (reader.NodeType == XmlNodeType.Text)
                                    {
                                        if (_nomeEle == "ns3:Situacao")
                                        {
                                            string _ide = reader.Value;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    strErro = ex.Message;
                }
                finally
                {
                }
            }
            finally
            {
            }

            #endregion

            #region[EXECUTA RECUPERAÇÃO DO XML nome, codigoverificacao e caminho]

            // The same provider data and protocol go into a lot query, whose reply is parsed for
            // the NFS-e number, verification code and message.
            TextStr = "";
            TextStr += ("<ConsultarLoteRpsEnvio xmlns=\"http://www.ginfes.com.br/servico_consultar_lote_rps_envio_v03.xsd\" xmlns:tipos=\"http://www.ginfes.com.br/tipos_v03.xsd\">").Trim();
            TextStr += ("<Prestador>").Trim();
            TextStr += ("<tipos:Cnpj>" + prest.Cnpj + "</tipos:Cnpj>").Trim();
            TextStr += ("<tipos:InscricaoMunicipal>" + prest.InscricaoMunicipal + "</tipos:InscricaoMunicipal>").Trim();
            TextStr += ("</Prestador>").Trim();
            TextStr += ("<Protocolo>" + protoc + "</Protocolo>").Trim();
            TextStr += ("</ConsultarLoteRpsEnvio>").Trim();

            // This replaces the status query in xmlDoc; the save below writes the lot query as
            // rpsEnvAss.
            Assinar(TextStr, "", "ConsultarLoteRpsEnvio", this.oCertificado);
            _nomearq4 = Path.Combine(NfseFolderPath, "NFSe-" + NnFSe + "rpsEnvAss.xml");

            //SALVA XML ASSINADO
            var encoding3 = new UTF8Encoding(false);
            using (TextWriter tw = new StreamWriter(_nomearq4, false, encoding3))
            {
                xmlDoc.Save(tw);
            }

            try
            {
                // xmessage is both the line written to retEnvCons and the text searched for the
                // reply marker.
                string xmessage = "Erro";

                try
                {
                    GetXML(xmlDoc);
                }
                catch (Exception ex)
                {
                    strErro = ex.Message;
                }

                _nomearq5 = Path.Combine(NfseFolderPath, "NFSe-" + NnFSe + "retEnvCons.xml");
                try

                {

                    using (StreamWriter wr = new StreamWriter(_nomearq5, true))

                    {

                        wr.WriteLine(xmessage);

                        wr.Close();

                    }



                    // As in the status query, the marker must sit at an index above 0 for the
                    // reply file to be parsed.
                    if (xmessage.IndexOf("ns3:ConsultarLoteRpsResposta") > 0)

                    {



                        XmlTextReader reader = new XmlTextReader(_nomearq5);







                        string _nomeEle = reader.Name;
                        // numSN keeps the latest ns4:Numero text, so a Numero must come before
                        // CodigoVerificacao in the reply for the update to carry it.
                        string numSN = "";



                        while (reader.Read())

                        {

                            switch (reader.NodeType)

                            {

                                case XmlNodeType.Element:

                                    _nomeEle = reader.Name;

                                    break;

                                default:

                                    if (reader.NodeType == XmlNodeType.Text)

                                    {

                                        if (_nomeEle == "ns4:Numero")

                                        {

                                            numSN = reader.Value;

                                        }

                                        if (_nomeEle == "ns4:CodigoVerificacao")

                                        {

                                            string _ide = reader.Value;

                                            // Single quotes in both values are doubled for the SQL
                                            // literals, and codigoNota is a long, so it enters as
                                            // digits. Autorizado becomes True in the same
                                            // statement.
                                            StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.NumeroNfse = '" + numSN.Replace("'", "''") + "', Faturamento_Servico_Nota.CodVerificacao = '" + _ide.Replace("'", "''") + "', Faturamento_Servico_Nota.Autorizado = True " +
                                                $" WHERE (((Faturamento_Servico_Nota.Codigo)={codigoNota}))";
                                            ConexaoDB.Exec_SQL(StrSelecao);

                                            // A later ns4:Mensagem text overwrites this success
                                            // message, so MsgResult shows whichever came last.
                                            this.MsgResult = $"NOTA {nNFSE} AUTORIZADA COM SUCESSO!";

                                        }

                                        if (_nomeEle == "ns4:Mensagem")

                                        {

                                            this.MsgResult = reader.Value;

                                        }

                                    }

                                    break;
                            }
                        }
                    }



                }

                catch (Exception ex)

                {

                    strErro = ex.Message;

                }
                finally
                {
                }


            }
            finally
            {
            }

            #endregion


        }


        #endregion


        #region CANCELAR NOTA
        /// <summary>
        /// Expects nNFSE to be the note's Codigo. Builds a cancel request from the stored
        /// NumeroNfse and the company's CNPJ, IM and IBGE city code, signs and saves it, appends a
        /// status line to retEnvCanc and marks the note cancelled when a successful reply is
        /// parsed.
        /// </summary>
        public void CancelarNota(string nNFSE)
        {
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Local);
            }
            catch { }

            long codigoNota = long.Parse(nNFSE);

            string _nomearq1 = "", _nomearq2 = "";
            string protoc, strErro;
            string NnFSe;



            PrestadorSiem prest = new PrestadorSiem();

            StrSelecao = "SELECT * FROM Cd_Empresa;";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            if (TabSimples.Rows.Count > 0)
            {
                prest.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                prest.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();
                // int.Parse throws on an empty or non-numeric Cidade cell; a failed IBGE lookup
                // instead leaves CodigoMunicipioIbge as it was, and that value is sent.
                prest.CodigoMunicipioSiem = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("Cidade")].ToString());

                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + prest.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    prest.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch { }
            }

            string TextStr;

            StrSelecao = "SELECT IdNfse FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
            protoc = ConexaoDB.Exec_MAX_String(StrSelecao);

            StrSelecao = "SELECT NumeroNfse FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
            // NumeroNfse is the column EmitirNfse fills on authorization; before that the request
            // carries whatever the column holds.
            NnFSe = ConexaoDB.Exec_MAX_String(StrSelecao);

            // This uses nNFSE, the record code, for the folder name, unlike EmitirNfse, so the two
            // methods can write to different folders. The folder is created here when missing.
            try { NfseFolderPath = Path.Combine(Environment.CurrentDirectory, "NFSe\\" + nNFSE); }
            catch { }
            if (!Directory.Exists(NfseFolderPath))
            {
                Directory.CreateDirectory(NfseFolderPath);
            }

            #region[CANCELA SE LOTE FOI PROCESSADO - CANCELARNFSEENVIO]

            TextStr = "";
            // Only prefixed namespaces are declared, so unprefixed children such as Pedido and
            // Numero are in no namespace.
            TextStr += "<p1:CancelarNfseEnvio xmlns:p1=\"http://www.issnetonline.com.br/webserviceabrasf/vsd/servico_cancelar_nfse_envio.xsd\" xmlns:tc=\"http://www.issnetonline.com.br/webserviceabrasf/vsd/tipos_complexos.xsd\" xmlns:ts=\"http://www.issnetonline.com.br/webserviceabrasf/vsd/tipos_simples.xsd\">".Trim();
            TextStr += "<Pedido>".Trim();
            TextStr += "<InfPedidoCancelamento>".Trim();
            TextStr += "<IdentificacaoNfse>".Trim();
            TextStr += ("<Numero>" + NnFSe + "</Numero>").Trim();
            TextStr += ("<Cnpj>" + prest.Cnpj + "</Cnpj>").Trim();
            TextStr += ("<InscricaoMunicipal>" + prest.InscricaoMunicipal + "</InscricaoMunicipal>").Trim();
            TextStr += ("<CodigoMunicipio>" + prest.CodigoMunicipioIbge.ToString() + "</CodigoMunicipio>").Trim();
            TextStr += ("</IdentificacaoNfse>").Trim();
            TextStr += ("</InfPedidoCancelamento>").Trim();
            TextStr += ("</Pedido>").Trim();
            TextStr += ("</p1:CancelarNfseEnvio>").Trim();

            // Reloads xmlDoc with the cancel request and signs it whole; the save below writes it
            // as rpsCanAss.
            Assinar(TextStr, "", "NumeroNfse", this.oCertificado);


            // Named by the record code nNFSE, like the folder.
            _nomearq1 = Path.Combine(NfseFolderPath, "NFSe-" + nNFSE + "rpsCanAss.xml");
            UTF8Encoding enc = new UTF8Encoding(false);
            using (TextWriter tw = new StreamWriter(_nomearq1, false, enc))
            {
                xmlDoc.Save(tw);
            }


            try
            {
                // _erro becomes empty when GetXML succeeds and stays "Erro" otherwise; either way
                // it is the line appended to retEnvCanc.
                string _erro = "Erro";

                #region[DESABILITADO pois nao serve para notas em 2013 algumas passa e outras nao!]

                try
                {

                    GetXML(xmlDoc);
                    _erro = "";
                }
                catch (Exception ex)
                {
                    strErro = ex.Message;
                }
                #endregion

                _nomearq2 = Path.Combine(NfseFolderPath, "NFSe-" + nNFSE + "retEnvCanc.xml");
                try
                {
                    using (StreamWriter wr = new StreamWriter(_nomearq2, true))
                    {
                        wr.WriteLine(_erro);  //CONSULTA SE FOI ENVIADO O LOTE
                        wr.Close();
                    }
                }
                catch (Exception ex)
                {
                    strErro = ex.Message;
                }
                finally
                {
                }

                // Reads back the file written just above, only when it holds a cancellation reply:
                // with the send disabled it holds only the empty _erro line, which is no XML. Because
                // of append mode, earlier lines stay in front of the new one, and parse errors from
                // here are not caught.
                if (_erro.IndexOf("CancelarNfseResposta") > 0)
                {
                    XmlTextReader reader = new XmlTextReader(_nomearq2);
                    string _nomeEle = reader.Name;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                _nomeEle = reader.Name;
                                break;
                            default:
                                if (reader.NodeType == XmlNodeType.Text)
                                {
                                    if (_nomeEle == "ns5:Sucesso")
                                    {
                                        string _ide = reader.Value;
                                        // string.Compare is case-sensitive here: "true" matches,
                                        // "True" does not.
                                        if (string.Compare(_ide, "true") == 0)
                                        {
                                            // Marks the note cancelled and sets Situacao to 02,
                                            // which SQL reads as the number 2; codigoNota enters
                                            // as digits.
                                            StrSelecao = "UPDATE Faturamento_Servico_Nota SET Faturamento_Servico_Nota.Cancelado = True, Faturamento_Servico_Nota.Situacao= 02 " +
                                                $" WHERE (((Faturamento_Servico_Nota.Codigo)={codigoNota}))";

                                            ConexaoDB.Exec_SQL(StrSelecao);

                                            // A later ns3:Mensagem text replaces this message.
                                            this.MsgResult = $"NFS-e Nº {nNFSE} CANCELADA COM SUCESSO!";
                                        }
                                    }

                                    // The success check reads ns5:Sucesso and this one
                                    // ns3:Mensagem; names are compared with their prefixes, so a
                                    // reply using other prefixes matches neither.
                                    if (_nomeEle == "ns3:Mensagem")
                                    {
                                        this.MsgResult = reader.Value;
                                    }
                                }
                                break;
                        }
                    }
                    reader.Close();
                }
            }
            finally
            {
            }

            #endregion
        }
        #endregion


    }
}

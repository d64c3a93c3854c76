using AcessoDados;
using Itatiba.Itatiba.entrada.nfse;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security;
using System.Globalization;

namespace Itatiba
{
    public class criaNfse
    {
        #region Declarações

        public string MsgResult { get; set; } = "";
       
        #endregion

        string StrSelecao;
        AcessoDados.ConexaoDB ConexaoDB;
        System.Data.DataTable TabSimples;
        #region Certificado
        
        public X509Certificate2 oCertificado;
        
        #endregion

        #region GeraXML
        XmlDocument xmlDoc = new XmlDocument();

        #endregion

        public void GerarRPS(string nNFSE)
        {
            try
            {
                ConexaoDB = new AcessoDados.ConexaoDB(TipoDB.Local);
            }
            catch
            {
            }
            string CaminhoXML = "";
            string CaminhoXMLSave = "";
            string CaminhoXMLSaveAssinada = "";
            string CaminhoXMLSaveEnvio = "";
            string CaminhoXMLSaveRetorno = "";

            DateTime dtUltimo = DateTime.Now;

            long codigoNota;
            long.TryParse(nNFSE, out codigoNota);

            //Prestador
            PrestadorSiem oPrestador = new PrestadorSiem();

            StrSelecao = "SELECT * FROM Cd_Empresa;";
            TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
            
            if (TabSimples.Rows.Count > 0)
            {
                oPrestador.Cnpj = TabSimples.Rows[0][TabSimples.Columns.IndexOf("CNPJ")].ToString().Replace(".", "").Replace("/", "").Replace("-", "");
                oPrestador.InscricaoMunicipal = TabSimples.Rows[0][TabSimples.Columns.IndexOf("IM")].ToString();
                oPrestador.RegimeTributacao = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("CRT")].ToString());
                oPrestador.CodigoMunicipioSiem = int.Parse(TabSimples.Rows[0][TabSimples.Columns.IndexOf("Cidade")].ToString());

                //Pegar Codigo do IBGE
                StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + oPrestador.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    oPrestador.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                }
                catch
                {
                }
                //Pegar Codigo do COD_PAIS
                StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + oPrestador.CodigoMunicipioSiem.ToString() + ";";
                try
                {
                    oPrestador.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);
                    if (oPrestador.CodigoPaisBacen != null)
                    {
                        oPrestador.CodigoPaisBacen = oPrestador.CodigoPaisBacen.Remove(0, 1);
                    }
                }
                catch
                {
                }

                //Pegar documento a ser exportado:             
                StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
                TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                string ClienteNFSe = TabSimples.Rows[0][6].ToString();

                //Pegar Cliente do documento
                StrSelecao = "SELECT * FROM Cad_Cliente WHERE Cad_Cliente.Código=" + ClienteNFSe + ";";
                TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];

                if (TabSimples != null)
                {
                    //Dados Cliente
                    ClienteSiem oCliente = new ClienteSiem();
                    oCliente.Codigo = long.Parse(TabSimples.Rows[0][0].ToString());
                    oCliente.TipoPessoa = int.Parse(TabSimples.Rows[0][1].ToString());
                    oCliente.CpfCnpj = TabSimples.Rows[0][7].ToString().Replace(".", "").Replace("-", "").Replace("/", "");
                    oCliente.RazaoSocial = removeEspecial(TabSimples.Rows[0][2].ToString());
                    oCliente.Endereco = removeEspecial(TabSimples.Rows[0][11].ToString());
                    oCliente.Bairro = removeEspecial(TabSimples.Rows[0][14].ToString());
                    oCliente.CodigoMunicipioSiem = long.Parse(TabSimples.Rows[0][13].ToString());

                    //Pegar Codigo do IBGE
                    StrSelecao = "SELECT IBGE FROM Cad_Cidade WHERE Cad_Cidade.Código=" + oCliente.CodigoMunicipioSiem.ToString() + ";";
                    try
                    {
                        oCliente.CodigoMunicipioIbge = ConexaoDB.Exec_MAX_Int(StrSelecao);
                    }
                    catch
                    {
                    }
                    //Pegar Codigo do ESTADO
                    StrSelecao = "SELECT Estado FROM Cad_Estado WHERE Cad_Estado.Código=" +
                                 "(SELECT Região FROM Cad_Cidade WHERE Cad_Cidade.Código=" + oCliente.CodigoMunicipioSiem.ToString() + ");";
                    try
                    {
                        oCliente.Uf = ConexaoDB.Exec_MAX_String(StrSelecao);
                    }
                    catch
                    {
                    }
                    //Pegar Codigo do COD_PAIS
                    StrSelecao = "SELECT COD_PAIS FROM Cad_Cidade WHERE Cad_Cidade.Código=" + oCliente.CodigoMunicipioSiem.ToString() + ";";
                    try
                    {
                        oCliente.CodigoPaisBacen = ConexaoDB.Exec_MAX_String(StrSelecao);
                        if (oCliente.CodigoPaisBacen != null)
                        {
                            oCliente.CodigoPaisBacen = oCliente.CodigoPaisBacen.Remove(0, 1);
                        }
                    }
                    catch
                    {
                    }
                    oCliente.Cep = TabSimples.Rows[0][12].ToString().Replace(".", "").Replace("-", "");
                    oCliente.Telefone = TabSimples.Rows[0][3].ToString();
                    oCliente.Email = removeEspecial(TabSimples.Rows[0][36].ToString());
                    oCliente.Numero = TabSimples.Rows[0]["Numero"].ToString();

                    //Pegar documento a ser exportado:             
                    StrSelecao = "SELECT * FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + codigoNota.ToString() + ";";
                    TabSimples = ConexaoDB.Get_DS(StrSelecao).Tables[0];
                    DataTable TabSimpleNota = null;

                    if (TabSimples != null)
                    {
                        //Dados Nota
                        Dados oDados = new Dados();

                        oDados.IdRPS = "rps00" + TabSimples.Rows[0][2].ToString() + TabSimples.Rows[0][1].ToString();
                        oDados.DataEmissao = DateTime.Parse(TabSimples.Rows[0][4].ToString());
                        oDados.Status = sbyte.Parse("1");
                        oDados.Numero = TabSimples.Rows[0][1].ToString();
                        oDados.Serie = TabSimples.Rows[0][2].ToString();
                        oDados.Tipo = sbyte.Parse("1");

                        StrSelecao = "SELECT TOP 1 * FROM Faturamento_Servico_Nota_Itens WHERE Faturamento_Servico_Nota_Itens.Nota=" + TabSimples.Rows[0][0].ToString() + ";";
                        TabSimpleNota = ConexaoDB.Get_DS(StrSelecao).Tables[0];

                        if (TabSimpleNota != null)
                        {
                            oDados.ValorServicos = decimal.Round(decimal.Parse(TabSimpleNota.Rows[0][7].ToString()), 2);
                            oDados.ValorDeducoes = decimal.Round(decimal.Parse("0"), 2);
                            oDados.ValorCofins = decimal.Round(decimal.Parse(TabSimpleNota.Rows[0][26].ToString()), 2);
                            oDados.ValorInss = decimal.Round(decimal.Parse(TabSimpleNota.Rows[0][28].ToString()), 2);
                            oDados.ValorIr = decimal.Round(decimal.Parse(TabSimpleNota.Rows[0][34].ToString()), 2);
                            oDados.ValorCsll = decimal.Round(decimal.Parse(TabSimpleNota.Rows[0][29].ToString()), 2);
                            oDados.OutrasRetencoes = decimal.Round(decimal.Parse("0"), 2);
                            oDados.ValorIss = decimal.Round(decimal.Parse(TabSimpleNota.Rows[0][14].ToString()), 2);
                            oDados.Aliquota = decimal.Round(decimal.Parse(TabSimpleNota.Rows[0][13].ToString()), 2);
                            oDados.DescontoCondicionado = decimal.Round(decimal.Parse("0"), 2);
                            oDados.DescontoIncondicionado = decimal.Round(decimal.Parse("0"), 2);
                            oDados.NatuOp = TabSimpleNota.Rows[0][9].ToString();
                            oDados.IssRetido = sbyte.Parse(decimal.Parse(TabSimpleNota.Rows[0][15].ToString()) > decimal.Parse("0") ? "1" : "2");
                            oDados.ResponsavelRetencao = sbyte.Parse("1");
                            oDados.Discriminacao = TabSimpleNota.Rows[0][4].ToString();
                            if (TabSimpleNota.Rows[0][TabSimpleNota.Columns.IndexOf("Discriminacao")] != null)
                            {
                                oDados.Discriminacao+= TabSimpleNota.Rows[0][TabSimpleNota.Columns.IndexOf("Discriminacao")].ToString();
                            }
                            oDados.ExigibilidadeISS = sbyte.Parse(TabSimpleNota.Rows[0]["ExigibilidadeISS"].ToString());
                            
                            oDados.ItemListaServico = TabSimpleNota.Rows[0][10].ToString();
                        }

                        try
                        {
                            CaminhoXML = System.IO.Path.Combine(Environment.CurrentDirectory, @"NFSe\" + oDados.Numero);
                        }
                        catch
                        {
                        }

                        Int64 lote;
                        lote = Convert.ToInt64((ConexaoDB.Exec_MAX_Int("SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=225))")).ToString().Replace("0", "2"));

                        string sItemListaServicoDesc = "";

                        if (oDados.ItemListaServico.Length < 6)
                        {
                            sItemListaServicoDesc = "0" + oDados.ItemListaServico;
                        }
                        else
                        {
                            sItemListaServicoDesc = oDados.ItemListaServico;
                        }


                        string XML = "";
                        XML += "<tbnfd>";
                        XML += "<nfd>";
                        XML += "<numeronfd>0</numeronfd>";
                        XML += "<codseriedocumento>7</codseriedocumento>";
                        XML += "<codnaturezaoperacao>511</codnaturezaoperacao>";
                        XML += "<codigocidade>3</codigocidade>";
                        CultureInfo Br = new CultureInfo("pt-BR");
                        XML += "<inscricaomunicipalemissor>" + SecurityElement.Escape(oPrestador.InscricaoMunicipal) + "</inscricaomunicipalemissor>";
                        XML += "<dataemissao>" + oDados.DataEmissao.ToString("dd/MM/yyyy") + "</dataemissao>";
                        XML += "<razaotomador>" + SecurityElement.Escape(oCliente.RazaoSocial) + "</razaotomador>";
                        XML += "<nomefantasiatomador>" + SecurityElement.Escape(oCliente.RazaoSocial) + "</nomefantasiatomador>";
                        XML += "<enderecotomador>" + SecurityElement.Escape(oCliente.Endereco) + "</enderecotomador>";
                        XML += "<numeroendereco>" + SecurityElement.Escape(oCliente.Numero) + "</numeroendereco>";
                        XML += "<cidadetomador>" + SecurityElement.Escape(ConexaoDB.Exec_MAX_String("SELECT Cidade FROM Cad_Cidade WHERE Cad_Cidade.Código=?", oCliente.CodigoMunicipioSiem)) + "</cidadetomador>";
                        XML += "<estadotomador>" + oCliente.Uf + "</estadotomador>";
                        XML += "<paistomador>Brasil</paistomador>";
                        XML += "<fonetomador>" + SecurityElement.Escape(oCliente.Telefone) + "</fonetomador>";
                        XML += "<faxtomador />";
                        XML += "<ceptomador>" + oCliente.Cep + "</ceptomador>";
                        XML += "<bairrotomador>" + SecurityElement.Escape(oCliente.Bairro) + "</bairrotomador>";
                        XML += "<emailtomador>" + SecurityElement.Escape(oCliente.Email) + "</emailtomador>";
                        XML += "<tppessoa>" + (oCliente.CpfCnpj.Length == 14 ? "J" : "F") + "</tppessoa>";
                        XML += "<cpfcnpjtomador>" + oCliente.CpfCnpj + "</cpfcnpjtomador>";
                        XML += "<inscricaoestadualtomador />";
                        XML += "<inscricaomunicipaltomador />";
                        XML += "<tbfatura>";
                        XML += "<fatura>";
                        XML += "<numfatura>" + oDados.Numero + "/" + oDados.DataEmissao.Year + "</numfatura>";
                        XML += "<vencimentofatura>" + oDados.DataEmissao.ToString("dd/MM/yyyy") + "</vencimentofatura>";
                        XML += "<valorfatura>" + oDados.ValorServicos.ToString(Br) + "</valorfatura>";
                        XML += "</fatura>";
                        XML += "</tbfatura>";
                        XML += "<tbservico>";
                        XML += "<servico>";
                        XML += "<quantidade>1</quantidade>";
                        XML += "<descricao>" + SecurityElement.Escape(oDados.Discriminacao) + "</descricao>";
                        XML += "<codatividade>" + sItemListaServicoDesc + "</codatividade>";
                        XML += "<valorunitario>" + oDados.ValorServicos.ToString(Br) + "</valorunitario>";
                        XML += "<aliquota>" + oDados.Aliquota.ToString(Br) + "</aliquota>";
                        XML += "<impostoretido>" + (oDados.IssRetido == 1 ? "True" : "False") + "</impostoretido>";
                        XML += "</servico>";
                        XML += "</tbservico>";
                        XML += "<observacao />";
                        XML += "<razaotransportadora/>";
                        XML += "<cpfcnpjtransportadora/>";
                        XML += "<enderecotransportadora/>";
                        XML += "<pis/>";
                        XML += "<cofins/>";
                        XML += "<csll/>";
                        XML += "<irrf/>";
                        XML += "<inss/>";
                        XML += "<descdeducoesconstrucao/>";
                        XML += "<totaldeducoesconstrucao/>";
                        XML += "<tributadonomunicipio>true</tributadonomunicipio>";
                        XML += "<numerort/>";
                        XML += "<codigoseriert/>";
                        XML += "<dataemissaort/>";
                        XML += "<fatorgerador>" + oDados.DataEmissao.ToString("MM/yyyy") + "</fatorgerador>";
                        XML += "</nfd>";
                        XML += "</tbnfd>";

                        if (System.IO.Directory.Exists(CaminhoXML))
                        {
                        }
                        else
                        {
                            System.IO.Directory.CreateDirectory(CaminhoXML);
                        } 
                        
                        string file_name = (CaminhoXML + @"\" + @"NFSe-" + oDados.Numero + ".xml");
                        if (!System.IO.File.Exists(file_name))
                        {
                            System.IO.File.WriteAllText(file_name, XML);
                        }
                        else
                        {
                            System.IO.File.Delete(file_name);
                            System.IO.File.WriteAllText(file_name , XML);
                        }

                        CaminhoXMLSave = System.IO.Path.Combine(CaminhoXML, @"NFse" + nNFSE + @"rps.xml");
                        CaminhoXMLSaveAssinada = System.IO.Path.Combine(CaminhoXML, @"NFse-" + nNFSE + @"rpsAss.xml");
                        CaminhoXMLSaveEnvio = System.IO.Path.Combine(CaminhoXML, @"NFse-" + nNFSE + @"envLote.xml");
                        CaminhoXMLSaveRetorno = System.IO.Path.Combine(CaminhoXML, @"NFse-" + nNFSE + @"retLote.xml");

                        CaminhoXMLSave = file_name;
                        if(!File.Exists(CaminhoXMLSave))
                        {
                            return;
                        }
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(CaminhoXMLSave);
                        try
                        {
                            XmlNodeList TagSignature = xmlDoc.GetElementsByTagName("Signature");
                            foreach (XmlNode Signature in TagSignature)
                            {
                                xmlDoc.DocumentElement.ChildNodes[0].RemoveChild(Signature);
                            };
                        }
                        catch (Exception ex)
                        {
                            MsgResult = ex.Message;
                        }
                        //Busca a Tag Referente ao Doc A Ser Assinado.
                        XmlNodeList Nodes1;
                        Nodes1 = xmlDoc.GetElementsByTagName("nfd");

                        //Converte a Tag Para String / XmlDocument
                        string Xmltext;
                        Xmltext = Nodes1[0].OuterXml;
                        XmlDocument TagXml;
                        TagXml = new XmlDocument();
                        TagXml.PreserveWhitespace = true;
                        TagXml.LoadXml(Xmltext);


                        if (File.Exists(CaminhoXMLSaveAssinada))
                            File.Delete(CaminhoXMLSaveAssinada);
                        Reference orefAss = new Reference();
                        orefAss.Uri = "";
                        orefAss.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                        orefAss.AddTransform(new XmlDsigC14NTransform());

                        SignedXml ossXml = new SignedXml(TagXml);
                        ossXml.SigningKey = this.oCertificado.PrivateKey;
                        ossXml.AddReference(orefAss);
                        ossXml.ComputeSignature();
                        KeyInfo oKey = new KeyInfo();
                        oKey.AddClause(new KeyInfoX509Data(this.oCertificado));
                        ossXml.KeyInfo = oKey;

                        XmlElement TagAss;
                        TagAss = ossXml.GetXml();
                        xmlDoc.DocumentElement.ChildNodes[0].AppendChild(xmlDoc.ImportNode(TagAss, true));
                        Encoding utf8WithoutBom = new UTF8Encoding(false);
                        using (TextWriter tw = new StreamWriter(CaminhoXMLSaveAssinada, false, utf8WithoutBom))
                        {
                            xmlDoc.Save(tw);
                        }


                        WSEntradaService soapCli = new WSEntradaService();

                        var NFse = "";
                        try
                        {
                            soapCli.ClientCertificates.Add(this.oCertificado);
                            soapCli.Timeout = 30000;
                            
                            try
                            {
                                var xml= GetXML(xmlDoc);
                                NFse = soapCli.nfdEntrada(Properties.Settings.Default.Itatiba_Login, Properties.Settings.Default.Itatiba_Senha, 3523404, xml);
                            }
                            catch (Exception ex)
                            {
                                MsgResult = ex.Message;
                            }
                            if (NFse != null)
                            {
                                

                                //retLote
                                if (!File.Exists(CaminhoXMLSaveRetorno))
                                {
                                    try
                                    {
                                        using (StreamWriter sw = new StreamWriter(CaminhoXMLSaveRetorno, true))
                                        {
                                            sw.WriteLine(NFse);
                                            sw.Close();
                                        }
                                    }
                                    catch (Exception erro)
                                    {
                                        MsgResult = erro.Message;
                                    }
                                }
                                else
                                {
                                    File.Delete(CaminhoXMLSaveRetorno);
                                    try
                                    {
                                        using (StreamWriter sw = new StreamWriter(CaminhoXMLSaveRetorno, true))
                                        {
                                            sw.WriteLine(NFse);
                                            sw.Close();
                                        }
                                    }
                                    catch (Exception erro)
                                    {
                                        MsgResult = erro.Message;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MsgResult = ex.Message;
                        }
                        finally
                        {
                            soapCli.Dispose();
                        }
                    }
                }
            }
        }

        private string removeEspecial(string Original) 
        {
            string VarRetorno = Original;
            VarRetorno = VarRetorno.Replace("á", "a");
            VarRetorno = VarRetorno.Replace("à", "a");
            VarRetorno = VarRetorno.Replace("â", "a");
            VarRetorno = VarRetorno.Replace("ã", "a");
            VarRetorno = VarRetorno.Replace("é", "e");
            VarRetorno = VarRetorno.Replace("è", "e");
            VarRetorno = VarRetorno.Replace("í", "i");
            VarRetorno = VarRetorno.Replace("ì", "i");
            VarRetorno = VarRetorno.Replace("ó", "o");
            VarRetorno = VarRetorno.Replace("ò", "o");
            VarRetorno = VarRetorno.Replace("õ", "o");
            VarRetorno = VarRetorno.Replace("ô", "o");
            VarRetorno = VarRetorno.Replace("ú", "u");
            VarRetorno = VarRetorno.Replace("ù", "u");
            VarRetorno = VarRetorno.Replace("ü", "u");
            VarRetorno = VarRetorno.Replace("ç", "c");

            VarRetorno = VarRetorno.Replace("Á", "A");
            VarRetorno = VarRetorno.Replace("À", "A");
            VarRetorno = VarRetorno.Replace("Â", "A");
            VarRetorno = VarRetorno.Replace("Ã", "A");
            VarRetorno = VarRetorno.Replace("É", "E");
            VarRetorno = VarRetorno.Replace("È", "E");
            VarRetorno = VarRetorno.Replace("Í", "I");
            VarRetorno = VarRetorno.Replace("Ì", "I");
            VarRetorno = VarRetorno.Replace("Ó", "O");
            VarRetorno = VarRetorno.Replace("Ò", "O");
            VarRetorno = VarRetorno.Replace("Õ", "O");
            VarRetorno = VarRetorno.Replace("Ô", "O");
            VarRetorno = VarRetorno.Replace("Ú", "U");
            VarRetorno = VarRetorno.Replace("Ù", "U");
            VarRetorno = VarRetorno.Replace("Ü", "U");
            VarRetorno = VarRetorno.Replace("Ç", "C");

            VarRetorno = VarRetorno.Replace("ª", "");
            VarRetorno = VarRetorno.Replace("º", "");
            return VarRetorno;
        }

        #region Serialização
        public static void SalvaXML(string filename, Object objSomeObject)
        {
            MemoryStream memoryStream = new MemoryStream();

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.abrasf.org.br/nfse.xsd");
            XmlSerializer xmlSerializer = new XmlSerializer(objSomeObject.GetType());

            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false));

            xmlSerializer.Serialize(xmlTextWriter, objSomeObject, ns);
            memoryStream = (MemoryStream)xmlTextWriter.BaseStream;

            byte[] byteArray = memoryStream.ToArray();

            // Decode the UTF-8-encoded Byte array back to a string.
            UTF8Encoding utf8WithoutBom = new UTF8Encoding();
            StreamWriter sw = System.IO.File.CreateText(filename);
            sw.Write(utf8WithoutBom.GetString(byteArray));
            sw.Close();
        }
        #endregion

        #region Serialização 2
        public static string GetXML(Object obj)
        {
            MemoryStream memoryStream = new MemoryStream();   
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.abrasf.org.br/nfse.xsd");
            XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());

            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false));
            xmlSerializer.Serialize(xmlTextWriter, obj, ns);
            memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
            
            byte[] byteArray = memoryStream.ToArray();
            // Decode the UTF-8-encoded Byte array back to a string.
            UTF8Encoding utf8WithoutBom = new UTF8Encoding();
            return utf8WithoutBom.GetString(byteArray);
        }
        #endregion

        #region Cancelar Nota
        public void CancelarNota(string nNFSE)
        {
        }
        #endregion

    }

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
        public string MunPrestacao { get; set; }
    }

    class PrestadorSiem
    {
        public string Cnpj { get; set; }
        public string InscricaoMunicipal { get; set; }
        public Int32 CodigoMunicipioSiem { get; set; }
        public Int32 CodigoMunicipioIbge { get; set; }
        public string CodigoPaisBacen { get; set; }
        public int RegimeTributacao { get; set; }
        public string CNAE { get; set; }
    }

    class Dados
    {
        public string IdRPS { get; set; }
        public DateTime DataEmissao { get; set; }
        public sbyte Status { get; set; }
        public string Numero { get; set; }
        public string NatuOp { get; set; }
        public string Serie { get; set; }
        public sbyte Tipo { get; set; }
        public decimal ValorServicos { get; set; }
        public decimal ValorDeducoes { get; set; }
        public decimal ValorPis { get; set; }
        public decimal ValorCofins { get; set; }
        public decimal ValorInss { get; set; }
        public decimal ValorIr { get; set; }
        public decimal ValorCsll { get; set; }
        public decimal OutrasRetencoes { get; set; }
        public decimal ValorIss { get; set; }
        public decimal Aliquota { get; set; }
        public decimal DescontoCondicionado { get; set; }
        public decimal DescontoIncondicionado { get; set; }
        public sbyte IssRetido { get; set; }          //1 - sim, 2 - não
        public sbyte ResponsavelRetencao { get; set; }
        public string Discriminacao { get; set; }
        public string ItemListaServico { get; set; }
        public sbyte ExigibilidadeISS { get; set; }
        public DateTime DataServico { get; set; }
    }
}

namespace Itatiba.Itatiba.wsUtil.nfse
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WSUtilPortBinding", Namespace="http://webservices.sil.com/")]
    public class WSUtilService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback urlNfdOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
            
        /// <remarks/>
        public WSUtilService() {
            this.Url = global::Itatiba.Properties.Settings.Default.Itatiba_Itatiba_wsUtil_nfse_WSUtilService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event urlNfdCompletedEventHandler urlNfdCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://webservices.sil.com/", ResponseNamespace="http://webservices.sil.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("return", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string urlNfd([System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] int codigoMunicipio, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] int numeroNfd, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] int serieNfd, [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] string inscricaoMunicipal) {
            object[] results = this.Invoke("urlNfd", new object[] {
                        codigoMunicipio,
                        numeroNfd,
                        serieNfd,
                        inscricaoMunicipal});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void urlNfdAsync(int codigoMunicipio, int numeroNfd, int serieNfd, string inscricaoMunicipal) {
            this.urlNfdAsync(codigoMunicipio, numeroNfd, serieNfd, inscricaoMunicipal, null);
        }
        
        /// <remarks/>
        public void urlNfdAsync(int codigoMunicipio, int numeroNfd, int serieNfd, string inscricaoMunicipal, object userState) {
            if ((this.urlNfdOperationCompleted == null)) {
                this.urlNfdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnurlNfdOperationCompleted);
            }
            this.InvokeAsync("urlNfd", new object[] {
                        codigoMunicipio,
                        numeroNfd,
                        serieNfd,
                        inscricaoMunicipal}, this.urlNfdOperationCompleted, userState);
        }
        
        private void OnurlNfdOperationCompleted(object arg) {
            if ((this.urlNfdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.urlNfdCompleted(this, new urlNfdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

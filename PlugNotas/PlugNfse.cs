/*
 * Builds a service-invoice request from a Firebird database and hands it to OperacoesNfse. It also
 * runs query, cancel, PDF and XML operations for an invoice that already exists. EnviaNota reads
 * the company, invoice, customer, city, item, deduction and installment rows, maps them onto the
 * model classes below and sends a one-element Nfse list. The other public methods look up the
 * invoice's stored documentId and pass it on. Every public method first replaces the shared
 * ConexaoDB field, and ends by copying the static OperacoesNfse.retorno into MsgResult. The
 * ShouldSerialize methods on the models leave empty or zero fields out of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AcessoDados;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace PlugNotas
{
    public class PlugNfse
    {
        /// <summary>
        /// Holds the SQL text of the last documentId or configuration lookup made by the query,
        /// cancel, print and XML methods. Each of those calls overwrites it.
        /// </summary>
        string StrSelecao;
        /// <summary>
        /// Each public method replaces this with a new Firebird connection before querying. If that
        /// constructor throws, the empty catch swallows the exception and the field keeps whatever
        /// connection it already held.
        /// </summary>
        ConexaoDB ConexaoDB;
        public X509Certificate2 oCertificado;
        /// <summary>
        /// Holds the outcome text of the last operation. It comes from OperacoesNfse.retorno, or
        /// from the abort message in CancelaNota, so callers must read it after each call returns.
        /// </summary>
        public string MsgResult;
        #region Construtor Principal

        /// <summary>
        /// Fixed for the object's lifetime. In EnviaNota it nulls codigoTributacao, chooses between
        /// IBPT tax totals and the Simples rate, and reads the regimeApuracaoTributaria setting.
        /// </summary>
        bool isAmbienteNacional = false;

        /// <summary>
        /// No connection is opened here. Each operation opens its own, so an instance can be built
        /// before the database is reachable.
        /// </summary>
        public PlugNfse(bool isAmbienteNacional)
        {
            this.isAmbienteNacional = isAmbienteNacional;
        }
        #endregion        

        #region Envio De Nota

        /// <summary>
        /// Every Get_DS(...).Tables[0].Rows[0] lookup needs at least one row. An empty result
        /// throws IndexOutOfRangeException out of this method, except inside the try blocks for the
        /// intermediary, the IBPT item and the IBPT table. Numeric keys pass through SomenteNumero
        /// before they are spliced into SQL.
        /// </summary>
        public void EnviaNota(string numNFSe)
        {
            // Verifica Conexão com Banco de dados 
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Firebird);
            }
            catch { }

            
            List<Servico> servico = new List<Servico>();
            // Only the first Cd_Empresa row is used. Its CNAE is the fallback for items without
            // one, and its Cidade code decides the street-length cut further down.
            DataRow drEmpresa = ConexaoDB.Get_DS("SELECT CNAE, CNPJ, IM, Cidade FROM Cd_Empresa;").Tables[0].Rows[0];
            String cnae     = drEmpresa["CNAE"].ToString();
            String codCidade = drEmpresa["Cidade"].ToString();
            Prestador prestador = new Prestador()
            {
                cpfCnpj = drEmpresa["CNPJ"].ToString(),
                inscricaoMunicipal = drEmpresa["IM"].ToString()
            };

            //Pega os dados da nota informada
            DataRow drNota = ConexaoDB.Get_DS("SELECT Parceiro, CodIntermediario, MunPrestacao, cidadeTomador, InformacaoComplementar, MunIncidencia, DataEmissao, DataServico " +
                "FROM Faturamento_Servico_Nota WHERE Codigo = " + SomenteNumero(numNFSe) + " ORDER BY Codigo DESC;").Tables[0].Rows[0];
            
            // DateTime.Parse uses the current culture. Emission is written to the second with no
            // time-zone offset, while competence keeps only the date part.
            String dataEmissao      = DateTime.Parse(drNota["DataEmissao"].ToString()).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
            String competencia      = DateTime.Parse(drNota["DataServico"].ToString()).ToString("yyyy-MM-dd");
            String infoComplementar = drNota["InformacaoComplementar"].ToString();

            Intermediario intermediario = new Intermediario();
            // With no intermediary code, or code "0", the object keeps tipo 0 and
            // ShouldSerializeintermediario leaves it out.
            if (drNota["CodIntermediario"].ToString() != "" && drNota["CodIntermediario"].ToString() != "0")
            {
                try
                {
                    // If the client row is missing, Rows[0] throws before tipo is set. The catch
                    // only logs to the console, so the intermediary stays at tipo 0 and is
                    // omitted.
                    DataRow drCliente = ConexaoDB.Get_DS(string.Format("SELECT CPF, Nome, inscMunicipal FROM Cad_Cliente WHERE Código = {0}", SomenteNumero(drNota["CodIntermediario"].ToString()))).Tables[0].Rows[0];
                    // tipo 1 is what makes the intermediary appear in the JSON.
                    intermediario.tipo = 1;
                    intermediario.cpfCnpj = drCliente["CPF"].ToString();
                    intermediario.razaoSocial = drCliente["Nome"].ToString();
                    intermediario.inscricaoMunicipal = drCliente["inscMunicipal"].ToString();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            // The customer row is read with SELECT *, so the columns CPF, InscMunicipal, RG, Nome,
            // EMAIL, Telefone, CEP, Endereco, Bairro and Cidade must all exist.
            DataRow drTomador = ConexaoDB.Get_DS(string.Format("SELECT * FROM Cad_Cliente WHERE Código = {0};", SomenteNumero(drNota["Parceiro"].ToString()))).Tables[0].Rows[0];
            // RemoveEspecial strips accents from most fields, but cpfCnpj is passed through as
            // stored. The RG column first loses '.', '-' and '/', for example "12.345-6" becomes
            // "123456".
            Tomador tomador = new Tomador()
            {
                cpfCnpj = drTomador["CPF"].ToString(),
                inscricaoMunicipal = RemoveEspecial(drTomador["InscMunicipal"].ToString()),
                inscricaoEstadual = RemoveEspecial(drTomador["RG"].ToString().Replace(".","").Replace("-","").Replace("/","")),
                razaoSocial = RemoveEspecial(drTomador["Nome"].ToString()),
                email = RemoveEspecial(drTomador["EMAIL"].ToString()),
                telefone = new Telefone()
                {
                    numero = RemoveEspecial(drTomador["Telefone"].ToString())
                }
            };
            
            // The customer's city gives the IBGE code and name. Its Região column is the key into
            // Cad_Estado, which supplies the state abbreviation.
            DataRow drCidadeTomador = ConexaoDB.Get_DS(string.Format("SELECT Região, IBGE, Cidade FROM Cad_Cidade WHERE Código = {0};", SomenteNumero(drTomador["Cidade"].ToString()))).Tables[0].Rows[0];
            string estado = ConexaoDB.Exec_MAX_String(string.Format("SELECT Estado FROM Cad_Estado WHERE Código = {0};", SomenteNumero(drCidadeTomador["Região"].ToString())));
            
            EnderecoBase enderecoTomador;

            // Both conditions must hold: city name "EXTERIOR" and state "EX". The address then
            // carries only a country code, taken from the invoice's CodigoPais, plus the fixed
            // city code 9999999.
            if (drCidadeTomador["Cidade"].ToString() == "EXTERIOR" && estado == "EX")
            {
                enderecoTomador = new EnderecoBase()
                {
                    codigoPais = ConexaoDB.Exec_MAX_String("SELECT CodigoPais FROM Faturamento_Servico_Nota WHERE Codigo = " + SomenteNumero(numNFSe) + ";"),
                    codigoCidade = "9999999"
                };
            }
            else
            {
                // Street type and number are fixed values. The country pair is fixed to
                // "1058"/"Brasil", and the city code is the IBGE code of the customer's city.
                enderecoTomador = new EnderecoNormal()
                {
                    tipoLogradouro = "Rua",
                    numero = "0",
                    cep = RemoveEspecial(drTomador["CEP"].ToString().Replace("-", "").Replace(".", "")),
                    logradouro = RemoveEspecial(drTomador["Endereco"].ToString()),
                    bairro = RemoveEspecial(drTomador["Bairro"].ToString()),
                    codigoPais = "1058",
                    descricaoPais = "Brasil",
                    codigoCidade = drCidadeTomador["IBGE"].ToString(),
                    estado = estado
                };

                // Applies only when the company's Cidade code is "9362". For example, a
                // 63-character street keeps its first 50 characters.
                if (codCidade == "9362" && (enderecoTomador as EnderecoNormal).logradouro.Length > 50)
                {
                    (enderecoTomador as EnderecoNormal).logradouro = (enderecoTomador as EnderecoNormal).logradouro.Substring(0, 50);
                }
            }

            // Later steps read only the base-class codigoCidade from this property, so they work
            // for both address kinds.
            tomador.endereco = enderecoTomador;


            // For MunPrestacao "0" or any unrecognised value, codigo stays null and
            // ShouldSerializecidadePrestacao drops the whole block.
            CidadePrestacao cidadePrestacao = new CidadePrestacao();
        
            // "1" copies the customer's city, and "2" looks up the city held in the invoice's
            // cidadeTomador column.
            switch (drNota["MunPrestacao"].ToString())
            {
                case "0":
                    break;
                case "1":
                       cidadePrestacao.codigo = tomador.endereco.codigoCidade;
                       cidadePrestacao.descricao = drCidadeTomador["Cidade"].ToString();
                       // A domestic address reuses its state. A foreign one (state "EX") instead
                       // takes the state of the company's city through the
                       // Cd_Empresa–Cad_Cidade–Cad_Estado join.
                       cidadePrestacao.estado    = (tomador.endereco is EnderecoNormal) ? (tomador.endereco as EnderecoNormal).estado : ConexaoDB.Exec_MAX_String("SELECT Cad_Estado.Estado FROM ((Cd_Empresa INNER JOIN Cad_Cidade ON Cd_Empresa.Cidade = Cad_Cidade.Código) INNER JOIN Cad_Estado ON Cad_Cidade.Região = Cad_Estado.Código);");
                    break;
                case "2":
                    // The join with Cad_Estado supplies the IBGE code, the name and the state in a
                    // single row.
                    DataRow cidade = ConexaoDB.Get_DS("SELECT IBGE, Cidade, Estado FROM Cad_Cidade INNER JOIN Cad_Estado ON Cad_Cidade.Região = Cad_Estado.Código " +
                        string.Format("WHERE Cad_Cidade.Código = {0};", SomenteNumero(drNota["cidadeTomador"].ToString()))).Tables[0].Rows[0];
                    cidadePrestacao.codigo      = cidade["IBGE"].ToString();
                    cidadePrestacao.descricao   = cidade["Cidade"].ToString();
                    cidadePrestacao.estado      = cidade["Estado"].ToString();
                    break;
                default:
                    break;
            }

            // Each item row becomes one Servico. With zero rows the list stays empty, and
            // dadosNota[0] further down throws.
            DataRowCollection dadosNota = ConexaoDB.Get_DS("SELECT * FROM Faturamento_Servico_Nota_Itens WHERE Nota = " + SomenteNumero(numNFSe) + ";").Tables[0].Rows;
            foreach (DataRow drItens in dadosNota)
            {
                Iss iss = new Iss()
                {
                    aliquota = Convert.ToDouble(drItens["pISS"]),
                    exigibilidade = Convert.ToInt32(drItens["ExigibilidadeISS"]),
                    tipoTributacao = Convert.ToInt32(drItens["TipoTributacao"]),
                    valor = Convert.ToDouble(drItens["vlISS"]),
                    valorRetido = Convert.ToDouble(drItens["vlISS_rFonte"])
                };
                // Set only for a positive withheld amount. It also decides below whether
                // responsavelRetencao is sent.
                iss.retido = iss.valorRetido > 0 ? true : false;

                // A stored 0 means "not filled in". Taxation type then defaults to 6 and
                // exigibility to 1. The incidence switch below reads the raw column, so these defaults
                // do not affect the incidence city.
                iss.tipoTributacao = iss.tipoTributacao == 0 ? 6 : iss.tipoTributacao;
                iss.exigibilidade = iss.exigibilidade == 0 ? 1 : iss.exigibilidade;

                Valor valor = new Valor()
                {
                    descontoCondicionado = Convert.ToDouble(drItens["DescCondic"]),
                    descontoIncondicionado = Convert.ToDouble(drItens["DescIncond"]),
                    servico = Convert.ToDouble(drItens["VlTotal"]),
                    baseCalculo = Convert.ToDouble(drItens["vlBC_ISS"])
                };
                // A zero base falls back to the full service value. For example, servico 1000 with
                // base 0 gives base 1000.
                if (valor.baseCalculo == 0)
                {
                    valor.baseCalculo = valor.servico;
                }

                // Only a base below the service value fills these fields. For example, servico
                // 1000 with base 800 gives deducoes 200 and liquido 1000. Otherwise both stay 0
                // and their ShouldSerialize methods omit them.
                if (valor.baseCalculo < valor.servico)
                {
                    valor.deducoes = valor.servico - valor.baseCalculo;
                    valor.liquido = valor.servico;
                }
                
                
                // Empty ART and work codes become null, and cei is null here. The obra is attached
                // only when its codigo is not null.
                Obra obra = new Obra()
                {
                    art = drItens["CodART"].ToString() != "" ? drItens["CodART"].ToString() : null,
                    codigo = drItens["CodObra"].ToString() != "" ? drItens["CodObra"].ToString() : null,
                    cei = null
                };

                // If pINSS cannot be converted (for example, it is DBNull), the rate is rebuilt
                // from the amount. Example: vlINSS 110 on servico 1000 gives 11. A servico of 0
                // gives a rate of 0.
                double pINSS = 0.0;
                try
                {
                    pINSS = Convert.ToDouble(drItens["pINSS"]);
                }
                catch
                {
                    pINSS = valor.servico == 0 ? 0 : Convert.ToDouble(drItens["vlINSS"]) / valor.servico * 100;
                };

                // The CSLL rate is not read from a column but rebuilt from the amount. For
                // example, vlCSLL 10 on servico 1000 gives 1. The other four rates come straight
                // from their columns.
                Retencao retencao = new Retencao()
                {
                    pis = new RetencaoImposto(Convert.ToDouble(drItens["pPIS"]), Convert.ToDouble(drItens["vlPIS"])),
                    cofins = new RetencaoImposto(Convert.ToDouble(drItens["pCOFINS"]), Convert.ToDouble(drItens["vlCOFINS"])),
                    irrf = new RetencaoImposto(Convert.ToDouble(drItens["pIR"]), Convert.ToDouble(drItens["vlIR"])),
                    csll = new RetencaoImposto(valor.servico == 0 ? 0 : Convert.ToDouble(drItens["vlCSLL"]) / valor.servico * 100, Convert.ToDouble(drItens["vlCSLL"])),
                    inss = new RetencaoImposto(pINSS, Convert.ToDouble(drItens["vlINSS"]))
                };

                // An item's own CNAE wins; an item with an empty Cnae takes the company's CNAE.
                cnae = drItens["Cnae"].ToString() != "" ? drItens["Cnae"].ToString() : drEmpresa["CNAE"].ToString();

                // Stays null for every taxation type except "7" and "8", and a null value is left
                // out of the JSON.
                string codigoIncidencia = null;

                // This reads the raw column text, not the defaulted iss.tipoTributacao. "7" takes
                // the IBGE code of the invoice's MunIncidencia city, and "8" takes the customer
                // address city code, which is 9999999 for a foreign customer.
                switch (drItens["TipoTributacao"].ToString())
                {
                    case "7":
                        codigoIncidencia = ConexaoDB.Exec_MAX_String(string.Format("SELECT IBGE FROM Cad_Cidade WHERE Código = {0};", SomenteNumero(drNota["MunIncidencia"].ToString())));
                        break;
                    case "8":
                        codigoIncidencia = tomador.endereco.codigoCidade;
                        break;
                    default:
                        break;
                }

                // CST_ISS loses '.', '-' and '/', so "01.07" becomes "0107". The retention
                // responsible is sent only when iss.retido is true.
                Servico serv = new Servico()
                {
                    cnae = cnae,
                    codigo = drItens["CST_ISS"].ToString().Replace(".", "").Replace("-", "").Replace("/", ""),
                    codigoTributacao = drItens["CodTributacao"].ToString(),
                    discriminacao = drItens["Descricao"].ToString(),
                    codigoCidadeIncidencia = codigoIncidencia,
                    iss = iss,
                    valor = valor,
                    retencao = retencao,
                    responsavelRetencao = iss.retido ? drItens["ResponsavelRetencao"].ToString() : null
                };

                // In the national environment, codigoTributacao is nulled. The "" check further
                // down does not catch null, so the field is then left out of the JSON entirely.
                if (isAmbienteNacional)
                {
                    serv.codigoTributacao = null;


                    //Aliquota e tributação
                    if(ConexaoDB.Exec_MAX_Int("SELECT CRT FROM Cd_Empresa") == 3)
                    {
                        // With company CRT equal to 3, the item's stored percentages become the
                        // federal, state and municipal totals with zero amounts. A missing item
                        // row or an unparsable value leaves tributacaoTotal null, so it is
                        // omitted.
                        try
                        {
                            // The item code is quoted, with any single quote doubled, because it
                            // is compared as text rather than run through SomenteNumero.
                            DataRow item = ConexaoDB
                                .Get_DS($"SELECT pTotalImpostos, ibptEstadual, ibptMunicipal FROM Estoque_Itens WHERE Código = '{drItens["Item"].ToString().Replace("'", "''")}'")
                                .Tables[0].Rows[0];

                            serv.tributacaoTotal = new TributacaoTotal()
                            {
                                federal = new Tributo(0, double.Parse(item["pTotalImpostos"].ToString())),
                                estadual = new Tributo(0, double.Parse(item["ibptEstadual"].ToString())),
                                municipal = new Tributo(0, double.Parse(item["ibptMunicipal"].ToString()))
                            };
                        }
                        catch
                        {
                            serv.tributacaoTotal = null;
                        }
                    }
                    else
                    {
                        try
                        {
                            // If the lookup fails, the rate is 0, and
                            // ShouldSerializealiquotaSimplesNacional then leaves it out.
                            serv.aliquotaSimplesNacional = ConexaoDB.Exec_MAX_Double("SELECT NFE_AliqSimples FROM CD_Configura");
                        }
                        catch
                        {
                            serv.aliquotaSimplesNacional = 0;
                        }
                    }
                }
                // This setting is read again for every item. The value "1" removes the CNAE from
                // each service, and any other value keeps the item or company CNAE.
                string atvEcon = ConexaoDB.Exec_MAX_String("SELECT RESULTADO FROM CD_CONFIG_DEFINE WHERE CAMPO = 608");
                if (!string.IsNullOrEmpty(atvEcon) && atvEcon.Equals("1"))
                    serv.cnae = null;
                else
                    serv.cnae = cnae;
                
                if (obra.codigo != null) 
                    serv.obra = obra;

                // Only an empty string becomes "1". The null set in the national environment stays
                // null and is omitted.
                serv.codigoTributacao = serv.codigoTributacao == "" ? "1" : serv.codigoTributacao;

                servico.Add(serv);
            }

            // The nature of operation comes from the first item only. A non-numeric value leaves
            // 0, which ShouldSerializenaturezaTributacao drops.
            int.TryParse(dadosNota[0]["NaturezaOperacao"].ToString(), out int naturezaTributacao);

            // Stays null when there are no deduction rows, so the request then carries "deducao":
            // null.
            List<Deducao> deducao = null;
            DataRowCollection drsDeducao = ConexaoDB.Get_DS("SELECT * FROM Faturamento_Servico_Nota_Deducoes WHERE CodigoNfse = " + SomenteNumero(numNFSe) + ";").Tables[0].Rows;
            if (drsDeducao.Count > 0)
            {
                deducao = new List<Deducao>();
                // Every deduction uses forma 2 and percentage 0, with the amount to deduct taken
                // from ValorUtilizadoDeducao. int.Parse and Double.Parse throw on empty or
                // non-numeric columns.
                foreach (DataRow drDeducao in drsDeducao)
                    deducao.Add(new Deducao()
                    {
                        forma = 2,
                        tipo = int.Parse(drDeducao["TipoDeducao"].ToString()),
                        cpfCnpjReferencia = drDeducao["CpfCnpj"].ToString(),
                        numeroNFReferencia = drDeducao["NumeroDocumento"].ToString(),
                        valorTotalReferencia = Double.Parse(drDeducao["ValorDocumento"].ToString()),
                        percentualDeduzir = 0,
                        valorDeduzir = Double.Parse(drDeducao["ValorUtilizadoDeducao"].ToString())
                    });
            }

            List<Parcela> parcelas = null;
            // Rows are linked to the invoice by Codigo_NF_Servico. With none, parcelas stays null
            // and ShouldSerializeparcelas omits it.
            DataRowCollection drsParcelas = ConexaoDB.Get_DS("SELECT Data_Lancamento, Data_Vencimento, nTitulo, Debito FROM Financeiro_Movimento WHERE Codigo_NF_Servico = " + SomenteNumero(numNFSe)).Tables[0].Rows;
            if (drsParcelas.Count > 0)
            {
                parcelas = new List<Parcela>();
                foreach (DataRow drParcela in drsParcelas)
                {
                    // Several installments all get 3. A single installment gets 3 when its due
                    // date is after its launch date, otherwise 1, and only the date text before
                    // the first space is compared.
                    byte tipoPagamento;

                    // Se tem mais de uma parcela, deve ser cartão
                    if (drsParcelas.Count > 1)
                    {
                        tipoPagamento = 3;
                    }
                    else
                    {
                        // Mas se for única, verifica a data somente
                        if (
                                DateTime.Parse(drParcela["Data_Vencimento"].ToString().Split(' ')[0])
                                .CompareTo(
                                    DateTime.Parse(drParcela["Data_Lancamento"].ToString().Split(' ')[0])
                                ) > 0
                           )
                        {
                            tipoPagamento = 3;
                        }
                        else
                        {
                            tipoPagamento = 1;
                        }
                    }

                    parcelas.Add(new Parcela()
                    {
                        dataVencimento = DateTime.Parse(drParcela["Data_Vencimento"].ToString().Split(' ')[0]).ToString("yyyy-MM-dd"),
                        numero = int.Parse(string.IsNullOrEmpty(drParcela["nTitulo"].ToString()) ? "1" : drParcela["nTitulo"].ToString().Split('/')[0]),
                        tipoPagamento = tipoPagamento,
                        valor = double.Parse(drParcela["Debito"].ToString())
                    });
                }
            }

            // These stay 0 when setting 492 is empty, which sends an IBPT tax load of 0 percent
            // and 0 value.
            var valorTotalNota = 0.0;
            var aliquotaImposto = 0.0;
            var valorImposto = 0.0;
            var strImposto = ConexaoDB.Exec_MAX_String("SELECT RESULTADO FROM CD_CONFIG_DEFINE WHERE CAMPO = 492");
            if (!string.IsNullOrEmpty(strImposto))
            {
                servico.ForEach(s => valorTotalNota += s.valor.servico);
                aliquotaImposto = Double.Parse(strImposto);
                // The setting is read as a percentage of the summed service values. For example,
                // items of 600 and 400 with a setting of "15" give 1000 × 0.15 = 150.
                valorImposto = valorTotalNota * (aliquotaImposto / 100);

                try
                {
                    // The IBPT row is keyed by the first service's codigo as codNCM. A missing row
                    // throws inside the try, and the empty catch leaves infoComplementar
                    // unchanged.
                    DataRow infosFornecidas = ConexaoDB
                        .Get_DS("SELECT pFedNac, pEstado, pMunicipal FROM Faturamento_TabelaIBPT WHERE tpTabela = 2 AND codNCM = '" + servico[0].codigo.Replace("'", "''") + "';")
                        .Tables[0].Rows[0];

                    // The appended line prints the pEstado and pFedNac columns as stored, next to
                    // the configured rate text.
                    if (infosFornecidas != null)
                        infoComplementar += string.Format("{0}Total aproximado dos tributos Lei Federal 12.741/12: Estadual ISS R$ {1}; Federal R$ {2} Alíquota {3}%",
                            Environment.NewLine, infosFornecidas["pEstado"], infosFornecidas["pFedNac"], strImposto);
                }
                catch { }
            }

            // idIntegracao is the invoice number exactly as passed in, not the digits-only form
            // used in the SQL.
            List<Nfse> nfse = new List<Nfse>()
            {
                new Nfse()
                {
                    idIntegracao = numNFSe,
                    enviarEmail = false,
                    substituicao = false,
                    naturezaTributacao = naturezaTributacao,
                    prestador = prestador,
                    tomador = tomador,
                    intermediario = intermediario,
                    cidadePrestacao = cidadePrestacao,
                    informacoesComplementares = infoComplementar,
                    rps = new Rps()
                    {
                        competencia = competencia,
                        dataEmissao = dataEmissao
                    },
                    cargaTributaria = new CargaTributaria()
                    {
                        fonte = "IBPT",
                        percentual = aliquotaImposto,
                        valor = valorImposto
                    },
                    deducao = deducao,
                    servico = servico,
                    parcelas = parcelas
                }
            };

            // The value is parsed with int.Parse, so non-numeric text throws.
            // ShouldSerializeregimeApuracaoTributaria sends only 1 to 3.
            if (isAmbienteNacional)
            {
                var regimeApuracaoTributaria = ConexaoDB.Exec_MAX_String("SELECT RESULTADO FROM CD_CONFIG_DEFINE WHERE CAMPO = 629");
                if (!string.IsNullOrEmpty(regimeApuracaoTributaria)) 
                    nfse[0].regimeApuracaoTributaria = int.Parse(regimeApuracaoTributaria);
            }

            // retorno is a static member of OperacoesNfse, so it must be read right after this
            // call and before any other OperacoesNfse operation replaces it.
            OperacoesNfse.EnviaNfse(nfse, numNFSe);
            MsgResult = OperacoesNfse.retorno;
        }
        #endregion

        #region Consulta De Nota
        /// <summary>
        /// Sends the stored documentId to the status query, together with the invoice number as
        /// passed in. An empty id is passed on unchanged.
        /// </summary>
        public void ConsultaNota(string numNfse)
        {
            // Verifica Conexão com Banco de dados 
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Firebird);
            }
            catch { }


            StrSelecao =
                    "SELECT documentId FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + SomenteNumero(numNfse) + ";";
            string id = ConexaoDB.Exec_MAX_String(StrSelecao);

            OperacoesNfse.ConsultaNfse(id, numNfse);
            MsgResult = OperacoesNfse.retorno;
            
        }
        #endregion
        #region Cancela Nota
        /// <summary>
        /// The documentId is read before setting 577 is checked. When that setting is "1", a
        /// CancelaPlug dialog must be confirmed before the cancel request is sent with a reason.
        /// </summary>
        public void CancelaNota(string numNfse)
        {
            // Verifica Conexão com Banco de dados 
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Firebird);
            }
            catch { }

           
            StrSelecao =
                    "SELECT documentId FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + SomenteNumero(numNfse) + ";";
            string id = ConexaoDB.Exec_MAX_String(StrSelecao);

            bool envioMotivo = false;
            try
            {
                StrSelecao = "SELECT RESULTADO FROM CD_CONFIG_DEFINE WHERE CD_CONFIG_DEFINE.CAMPO = 577;";
                var enviaMotivo = ConexaoDB.Exec_MAX_String(StrSelecao);
                if (enviaMotivo == "1")
                {
                    CancelaPlug cancelaPlug = new CancelaPlug(numNfse);

                    // ShowDialog blocks until the dialog closes. Closing it with Cancel ends the
                    // method without calling CancelaNfse and leaves the abort text in MsgResult.
                    if (cancelaPlug.ShowDialog() == DialogResult.Cancel)
                    {
                        MessageBox.Show("Cancelamento abortado!", "Resultado", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        MsgResult = "\nCancelamento abortado, feche essa tela e tente novamente!";
                        return;
                    }

                    envioMotivo = true;
                }
            }
            catch
            {
                // Any exception in the setting lookup or in the dialog lands here, and
                // cancellation then goes ahead without a reason.
                envioMotivo = false;
            }
            
           
            OperacoesNfse.CancelaNfse(id, numNfse, envioMotivo);
            MsgResult = OperacoesNfse.retorno;
            
        }
        #endregion

        #region Imprimir Nota
        /// <summary>
        /// abrirArquivo is forwarded unchanged to OperacoesNfse.AbrePdf, which decides what to do
        /// with the PDF.
        /// </summary>
        public void ImprimeNota(string numNfse, bool abrirArquivo)
        {
            // Verifica Conexão com Banco de dados 
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Firebird);
            }
            catch { }

            
            StrSelecao =
                    "SELECT documentId FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + SomenteNumero(numNfse) + ";";
            string id = ConexaoDB.Exec_MAX_String(StrSelecao);

            OperacoesNfse.AbrePdf(id, numNfse, abrirArquivo);
            MsgResult = OperacoesNfse.retorno;
            
        }
        #endregion

        #region Baixar XML
        /// <summary>
        /// path is forwarded unchanged. This method neither checks it nor creates it.
        /// </summary>
        public void BaixaXml(string numNfse, string path)
        {
            // Verifica Conexão com Banco de dados 
            try
            {
                ConexaoDB = new ConexaoDB(TipoDB.Firebird);
            }
            catch { }

            
            StrSelecao =
                    "SELECT documentId FROM Faturamento_Servico_Nota WHERE Faturamento_Servico_Nota.Codigo=" + SomenteNumero(numNfse) + ";";
            string id = ConexaoDB.Exec_MAX_String(StrSelecao);

            OperacoesNfse.BaixaXml(id, numNfse, path);
            MsgResult = OperacoesNfse.retorno;
            
        }
        #endregion

        #region Remove Caracteres Especiais
        /// <summary>
        /// Maps the listed accented vowels and the cedilla to their plain letters and deletes 'ª'
        /// and 'º'. All other characters pass through, so "Conceição" becomes "Conceicao". A null
        /// input throws at the first Replace.
        /// </summary>
        private string RemoveEspecial(String Original)
        {
            string retorno = Original;

            retorno = retorno.Replace("á", "a");
            retorno = retorno.Replace("à", "a");
            retorno = retorno.Replace("â", "a");
            retorno = retorno.Replace("ã", "a");

            retorno = retorno.Replace("é", "e");
            retorno = retorno.Replace("è", "e");

            retorno = retorno.Replace("í", "i");
            retorno = retorno.Replace("ì", "i");

            retorno = retorno.Replace("ó", "o");
            retorno = retorno.Replace("ò", "o");
            retorno = retorno.Replace("õ", "o");
            retorno = retorno.Replace("ô", "o");

            retorno = retorno.Replace("ú", "u");
            retorno = retorno.Replace("ù", "u");
            retorno = retorno.Replace("ü", "u");

            retorno = retorno.Replace("ç", "c");


            retorno = retorno.Replace("Á", "A");
            retorno = retorno.Replace("À", "A");
            retorno = retorno.Replace("Â", "A");
            retorno = retorno.Replace("Ã", "A");

            retorno = retorno.Replace("É", "E");
            retorno = retorno.Replace("È", "E");

            retorno = retorno.Replace("Í", "I");
            retorno = retorno.Replace("Ì", "I");

            retorno = retorno.Replace("Ó", "O");
            retorno = retorno.Replace("Ò", "O");
            retorno = retorno.Replace("Õ", "O");
            retorno = retorno.Replace("Ô", "O");

            retorno = retorno.Replace("Ú", "U");
            retorno = retorno.Replace("Ù", "U");
            retorno = retorno.Replace("Ü", "U");

            retorno = retorno.Replace("Ç", "C");

            retorno = retorno.Replace("ª", "");
            retorno = retorno.Replace("º", "");
            return retorno;
        }

        /// <summary>
        /// Null or empty input is returned as is. Otherwise it keeps every character char.IsDigit
        /// accepts and restores a leading '-'. For example, " 12-3a" becomes "123" and "-45" stays
        /// "-45".
        /// </summary>
        private static string SomenteNumero(string valor)
        {
            if (string.IsNullOrEmpty(valor))
                return valor;

            string texto = valor.Trim();
            string numero = new string(texto.Where(char.IsDigit).ToArray());
            return texto.StartsWith("-") ? "-" + numero : numero;
        }
        #endregion
    }

    #region Classes Modelos de Envio
    /// <summary>
    /// Root request object. Its ShouldSerialize methods follow Json.NET's naming convention and
    /// drop fields that hold no value.
    /// </summary>
    public class Nfse
    {
        public string idIntegracao { get; set; }
        public bool enviarEmail { get; set; }
        public bool substituicao { get; set; }
        public int naturezaTributacao { get; set; }
        public int regimeApuracaoTributaria { get; set; }        
        public string informacoesComplementares { get; set; }
        public Prestador prestador { get; set; }
        public Tomador tomador { get; set; }
        public CidadePrestacao cidadePrestacao { get; set; }
        public Intermediario intermediario { get; set; }
        public CargaTributaria cargaTributaria { get; set; }
        public Rps rps { get; set; }
        public List<Servico> servico { get; set; }
        public List<Deducao> deducao { get; set; }
        public List<Parcela> parcelas { get; set; }

        /// <summary>
        /// A value of 0 means the first item's NaturezaOperacao was missing or non-numeric, so the
        /// field is left out.
        /// </summary>
        public Boolean ShouldSerializenaturezaTributacao() => naturezaTributacao != 0;
        public Boolean ShouldSerializeparcelas() => parcelas != null && parcelas.Count > 0;
        /// <summary>
        /// This dereferences cidadePrestacao, so the property must not be null. EnviaNota always
        /// assigns one.
        /// </summary>
        public Boolean ShouldSerializecidadePrestacao() => !string.IsNullOrEmpty(cidadePrestacao.codigo);
        /// <summary>
        /// Omitted when null or when tipo is 0, the state EnviaNota leaves when there is no
        /// intermediary.
        /// </summary>
        public Boolean ShouldSerializeintermediario() => intermediario != null && intermediario.tipo != 0;

        /// <summary>
        /// Values outside 1 to 3, including the default 0 outside the national environment, are not
        /// sent.
        /// </summary>
        public Boolean ShouldSerializeregimeApuracaoTributaria() => regimeApuracaoTributaria >= 1 && regimeApuracaoTributaria <= 3;
    }

    public class CancelarBody
    {
        public string codigo {get; set; }
        public string motivo { get; set; }
    }

    public class Rps
    {
        public string competencia { get; set; }
        public string dataEmissao { get; set; }
    }

    public class Prestador
    {
        public string cpfCnpj { get; set; }
        public string inscricaoMunicipal { get; set; }
    }

    public class Tomador
    {
        public string cpfCnpj { get; set; }
        public string inscricaoMunicipal { get; set; }
        public string razaoSocial { get; set; }
        public string inscricaoEstadual { get; set; }
        public string email { get; set; }
        public EnderecoBase endereco { get; set; }
        public Telefone telefone { get; set; }

        /// <summary>
        /// This dereferences telefone, so it must be set. An empty phone number drops the whole
        /// telefone object.
        /// </summary>
        public Boolean ShouldSerializetelefone() => !string.IsNullOrEmpty(telefone.numero);
    }

    /// <summary>
    /// tipo 0 marks an intermediary that was never filled and keeps it out of the JSON.
    /// </summary>
    public class Intermediario
    {
        public byte tipo { get; set; }
        public string cpfCnpj { get; set; }
        public string razaoSocial { get; set; }
        public string inscricaoMunicipal { get; set; }
    }
    public class CargaTributaria
    {
        public string fonte { get; set; }
        public double percentual { get; set; }
        public double valor { get; set; }
    }

    /// <summary>
    /// tipoPagamento is a byte holding the 1 or 3 chosen in EnviaNota, and dataVencimento is
    /// already formatted as yyyy-MM-dd text.
    /// </summary>
    public class Parcela
    {
        public string dataVencimento { get; set; }
        public int numero { get; set; }
        public byte tipoPagamento { get; set; }
        public double valor { get; set; }
    }

    public class Telefone
    {
        public string numero { get; set; }
    }

    /// <summary>
    /// A foreign customer gets only these two fields. A domestic one gets an EnderecoNormal, and
    /// Json.NET's default settings write the runtime type's extra fields as well.
    /// </summary>
    public class EnderecoBase
    {
        public string codigoPais { get; set; }
        public string codigoCidade { get; set; }
    }

    public class EnderecoNormal : EnderecoBase
    {
        public string tipoLogradouro { get; set; }
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string bairro { get; set; }
        public string descricaoPais { get; set; }
        public string estado { get; set; }
        public string cep { get; set; }
    }

    public class CidadePrestacao
    {
        public string codigo { get; set; }
        public string descricao { get; set; }
        public string estado { get; set; }
    }

    /// <summary>
    /// One entry per invoice item. Nullable fields are set to null in EnviaNota and then dropped by
    /// the ShouldSerialize methods.
    /// </summary>
    public class Servico
    {
        public string codigo { get; set; }
        public string responsavelRetencao { get; set; }
        public string codigoTributacao { get; set; }
        public string discriminacao { get; set; }
        public string cnae { get; set; }
        public string codigoCidadeIncidencia { get; set; }
        public double aliquotaSimplesNacional { get; set; }
        public Iss iss { get; set; }
        public Retencao retencao { get; set; }
        public Valor valor { get; set; }
        public Obra obra { get; set; }

        public TributacaoTotal tributacaoTotal { get; set; }

        /// <summary>
        /// The value "0" is treated like empty, so a city lookup that returns "0" sends no
        /// incidence city.
        /// </summary>
        public Boolean ShouldSerializecodigoCidadeIncidencia() => !string.IsNullOrEmpty(codigoCidadeIncidencia) && codigoCidadeIncidencia != "0";
        public Boolean ShouldSerializecnae() => !string.IsNullOrEmpty(cnae);
        /// <summary>
        /// Only the rates are tested. For example, a PIS amount of 5 with rate 0, and all other
        /// rates 0, drops the whole retention block. All five members must be non-null.
        /// </summary>
        public Boolean ShouldSerializeretencao() => retencao != null && (retencao.pis.aliquota != 0 || retencao.cofins.aliquota != 0 || retencao.csll.aliquota != 0 || retencao.inss.aliquota != 0 || retencao.irrf.aliquota != 0);

        /// <summary>
        /// 0 means the company has CRT 3, is outside the national environment, or the rate lookup
        /// failed.
        /// </summary>
        public Boolean ShouldSerializealiquotaSimplesNacional() => aliquotaSimplesNacional != 0;
        public Boolean ShouldSerializetributacaoTotal() => tributacaoTotal != null;
        public Boolean ShouldSerializecodigoTributacao() => !string.IsNullOrEmpty(codigoTributacao);
    }

    public class Obra
    {
        public string art { get; set; }
        public string codigo { get; set; }
        public string cei { get; set; }
    }

    public class Deducao
    {
        public int forma { get; set; }
        public int tipo { get; set; }
        public string cpfCnpjReferencia { get; set; }
        public string numeroNFReferencia { get; set; }
        public double valorTotalReferencia { get; set; }
        public double percentualDeduzir { get; set; }
        public double valorDeduzir { get; set; }
    }

    public class Iss
    {
        public int tipoTributacao { get; set; }
        public int exigibilidade { get; set; }
        public double aliquota { get; set; }
        public double valor { get; set; }
        public double valorRetido { get; set; }
        public bool retido { get; set; }
    }

    /// <summary>
    /// baseCalculo is never 0 once EnviaNota finishes, and deducoes plus liquido are non-zero only
    /// when the base is below the service value.
    /// </summary>
    public class Valor
    {
        public double servico { get; set; }
        public double baseCalculo { get; set; }
        public double deducoes { get; set; }
        public double liquido { get; set; }
        public double descontoCondicionado { get; set; }
        public double descontoIncondicionado { get; set; }

        /// <summary>
        /// A zero deduction is omitted rather than sent as 0.
        /// </summary>
        public Boolean ShouldSerializededucoes() => deducoes != 0;
        public Boolean ShouldSerializeliquido() => liquido != 0;
    }

    public class Retencao
    {
        public RetencaoImposto pis { get; set; }
        public RetencaoImposto cofins { get; set; }
        public RetencaoImposto csll { get; set; }
        public RetencaoImposto inss { get; set; }
        public RetencaoImposto irrf { get; set; }
    }

    /// <summary>
    /// There is no parameterless constructor, so every instance is built with a rate and an amount,
    /// as EnviaNota does for each of the five taxes.
    /// </summary>
    public class RetencaoImposto
    {
        public double aliquota { get; set; }
        public double valor { get; set; }

        public RetencaoImposto(double aliquota, double valor)
        {
            this.aliquota = aliquota;
            this.valor = valor;
        }
    }


    public class TributacaoTotal
    {
        public Tributo federal { get; set; }
        public Tributo estadual { get; set; }
        public Tributo municipal { get; set; }
    }
    /// <summary>
    /// EnviaNota passes amount 0 and only a percentage. The parameterless constructor allows an
    /// instance to be built without arguments.
    /// </summary>
    public class Tributo
    {
        public double valor { get; set; }
        public double valorPercentual { get; set; }

        public Tributo()
        {
        }

        public Tributo(double valor, double valorPercentual)
        {
            this.valor = valor;
            this.valorPercentual = valorPercentual;
        }
    }
    #endregion

    #region Classes de resposta
    /// <summary>
    /// Success reply holding a list of documents, each carrying an id, plus a message and a
    /// protocol.
    /// </summary>
    public class RespostaOK
    {
        public List<Document> documents { get; set; }
        public string message { get; set; }
        public string protocol { get; set; }
    }

    public class RespostaErro
    {
        public string message { get; set; }
        public Error error { get; set; }
    }

    /// <summary>
    /// Query reply. Status and the inner Retorno carry the invoice outcome, while error holds a
    /// rejection.
    /// </summary>
    public class RetornoConsulta
    {
        public string idIntegracao { get; set; }
        public Prestador prestador { get; set; }
        public Tomador tomador { get; set; }
        public List<Servico> servico { get; set; }
        public Dps dps { get; set; }
        public string protocol { get; set; }
        public string status { get; set; }
        public string id { get; set; }
        public string numeroNfse { get; set; }
        public string codigoVerificacao { get; set; }
        
        public string tipoAutorizacao { get; set; }
        public bool substituicao { get; set; }

        public Error error { get; set; }
        public Retorno retorno { get; set; }
    }

    public class Dps
    {
        public int numero { get; set; }
        public string serie { get; set; }

        public string id { get; set; }
    }

    public class RetornoCancelar
    {
        public string message { get; set; }
        public DataCanc data { get; set; }
    }

    public class Document
    {
        public string id { get; set; }
    }

    public class Data
    {
        /// <summary>
        /// Holds a single key/value pair rather than a dictionary, so it models one field entry.
        /// </summary>
        public KeyValuePair<string,string> fields { get; set; }
    }

    public class DataCanc
    {
        public string response { get; set; }
        public string date { get; set; }
        public string protocol { get; set; }
        public string status { get; set; }
    }

    public class Error
    {
        public string classe { get; set; }
        public string message { get; set; }
        public Data data { get; set; }
        public string tipo { get; set; }
    }

    public class Retorno
    {
        public string codigoVerificacao { get; set; }
        /// <summary>
        /// Declared as object so any JSON value, including null or a date string, can be read into
        /// it.
        /// </summary>
        public object dataAutorizacao { get; set; }
        public object dataCancelamento { get; set; }
        public string mensagemRetorno { get; set; }
        public string numeroNfse { get; set; }

        public string situacao { get; set; }
    }
    #endregion

    internal class PrestadorSiem
    {
        public string Cnpj { get; set; }
        public string InscricaoMunicipal { get; set; }
        public int CodigoMunicipioSiem { get; set; }
        public int CodigoMunicipioIbge { get; set; }
        public string CodigoPaisBacen { get; set; }
        public int RegimeTributacao { get; set; }
    }
}

-- SIEM database (SQLite stand-in for SIEM.mdb). Column order matters where the code reads by position.

-- Company (issuer): 002 Vitoria, 003 Sydavia, 005 Itatiba, 007 Elvanex, 009 PlugNotas
CREATE TABLE IF NOT EXISTS Cd_Empresa (
    Código INTEGER PRIMARY KEY,
    Nome TEXT DEFAULT '',
    Fantasia TEXT DEFAULT '',
    CNPJ TEXT DEFAULT '',
    IE TEXT DEFAULT '',
    IM TEXT DEFAULT '',
    CNAE TEXT DEFAULT '',
    CRT INTEGER NOT NULL DEFAULT 1,
    Endereco TEXT DEFAULT '',
    Numero TEXT DEFAULT '',
    Bairro TEXT DEFAULT '',
    CEP TEXT DEFAULT '',
    Cidade INTEGER NOT NULL DEFAULT 0,
    Telefone TEXT DEFAULT '',
    EMAIL TEXT DEFAULT ''
);

-- States (Cad_Cidade.Região -> Código): 002, 003, 005, 007, 009
CREATE TABLE IF NOT EXISTS Cad_Estado (
    Código INTEGER PRIMARY KEY,
    Estado TEXT NOT NULL DEFAULT '',
    Nome TEXT DEFAULT ''
);

-- Cities: 002, 003, 005, 007, 009
CREATE TABLE IF NOT EXISTS Cad_Cidade (
    Código INTEGER PRIMARY KEY,
    Cidade TEXT NOT NULL DEFAULT '',
    Região INTEGER NOT NULL DEFAULT 0,
    IBGE INTEGER NOT NULL DEFAULT 0,
    COD_PAIS TEXT NOT NULL DEFAULT '01058'
);

-- Customers, read by position (0-36): 002, 003, 005, 007, 008 SolroNor (Nome), 009
CREATE TABLE IF NOT EXISTS Cad_Cliente (
    Código INTEGER PRIMARY KEY,                 -- 0
    TipoPessoa INTEGER NOT NULL DEFAULT 1,      -- 1  (1 física, 2 jurídica)
    Nome TEXT DEFAULT '',                       -- 2
    Telefone TEXT DEFAULT '',                   -- 3
    Fantasia TEXT DEFAULT '',                   -- 4
    Celular TEXT DEFAULT '',                    -- 5
    Fax TEXT DEFAULT '',                        -- 6
    CPF TEXT DEFAULT '',                        -- 7  CPF or CNPJ
    RG TEXT DEFAULT '',                         -- 8  RG or IE
    InscMunicipal TEXT DEFAULT '',              -- 9
    Contato TEXT DEFAULT '',                    -- 10
    Endereco TEXT DEFAULT '',                   -- 11
    CEP TEXT DEFAULT '',                        -- 12
    Cidade INTEGER NOT NULL DEFAULT 0,          -- 13
    Bairro TEXT DEFAULT '',                     -- 14
    Numero TEXT DEFAULT '',                     -- 15
    Complemento TEXT DEFAULT '',                -- 16
    DataCadastro DATETIME,                      -- 17
    DataNascimento DATETIME,                    -- 18
    Observacao TEXT DEFAULT '',                 -- 19
    Bloqueado BOOLEAN NOT NULL DEFAULT 0,       -- 20
    MunPrestacao INTEGER NOT NULL DEFAULT 0,    -- 21
    CidadePrestacao INTEGER NOT NULL DEFAULT 0, -- 22 city used when MunPrestacao = 2
    LimiteCredito DOUBLE NOT NULL DEFAULT 0,      -- 23
    Vendedor INTEGER NOT NULL DEFAULT 0,        -- 24
    CondPagamento INTEGER NOT NULL DEFAULT 0,   -- 25
    EnderecoCobranca TEXT DEFAULT '',           -- 26
    NumeroCobranca TEXT DEFAULT '',             -- 27
    BairroCobranca TEXT DEFAULT '',             -- 28
    CidadeCobranca INTEGER NOT NULL DEFAULT 0,  -- 29
    CEPCobranca TEXT DEFAULT '',                -- 30
    Suframa TEXT DEFAULT '',                    -- 31
    ContribuinteICMS INTEGER NOT NULL DEFAULT 9,-- 32
    Site TEXT DEFAULT '',                       -- 33
    Telefone2 TEXT DEFAULT '',                  -- 34
    Ativo BOOLEAN NOT NULL DEFAULT 1,           -- 35
    EMAIL TEXT DEFAULT ''                       -- 36
);

-- Service notes (RPS), read by position (0-6) and by name: 002, 003, 005, 007, 009, 010 WebIss
CREATE TABLE IF NOT EXISTS Faturamento_Servico_Nota (
    Codigo INTEGER PRIMARY KEY,                 -- 0
    Nota INTEGER NOT NULL DEFAULT 0,            -- 1
    Serie TEXT NOT NULL DEFAULT '1',            -- 2
    TipoRps INTEGER NOT NULL DEFAULT 1,         -- 3
    DataEmissao DATETIME,                       -- 4
    DataServico DATETIME,                       -- 5
    Parceiro INTEGER NOT NULL DEFAULT 0,        -- 6  Cad_Cliente.Código
    IdNfse TEXT DEFAULT '',
    NumeroNfse TEXT DEFAULT '',
    CodVerificacao TEXT DEFAULT '',
    Bloqueado BOOLEAN NOT NULL DEFAULT 0,
    Autorizado BOOLEAN NOT NULL DEFAULT 0,
    Cancelado BOOLEAN NOT NULL DEFAULT 0,
    Situacao INTEGER NOT NULL DEFAULT 0,
    EnderecoArquivoXML TEXT DEFAULT '',
    documentId TEXT DEFAULT '',
    cancellationProtocol TEXT DEFAULT '',
    CodigoCancelamento TEXT DEFAULT '',
    MotivoCancelamento TEXT DEFAULT '',
    CodIntermediario INTEGER NOT NULL DEFAULT 0,
    MunPrestacao INTEGER NOT NULL DEFAULT 0,
    cidadeTomador INTEGER NOT NULL DEFAULT 0,
    MunIncidencia INTEGER NOT NULL DEFAULT 0,
    CodigoPais TEXT DEFAULT '',
    InformacaoComplementar TEXT DEFAULT ''
);

-- Service note items (Nota = Faturamento_Servico_Nota.Codigo), read by position and by name: 002, 003, 005, 007, 009
CREATE TABLE IF NOT EXISTS Faturamento_Servico_Nota_Itens (
    Codigo INTEGER PRIMARY KEY,                       -- 0
    Nota INTEGER NOT NULL DEFAULT 0,                  -- 1
    Sequencia INTEGER NOT NULL DEFAULT 1,             -- 2
    Item TEXT DEFAULT '',                             -- 3  Estoque_Itens.Código
    Descricao TEXT DEFAULT '',                        -- 4
    Quantidade DOUBLE NOT NULL DEFAULT 1,               -- 5
    VlUnitario DOUBLE NOT NULL DEFAULT 0,               -- 6
    VlTotal DOUBLE NOT NULL DEFAULT 0,                  -- 7
    vlBC_ISS DOUBLE NOT NULL DEFAULT 0,                 -- 8
    NaturezaOperacao INTEGER NOT NULL DEFAULT 1,      -- 9
    CST_ISS TEXT DEFAULT '',                          -- 10 item of the service list
    CodTributacao TEXT DEFAULT '',                    -- 11
    Cnae TEXT DEFAULT '',                             -- 12
    pISS DOUBLE NOT NULL DEFAULT 0,                     -- 13
    vlISS DOUBLE NOT NULL DEFAULT 0,                    -- 14
    vlISS_rFonte DOUBLE NOT NULL DEFAULT 0,             -- 15
    ExigibilidadeISS INTEGER NOT NULL DEFAULT 1,      -- 16
    TipoTributacao INTEGER NOT NULL DEFAULT 0,        -- 17
    ResponsavelRetencao TEXT DEFAULT '',              -- 18
    pPIS DOUBLE NOT NULL DEFAULT 0,                     -- 19
    vlPIS DOUBLE NOT NULL DEFAULT 0,                    -- 20
    pCOFINS DOUBLE NOT NULL DEFAULT 0,                  -- 21
    pINSS DOUBLE NOT NULL DEFAULT 0,                    -- 22
    pIR DOUBLE NOT NULL DEFAULT 0,                      -- 23
    pCSLL DOUBLE NOT NULL DEFAULT 0,                    -- 24
    DescIncond DOUBLE NOT NULL DEFAULT 0,               -- 25
    vlCOFINS DOUBLE NOT NULL DEFAULT 0,                 -- 26
    vlOutrasRetencoes DOUBLE NOT NULL DEFAULT 0,        -- 27
    vlINSS DOUBLE NOT NULL DEFAULT 0,                   -- 28
    vlCSLL DOUBLE NOT NULL DEFAULT 0,                   -- 29
    vlLiquido DOUBLE NOT NULL DEFAULT 0,                -- 30
    DescCondic DOUBLE NOT NULL DEFAULT 0,               -- 31
    CodART TEXT DEFAULT '',                           -- 32
    CodObra TEXT DEFAULT '',                          -- 33
    vlIR DOUBLE NOT NULL DEFAULT 0,                     -- 34
    Discriminacao TEXT DEFAULT ''                     -- 35
);

-- Deductions of a service note: 009 PlugNotas
CREATE TABLE IF NOT EXISTS Faturamento_Servico_Nota_Deducoes (
    Codigo INTEGER PRIMARY KEY,
    CodigoNfse INTEGER NOT NULL DEFAULT 0,
    TipoDeducao INTEGER NOT NULL DEFAULT 0,
    CpfCnpj TEXT DEFAULT '',
    NumeroDocumento TEXT DEFAULT '',
    ValorDocumento DOUBLE NOT NULL DEFAULT 0,
    ValorUtilizadoDeducao DOUBLE NOT NULL DEFAULT 0
);

-- Settings by number (CAMPO): 002, 003, 005, 007, 009
CREATE TABLE IF NOT EXISTS CD_CONFIG_DEFINE (
    CAMPO INTEGER PRIMARY KEY,
    RESULTADO TEXT DEFAULT ''
);

-- General settings: 009 PlugNotas
CREATE TABLE IF NOT EXISTS CD_Configura (
    Código INTEGER PRIMARY KEY,
    NFE_AliqSimples DOUBLE NOT NULL DEFAULT 0
);

-- Products/services: 002 Vitoria, 007 Elvanex (ISS_TRIBUTACAO), 009 PlugNotas (IBPT rates)
CREATE TABLE IF NOT EXISTS Estoque_Itens (
    Código TEXT PRIMARY KEY,
    Descricao TEXT DEFAULT '',
    ISS_TRIBUTACAO TEXT DEFAULT '',
    pTotalImpostos DOUBLE NOT NULL DEFAULT 0,
    ibptEstadual DOUBLE NOT NULL DEFAULT 0,
    ibptMunicipal DOUBLE NOT NULL DEFAULT 0
);

-- City service code by service-list item (MUN): 002 Vitoria, 007 Elvanex
CREATE TABLE IF NOT EXISTS FATURAMENTO_TIPO_ISS (
    CODIGO TEXT PRIMARY KEY,
    MUN TEXT DEFAULT '',
    DESCRICAO TEXT DEFAULT ''
);

-- IBPT approximate tax table: 009 PlugNotas
CREATE TABLE IF NOT EXISTS Faturamento_TabelaIBPT (
    codNCM TEXT NOT NULL,
    tpTabela INTEGER NOT NULL DEFAULT 0,
    Descricao TEXT DEFAULT '',
    pFedNac DOUBLE NOT NULL DEFAULT 0,
    pEstado DOUBLE NOT NULL DEFAULT 0,
    pMunicipal DOUBLE NOT NULL DEFAULT 0,
    PRIMARY KEY (codNCM, tpTabela)
);

-- Receivables (installments of a service note): 009 PlugNotas
CREATE TABLE IF NOT EXISTS Financeiro_Movimento (
    Numerico INTEGER PRIMARY KEY,
    Codigo_NF_Servico INTEGER NOT NULL DEFAULT 0,
    Parceiro INTEGER NOT NULL DEFAULT 0,
    Data_Lancamento DATETIME,
    Data_Vencimento DATETIME,
    nTitulo TEXT DEFAULT '',
    Historico TEXT DEFAULT '',
    Debito DOUBLE NOT NULL DEFAULT 0,
    Credito DOUBLE NOT NULL DEFAULT 0
);

-- Sales representatives: 008 SolroNor
CREATE TABLE IF NOT EXISTS Venda_Representante (
    Código INTEGER PRIMARY KEY,
    Nome TEXT DEFAULT '',
    CPF TEXT DEFAULT '',
    Telefone TEXT DEFAULT '',
    EMAIL TEXT DEFAULT '',
    Cidade INTEGER NOT NULL DEFAULT 0
);

-- SolroNor notes (vendedor -> faturamento_nfo_representante.ID, comprador -> faturamento_nfo_comprador.ID): 008 SolroNor
CREATE TABLE IF NOT EXISTS faturamento_nfo (
    Numero INTEGER PRIMARY KEY,
    dh_emissao DATETIME,
    dh_competencia DATETIME,
    vendedor INTEGER NOT NULL DEFAULT 0,
    comprador INTEGER NOT NULL DEFAULT 0,
    caminhoXML TEXT DEFAULT '',
    autorizado BOOLEAN NOT NULL DEFAULT 0,
    enviado BOOLEAN NOT NULL DEFAULT 0,
    chaveAcesso TEXT DEFAULT ''
);

-- Seller of a SolroNor note (Numero = faturamento_nfo.Numero): 008 SolroNor
CREATE TABLE IF NOT EXISTS faturamento_nfo_representante (
    ID INTEGER PRIMARY KEY,
    Numero INTEGER NOT NULL DEFAULT 0,
    ID_Venda_Representante INTEGER NOT NULL DEFAULT 0
);

-- Buyer of a SolroNor note (Numero = faturamento_nfo.Numero): 008 SolroNor
CREATE TABLE IF NOT EXISTS faturamento_nfo_comprador (
    ID INTEGER PRIMARY KEY,
    Numero INTEGER NOT NULL DEFAULT 0,
    ID_cad_cliente INTEGER NOT NULL DEFAULT 0
);

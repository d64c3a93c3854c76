-- Sample rows for SIEM.sql (tests and new databases).
INSERT INTO Cad_Estado (Código, Estado, Nome) VALUES
 (1, 'ES', 'Espirito Santo'),
 (2, 'SP', 'Sao Paulo'),
 (3, 'SE', 'Sergipe');

INSERT INTO Cad_Cidade (Código, Cidade, Região, IBGE, COD_PAIS) VALUES
 (1, 'VITORIA', 1, 3205309, '01058'),
 (2, 'SAO PAULO', 2, 3550308, '01058'),
 (3, 'ITATIBA', 2, 3523404, '01058'),
 (4, 'ARACAJU', 3, 2800308, '01058'),
 (5, 'JOSE BONIFACIO', 2, 3525607, '01058');

INSERT INTO Cd_Empresa (Código, Nome, Fantasia, CNPJ, IE, IM, CNAE, CRT, Endereco, Numero, Bairro, CEP, Cidade, Telefone, EMAIL) VALUES
 (1, 'Empresa Teste Ltda', 'Empresa Teste', '12.345.678/0001-95', '081.234.56-7', '123456', '6201501', 1,
  'Avenida Nossa Senhora da Penha', '1000', 'Praia do Canto', '29055-131', 1, '(27) 3333-4444', 'fiscal@empresateste.example');

INSERT INTO Cad_Cliente (Código, TipoPessoa, Nome, Telefone, Fantasia, Celular, Fax, CPF, RG, InscMunicipal, Contato,
  Endereco, CEP, Cidade, Bairro, Numero, Complemento, DataCadastro, DataNascimento, Observacao, Bloqueado,
  MunPrestacao, CidadePrestacao, LimiteCredito, Vendedor, CondPagamento, EnderecoCobranca, NumeroCobranca, BairroCobranca,
  CidadeCobranca, CEPCobranca, Suframa, ContribuinteICMS, Site, Telefone2, Ativo, EMAIL) VALUES
 (1, 2, 'Comércio Exemplo Ltda', '(11) 3222-1000', 'Exemplo', '(11) 98888-1000', '', '11.222.333/0001-81', '110.042.490.114', '23456789', 'Ana',
  'Rua Augusta', '01305-000', 2, 'Consolação', '1500', 'Sala 12', '2026-01-10 00:00:00', NULL, '', 0,
  0, 0, 50000, 1, 0, 'Rua Augusta', '1500', 'Consolação',
  2, '01305-000', '', 1, '', '', 1, 'financeiro@comercioexemplo.example'),
 (2, 1, 'João da Silva', '(27) 3200-5000', '', '(27) 99999-5000', '', '123.456.789-09', '1.234.567', '', '',
  'Rua Sete de Setembro', '29015-000', 1, 'Centro', '45', '', '2026-01-15 00:00:00', '1980-05-20 00:00:00', '', 0,
  2, 3, 0, 2, 0, '', '', '',
  0, '', '', 9, '', '', 1, 'joao.silva@email.example');

INSERT INTO Faturamento_Servico_Nota (Codigo, Nota, Serie, TipoRps, DataEmissao, DataServico, Parceiro, MunPrestacao, cidadeTomador, MunIncidencia, InformacaoComplementar) VALUES
 (1, 101, '1', 1, '2026-03-02 09:30:00', '2026-03-02 00:00:00', 1, 1, 0, 0, ''),
 (2, 102, '1', 1, '2026-03-10 14:15:00', '2026-03-01 00:00:00', 2, 0, 0, 0, 'Servico prestado em marco/2026'),
 (3, 103, '1', 1, '2026-03-20 16:45:00', '2026-03-20 00:00:00', 1, 2, 3, 1, '');

INSERT INTO Faturamento_Servico_Nota_Itens (Codigo, Nota, Sequencia, Item, Descricao, Quantidade, VlUnitario, VlTotal, vlBC_ISS,
  NaturezaOperacao, CST_ISS, CodTributacao, Cnae, pISS, vlISS, vlISS_rFonte, ExigibilidadeISS, TipoTributacao, ResponsavelRetencao,
  pPIS, vlPIS, pCOFINS, pINSS, pIR, pCSLL, DescIncond, vlCOFINS, vlOutrasRetencoes, vlINSS, vlCSLL, vlLiquido, DescCondic,
  CodART, CodObra, vlIR, Discriminacao) VALUES
 (1, 1, 1, 'SRV001', 'Suporte tecnico em informatica', 1, 1000, 1000, 1000,
  1, '1.07', '', '', 2, 20, 0, 1, 6, '',
  0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1000, 0,
  '', '', 0, ''),
 (2, 2, 1, 'SRV002', 'Consultoria em gestao', 1, 2500, 2500, 2500,
  1, '17.01', '', '', 5, 125, 125, 1, 6, '1',
  0.65, 16.25, 3, 0, 1.5, 1, 0, 75, 0, 0, 25, 2221.25, 0,
  '', '', 37.5, ' - referente a marco/2026'),
 (3, 3, 1, 'SRV001', 'Suporte tecnico em informatica', 2, 240.25, 480.5, 480.5,
  1, '1.07', '', '', 3, 14.42, 0, 1, 6, '',
  0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 480.5, 0,
  '', '', 0, '');

INSERT INTO Estoque_Itens (Código, Descricao, ISS_TRIBUTACAO, pTotalImpostos, ibptEstadual, ibptMunicipal) VALUES
 ('SRV001', 'Suporte tecnico em informatica', '1.07', 13.45, 0, 2),
 ('SRV002', 'Consultoria em gestao', '17.01', 13.45, 0, 5);

INSERT INTO FATURAMENTO_TIPO_ISS (CODIGO, MUN, DESCRICAO) VALUES
 ('010701', '1.07', 'Suporte tecnico em informatica'),
 ('170101', '17.01', 'Assessoria ou consultoria');

INSERT INTO Faturamento_TabelaIBPT (codNCM, tpTabela, Descricao, pFedNac, pEstado, pMunicipal) VALUES
 ('107', 2, 'Suporte tecnico em informatica', 13.45, 0, 2),
 ('1701', 2, 'Assessoria ou consultoria', 13.45, 0, 5);

INSERT INTO Financeiro_Movimento (Numerico, Codigo_NF_Servico, Parceiro, Data_Lancamento, Data_Vencimento, nTitulo, Historico, Debito, Credito) VALUES
 (1, 1, 1, '2026-03-02 00:00:00', '2026-04-01 00:00:00', '1/1', 'NFS-e 101', 1000, 0),
 (2, 2, 2, '2026-03-10 00:00:00', '2026-04-10 00:00:00', '1/2', 'NFS-e 102', 1110.63, 0),
 (3, 2, 2, '2026-03-10 00:00:00', '2026-05-10 00:00:00', '2/2', 'NFS-e 102', 1110.62, 0);

INSERT INTO CD_Configura (Código, NFE_AliqSimples) VALUES (1, 6);

INSERT INTO CD_CONFIG_DEFINE (CAMPO, RESULTADO) VALUES
 (225, '0'),
 (268, '2'),
 (281, 'usuario.issweb'),
 (282, 'senha.issweb'),
 (435, '6'),
 (492, '14'),
 (577, '0'),
 (608, '0'),
 (629, '1');

INSERT INTO Venda_Representante (Código, Nome, CPF, Telefone, EMAIL, Cidade) VALUES
 (1, 'Carlos Pereira', '529.982.247-25', '(27) 99888-7766', 'carlos@empresateste.example', 1),
 (2, 'Alfa Representações Ltda', '04.252.011/0001-10', '(11) 3555-0101', 'contato@alfarep.example', 2);

INSERT INTO faturamento_nfo (Numero, dh_emissao, dh_competencia, vendedor, comprador, caminhoXML, autorizado, enviado, chaveAcesso) VALUES
 (1, '2026-03-05 10:00:00', '2026-03-01 00:00:00', 1, 1, '', 0, 0, ''),
 (2, '2026-03-18 15:20:00', '2026-03-01 00:00:00', 2, 2, '', 0, 0, '');

INSERT INTO faturamento_nfo_representante (ID, Numero, ID_Venda_Representante) VALUES
 (1, 1, 1),
 (2, 2, 2);

INSERT INTO faturamento_nfo_comprador (ID, Numero, ID_cad_cliente) VALUES
 (1, 1, 1),
 (2, 2, 2);

-- 002 Vitoria: the NFS-e number of note 1, which its cancellation sends.
UPDATE Faturamento_Servico_Nota SET NumeroNfse = '2026000101' WHERE Codigo = 1;

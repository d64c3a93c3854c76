using Sydavia.br.gov.sp.obravio.nfse;
namespace Sydavia.br.gov.sp.inubiapaulista.nfse {
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    public class ConsultarNfseServicoTomadoEnvio {
        private tcIdentificacaoConsulente consulenteField;
        private string numeroNfseField;
        private ConsultarNfseServicoTomadoEnvioPeriodoEmissao periodoEmissaoField;
        private ConsultarNfseServicoTomadoEnvioPeriodoCompetencia periodoCompetenciaField;
        private tcIdentificacaoPrestador prestadorField;
        private tcIdentificacaoTomador tomadorField;
        private tcIdentificacaoIntermediario intermediarioField;
        private int paginaField;

        public tcIdentificacaoConsulente Consulente {
            get {
                return this.consulenteField;
            }
            set {
                this.consulenteField = value;
            }
        }

        [System.Xml.Serialization.XmlElement(DataType = "integer")]
        public string NumeroNfse {
            get {
                return this.numeroNfseField;
            }
            set {
                this.numeroNfseField = value;
            }
        }

        public ConsultarNfseServicoTomadoEnvioPeriodoEmissao PeriodoEmissao {
            get {
                return this.periodoEmissaoField;
            }
            set {
                this.periodoEmissaoField = value;
            }
        }

        public ConsultarNfseServicoTomadoEnvioPeriodoCompetencia PeriodoCompetencia {
            get {
                return this.periodoCompetenciaField;
            }
            set {
                this.periodoCompetenciaField = value;
            }
        }

        public tcIdentificacaoPrestador Prestador {
            get {
                return this.prestadorField;
            }
            set {
                this.prestadorField = value;
            }
        }

        public tcIdentificacaoTomador Tomador {
            get {
                return this.tomadorField;
            }
            set {
                this.tomadorField = value;
            }
        }

        public tcIdentificacaoIntermediario Intermediario {
            get {
                return this.intermediarioField;
            }
            set {
                this.intermediarioField = value;
            }
        }

        public int Pagina {
            get {
                return this.paginaField;
            }
            set {
                this.paginaField = value;
            }
        }
    }

    [System.Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.abrasf.org.br/nfse.xsd")]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.8.4084.0")]
    public class tcIdentificacaoConsulente {
        private tcCpfCnpj cpfCnpjField;
        private string inscricaoMunicipalField;

        public tcCpfCnpj CpfCnpj {
            get {
                return this.cpfCnpjField;
            }
            set {
                this.cpfCnpjField = value;
            }
        }

        public string InscricaoMunicipal {
            get {
                return this.inscricaoMunicipalField;
            }
            set {
                this.inscricaoMunicipalField = value;
            }
        }
    }
}

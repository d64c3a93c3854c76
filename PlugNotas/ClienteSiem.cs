/*
 * Holds one record of identity, address and contact values as plain settable properties, with no
 * validation, defaults or formatting of its own.
 */
namespace PlugNotas
{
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
        /// <summary>
        /// Two municipality codes are kept side by side as separate longs; nothing here links or
        /// converts one to the other.
        /// </summary>
        public long CodigoMunicipioSiem { get; set; }
        public long CodigoMunicipioIbge { get; set; }
        public string Uf { get; set; }
        public string CodigoPaisBacen { get; set; }
        public string Cep { get; set; }
        public string Telefone { get; set; }
        public string Email { get; set; }
    }
}

namespace AcessoDados
{
    /// <summary>
    /// The databases the program can open; each one reads its connection string from its own
    /// settings file (see ConexaoDBOPEN).
    /// </summary>
    public enum TipoDB
    {
        Local,
        Rede,
        SIEM,
        PDV1,
        PDV2,
        PDV3,
        PDV4,
        PDV5,
        PDV6,
        PDV7,
        PDV8,
        PDV9,
        PDV10,
        mySQL,
        Firebird
    }
}

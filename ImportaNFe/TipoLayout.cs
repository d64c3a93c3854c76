/*
 * Declares two layout kinds, with warning CS0436 suppressed around the enum.
 */
#pragma warning disable 436
namespace ImportaNFe
{
    public enum TipoLayout
    {
        SIEM,
        SEBRAE
    }
}
#pragma warning restore 436

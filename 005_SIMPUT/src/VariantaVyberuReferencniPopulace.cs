/*
 * Chooses whether reference animals come from percentages, a file or counts.
 */
namespace SIMPUT
{
    public enum VariantaVyberuReferencniPopulace
    {
        Procenta,
        ZeSouboru,
        PocetZvirat
    }
}

/*
 * Chooses whether masked SNPs come from percentages or from a file.
 */
namespace SIMPUT
{
    public enum VariantaMaskovaniSnp
    {
        ProcentaKeSmazani,
        ZeSouboru
    }
}

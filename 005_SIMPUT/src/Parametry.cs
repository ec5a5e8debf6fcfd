/*
 * Reads the run settings from an XML file by element name through XmlLoader. It holds both variant
 * choices, the values each variant may need, the iteration count, the working folder, and the
 * FImpute executable and control-file template. Program uses these settings and passes on only
 * those that suit the chosen variants.
 */
namespace SIMPUT
{

    using Spolecne;

    internal class Parametry
    {

        internal VariantaVyberuReferencniPopulace VariantaVyberuReferencniPopulace { get; }
        internal string SouborReferencniPopulace { get; }
        internal int[] ProcentaReferencniPopulace { get; }
        internal int[] PoctyReferencnichZvirat { get; }

        internal VariantaMaskovaniSnp VariantaMaskovaniSnp { get; }
        internal string SouborSnpKeSmazani { get; }
        internal int[] ProcentaSnpKeSmazani { get; }

        /// <summary>
        /// The number of complete masking, imputation and correlation rounds that Main runs.
        /// </summary>
        internal int PocetIteraci { get; }

        internal string CestaKSouborum { get; }
        internal string CestaKFImpute { get; }
        internal string NazevParametrovehoSouboruFImpute { get; }

        /// <summary>
        /// Every element is read, whatever variant is chosen. Program ignores the values the chosen
        /// variants do not use.
        /// </summary>
        internal Parametry(string cesta)
        {

            XmlLoader loader = new XmlLoader(cesta);

            VariantaVyberuReferencniPopulace = loader.ElementAsEnum<VariantaVyberuReferencniPopulace>("variantaVyberuReferencniPopulace");
            SouborReferencniPopulace = loader.ElementAsString("souborReferencniPopulace");
            ProcentaReferencniPopulace = loader.ElementAsInts("procentaReferencniPopulace");
            PoctyReferencnichZvirat = loader.ElementAsInts("poctyReferencnichZvirat");

            VariantaMaskovaniSnp = loader.ElementAsEnum<VariantaMaskovaniSnp>("variantaMaskovaniSnp");
            SouborSnpKeSmazani = loader.ElementAsString("souborSnpKeSmazani");
            ProcentaSnpKeSmazani = loader.ElementAsInts("procentaSnpKeSmazani");

            PocetIteraci = loader.ElementAsInt("pocetIteraci");

            CestaKSouborum = loader.ElementAsString("cestaKSouborum");
            CestaKFImpute = loader.ElementAsString("cestaKFImpute");
            NazevParametrovehoSouboruFImpute = loader.ElementAsString("nazevParametrovehoSouboruFImpute");

        }

    }
}

/*
 * Reads the input genotype folder path and the output folder path from an XML parameter file
 * through XmlLoader, once, in the constructor.
 */
using Spolecne;


namespace KontrolaVstupuPxSNP
{
    internal class Parametry
    {
        internal string CestaKeSlozceVstupnichGenotypu { get; }
        internal string CestaKeSlozceVystupu { get; }

        internal Parametry(string cesta)
        {
            XmlLoader loader = new XmlLoader(cesta);

            CestaKeSlozceVstupnichGenotypu = loader.ElementAsString("cestaKeSlozceVstupnichGenotypu");
            CestaKeSlozceVystupu = loader.ElementAsString("cestaKeSlozceVystupu");
        }
    }
}

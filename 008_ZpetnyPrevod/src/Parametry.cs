/*
 * Reads the run settings from an XML file: paths to the genotype file, the map file and the output
 * folder, and two flags that Main uses to choose which conversions to run.
 */
using Spolecne;

namespace ZpetnyPrevod
{
    /// <summary>
    /// Nacteni vstupnych parametru z XML souboru
    /// </summary>
    internal class Parametry
    {
        internal string CestaKeGenotypu { get; }

        internal string CestaKMapovemuSouboru { get; }

        internal string CestaKeSlozceVystupu { get; }

        internal bool PrevedNaPuvodniFormat { get; }

        internal bool PrevedNaFormatProBLUPf90 { get; }

        /// <summary>
        /// All values are read once here, so the properties stay fixed for the whole run.
        /// </summary>
        internal Parametry(string cesta)
        {
            XmlLoader xml = new XmlLoader(cesta);

            CestaKeGenotypu = xml.ElementAsString("cestaKeGenotypu");
            CestaKMapovemuSouboru = xml.ElementAsString("cestaKMapovemuSouboru");
            CestaKeSlozceVystupu = xml.ElementAsString("cestaKeSlozceVystupu");

            PrevedNaPuvodniFormat = xml.ElementAsBool("prevedNaPuvodniFormat");
            PrevedNaFormatProBLUPf90 = xml.ElementAsBool("prevedNaFormatProBLUPf90");
        }
    }
}

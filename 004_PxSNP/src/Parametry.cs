/*
 * Loads the program's settings from an XML file when constructed: the input genotype folder, a
 * switch for using a list of input files instead, the path of that list, and the output folder.
 */
namespace PxSNP
{
    class Parametry
    {
        internal string CestaKeSlozceVstupnichGenotypu { get; }
        internal bool PouzijOKVstupy { get; }
        internal string CestaKSeznamuOKVstupu { get; }
        internal string CestaKeSlozceVystupu { get; }

        internal Parametry(string cesta)
        {
            var xml = new Spolecne.XmlLoader(cesta);
            CestaKeSlozceVstupnichGenotypu = xml.ElementAsString("cestaKeSlozceVstupnichGenotypu");
            PouzijOKVstupy = xml.ElementAsBool("pouzijOKVstupy");
            CestaKSeznamuOKVstupu = xml.ElementAsString("cestaKSeznamuOKVstupu");
            CestaKeSlozceVystupu = xml.ElementAsString("cestaKeSlozceVystupu");
        }
    }
}

/*
 * Reads the input and output folder paths once, at construction, from the parameters file at the
 * given path; both properties are read-only afterwards.
 */
using Spolecne;

namespace TrideniCipu
{
    class Parametry
    {
        internal string CestaDoSlozkyVstupu { get; }
        internal string CestaDoSlozkyVystupu { get; }

        internal Parametry(string cesta)
        {
            var loader = new XmlLoader(cesta);
            CestaDoSlozkyVstupu = loader.ElementAsString("cestaDoSlozkyVstupu");
            CestaDoSlozkyVystupu = loader.ElementAsString("cestaDoSlozkyVystupu");
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace DetekceCykluVRodokmenu
{
    partial class Rodokmen
    {
        /// <summary>
        /// Runs after SmazVseKromCyklu. A simple loop is a ring whose members each have exactly one
        /// parent and one child left, the child of the last being the first (an animal entered as
        /// its own parent is a ring of one). Each ring is returned in child order and removed from
        /// Jedinci; everything else stays.
        /// </summary>
        public List<Jedinec[]> SmazJednoducheCykly()
        {
            var cykly = new List<Jedinec[]>();
            var zpracovani = new HashSet<Jedinec>();
            foreach(var prvni in Jedinci.ToArray())
            {
                if(!zpracovani.Add(prvni) || !MaJednohoRodiceAJednoDite(prvni))
                    continue;

                var cyklus = new List<Jedinec> { prvni };
                var dalsi = prvni.Deti[0];
                while(dalsi != prvni && MaJednohoRodiceAJednoDite(dalsi) && zpracovani.Add(dalsi))
                {
                    cyklus.Add(dalsi);
                    dalsi = dalsi.Deti[0];
                }

                if(dalsi == prvni)
                {
                    cykly.Add(cyklus.ToArray());
                    Jedinci.ExceptWith(cyklus);
                }
            }
            return cykly;
        }

        private static bool MaJednohoRodiceAJednoDite(Jedinec jedinec)
            => jedinec.Rodice.Count == 1 && jedinec.Deti.Count == 1;
    }
}

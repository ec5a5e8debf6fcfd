/*
 * Builds an in-memory pedigree from a table, then strips out individuals who cannot lie on a
 * cycle. It first removes parentless individuals until none are left, then childless ones,
 * updating the neighbours' lists each time.
 */
using System.Collections.Generic;
using System.Linq;
using Spolecne;

namespace DetekceCykluVRodokmenu
{
    partial class Rodokmen
    {
        public HashSet<Jedinec> Jedinci { get; } = new HashSet<Jedinec>();

        public static Rodokmen NactiZeSouboru(string soubor)
        {
            var rodokmen = new Rodokmen();
            var tabulka = Tabulka.NactiZeSouboru(soubor);
            var slovnik = new Dictionary<string, Jedinec>();
            // The first pass creates every individual, so the second pass can resolve parent ids
            // that appear in later rows.
            foreach(var radek in tabulka.Hodnoty)
            {
                var id = radek[0];
                var jedinec = new Jedinec {Id = id};
                rodokmen.Jedinci.Add(jedinec);
                // Dictionary.Add throws on a repeated id.
                slovnik.Add(jedinec.Id, jedinec);
            }
            foreach(var radek in tabulka.Hodnoty)
            {
                var id = radek[0];
                var jedinec = slovnik[id];
                var idOtce = radek[1];
                // Column 1 is the father and column 2 the mother; "0" or an id with no row leaves
                // the link out.
                if(idOtce != "0" && slovnik.TryGetValue(idOtce, out var otec))
                {
                    jedinec.Rodice.Add(otec);
                    otec.Deti.Add(jedinec);
                }
                var idMatky = radek[2];
                if(idMatky != "0" && slovnik.TryGetValue(idMatky, out var matka))
                {
                    jedinec.Rodice.Add(matka);
                    matka.Deti.Add(jedinec);
                }
            }
            return rodokmen;
        }

        /// <summary>
        /// Removing childless individuals only edits Deti lists, so the second loop never makes
        /// anyone parentless and the first needn't rerun. Afterwards each remaining individual has
        /// both a remaining parent and a remaining child. Example: if A and B are each other's
        /// parent and C is A's child, C is removed and A, B remain.
        /// </summary>
        public void SmazVseKromCyklu()
        {
            while(VymazSirotky()) ;
            while(VymazBezdetne()) ;
        }

        private bool VymazSirotky()
        {
            // ToArray snapshots the matches because the set is changed inside the loop. The return
            // value is true while anything was removed.
            var sirotci = Jedinci.Where(jedinec => jedinec.Rodice.Count == 0).ToArray();
            foreach(var sirotek in sirotci)
            {
                Jedinci.Remove(sirotek);
                foreach(var dite in sirotek.Deti)
                    dite.Rodice.Remove(sirotek);
            }
            return sirotci.Any();
        }

        private bool VymazBezdetne()
        {
            var bezdetni = Jedinci.Where(jedinec => jedinec.Deti.Count == 0).ToArray();
            foreach(var jedinec in bezdetni)
            {
                Jedinci.Remove(jedinec);
                foreach(var rodic in jedinec.Rodice)
                    rodic.Deti.Remove(jedinec);
            }
            return bezdetni.Any();
        }
    }
}

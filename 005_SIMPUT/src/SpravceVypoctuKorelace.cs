/*
 * Measures how well imputation restored the hidden SNPs for one masked genotype. The constructor
 * loads the original and imputed tables and the reference-row and SNP index files that
 * NahodnePromazavani wrote. VypoctiKorelace then pairs rows by position, skips reference animals,
 * and computes one pooled correlation over all remaining animals plus one correlation per animal,
 * restricted to the listed SNP positions. Results are appended, so repeated runs add rows to the
 * same files.
 */
namespace SIMPUT
{

    using Spolecne;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;

    public class SpravceVypoctuKorelace
    {

        private readonly VirtualniTabulka puvodniGenotyp;
        private readonly VirtualniTabulka imputovanyGenotyp;

        /// <summary>
        /// Row indices of reference animals, which are excluded from every correlation.
        /// </summary>
        private readonly HashSet<int> indexyRef;
        /// <summary>
        /// SNP positions that were masked or dropped; only these positions are compared.
        /// </summary>
        private readonly HashSet<int> indexySNP;

        private readonly string souborKorelace;
        private readonly string souborPercentilu;
        private readonly string souborKorelaceJedincu;
        private readonly string souborPercentiluJedincu;


        public SpravceVypoctuKorelace(
            string souborPuvodnihoGenotypu,
            string souborImputovanehoGenotypu,
            string souborIndexuRef,
            string souborIndexuSNP,
            string souborKorelace,
            string souborPercentilu,
            string souborKorelaceJedincu,
            string souborPercentiluJedincu)
        {

            puvodniGenotyp = VirtualniTabulka.NactiZeSouboru(souborPuvodnihoGenotypu);
            imputovanyGenotyp = VirtualniTabulka.NactiZeSouboru(souborImputovanehoGenotypu);

            indexyRef = NactiIndexy(souborIndexuRef);
            indexySNP = NactiIndexy(souborIndexuSNP);

            this.souborKorelace = souborKorelace;
            this.souborPercentilu = souborPercentilu;
            this.souborKorelaceJedincu = souborKorelaceJedincu;
            this.souborPercentiluJedincu = souborPercentiluJedincu;

        }


        private static HashSet<int> NactiIndexy(string souborIndexu)
        {
            return new HashSet<int>(File.ReadAllLines(souborIndexu).Select(int.Parse));
        }

        public void VypoctiKorelace()
        {

            // The iterator is lazy, so each of the two calls below walks the tables again from the
            // first row.
            IEnumerable<(string[] radekPuvodni, string[] radekImputovany)> radkyNereferencnichJedincu = ZiskejRadkyNereferencnichJedincu();
            VypocitejKorelaceSouboru(radkyNereferencnichJedincu);
            VypocitejKorelaceJedincu(radkyNereferencnichJedincu);

        }

        private IEnumerable<(string[], string[])> ZiskejRadkyNereferencnichJedincu()
        {
            int index = 0;
            // Zip pairs rows by position and stops at the shorter table, so both files must list
            // animals in the same order.
            foreach ((string[] radekPuvodni, string[] radekImputovany) in puvodniGenotyp.Hodnoty
                .Zip(imputovanyGenotyp.Hodnoty))
            {

                if (!indexyRef.Contains(index))
                {
                    yield return (radekPuvodni, radekImputovany);
                }

                index++;

            }
        }

        private void VypocitejKorelaceSouboru(IEnumerable<(string[] radekPuvodni, string[] radekImputovany)> radkyNereferencnichJedincu)
        {

            // The values of all non-reference animals are pooled, and the statistics are computed
            // only after every row is added.
            Promenna puvodniRadky = new Promenna();
            Promenna imputovaneRadky = new Promenna();

            foreach ((string[] radekPuvodni, string[] radekImputovany) in radkyNereferencnichJedincu)
            {
                puvodniRadky.PridejHodnoty(radekPuvodni, indexySNP);
                imputovaneRadky.PridejHodnoty(radekImputovany, indexySNP);
            }

            puvodniRadky.VypocitejStatistiky();
            imputovaneRadky.VypocitejStatistiky();

            VypocetKorelace vypocetKorelace = new VypocetKorelace(puvodniRadky, imputovaneRadky);
            vypocetKorelace.Vypocti();

            // One line per call: one value per iteration in each file.
            File.AppendAllLines(souborKorelace, new[] { vypocetKorelace.Korelace.ToString() });
            File.AppendAllLines(souborPercentilu, new[] { vypocetKorelace.Percentil.ToString() });

        }

        private void VypocitejKorelaceJedincu(IEnumerable<(string[] radekPuvodni, string[] radekImputovany)> radkyNereferencnichJedincu)
        {

            List<string> korelace = new List<string>();
            List<string> percentily = new List<string>();
            List<string> nazvyZvirat = new List<string>();

            foreach ((string[] radekPuvodni, string[] radekImputovany) in radkyNereferencnichJedincu)
            {

                // Each animal gets fresh variables, so its correlation uses only its own masked
                // SNPs.
                Promenna puvodniRadky = new Promenna();
                puvodniRadky.PridejHodnoty(radekPuvodni, indexySNP);
                puvodniRadky.VypocitejStatistiky();

                Promenna imputovaneRadky = new Promenna();
                imputovaneRadky.PridejHodnoty(radekImputovany, indexySNP);
                imputovaneRadky.VypocitejStatistiky();

                VypocetKorelace vypocetKorelace = new VypocetKorelace(puvodniRadky, imputovaneRadky);
                vypocetKorelace.Vypocti();

                korelace.Add(vypocetKorelace.Korelace.ToString());
                percentily.Add(vypocetKorelace.Percentil.ToString());
                nazvyZvirat.Add(radekPuvodni[0]);

            }

            string nazvyRadek = string.Join('\t', nazvyZvirat);

            // The header of animal names is written only when the file is first created. Every
            // later call adds one tab-separated row below it.
            if (!File.Exists(souborKorelaceJedincu))
            {
                File.AppendAllLines(souborKorelaceJedincu, new[] { nazvyRadek });
            }
            File.AppendAllLines(souborKorelaceJedincu, new[] { string.Join('\t', korelace) });

            if (!File.Exists(souborPercentiluJedincu))
            {
                File.AppendAllLines(souborPercentiluJedincu, new[] { nazvyRadek });
            }
            File.AppendAllLines(souborPercentiluJedincu, new[] { string.Join('\t', percentily) });
        }

    }

}

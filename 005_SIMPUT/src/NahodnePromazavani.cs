/*
 * Builds test genotypes for imputation by hiding SNP calls in animals outside a reference group.
 * Proved picks one or more reference groups and one or more SNP sets, each from a count, a
 * percentage or a file. It writes their sorted zero-based indices to files, then writes one
 * genotype file for every pairing of a reference group with an SNP set. All steps share one loaded
 * table and one random selector, and the table is never changed in place, so every pairing starts
 * from the same data.
 */
namespace SIMPUT
{

    using Spolecne;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Text;

    public class NahodnePromazavani
    {

        /// <summary>
        /// The index templates take one part and the genotype template takes the reference part as
        /// {0} and the SNP part as {1}. A part is the percentage or count used, or "FromFile". For
        /// example, reference percentages [10, 20] with SNP percentages [5] give two IndexRef
        /// files, one IndexSNP file and the genotype files 10_5 and 20_5.
        /// </summary>
        public static void Proved(
            string cestaKPuvodnimuGenotypu,
            string cestaKCelkovemuSeznamuSnp,
            string sablonaCestyIndexRef,
            string sablonaCestyIndexSNP,
            string sablonaCestyGenotypu,

            string souborReferencniPopulace,
            int[] procentaReferencniPopulace,
            int[] poctyReferencnichZvirat,

            string souborSnpKeSmazani,
            int[] procentaSnpKeSmazani,

            int? seed = null)
        {

            // One selector built from the optional seed serves every draw below: the reference
            // groups first, then the SNP sets.
            VyberNahodnychPrvku vyberNahodnychPrvku = new VyberNahodnychPrvku(seed);

            // Counts win over percentages given beside them, for the sets and the file names alike.
            if (poctyReferencnichZvirat != null)
            {
                procentaReferencniPopulace = null;
            }

            // One slot per percentage or count, or a single slot for the group read from the file.
            HashSet<int>[] indexyReferencnichZvirat = new HashSet<int>[procentaReferencniPopulace?.Length ?? poctyReferencnichZvirat?.Length ?? 1];
            HashSet<int>[] indexyPromazanychSnp = new HashSet<int>[procentaSnpKeSmazani?.Length ?? 1];

            Tabulka puvodniGenotyp = Tabulka.NactiZeSouboru(cestaKPuvodnimuGenotypu);

            for (int i = 0; i < indexyReferencnichZvirat.Length; i++)
            {

                // The nulls left by the conditional indexing decide which branch
                // ZiskejReferencniSkupinu takes.
                int[] indexyReference = ZiskejReferencniSkupinu(puvodniGenotyp, vyberNahodnychPrvku, souborReferencniPopulace, procentaReferencniPopulace?[i], poctyReferencnichZvirat?[i]);
                indexyReferencnichZvirat[i] = new HashSet<int>(indexyReference);

                string[] indexyZvirat = indexyReference
                    .OrderBy(prvek => prvek)
                    .Select(prvek => $"{prvek}")
                    .ToArray();

                File.WriteAllLines(
                    String.Format(
                        sablonaCestyIndexRef,
                        ZiskejCastCesty(procentaReferencniPopulace ?? poctyReferencnichZvirat, i)),
                    indexyZvirat);

            }

            // True only when neither SNP percentages nor an SNP file is given. Then the SNP set
            // comes from the whole SNP list, and those SNPs are later dropped from calls instead
            // of masked.
            bool promazavajCelouSkupinu = procentaSnpKeSmazani == null && souborSnpKeSmazani == null;
            Tabulka celkovySeznamSnp = promazavajCelouSkupinu
                ? Tabulka.NactiZeSouboru(cestaKCelkovemuSeznamuSnp)
                : null;

            for (int i = 0; i < indexyPromazanychSnp.Length; i++)
            {

                int[] indexySnpKeSmazani = ZiskejJednySnpKeSmazani(puvodniGenotyp, celkovySeznamSnp, vyberNahodnychPrvku, souborSnpKeSmazani, procentaSnpKeSmazani?[i]);
                indexyPromazanychSnp[i] = new HashSet<int>(indexySnpKeSmazani);

                string[] serazeneIndexySnpSmazanych = indexySnpKeSmazani
                    .OrderBy(prvek => prvek)
                    .Select(prvek => $"{prvek}")
                    .ToArray();

                File.WriteAllLines(
                    String.Format(
                        sablonaCestyIndexSNP,
                        ZiskejCastCesty(procentaSnpKeSmazani, i)),
                    serazeneIndexySnpSmazanych);

            }

            for (int i = 0; i < indexyReferencnichZvirat.Length; i++)
            {
                for (int j = 0; j < indexyPromazanychSnp.Length; j++)
                {

                    Tabulka upravenyGenotyp = UpravGenotyp(puvodniGenotyp, indexyReferencnichZvirat[i], indexyPromazanychSnp[j], promazavajCelouSkupinu);

                    string upravenaCesta = String.Format(
                        sablonaCestyGenotypu,
                        ZiskejCastCesty(procentaReferencniPopulace ?? poctyReferencnichZvirat, i),
                        ZiskejCastCesty(procentaSnpKeSmazani, j));

                    upravenyGenotyp.ZapisDoSouboru(upravenaCesta);

                }
            }

        }

        /// <summary>
        /// With [10, 25] and index 1 this gives "25". A null array, which means the file variant,
        /// gives "FromFile".
        /// </summary>
        private static string ZiskejCastCesty(int[] procenta, int index)
        {
            return procenta?[index].ToString() ?? "FromFile";
        }

        /// <summary>
        /// Returns zero-based row indices in table order. A count is checked before a percentage.
        /// Otherwise names from the file, one per line, are matched against column 0 of each row.
        /// Names absent from the table are ignored, and repeated names count once.
        /// </summary>
        private static int[] ZiskejReferencniSkupinu(
            Tabulka genotyp,
            VyberNahodnychPrvku vyberNahodnychPrvku,
            string souborReferencniPopulace,
            int? procentoReferencniPopulace,
            int? pocetReferencnichZvirat)
        {

            if (pocetReferencnichZvirat != null)
            {
                return vyberNahodnychPrvku.VyberPocet(genotyp.Hodnoty, pocetReferencnichZvirat.Value);
            }
            else if (procentoReferencniPopulace != null)
            {
                return vyberNahodnychPrvku.VyberProcento(genotyp.Hodnoty, procentoReferencniPopulace.Value);
            }
            else
            {

                HashSet<string> nazvyReferencnichZvirat = new HashSet<string>(
                    File.ReadAllLines(souborReferencniPopulace));

                return genotyp.Hodnoty
                    .Select((radek, index) => (radek[0], index))
                    .Where(dvojce => nazvyReferencnichZvirat.Contains(dvojce.Item1))
                    .Select(dvojce => dvojce.index)
                    .ToArray();

            }
        }

        private static int[] ZiskejJednySnpKeSmazani(
            Tabulka genotyp,
            Tabulka celkovySeznamSnp,
            VyberNahodnychPrvku vyberNahodnychPrvku,
            string souborSnpKeSmazani,
            int? procentoSnpKeSmazani)
        {

            // The checks run in order: the whole SNP list if it was loaded, then a percentage,
            // then the file.
            if (celkovySeznamSnp != null)
            {
                // Column 3 is a one-based position, so a value of 1 becomes index 0. Which rows
                // remain depends on the Chip2 test given to OdstranRadkyPodleSloupce.
                return celkovySeznamSnp
                    .OdstranRadkyPodleSloupce("Chip2", chip2 => chip2 != "0")
                    .Hodnoty
                    .Select(radek => int.Parse(radek[3]) - 1)
                    .ToArray();
            }
            else if (procentoSnpKeSmazani != null)
            {
                // Positions are drawn from the characters of the first row's call, so its length
                // stands for every row.
                return vyberNahodnychPrvku.VyberProcento(ZiskejCallPrvnihoRadku(genotyp), procentoSnpKeSmazani.Value);
            }
            else
            {
                // File numbers are used unshifted, so they must already be zero-based. A
                // non-numeric line makes int.Parse throw.
                return File.ReadAllLines(souborSnpKeSmazani)
                    .Select(int.Parse)
                    .ToArray();
            }
        }

        private static char[] ZiskejCallPrvnihoRadku(Tabulka genotyp)
        {
            return genotyp.Hodnoty[0][2].ToCharArray();
        }

        /// <summary>
        /// Reference rows pass through as the same arrays, and the header is shared.
        /// </summary>
        private static Tabulka UpravGenotyp(
            Tabulka genotyp,
            HashSet<int> referencniSkupina,
            HashSet<int> snpKeSmazani,
            bool imputujMezicipove)
        {
            return new Tabulka(
                genotyp.Hlavicka,
                genotyp.Hodnoty.Select(
                    (radek, index) =>
                        referencniSkupina.Contains(index)
                            ? radek
                            : UpravRadek(radek, snpKeSmazani, imputujMezicipove)
                ).ToArray());
        }

        private static string[] UpravRadek(
            string[] radek,
            HashSet<int> snpKeSmazani,
            bool imputujMezicipove)
        {

            // The copy keeps the shared original table intact for the next pairing.
            string[] upraveny = radek.ToArray();

            if (imputujMezicipove)
            {
                upraveny[1] = "2";
            }

            upraveny[2] = UpravCall(radek[2], snpKeSmazani, imputujMezicipove);

            return upraveny;

        }

        /// <summary>
        /// Kept positions copy their character. Positions in the set become '5', or are left out in
        /// the whole-list variant. For example, "0122" with {1, 3} gives "0525" or "02". Set
        /// members beyond the call's length have no effect.
        /// </summary>
        private static string UpravCall(
            string puvodniCall,
            HashSet<int> snpKeSmazani,
            bool imputujMezicipove)
        {

            StringBuilder upraveny = new StringBuilder();

            for (int i = 0; i < puvodniCall.Length; i++)
            {
                if (!snpKeSmazani.Contains(i))
                {
                    upraveny.Append(puvodniCall[i]);
                }
                else if (!imputujMezicipove)
                {
                    upraveny.Append('5');
                }
            }

            return upraveny.ToString();

        }

    }

}

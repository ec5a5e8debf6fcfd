/*
 * Tests SIMPUT end to end and in parts. NahodnePromazavani chooses reference animals and SNPs to
 * mask, writes their indices and a masked genotype file. The whole program then has the FImpute
 * program fill the masked calls and scores them against the originals as correlations and
 * percentiles. Promenna and VypocetKorelace are checked directly on two short call strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SIMPUT;
using Spolecne;
using Xunit;

namespace Testy
{
    public class SimputTesty : Zaklad
    {
        /// <summary>
        /// Four animals on chip 1 with identical calls over ten SNPs.
        /// </summary>
        private const string GenotypZpxSNP = "ID\tChip\tCall...\nZ1\t1\t0120120120\nZ2\t1\t0120120120\nZ3\t1\t0120120120\nZ4\t1\t0120120120\n";

        /// <summary>
        /// SNP i lies on chromosome 1 at position i+1 and is (i+1)-th on chip 1, with its chip 2
        /// place taken from chip2; "0" means chip 2 lacks it.
        /// </summary>
        private static string Mapa(params string[] chip2)
            => "SNP_ID\tChr\tPos\tChip1\tChip2\n" + string.Concat(chip2.Select((poradi, i) => $"s{i}\t1\t{i + 1}\t{i + 1}\t{poradi}\n"));

        private static int[] NactiIndexy(string soubor) => File.ReadAllLines(soubor).Select(int.Parse).ToArray();

        [Fact]
        public void ImputujePromazaneGenotypyAZapiseKorelace()
        {
            Zapis("genotyp.txt", GenotypZpxSNP);
            Zapis("celkovySeznamSNP.txt", Mapa("1", "2", "3", "4", "5", "6", "7", "8", "9", "10"));
            // SIMPUT must set genotype_file and output_folder itself, as genotypes_imp.txt is
            // later read from genotyp_50_50.
            Zapis("sablona.ctr", $"title=\"test\";\ngenotype_file=\"TODO\";\nsnp_info_file=\"{Cesta("celkovySeznamSNP.txt")}\";\noutput_folder=\"TODO\";\n");
            string parametry = Zapis("params.xml", "<p><variantaVyberuReferencniPopulace>Procenta</variantaVyberuReferencniPopulace>" +
                "<souborReferencniPopulace>nic.txt</souborReferencniPopulace><procentaReferencniPopulace>50</procentaReferencniPopulace>" +
                "<poctyReferencnichZvirat>1</poctyReferencnichZvirat><variantaMaskovaniSnp>ProcentaKeSmazani</variantaMaskovaniSnp>" +
                "<souborSnpKeSmazani>nic.txt</souborSnpKeSmazani><procentaSnpKeSmazani>50</procentaSnpKeSmazani><pocetIteraci>1</pocetIteraci>" +
                $"<cestaKSouborum>{Slozka}</cestaKSouborum><cestaKFImpute>{Path.Combine(AppContext.BaseDirectory, "FImpute")}</cestaKFImpute>" +
                "<nazevParametrovehoSouboruFImpute>sablona.ctr</nazevParametrovehoSouboruFImpute></p>");

            Spust("SIMPUT", "SIMPUT.Program", parametry);

            int[] reference = NactiIndexy(Cesta("IndexRef_50.txt"));
            int[] snp = NactiIndexy(Cesta("IndexSNP_50.txt"));
            // Fifty percent of 4 animals gives 2 references and fifty percent of 10 SNPs gives 5.
            Assert.Equal(2, reference.Length);
            Assert.Equal(5, snp.Length);
            string[] promazany = File.ReadAllLines(Cesta("genotyp_50_50.txt"));
            for (int zvire = 0; zvire < 4; zvire++)
            {
                // Reference animals keep every call; the others have each masked SNP written as 5.
                string call = reference.Contains(zvire)
                    ? "0120120120"
                    : new string("0120120120".Select((genotyp, i) => snp.Contains(i) ? '5' : genotyp).ToArray());
                Assert.Equal($"Z{zvire + 1}\t1\t{call}", promazany[zvire + 1]);
            }
            // Each SNP has a single call over all animals, so the most common call restores the
            // original genotype exactly.
            Assert.Equal(GenotypZpxSNP, Precti("genotyp_50_50", "genotypes_imp.txt"));

            // Every animal has the same calls, so the most common genotype restores each one.
            Assert.Equal(1.0, double.Parse(File.ReadAllText(Cesta("korelace", "korelace_50_50.txt"))), 9);
            Assert.Equal("1\n", Precti("percentily", "percentil_50_50.txt"));
            string neReferencni = string.Join("\t", Enumerable.Range(0, 4).Where(zvire => !reference.Contains(zvire)).Select(zvire => $"Z{zvire + 1}"));
            // Header names the non-reference animals in file order, followed by one percentile per
            // animal.
            Assert.Equal($"{neReferencni}\n1\t1\n", Precti("percentily", "percentily_jedincu_50_50.txt"));
            string[] korelaceJedincu = File.ReadAllLines(Cesta("korelace", "korelace_jedincu_50_50.txt"));
            Assert.Equal(neReferencni, korelaceJedincu[0]);
            Assert.All(korelaceJedincu[1].Split('\t'), korelace => Assert.Equal(1.0, double.Parse(korelace), 9));
        }

        /// <summary>
        /// The map leaves SNPs 1, 3 and 7 off chip 2; {0} and {1} in the output names receive the
        /// reference and SNP choices.
        /// </summary>
        private void Promaz(string souborReferencniPopulace, int[] procentaReferencniPopulace, int[] poctyReferencnichZvirat, string souborSnpKeSmazani)
            => NahodnePromazavani.Proved(Zapis("genotyp.txt", GenotypZpxSNP), Zapis("celkovySeznamSNP.txt", Mapa("1", "0", "2", "0", "3", "4", "5", "0", "6", "7")),
                Cesta("IndexRef_{0}.txt"), Cesta("IndexSNP_{0}.txt"), Cesta("genotyp_{0}_{1}.txt"),
                souborReferencniPopulace, procentaReferencniPopulace, poctyReferencnichZvirat, souborSnpKeSmazani, null);

        [Fact]
        public void SnpZeSouboruPrepiseNa5MimoReferencniZvirata()
        {
            // Counts win over percentages given beside them, in the choice and in the file names.
            Promaz(null, new[] { 50, 25 }, new[] { 1 }, Zapis("snp.txt", "9\n0\n4\n"));

            int reference = Assert.Single(NactiIndexy(Cesta("IndexRef_1.txt")));
            // Indices are written sorted, whatever order the file lists them in.
            Assert.Equal(new[] { 0, 4, 9 }, NactiIndexy(Cesta("IndexSNP_FromFile.txt")));
            // Masking places 0, 4 and 9 of 0120120120 gives 5120520125.
            Assert.Equal(new[] { "ID\tChip\tCall..." }.Concat(Enumerable.Range(0, 4)
                    .Select(zvire => $"Z{zvire + 1}\t1\t" + (zvire == reference ? "0120120120" : "5120520125"))),
                File.ReadAllLines(Cesta("genotyp_1_FromFile.txt")));
        }

        [Fact]
        public void CelaSkupinaOdstraniSnpChybejiciNaCipu2()
        {
            // Z3 is the reference from the file; no SNP file, percentages or counts are given.
            Promaz(Zapis("reference.txt", "Z3\n"), null, null, null);

            Assert.Equal(new[] { 2 }, NactiIndexy(Cesta("IndexRef_FromFile.txt")));
            // With no SNP choice, the SNPs chip 2 lacks (1, 3 and 7) are the ones masked.
            Assert.Equal(new[] { 1, 3, 7 }, NactiIndexy(Cesta("IndexSNP_FromFile.txt")));
            // Non-reference animals move to chip 2 and lose calls 1, 3 and 7, so 0120120120
            // becomes 0212020.
            Assert.Equal("ID\tChip\tCall...\nZ1\t2\t0212020\nZ2\t2\t0212020\nZ3\t1\t0120120120\nZ4\t2\t0212020\n", Precti("genotyp_FromFile_FromFile.txt"));
        }

        [Fact]
        public void KorelaceAShodaZVybranychSnp()
        {
            // Index 3 is left out; it holds the 5 in x.
            var indexySnp = new HashSet<int> { 0, 1, 2, 4 };
            var x = new Promenna();
            x.PridejHodnoty(new[] { "Z1", "1", "01252" }, indexySnp);
            x.VypocitejStatistiky();
            var y = new Promenna();
            y.PridejHodnoty(new[] { "Z1", "1", "01102" }, indexySnp);
            y.VypocitejStatistiky();

            var vypocet = new VypocetKorelace(x, y);
            vypocet.Vypocti();

            // x = 0,1,2,2 and y = 0,1,1,2: covariance 2/3, variances 2.75/3 and 2/3.
            Assert.Equal(4, vypocet.PocetSNP);
            Assert.Equal(2.0 / 3, vypocet.Kovariance, 12);
            Assert.Equal(2 / Math.Sqrt(2.75 * 2), vypocet.Korelace, 12);
            // Three of the four selected calls match, as only the third differs.
            Assert.Equal(0.75, vypocet.Percentil, 12);
        }
    }
}

/*
 * Runs KontrolaVstupuPxSNP over a folder of genotype files that are each valid or broken in one or
 * two ways, then reads back ok_vstupy.txt and chybne_vstupy.txt. The good file must appear alone
 * and numbered, and each broken file must carry exactly the expected reasons. NactiChyby turns the
 * error file into a map from path to reasons, so the checks hold whatever order the folder is
 * listed in. One faulty file sits in a subfolder, so the folder must be searched recursively for
 * it to be counted.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Testy
{
    public class KontrolaVstupuTesty : Zaklad
    {
        private const string Hlavicka = "SNP Name\tSample ID\tAllele1 - AB\tAllele2 - AB\tChr\tPosition";

        [Fact]
        public void RozdeliSouboryNaDobreAChybneSDuvody()
        {
            // The second row is on chromosome X, which the test expects to pass as a valid
            // location.
            string dobry = ZapisGenotyp("genotypy/dobry.txt", "ChipA.bpm", Hlavicka, "s1\tZ1\tA\tB\t1\t100", "s2\tZ1\tB\tB\tX\t5");
            string bezData = Zapis("genotypy/bez_data.txt", $"[Header]\nContent\t\tChipA.bpm\n{Hlavicka}\ns1\tZ1\tA\tB\t1\t100\n");
            // Chromosome 30 is just outside 0-29, X, Y; the first data row is valid, so the reason
            // must name row 2, counting data rows from 1 below the header.
            string spatnyChromozom = ZapisGenotyp("genotypy/podslozka/spatny_chr.txt", "ChipA.bpm", Hlavicka, "s1\tZ1\tA\tB\t1\t100", "s2\tZ1\tA\tB\t30\t7");
            string spatnaPozice = ZapisGenotyp("genotypy/spatna_pozice.txt", "ChipA.bpm", Hlavicka, "s1\tZ1\tA\tB\t1\tsto");
            // Top instead of AB allele columns and no Chr or Position: both reasons are expected,
            // AB first.
            string bezSloupcu = ZapisGenotyp("genotypy/bez_sloupcu.txt", "ChipA.bpm", "SNP Name\tSample ID\tAllele1 - Top\tAllele2 - Top", "s1\tZ1\tA\tG");
            // A [Data] line but no Content line, so the file has no chip name.
            string bezCipu = Zapis("genotypy/bez_cipu.txt", $"[Header]\n[Data]\n{Hlavicka}\ns1\tZ1\tA\tB\t1\t100\n");
            string parametry = Zapis("params.xml",
                $"<p><cestaKeSlozceVstupnichGenotypu>{Cesta("genotypy")}</cestaKeSlozceVstupnichGenotypu><cestaKeSlozceVystupu>{Cesta("vystup")}</cestaKeSlozceVystupu></p>");

            Spust("KontrolaVstupuPxSNP", "KontrolaVstupuPxSNP.ProgramKontrolaVstupuPxSNP", parametry);

            Assert.Equal("1. " + dobry + "\n", Precti("vystup", "ok_vstupy.txt"));
            var chyby = NactiChyby(Precti("vystup", "chybne_vstupy.txt"));
            // Five of the six files are expected to fail.
            Assert.Equal(5, chyby.Count);
            Assert.Equal(new[] { "Chybi radek [Data]!" }, chyby[bezData]);
            Assert.Equal(new[] { "Neplatne umisteni SNP na radku 2 - pozice neni cislo nebo chromozom neni z mnoziny { 0-29, X, Y }." }, chyby[spatnyChromozom]);
            Assert.Equal(new[] { "Neplatne umisteni SNP na radku 1 - pozice neni cislo nebo chromozom neni z mnoziny { 0-29, X, Y }." }, chyby[spatnaPozice]);
            Assert.Equal(new[] { "Chybi sloupce alely AB!", "Chybi sloupce chromozom a pozice!" }, chyby[bezSloupcu]);
            Assert.Equal(new[] { "Chybi nazev cipu!" }, chyby[bezCipu]);
        }

        /// <summary>
        /// Each faulty file is a numbered line with its path followed by "- reason" lines; the
        /// numbers follow the order the folder is listed in.
        /// </summary>
        private static Dictionary<string, List<string>> NactiChyby(string obsah)
        {
            var chyby = new Dictionary<string, List<string>>();
            List<string> duvody = null;
            foreach (string radek in obsah.Split('\n', System.StringSplitOptions.RemoveEmptyEntries))
            {
                if (radek.StartsWith("- "))
                {
                    duvody.Add(radek[2..]);
                }
                else
                {
                    duvody = new List<string>();
                    // Keeps the path after the first ". ", so "3. /tmp/x.txt" gives "/tmp/x.txt";
                    // a path listed twice would make Add throw.
                    chyby.Add(radek[(radek.IndexOf(". ") + 2)..], duvody);
                }
            }
            return chyby;
        }
    }
}

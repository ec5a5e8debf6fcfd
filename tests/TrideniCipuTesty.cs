/*
 * Runs TrideniCipu, which copies each genotype file into a folder named after its chip and writes
 * a per-chip count to vystup.txt. Two files with one name on one chip must both survive, and a
 * non-empty output folder must stop the run with nothing written.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Testy
{
    public class TrideniCipuTesty : Zaklad
    {
        private string ZapisParametry()
            => Zapis("params.xml", $"<p><cestaDoSlozkyVstupu>{Cesta("vstup")}</cestaDoSlozkyVstupu><cestaDoSlozkyVystupu>{Cesta("vystup")}</cestaDoSlozkyVystupu></p>");

        [Fact]
        public void RoztridiSouboryDoSlozekPodleCipu()
        {
            const string hlavicka = "SNP Name\tSample ID\tAllele1 - AB\tAllele2 - AB";
            string a = ZapisGenotyp("vstup/a.txt", "ChipA.bpm", hlavicka, "s1\tZ1\tA\tB");
            string znovuA = ZapisGenotyp("vstup/farma/a.txt", "ChipA.bpm", hlavicka, "s1\tZ2\tA\tA");
            // The chip name contains a space, yet the expected folder is ChipB.bpm without it.
            string b = ZapisGenotyp("vstup/b.txt", "Chip B.bpm", hlavicka, "s1\tY1\tB\tB");
            // No Content line, so the file goes to BezNazvuCipu.
            string bezNazvu = Zapis("vstup/c.txt", "[Header]\n[Data]\n");

            Spust("TrideniCipu", "TrideniCipu.ProgramTrideniCipu", ZapisParametry());

            // The second a.txt on ChipA gets "(1)" before its extension, and the log vystup.txt is
            // written into the output folder.
            Assert.Equal(new[] { "ChipA.bpm/a(1).txt", "ChipA.bpm/a.txt", "ChipB.bpm/b.txt", "BezNazvuCipu/c.txt", "vystup.txt" }.OrderBy(f => f),
                Directory.GetFiles(Cesta("vystup"), "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(Cesta("vystup"), f)).OrderBy(f => f));
            // Which copy gets the "(1)" name is not fixed, so contents are compared as sorted
            // pairs.
            Assert.Equal(new[] { File.ReadAllText(a), File.ReadAllText(znovuA) }.OrderBy(f => f),
                new[] { Precti("vystup", "ChipA.bpm", "a.txt"), Precti("vystup", "ChipA.bpm", "a(1).txt") }.OrderBy(f => f));
            Assert.Equal(File.ReadAllText(b), Precti("vystup", "ChipB.bpm", "b.txt"));
            Assert.Equal(File.ReadAllText(bezNazvu), Precti("vystup", "BezNazvuCipu", "c.txt"));
            // Lines are expected in order of chip name.
            Assert.Equal("Cip 'BezNazvuCipu': 1 souboru\nCip 'ChipA.bpm': 2 souboru\nCip 'ChipB.bpm': 1 souboru\nHotovo\n", Precti("vystup", "vystup.txt"));
        }

        [Fact]
        public void OdmitneNeprazdnouVystupniSlozku()
        {
            ZapisGenotyp("vstup/a.txt", "ChipA.bpm", "SNP Name\tSample ID\tAllele1 - AB\tAllele2 - AB", "s1\tZ1\tA\tB");
            Zapis("vystup/stary.txt", "");

            // The error is printed rather than thrown, and the old file must remain the only one
            // in the folder.
            Assert.Contains("Chyba - vystupni slozka neni prazdna.", Spust("TrideniCipu", "TrideniCipu.ProgramTrideniCipu", ZapisParametry()));
            Assert.Equal(new[] { Cesta("vystup", "stary.txt") }, Directory.GetFiles(Cesta("vystup"), "*", SearchOption.AllDirectories));
        }
    }
}

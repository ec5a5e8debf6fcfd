/*
 * Runs PripojeniPozicSNP, which looks up each SNP by name in pozice.txt and writes every genotype
 * file into the output folder with Chr and Position filled in. A file without [Data] must stop the
 * run with an exception.
 */
using System;
using Xunit;

namespace Testy
{
    public class PripojeniPozicTesty : Zaklad
    {
        private string ZapisParametry()
        {
            // s1 maps to chromosome 1 at 100 and s2 to 2 at 50; s9 is deliberately left out.
            Zapis("pozice.txt", "SNP Name\tChr\tPosition\ns1\t1\t100\ns2\t2\t50\n");
            return Zapis("params.xml", $"<p><cestaKeSlozceVstupnichGenotypu>{Cesta("genotypy")}</cestaKeSlozceVstupnichGenotypu>" +
                $"<cestaKSouboruSPozicemi>{Cesta("pozice.txt")}</cestaKSouboruSPozicemi><cestaKeSlozceVystupu>{Cesta("vystup")}</cestaKeSlozceVystupu></p>");
        }

        [Fact]
        public void PridaNeboVyplniChromozomAPozici()
        {
            ZapisGenotyp("genotypy/bez_pozic.txt", "ChipB.bpm", "SNP Name\tSample ID\tAllele1 - AB\tAllele2 - AB",
                "s1\tY1\tA\tB", "s2\tY1\tB\tB", "s9\tY1\tA\tA");
            ZapisGenotyp("genotypy/farma/s_pozicemi.txt", "ChipA.bpm", "SNP Name\tSample ID\tAllele1 - AB\tAllele2 - AB\tChr\tPosition",
                "s2\tZ1\tA\tB\t7\t7");

            Spust("PripojeniPozicSNP", "PripojeniPozicSNP.Program", ZapisParametry());

            const string hlavicka = "SNP Name\tSample ID\tAllele1 - AB\tAllele2 - AB\tChr\tPosition";
            // An SNP missing from pozice.txt gets 0 and 0, and the output keeps only the file
            // name, dropping the farma subfolder.
            Assert.Equal(Genotyp("ChipB.bpm", hlavicka, "s1\tY1\tA\tB\t1\t100", "s2\tY1\tB\tB\t2\t50", "s9\tY1\tA\tA\t0\t0"),
                Precti("vystup", "bez_pozic.txt"));
            // The file's own 7 and 7 are replaced by the values from pozice.txt.
            Assert.Equal(Genotyp("ChipA.bpm", hlavicka, "s2\tZ1\tA\tB\t2\t50"), Precti("vystup", "s_pozicemi.txt"));
        }

        [Fact]
        public void SouborBezRadkuDataZastaviBeh()
        {
            Zapis("genotypy/bez_data.txt", "[Header]\nContent\t\tChipA.bpm\n");

            // Spust rethrows the inner exception, so the program's own Exception reaches
            // Assert.Throws unwrapped.
            var chyba = Assert.Throws<Exception>(() => Spust("PripojeniPozicSNP", "PripojeniPozicSNP.Program", ZapisParametry()));
            Assert.Contains("neobsahuje hlavicku", chyba.Message);
        }
    }
}

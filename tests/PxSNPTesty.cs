/*
 * Calls ProgramPxSNP.Run directly on two chips and checks every file it writes. ChipA carries Chr
 * and Position, while ChipB has none and names its sample column Sample Name. The merged map and
 * FImpute genotype keep only SNPs with one autosomal position, and SNPs sharing a position are
 * reported separately.
 */
using System.IO;
using System.Linq;
using PxSNP;
using Xunit;

namespace Testy
{
    public class PxSNPTesty : Zaklad
    {
        /// <summary>
        /// Path of ChipA's file, set by ZapisGenotypy and written as the only entry of
        /// ok_vstupy.txt.
        /// </summary>
        private string cipA;

        private void ZapisGenotypy()
        {
            // s4 lies on X, which the FImpute input leaves out; s6 and s7 share one position.
            cipA = ZapisGenotyp("genotypy/a.txt", "ChipA.bpm", "SNP Name\tSample ID\tAllele1 - AB\tAllele2 - AB\tChr\tPosition",
                "s3\tZ2\tA\tA\t2\t50", "s1\tZ2\tA\tB\t1\t100", "s2\tZ2\tB\tB\t1\t200", "s4\tZ2\tA\tA\tX\t10", "s6\tZ2\tA\tA\t3\t70", "s7\tZ2\tA\tA\t3\t70",
                "s1\tZ1\tB\tB\t1\t100", "s2\tZ1\t-\t-\t1\t200", "s3\tZ1\tA\tB\t2\t50", "s4\tZ1\tA\tA\tX\t10", "s6\tZ1\tA\tA\t3\t70", "s7\tZ1\tA\tA\t3\t70");
            // Without Chr and Position; s5 is on no chip that has them.
            ZapisGenotyp("genotypy/b/b.txt", "ChipB.bpm", "SNP Name\tSample Name\tAllele1 - AB\tAllele2 - AB",
                "s1\tY1\tA\tA", "s3\tY1\tB\tA", "s5\tY1\tB\tB");
        }

        private string ZapisParametry(bool pouzijOKVstupy)
            => Zapis("params.xml", $"<p><cestaKeSlozceVstupnichGenotypu>{Cesta("genotypy")}</cestaKeSlozceVstupnichGenotypu>" +
                $"<pouzijOKVstupy>{pouzijOKVstupy}</pouzijOKVstupy><cestaKSeznamuOKVstupu>{Cesta("ok_vstupy.txt")}</cestaKSeznamuOKVstupu>" +
                $"<cestaKeSlozceVystupu>{Cesta("vystup")}</cestaKeSlozceVystupu></p>");

        [Fact]
        public void PripraviPrehledMapuAVstupProFImpute()
        {
            ZapisGenotypy();

            ProgramPxSNP.Run(ZapisParametry(false));

            // ChipA has 6 SNPs over 2 animals and ChipB 3 SNPs over 1 animal.
            Assert.Equal("Nazev cipu\tPocet SNP\tPocet zvirat\nChipA.bpm\t6\t2\nChipB.bpm\t3\t1\n", Precti("vystup", "prehled_o_cipech.txt"));
            Assert.Equal(new[] { "s1\t1\t100", "s2\t1\t200", "s3\t2\t50", "s4\tX\t10", "s6\t3\t70", "s7\t3\t70" },
                File.ReadAllLines(Cesta("vystup", "seznam_snp.txt")).Skip(1).OrderBy(radek => radek));
            // s6 and s7 share 3/70, so both are dropped into this file with their places on ChipA
            // (4 and 5) and 0 for ChipB.
            Assert.Equal("SNP_ID\tChr\tPos\tChip1\tChip2\ns6\t3\t70\t4\t0\ns7\t3\t70\t5\t0\n", Precti("vystup", "problemoveSNP.txt"));
            // Only s1-s3 remain: s4 is on X, s6 and s7 clash, and s5 has no position. Chip columns
            // give each SNP's 1-based place, so s3 is third on ChipA and second on ChipB.
            Assert.Equal("SNP_ID\tChr\tPos\tChip1\tChip2\ns1\t1\t100\t1\t1\ns2\t1\t200\t2\t0\ns3\t2\t50\t3\t2\n", Precti("vystup", "celkovySeznamSNP.txt"));
            // Calls follow map order with AA=0, AB=1, BB=2 and '-' as 5: Z2 has s1 AB, s2 BB, s3
            // AA, giving 120, while Y1 on chip 2 has s1 AA and s3 BA, giving 01.
            Assert.Equal("ID\tChip\tCall...\nY1\t2\t01\nZ1\t1\t251\nZ2\t1\t120\n", Precti("vystup", "genotyp.txt"));
            // Each animal's SNP count is the length of its call string.
            Assert.Equal("ID\tChip\tPocet SNP\nY1\t2\t2\nZ1\t1\t3\nZ2\t1\t3\n", Precti("vystup", "prehledZvirat.txt"));
        }

        [Fact]
        public void SeznamOKVstupuOmeziSoubory()
        {
            ZapisGenotypy();
            // Written in the numbered form that KontrolaVstupuPxSNP produces.
            Zapis("ok_vstupy.txt", $"1. {cipA}\n");

            ProgramPxSNP.Run(ZapisParametry(true));

            // With pouzijOKVstupy set, ChipB's file is never read.
            Assert.Equal("Nazev cipu\tPocet SNP\tPocet zvirat\nChipA.bpm\t6\t2\n", Precti("vystup", "prehled_o_cipech.txt"));
        }
    }
}

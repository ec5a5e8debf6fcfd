/*
 * Runs ZpetnyPrevod with both conversions on, turning a call-string genotype and its map back into
 * the one-row-per-SNP AB layout. It also writes a BLUPf90 genotype and SNP list.
 */
using Xunit;

namespace Testy
{
    public class ZpetnyPrevodTesty : Zaklad
    {
        [Fact]
        public void PrevedeGenotypNaPuvodniFormatIProBLUPf90()
        {
            // Z1's fourth call is 5, a missing genotype.
            Zapis("genotyp.txt", "ID\tChip\tCall...\nZ1\t1\t0125\nZ2\t1\t2210\n");
            Zapis("mapa.txt", "SNP_ID\tChr\tPos\tChip1\tChip2\nARS-1\t1\t100\t1\t1\ns2\t1\t200\t2\t0\ns3\t2\t50\t3\t2\ns4\t3\t70\t4\t0\n");
            string parametry = Zapis("params.xml", $"<p><cestaKeGenotypu>{Cesta("genotyp.txt")}</cestaKeGenotypu><cestaKMapovemuSouboru>{Cesta("mapa.txt")}</cestaKMapovemuSouboru>" +
                $"<cestaKeSlozceVystupu>{Cesta("vystup")}</cestaKeSlozceVystupu><prevedNaPuvodniFormat>true</prevedNaPuvodniFormat><prevedNaFormatProBLUPf90>true</prevedNaFormatProBLUPf90></p>");

            Spust("ZpetnyPrevod", "ZpetnyPrevod.ProgramZpetnyPrevod", parametry);

            // Rows run animal by animal in map order; 0, 1 and 2 become A A, A B and B B, and 5
            // becomes two dots, as for Z1 at s4.
            Assert.Equal("Sample ID\tSNP Name\tChr\tPosition\tAllele1 - AB\tAllele2 - AB\n" +
                "Z1\tARS-1\t1\t100\tA\tA\nZ1\ts2\t1\t200\tA\tB\nZ1\ts3\t2\t50\tB\tB\nZ1\ts4\t3\t70\t.\t.\n" +
                "Z2\tARS-1\t1\t100\tB\tB\nZ2\ts2\t1\t200\tB\tB\nZ2\ts3\t2\t50\tA\tB\nZ2\ts4\t3\t70\tA\tA\n", Precti("vystup", "genotyp_puvodniFormat.txt"));
            // IDs are padded to fifteen characters and the call strings are copied unchanged.
            Assert.Equal("ID             Call...\nZ1             0125\nZ2             2210\n", Precti("vystup", "genotyp_formatProBLUPf90.txt"));
            // The second name column drops the hyphen, so ARS-1 becomes ARS1, while the first and
            // third keep it.
            Assert.Equal("Index SNP_Name                                 SNP_Name_2                            SNP_Name_3\n" +
                "1     ARS-1                                    ARS1                                  ARS-1\n" +
                "2     s2                                       s2                                    s2\n" +
                "3     s3                                       s3                                    s3\n" +
                "4     s4                                       s4                                    s4\n", Precti("vystup", "celkovySeznamSNP_formatProBLUPf90.txt"));
        }
    }
}

/*
 * Writes two files to the output folder from the input genotype and map tables, then rewrites each
 * file so its tab-separated columns become fixed-width text. The genotype table loses its Chip
 * column. The map table is reduced to its index and SNP name and gains two more name columns.
 */
using System.IO;
using System.Linq;
using Spolecne;

namespace ZpetnyPrevod
{
    public class PrevodNaMizstalFormat
    {
        internal static void Run(Parametry parametry)
        {
            string cestaKGenotypu = Path.Combine(parametry.CestaKeSlozceVystupu, "genotyp_formatProBLUPf90.txt");
            Tabulka.NactiZeSouboru(parametry.CestaKeGenotypu)
                .OdstranSloupec("Chip")
                .ZapisDoSouboru(cestaKGenotypu);
            ChangeTabsToSpaces(cestaKGenotypu, new int[] { 15 });

            string cestaKMapovemu = Path.Combine(parametry.CestaKeSlozceVystupu, "celkovySeznamSNP_formatProBLUPf90.txt");
            Tabulka.NactiZeSouboru(parametry.CestaKMapovemuSouboru)
                .VyberSloupce("Chip1", "SNP_ID")
                .PrejmenujSloupec("Chip1", "Index")
                .PrejmenujSloupec("SNP_ID", "SNP_Name")
                .PridejSloupce(new[] { "SNP_Name_2", "SNP_Name_3" }, (string[] radek) =>
                {
                    // radek[1] is SNP_Name because it was selected second, so a name such as
                    // "ab-12" gets the added columns "ab12" and "ab-12".
                    return new[] {
                        radek[1].Replace("-", ""),
                        radek[1]
                    };
                })
                .ZapisDoSouboru(cestaKMapovemu);
            ChangeTabsToSpaces(cestaKMapovemu, new int[] { 6, 41, 38 });
        }

        private static void ChangeTabsToSpaces(string path, int[] columnWidths)
        {
            var lines = File.ReadAllLines(path)
                .Select(line => ChangeTabsToSpacesForOneLine(line, columnWidths));
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Pads the first columnWidths.Length fields to their widths and appends the next field
        /// unchanged, so widths {6, 41, 38} turn four fields into one line. Later fields are
        /// dropped, a line with too few fields throws, and a value longer than its width is not
        /// cut.
        /// </summary>
        private static string ChangeTabsToSpacesForOneLine(string line, int[] columnWidths)
        {
            string[] parts = line.Split('\t');
            var newColumns = Enumerable.Range(0, columnWidths.Length)
                .Select(i => parts[i].PadRight(columnWidths[i]))
                .Append(parts[columnWidths.Length]);
            return string.Join("", newColumns);
        }
    }
}

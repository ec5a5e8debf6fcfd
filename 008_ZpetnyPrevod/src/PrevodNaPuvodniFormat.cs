/*
 * Rebuilds the per-SNP genotype layout from the per-animal one. Each animal's call string is
 * spread into one row per SNP, and each value is converted to an AB pair and split into two allele
 * columns. SNP name, chromosome and position are then looked up in the map file by the row's
 * Poradi number. The result is cut to six columns and written to the output folder.
 */
using System;
using System.Linq;
using Spolecne;

namespace ZpetnyPrevod
{
    /// <summary>
    /// Provadi prevod tabulky z formatu pro BLUPf90 na puvodni format,
    /// ve kterem jsou data doposud uchovavana
    /// </summary>
    internal class PrevodNaPuvodniFormat
    {
        public static void Run(Parametry parametry)
        {
            // Counter captured by the transposition lambda; it counts transposed rows so a
            // progress line is logged every 500 rows.
            int index = 0;
            // Map data is joined only after transposition, because the lookup reads the Poradi
            // column that TransponujSloupec creates.
            PripojInformaceZMapovehoSouboru(
                Tabulka.NactiZeSouboru(parametry.CestaKeGenotypu)
                    .PrejmenujSloupec("ID", "Sample ID")
                    .TransponujSloupec("Call...", "Poradi", call =>
                    {
                        // Each character of the call string becomes one value, so a string of n
                        // characters gives n values.
                        var parts = call.Select(znak => znak.ToString()).ToArray();
                        if (++index % 500 == 0)
                        {
                            ConsoleUtils.ZapisRadek($"Transponuji radek {index}...");
                        }
                        return parts;
                    })
                    .ZmenHodnotySloupce("Call...", puvodniHodnota => PrevodyAlel.NaAlelyAB(puvodniHodnota))
                    .RozdelSloupec("Call...",
                        ("Allele1 - AB", zdrojovaHodnota => zdrojovaHodnota[0].ToString()),
                        ("Allele2 - AB", zdrojovaHodnota => zdrojovaHodnota[1].ToString())),
                parametry.CestaKMapovemuSouboru)
                .VyberSloupce("Sample ID", "SNP Name", "Chr", "Position", "Allele1 - AB", "Allele2 - AB")
                .ZapisDoSouboru(parametry.CestaKeSlozceVystupu, "genotyp_puvodniFormat.txt");
        }

        /// <summary>
        /// Pripoji k tabulce chipů jednotlivých jedinců informace o SNP z mapového souboru.
        /// </summary>
        private static Tabulka PripojInformaceZMapovehoSouboru(Tabulka tabulka, string cestaKMapovemuSouboru)
        {
            Tabulka mapovySoubor = Tabulka.NactiZeSouboru(cestaKMapovemuSouboru);
            var indexSloupceChip = tabulka.IndexSloupce("Chip");
            var indexSloupcePoradi = tabulka.IndexSloupce("Poradi");

            Func<string[], int, string[]> pridejInformaceSnip = (string[] radek, int index) =>
            {
                // Index 0 also matches, so the first row is logged, then every 5,000,000th.
                if (index % 5000000 == 0)
                {
                    ConsoleUtils.ZapisRadek($"Pripojuji informace k radku {index}...");
                }

                string chip = radek[indexSloupceChip];
                int cisloSnipuVeVystupniTabulce = int.Parse(radek[indexSloupcePoradi]);

                // Poradi counts from 1 while Hodnoty is zero-based, so Poradi 1 reads map row 0.
                // The first three map columns fill SNP Name, Chr and Position in that order.
                int poradoveCisloVRadkuInputTabulky = cisloSnipuVeVystupniTabulce - 1;
                var snipovaTabulkaRadek = mapovySoubor.Hodnoty[poradoveCisloVRadkuInputTabulky];

                return snipovaTabulkaRadek.Take(3).ToArray();
            };

            return tabulka.PridejSloupce(new[] { "SNP Name", "Chr", "Position" }, pridejInformaceSnip);
        }
    }
}

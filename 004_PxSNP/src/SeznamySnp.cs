/*
 * Builds one list of SNP name, chromosome and position from every input genotype file that has a
 * Chr column. It writes the list as seznam_snp.txt for PripravaProFImpute, which reads the three
 * columns by position. Each SNP is taken from the first row, in file order, where its chromosome
 * passes Chromozom.JePlatnyVcetneXY and its position parses as an int. Later rows with the same
 * name are ignored, even if they disagree.
 */
using System.Collections.Generic;
using System.Linq;
using Spolecne;

namespace PxSNP
{
    public class SeznamySnp
    {
        public const string NazevSouboru = "seznam_snp.txt";

        public static void Run(string[] souboryGenotypu, string cestaKeSlozceVystupu)
        {
            ConsoleUtils.NastavVystupniSoubor(cestaKeSlozceVystupu, "output_seznamy_snp.txt");
            ConsoleUtils.ZapisRadek("Spoustim podprogram Seznamy SNP");

            var seznamSNP = new Dictionary<string, ZaznamVSeznamuSnp>();

            for (int iSoubor = 0; iSoubor < souboryGenotypu.Length; iSoubor++)
            {
                string soubor = souboryGenotypu[iSoubor];
                var genotyp = VirtualniTabulka.NactiZeSouboruSVelkouHlavickou(soubor);
                // Files without a Chr column cannot supply positions; PripravMezivystup later
                // gives their SNPs positions from this list.
                if (!genotyp.Hlavicka.Contains("Chr"))
                {
                    ConsoleUtils.ZapisRadek($"Preskocen soubor ({iSoubor + 1}/{souboryGenotypu.Length}) {soubor}");
                    continue;
                }

                int indexSloupceSNP = genotyp.IndexSloupce("SNP Name");
                int indexSloupceChromozomu = genotyp.IndexSloupce("Chr");
                int indexSloupcePozice = genotyp.IndexSloupce("Position");

                int iRadek = 1;
                foreach (var radek in genotyp.Hodnoty)
                {
                    var snp = radek[indexSloupceSNP];
                    var chromozom = radek[indexSloupceChromozomu];
                    var pozice = radek[indexSloupcePozice];

                    // The counter is tested before it is incremented, so the first progress line
                    // appears at row 10,000,000. The counter restarts at 1 for each file.
                    if (iRadek % 10_000_000 == 0)
                    {
                        ConsoleUtils.ZapisRadek($"Zpracovani radku {iRadek}...");
                    }

                    iRadek++;
                    if (Chromozom.JePlatnyVcetneXY(chromozom) && int.TryParse(pozice, out _) && !seznamSNP.ContainsKey(snp))
                    {
                        seznamSNP.Add(snp, new ZaznamVSeznamuSnp() { Snp = snp, Chromozom = chromozom, Pozice = pozice });
                    }
                }

                ConsoleUtils.ZapisRadek($"Dokoncen soubor ({iSoubor + 1}/{souboryGenotypu.Length}) {soubor}");
            }

            var hlavickaTabulky = new[] { "SNP Name", "Chr", "Position" };
            var hodnotyTabulky = seznamSNP.Values
                .Select(zaznam => new[] { zaznam.Snp, zaznam.Chromozom, zaznam.Pozice })
                .ToArray();
            var tabulka = new Tabulka(hlavickaTabulky, hodnotyTabulky);

            tabulka.ZapisDoSouboru(cestaKeSlozceVystupu, NazevSouboru);

            ConsoleUtils.ZapisRadek("Hotovo");
        }
    }


    /// <summary>
    /// Holds the values as text, exactly as read from the file.
    /// </summary>
    public class ZaznamVSeznamuSnp
    {
        public string Snp { get; set; }
        public string Chromozom { get; set; }
        public string Pozice { get; set; }
    }
}

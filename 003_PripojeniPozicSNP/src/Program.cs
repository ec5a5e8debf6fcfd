/*
 * Adds chromosome and position values to genotype files by looking up each row's SNP name in a
 * separate positions table. Three paths come from an XML parameters file. Every file under the
 * input folder, subfolders included, is processed in turn. Each file's header is checked, and the
 * Chr and Position columns are added if missing and then filled for every row. The original header
 * lines and the updated table are then written to the output folder under the same file name.
 */
using Spolecne;
using System;
using System.IO;
using System.Linq;

namespace PripojeniPozicSNP
{
    internal class Parametry
    {
        /// <summary>
        /// Each path is read from the XML element of the same name, so all three must be present in
        /// the parameters file.
        /// </summary>
        internal Parametry(string cesta)
        {
            var p = new XmlLoader(cesta);
            CestaKeSlozceVstupnichGenotypu = p.ElementAsString("cestaKeSlozceVstupnichGenotypu");
            CestaKSouboruSPozicemi = p.ElementAsString("cestaKSouboruSPozicemi");
            CestaKeSlozceVystupu = p.ElementAsString("cestaKeSlozceVystupu");
        }

        internal string CestaKeSlozceVstupnichGenotypu { get; }
        internal string CestaKSouboruSPozicemi { get; }
        internal string CestaKeSlozceVystupu { get; }
    }

    class Program
    {
        static void Main(string[] args)
        {
            // The first command-line argument, if given, is the parameters path; otherwise the
            // default file name is resolved against the working directory.
            var parametry = new Parametry(args.FirstOrDefault() ?? "pripojeni_pozic_snp_params.xml");

            var souborSPozicemi = Tabulka.NactiZeSouboru(parametry.CestaKSouboruSPozicemi);

            Directory.CreateDirectory(parametry.CestaKeSlozceVystupu);

            var cestyKeZdrojovymSouborum = CestyKSouborum.ZiskejVsechnySouboryIVPodslozkach(parametry.CestaKeSlozceVstupnichGenotypu);

            foreach (var cestaKeZdrojovemuSouboru in cestyKeZdrojovymSouborum)
            {

                ConsoleUtils.ZapisRadek($"Zpracovavam soubor {cestaKeZdrojovemuSouboru}");

                var hlavicka = new HlavickaDatovehoSouboru(cestaKeZdrojovemuSouboru);

                // The exception ends the whole run, and files already written to the output folder
                // stay there.
                if (!hlavicka.ObsahujeRadekData)
                {
                    throw new Exception($"CHYBA: Soubor {cestaKeZdrojovemuSouboru} neobsahuje hlavicku");
                }

                var soubor = VirtualniTabulka.NactiZeSouboruSVelkouHlavickou(cestaKeZdrojovemuSouboru);

                // Adding the column with empty values lets the renaming step below find it; the
                // empty values are always overwritten.
                if (!soubor.Hlavicka.Contains("Chr"))
                {
                    soubor = soubor.PridejSloupec("Chr", radek => "");
                }

                if (!soubor.Hlavicka.Contains("Position"))
                {
                    soubor = soubor.PridejSloupec("Position", radek => "");
                }

                var indexSloupceSnpVGenotypu = soubor.IndexSloupce("SNP Name");
                var indexSloupceSnpVSouboruSPozicemi = souborSPozicemi.IndexSloupce("SNP Name");
                var indexSloupceChrVSouboruSPozicemi = souborSPozicemi.IndexSloupce("Chr");
                var indexSloupcePoziceVSouboruSPozicemi = souborSPozicemi.IndexSloupce("Position");

                // The positions table is scanned from its start on each call, and string ==
                // compares SNP names case-sensitively; if a name occurs twice, the first matching
                // row wins.
                string[] NajdiRadekPopisujiciSnp(string[] radekGenotypu) =>
                    souborSPozicemi.Hodnoty.FirstOrDefault(radek =>
                        radekGenotypu[indexSloupceSnpVGenotypu] == radek[indexSloupceSnpVSouboruSPozicemi]);

                string Chr(string[] radek)
                {
                    var radekPopisujiciSnp = NajdiRadekPopisujiciSnp(radek);
                    // An SNP absent from the positions table gets "0", for example Chr "0" and
                    // Position "0".
                    return radekPopisujiciSnp?[indexSloupceChrVSouboruSPozicemi] ?? "0";
                }

                string Position(string[] radek)
                {
                    var radekPopisujiciSnp = NajdiRadekPopisujiciSnp(radek);
                    return radekPopisujiciSnp?[indexSloupcePoziceVSouboruSPozicemi] ?? "0";
                }

                var radkyOutputu = soubor
                    .ZmenHodnotySloupce("Chr", Chr)
                    .ZmenHodnotySloupce("Position", Position)
                    .Zapis();

                // Only the file name is kept, so same-named files from different subfolders map to
                // one output path and the later one replaces the earlier.
                File.WriteAllLines(Path.Combine(parametry.CestaKeSlozceVystupu, Path.GetFileName(cestaKeZdrojovemuSouboru)), hlavicka.Radky.Concat(radkyOutputu));

            }
        }
    }
}

/*
 * Checks every file under the input genotype folder, including subfolders, and sorts each one into
 * a list of faulty or acceptable inputs. The file's header is read first, and the table is loaded
 * and checked for AB allele columns and chromosome/position values only when the header has a
 * [Data] line. Faulty files go into chybne_vstupy.txt followed by one "- " line per error, and the
 * others go into ok_vstupy.txt. Each list is numbered by its own counter.
 */
using Spolecne;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace KontrolaVstupuPxSNP
{
    partial class ProgramKontrolaVstupuPxSNP
    {
        static void Main(string[] args)
        {
            // The first command-line argument, if given, is the XML parameter path; without one, a
            // default file name relative to the working directory is used.
            string cestaKXMLVstupu = args.FirstOrDefault() ?? "kontrola_vstupu_pxsnp_params.xml";
            var parametry = new Parametry(cestaKXMLVstupu);

            ConsoleUtils.NastavVystupniSoubor(parametry.CestaKeSlozceVystupu, "output.txt");

            var chybneVstupy = Path.Combine(parametry.CestaKeSlozceVystupu, "chybne_vstupy.txt");
            var okVstupy = Path.Combine(parametry.CestaKeSlozceVystupu, "ok_vstupy.txt");
            // File.Create empties any list left over from an earlier run, and Close releases the
            // handle so File.AppendAllLines can reopen the file later.
            File.Create(chybneVstupy).Close();
            File.Create(okVstupy).Close();

            int poradoveCisloChybnehoSouboru = 1;
            int poradoveCisloSouboruSValidnimTypem = 1;

            var vsechnySoubory = CestyKSouborum.ZiskejVsechnySouboryIVPodslozkach(parametry.CestaKeSlozceVstupnichGenotypu);
            foreach (var soubor in vsechnySoubory)
            {
                // Both counters start at 1 and exactly one of them grows per processed file, so
                // their sum minus 1 is the 1-based index of the current file. For example, after 2
                // faulty and 3 valid files the counters are 3 and 4, and 4 + 3 - 1 = 6.
                var poradoveCisloSouboruVIteraci = poradoveCisloSouboruSValidnimTypem + poradoveCisloChybnehoSouboru - 1;
                ConsoleUtils.ZapisRadek($"Prochazim soubor ({poradoveCisloSouboruVIteraci} / {vsechnySoubory.Length}) {soubor}");

                List<string> chybnostiTypuEraw = new List<string>();
                HlavickaDatovehoSouboru hlavickaDatovehoSouboru = new HlavickaDatovehoSouboru(soubor);
                if (hlavickaDatovehoSouboru.NazevCipu == null) chybnostiTypuEraw.Add("Chybi nazev cipu!");
                // A missing chip name and a missing [Data] line can both be recorded for the same
                // file.
                if (hlavickaDatovehoSouboru.ObsahujeRadekData)
                {
                    VirtualniTabulka tabulka = VirtualniTabulka.NactiZeSouboruSVelkouHlavickou(soubor);
                    if (!ObsahujeKodovaniAB(tabulka.Hlavicka)) chybnostiTypuEraw.Add("Chybi sloupce alely AB!");
                    if (ObsahujeUmisteniSNP(tabulka.Hlavicka))
                    {
                        if (!MajiUmisteniSNPPlatneHodnoty(tabulka, out int cisloRadkuNeplatnehoUmisteniSNP))
                            chybnostiTypuEraw.Add($"Neplatne umisteni SNP na radku {cisloRadkuNeplatnehoUmisteniSNP} - pozice neni cislo nebo chromozom neni z mnoziny {{ 0-29, X, Y }}.");
                    }
                    else chybnostiTypuEraw.Add("Chybi sloupce chromozom a pozice!");
                }
                else chybnostiTypuEraw.Add("Chybi radek [Data]!");

                if (chybnostiTypuEraw.Any())
                {
                    string hlavniChybnaHlaska = $"{poradoveCisloChybnehoSouboru}. {soubor}";
                    IEnumerable<string> seznamChyb = chybnostiTypuEraw.Select(radek => $"- {radek}");
                    File.AppendAllLines(chybneVstupy, new[] { hlavniChybnaHlaska }.Concat(seznamChyb));
                    poradoveCisloChybnehoSouboru++;
                }
                else
                {
                    File.AppendAllLines(okVstupy, new[] { $"{poradoveCisloSouboruSValidnimTypem}. {soubor}" });
                    poradoveCisloSouboruSValidnimTypem++;
                }
            }

            ConsoleUtils.ZapisRadek("Hotovo");
            // Blocks until Enter is pressed.
            Console.ReadLine();
        }

        /// <summary>
        /// Scans the rows in order and stops at the first row whose Chr value fails
        /// Chromozom.JePlatnyVcetneXY or whose Position does not parse as an int. It reports that
        /// row's 1-based number within the table values, or -1 when every row passes. An empty
        /// table passes.
        /// </summary>
        private static bool MajiUmisteniSNPPlatneHodnoty(VirtualniTabulka tabulka, out int cisloRadkuNeplatnehoUmisteniSNP)
        {
            int sloupecChromozom = tabulka.IndexSloupce("Chr");
            int sloupecPosition = tabulka.IndexSloupce("Position");

            int cisloRadku = 1;
            foreach (string[] radek in tabulka.Hodnoty)
            {
                bool jeChrPlatny = Chromozom.JePlatnyVcetneXY(radek[sloupecChromozom]);
                // TryParse also fails on empty text and on numbers outside the Int32 range, such
                // as "3000000000".
                bool jePositionPlatna = int.TryParse(radek[sloupecPosition], out int _);

                if (!jeChrPlatny || !jePositionPlatna)
                {
                    cisloRadkuNeplatnehoUmisteniSNP = cisloRadku;
                    return false;
                }
                cisloRadku++;
            }
            cisloRadkuNeplatnehoUmisteniSNP = -1;
            return true;
        }
    }
}

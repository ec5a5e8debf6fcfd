/*
 * Summarises the input genotype files per chip. Each file's header supplies the chip name, and
 * every SNP name and animal ID in the file's rows is added to that chip's sets, so files that
 * share a chip name are merged and repeated values are counted once. The result is written as a
 * table of chip name, distinct SNP count and distinct animal count, with the largest SNP count
 * first. PripravaProFImpute later reads this file back and numbers the chips in that row order.
 */
using System.Collections.Generic;
using System.Linq;
using Spolecne;

namespace PxSNP
{
    public class PrehledOCipech
    {
        public const string NazevVystupnihoSouboru = "prehled_o_cipech.txt";

        public static void Run(string[] souboryVstupnichGenotypu, string cestaKeSlozceVystupu)
        {
            ConsoleUtils.NastavVystupniSoubor(cestaKeSlozceVystupu, "prehled_o_cipech_vypis.txt");
            ConsoleUtils.ZapisRadek("Spoustim podprogram Prehled o cipech");

            var prehled = new Dictionary<string, PrehledOCipu>();

            foreach (string souborVstupnichGenotypu in souboryVstupnichGenotypu)
            {
                // A file whose header yields no chip name stops the whole run with an exception;
                // the file is not skipped.
                string nazevCipu = new HlavickaDatovehoSouboru(souborVstupnichGenotypu).NazevCipu ??
                                   throw new System.Exception($"CHYBA: Nenalezen nazev chipu v souboru {souborVstupnichGenotypu}.");

                if (!prehled.ContainsKey(nazevCipu))
                {
                    prehled.Add(nazevCipu, new PrehledOCipu());
                }

                var prehledOCipu = prehled[nazevCipu];
                var puvodni = VirtualniTabulka.NactiZeSouboruSVelkouHlavickou(souborVstupnichGenotypu);
                int indexSloupceSnp = puvodni.IndexSloupce("SNP Name");
                int indexSloupceZvire = SloupecZvirete.IndexSloupce(puvodni);
                foreach (string[] radek in puvodni.Hodnoty)
                {
                    string snp = radek[indexSloupceSnp];
                    prehledOCipu.Snp.Add(snp);

                    string zvire = radek[indexSloupceZvire];
                    prehledOCipu.Zvirata.Add(zvire);
                }
            }

            var hlavicka = new[] { "Nazev cipu", "Pocet SNP", "Pocet zvirat" };
            // Example: a chip with 50,000 SNPs is listed before a chip with 9,000, whichever file
            // came first.
            var hodnoty = prehled
                .OrderByDescending(pair => pair.Value.Snp.Count)
                .Select(pair => new[] { pair.Key, pair.Value.Snp.Count.ToString(), pair.Value.Zvirata.Count.ToString() })
                .ToArray();

            var tabulka = new Tabulka(hlavicka, hodnoty);
            tabulka.ZapisDoSouboru(cestaKeSlozceVystupu, NazevVystupnihoSouboru);

            ConsoleUtils.ZapisRadek("Hotovo");
        }
    }

    class PrehledOCipu
    {
        public HashSet<string> Snp { get; } = new HashSet<string>();
        public HashSet<string> Zvirata { get; } = new HashSet<string>();
    }
}

/*
 * Copies each file found under the input folder and its subfolders into an output subfolder named
 * after the chip in that file's header, then prints the file count per chip, sorted by name.
 * Parameters come from the first argument, or from a default file name if there is none. The run
 * stops if the output folder already holds files.
 */
using Spolecne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace TrideniCipu
{
    class ProgramTrideniCipu
    {
        static void Main(string[] args)
        {
            var p = new Parametry(args.FirstOrDefault() ?? "trideni_cipu_params.xml");
            ConsoleUtils.NastavVystupniSoubor(p.CestaDoSlozkyVystupu, "vystup.txt");

            // This check runs before any copy, so files from an earlier run are not mixed with new
            // ones.
            if (CestyKSouborum.ZiskejVsechnySouboryIVPodslozkach(p.CestaDoSlozkyVystupu).Length != 0)
            {
                Console.WriteLine("Chyba - vystupni slozka neni prazdna.");
                return;
            }

            var statistika = new Dictionary<string, int>();

            var soubory = CestyKSouborum.ZiskejVsechnySouboryIVPodslozkach(p.CestaDoSlozkyVstupu);
            int i = 0;
            foreach (var cesta in soubory)
            {
                // The range slice removes the input folder prefix, so the progress line shows the
                // path relative to that folder.
                Console.WriteLine($"Prochazim soubor ({i} / {soubory.Length}) {cesta[p.CestaDoSlozkyVstupu.Length..]}");
                var hlavicka = new HlavickaDatovehoSouboru(cesta);
                // A missing chip name gives the folder "BezNazvuCipu".
                string nazevCipu = hlavicka.NazevCipu ?? "BezNazvuCipu";
                if (statistika.ContainsKey(nazevCipu))
                    statistika[nazevCipu] += 1;
                else
                    statistika.Add(nazevCipu, 1);
                string slozkaVystupu = Path.Combine(p.CestaDoSlozkyVystupu, nazevCipu);
                Directory.CreateDirectory(slozkaVystupu);
                string cestaKSouboru = ZiskejUnikatniCestu(Path.Combine(slozkaVystupu, Path.GetFileName(cesta)));
                File.Copy(cesta, cestaKSouboru);
                i++;
            }

            foreach (var v in statistika.OrderBy(x => x.Key))
                ConsoleUtils.ZapisRadek($"Cip '{v.Key}': {v.Value} souboru");

            ConsoleUtils.ZapisRadek("Hotovo");
            Console.ReadLine();
        }

        /// <summary>
        /// Returns the path unchanged if no file exists there; otherwise inserts (1), (2) and so on
        /// before the extension until a free name is found, e.g. a.dat, then a(1).dat, then
        /// a(2).dat.
        /// </summary>
        private static string ZiskejUnikatniCestu(string puvodniCesta)
        {
            if (!File.Exists(puvodniCesta))
                return puvodniCesta;

            var prípona = Path.GetExtension(puvodniCesta);
            var cesta = puvodniCesta[0..^prípona.Length];
            int i = 1;
            string nováCesta;
            do
            {
                nováCesta = $"{cesta}({i}){prípona}";
                i += 1;
            } while (File.Exists(nováCesta));
            return nováCesta;
        }
    }
}

/*
 * Entry point: loads the settings, resolves the list of input genotype files, and runs the three
 * steps in order. The order matters because PripravaProFImpute reads the files written by
 * PrehledOCipech and SeznamySnp.
 */
using System.Linq;

namespace PxSNP
{
    public class ProgramPxSNP
    {
        static void Main(string[] args)
        {
            Run(args.FirstOrDefault() ?? "pxsnp_params.xml");

            System.Console.ReadLine();
        }

        public static void Run(string cestaKParametrovemuSouboru)
        {
            var parametry = new Parametry(cestaKParametrovemuSouboru);

            string[] souboryVstupnichGenotypu = ZiskejSouboryVstupnichGenotypu(parametry);
            string cestaKeSlozceVystupu = parametry.CestaKeSlozceVystupu;
            PrehledOCipech.Run(souboryVstupnichGenotypu, cestaKeSlozceVystupu);
            SeznamySnp.Run(souboryVstupnichGenotypu, cestaKeSlozceVystupu);
            PripravaProFImpute.Run(souboryVstupnichGenotypu, cestaKeSlozceVystupu);
        }

        private static string[] ZiskejSouboryVstupnichGenotypu(Parametry parametry)
        {
            if (parametry.PouzijOKVstupy)
            {
                // Each line keeps the text after its first space, so "7 chip_a.txt" gives
                // "chip_a.txt". A line without a space is kept whole.
                return System.IO.File.ReadLines(parametry.CestaKSeznamuOKVstupu)
                    .Select(radek => radek.Substring(radek.IndexOf(' ') + 1))
                    .ToArray();
            }

            return Spolecne.CestyKSouborum.ZiskejVsechnySouboryIVPodslozkach(parametry.CestaKeSlozceVstupnichGenotypu);
        }
    }
}

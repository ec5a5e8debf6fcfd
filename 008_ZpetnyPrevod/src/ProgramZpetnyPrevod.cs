/*
 * Loads settings from the file given as the first argument, or from zpetny_prevod_params.xml if
 * none is given. It then runs each conversion whose flag is set, the original-format one first.
 */
using System.Linq;
using Spolecne;

namespace ZpetnyPrevod
{
    public class ProgramZpetnyPrevod
    {
        public static void Main(string[] args)
        {
            Parametry parametry = new Parametry(args.FirstOrDefault() ?? "zpetny_prevod_params.xml");
            // The log output is set before the first message is written.
            ConsoleUtils.NastavVystupniSoubor(parametry.CestaKeSlozceVystupu, "vystup.txt");
            ConsoleUtils.ZapisRadek("Zahajuji zpetny prevod...");

            if (parametry.PrevedNaPuvodniFormat)
            {
                PrevodNaPuvodniFormat.Run(parametry);
            }

            if(parametry.PrevedNaFormatProBLUPf90)
            {
                PrevodNaMizstalFormat.Run(parametry);
            }

            ConsoleUtils.ZapisRadek("Hotovo");
        }
    }
}

/*
 * Console entry point that loads a pedigree from the first argument, prunes it to the part
 * involved in cycles, and reports what is left. Simple cycles come from SmazJednoducheCykly and
 * are printed as id chains. Whatever remains in Jedinci after that is listed as being in complex
 * cycles, each with its remaining parents. The run waits for a line of input before it ends.
 */
using System;
using System.Linq;
using Spolecne;

namespace DetekceCykluVRodokmenu
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no argument, this message is written before NastavVystupniSoubor is called, and
            // the program stops.
            if(args.Length == 0)
            {
                ConsoleUtils.ZapisRadek("Chyba: Chybi parametr s cestou k rodokmenu.");
                Console.ReadLine();
                return;
            }

            ConsoleUtils.NastavVystupniSoubor("vystup.txt");
            ConsoleUtils.ZapisRadek("Nacitam rodokmen...");
            var rodokmen = Rodokmen.NactiZeSouboru(args.FirstOrDefault());

            ConsoleUtils.ZapisRadek("Detekuju cykly...");
            rodokmen.SmazVseKromCyklu();
            var jednoduche = rodokmen.SmazJednoducheCykly().ToArray();

            if(jednoduche.Any())
            {
                ConsoleUtils.ZapisRadek("Nalezeny jednoduche cykly:");
                // The first id is appended again so each chain prints closed, for example A -> B
                // -> A.
                foreach(var cyklus in jednoduche)
                    ConsoleUtils.ZapisRadek(string.Join(" -> ", cyklus.Select(jedinec => jedinec.Id)) + " -> " + cyklus[0].Id);
            }
            else
            {
                ConsoleUtils.ZapisRadek("Zadne jednoduche cykly.");
            }

            if(rodokmen.Jedinci.Any())
            {
                ConsoleUtils.ZapisRadek($"Jedincu ve slozitych cyklech: {rodokmen.Jedinci.Count}");
                foreach(var jedinec in rodokmen.Jedinci)
                {
                    var rodice = jedinec.Rodice.Select(rodic => rodic.Id);
                    ConsoleUtils.ZapisRadek($"{jedinec.Id} s rodici: " + string.Join(", ", rodice));
                }
            }
            else
            {
                ConsoleUtils.ZapisRadek("Zadne slozite cykly.");
            }
            ConsoleUtils.ZapisRadek("Hotovo");
            Console.ReadLine();
        }

        private static void TestRodokmenuBezCyklu()
        {
            var rodokmen = Rodokmen.NactiZeSouboru("TestBezCyklu.txt");
            rodokmen.SmazVseKromCyklu();
        }
        private static void TestRodokmenuSCykly()
        {
            var rodokmen = Rodokmen.NactiZeSouboru("TestSCyklem.txt");
            rodokmen.SmazVseKromCyklu();
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using Spolecne;
using Xunit;

// The programs share ConsoleUtils' log file and some write to the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Testy
{
    /// <summary>
    /// Each test gets its own folder; the shared log is pointed into it so that no program writes
    /// into the folder of an earlier test.
    /// </summary>
    public abstract class Zaklad : IDisposable
    {
        protected string Slozka { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "testy_" + Guid.NewGuid())).FullName;

        protected Zaklad()
        {
            ConsoleUtils.NastavVystupniSoubor(Slozka, "log.txt");
        }

        protected string Cesta(params string[] casti) => Path.Combine(Slozka, Path.Combine(casti));

        protected string Zapis(string soubor, string obsah)
        {
            string cesta = Cesta(soubor);
            Directory.CreateDirectory(Path.GetDirectoryName(cesta));
            File.WriteAllText(cesta, obsah);
            return cesta;
        }

        protected string Precti(params string[] casti) => File.ReadAllText(Cesta(casti)).Replace("\r", "");

        /// <summary>
        /// A genotype file as Illumina writes it; radky are the tab-separated table after [Data].
        /// </summary>
        protected string ZapisGenotyp(string soubor, string cip, string hlavicka, params string[] radky)
            => Zapis(soubor, Genotyp(cip, hlavicka, radky));

        protected static string Genotyp(string cip, string hlavicka, params string[] radky)
            => $"[Header]\nGSGT Version\t2.0.4\nContent\t\t{cip}\n[Data]\n{hlavicka}\n{string.Join("\n", radky)}\n";

        /// <summary>
        /// Starts a program's Main as a user would, with an empty standard input for its final
        /// Console.ReadLine, and returns what it printed.
        /// </summary>
        protected static string Spust(string program, string trida, params string[] argumenty)
        {
            var vystup = new StringWriter();
            var puvodniVystup = Console.Out;
            Console.SetIn(new StringReader(""));
            Console.SetOut(vystup);
            try
            {
                Assembly.Load(program).GetType(trida)
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { argumenty });
            }
            catch (TargetInvocationException chyba)
            {
                throw chyba.InnerException;
            }
            finally
            {
                Console.SetOut(puvodniVystup);
            }
            return vystup.ToString();
        }

        public void Dispose()
        {
            Directory.Delete(Slozka, true);
        }
    }
}

/*
 * Drives the whole run. Main loads the settings and repeats one iteration PocetIteraci times. Each
 * iteration has NahodnePromazavani write masked genotype files into the working folder. For each
 * of those files, it fills a working FImpute control file from the template, runs FImpute through
 * bash and waits, then has SpravceVypoctuKorelace compare the imputed output with the original
 * genotype. File names are reused in every iteration, so the genotype files are rewritten while
 * the correlation files grow by one line each time.
 */
using Spolecne;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SIMPUT
{
    class Program
    {

        private static Parametry parametry;
        private const string nazevSouboruImputovanehoGenotypu = "genotypes_imp.txt";
        /// <summary>
        /// The original "genotyp.txt" has no underscore after "genotyp", so this prefix selects
        /// only the masked files.
        /// </summary>
        private const string zacatekSouboruGenotypu = "genotyp_";
        private const string oddelovacSouboruGenotypu = "_";

        /// <summary>
        /// Every path below is derived from the loaded settings, so none may be read before Main
        /// sets parametry.
        /// </summary>
        static string CestaKSouborum => parametry.CestaKSouborum;

        static string CestaKPuvodnimuGenotypu => Path.Combine(CestaKSouborum, "genotyp.txt");
        static string CestaKCelkovemuSeznamuSnp => Path.Combine(CestaKSouborum, "celkovySeznamSNP.txt");
        static string CestaKSabloneControlFile => Path.Combine(CestaKSouborum, parametry.NazevParametrovehoSouboruFImpute);
        static string CestaKPracovnimuControlFile => Path.Combine(CestaKSouborum, "control_file_working.ctr");

        static string CestaKeSlozceKorelaci => Path.Combine(CestaKSouborum, "korelace");
        static string CestaKeSlozcePercentilu => Path.Combine(CestaKSouborum, "percentily");

        static string SablonaCestyKorelace => Path.Combine(CestaKeSlozceKorelaci, "korelace_{0}_{1}.txt");
        static string SablonaCestyKorelaciJedincu => Path.Combine(CestaKeSlozceKorelaci, "korelace_jedincu_{0}_{1}.txt");
        static string SablonaCestyPercentilu => Path.Combine(CestaKeSlozcePercentilu, "percentil_{0}_{1}.txt");
        static string SablonaCestyPercentiluJedincu => Path.Combine(CestaKeSlozcePercentilu, "percentily_jedincu_{0}_{1}.txt");

        static string SablonaCestyIndexRef => Path.Combine(CestaKSouborum, "IndexRef_{0}.txt");
        static string SablonaCestyIndexSNP => Path.Combine(CestaKSouborum, "IndexSNP_{0}.txt");
        static string SablonaCestyGenotypu => Path.Combine(CestaKSouborum, "genotyp_{0}_{1}.txt");


        static void Main(string[] args)
        {

            // With no command-line argument, "simput_params.xml" is read relative to the working
            // directory.
            parametry = new Parametry(args.FirstOrDefault() ?? "simput_params.xml");

            for (int i = 1; i <= parametry.PocetIteraci; i++)
            {
                ConsoleUtils.ZapisRadek($"Spoustim iteraci {i}/{parametry.PocetIteraci}.");
                ProvedIteraci();
                ConsoleUtils.ZapisRadek($"Iterace {i} dokoncena.");
            }

            ConsoleUtils.ZapisRadek("Vsechny iterace dokonceny.");

        }

        private static void ProvedIteraci()
        {

            ConsoleUtils.ZapisRadek("Spoustim nahodne promazavani.");

            // Exactly one of the three reference inputs and one of the two SNP inputs stays
            // non-null, and this matches the branch choice inside NahodnePromazavani.
            string souborReferencniPopulace = parametry.VariantaVyberuReferencniPopulace == VariantaVyberuReferencniPopulace.ZeSouboru
                ? parametry.SouborReferencniPopulace
                : null;

            string souborSnpKeSmazani = parametry.VariantaMaskovaniSnp == VariantaMaskovaniSnp.ZeSouboru
                ? parametry.SouborSnpKeSmazani
                : null;

            int[] procentaReferencniPopulace = parametry.VariantaVyberuReferencniPopulace == VariantaVyberuReferencniPopulace.Procenta
                ? parametry.ProcentaReferencniPopulace
                : null;

            int[] poctyReferencnichZvirat = parametry.VariantaVyberuReferencniPopulace == VariantaVyberuReferencniPopulace.PocetZvirat
                ? parametry.PoctyReferencnichZvirat
                : null;

            int[] procentaSnpKeSmazani = parametry.VariantaMaskovaniSnp == VariantaMaskovaniSnp.ProcentaKeSmazani
                ? parametry.ProcentaSnpKeSmazani
                : null;

            NahodnePromazavani.Proved(
                CestaKPuvodnimuGenotypu,
                CestaKCelkovemuSeznamuSnp,
                SablonaCestyIndexRef,
                SablonaCestyIndexSNP,
                SablonaCestyGenotypu,
                souborReferencniPopulace,
                procentaReferencniPopulace,
                poctyReferencnichZvirat,
                souborSnpKeSmazani,
                procentaSnpKeSmazani);

            Directory.CreateDirectory(CestaKeSlozceKorelaci);
            Directory.CreateDirectory(CestaKeSlozcePercentilu);

            // Directory.GetFiles returns only files, so the per-genotype output folders with the
            // same prefix are not picked up.
            string[] cestyKPromazanymGenotypum = Directory.GetFiles(CestaKSouborum)
                .Where(soubor => Path.GetRelativePath(CestaKSouborum, soubor).StartsWith(zacatekSouboruGenotypu))
                .ToArray();

            int poradi = 1;
            foreach (string souborPromazanehoGenotypu in cestyKPromazanymGenotypum)
            {

                ConsoleUtils.ZapisRadek($"Prochazim soubor {souborPromazanehoGenotypu} {poradi}/{cestyKPromazanymGenotypum.Length}");

                // FImpute writes into a folder named after the genotype file, such as
                // genotyp_10_5.
                string slozkaProImputovanyGenotyp = Path.Combine(CestaKSouborum, Path.GetFileNameWithoutExtension(souborPromazanehoGenotypu));

                PripravPracovniControlFile(slozkaProImputovanyGenotyp, souborPromazanehoGenotypu);

                // This clears output left by an earlier iteration before FImpute writes there.
                if (Directory.Exists(slozkaProImputovanyGenotyp))
                {
                    Directory.Delete(slozkaProImputovanyGenotyp, true);
                }

                ConsoleUtils.ZapisRadek("Spoustim FImpute");
                SpustFImpute();

                ConsoleUtils.ZapisRadek("Vypocet korelace");
                // For example, "genotyp_10_5" splits into "genotyp", "10" and "5". The parts must
                // contain no "_", which holds for numbers and "FromFile".
                string[] casti = Path.GetFileNameWithoutExtension(souborPromazanehoGenotypu).Split(oddelovacSouboruGenotypu);
                string castRefIndexu = casti[1];
                string castSnpIndexu = casti[2];

                SpravceVypoctuKorelace spravceVypoctuKorelace = new SpravceVypoctuKorelace(
                    CestaKPuvodnimuGenotypu,
                    Path.Combine(slozkaProImputovanyGenotyp, nazevSouboruImputovanehoGenotypu),
                    string.Format(SablonaCestyIndexRef, castRefIndexu),
                    string.Format(SablonaCestyIndexSNP, castSnpIndexu),
                    string.Format(SablonaCestyKorelace, castRefIndexu, castSnpIndexu),
                    string.Format(SablonaCestyPercentilu, castRefIndexu, castSnpIndexu),
                    string.Format(SablonaCestyKorelaciJedincu, castRefIndexu, castSnpIndexu),
                    string.Format(SablonaCestyPercentiluJedincu, castRefIndexu, castSnpIndexu));

                spravceVypoctuKorelace.VypoctiKorelace();

                poradi++;

            }

        }

        private static void PripravPracovniControlFile(string vystupniSlozka, string souborGenotypu)
        {

            string[] radkySouboru = File.ReadAllLines(CestaKSabloneControlFile);

            for (int i = 0; i < radkySouboru.Length; i++)
            {
                string radek = radkySouboru[i];
                if (radek.StartsWith("genotype_file"))
                {
                    radkySouboru[i] = radek.Replace("TODO", souborGenotypu);
                }
                else if (radek.StartsWith("output_folder"))
                {
                    radkySouboru[i] = radek.Replace("TODO", vystupniSlozka);
                }
            }

            File.WriteAllLines(CestaKPracovnimuControlFile, radkySouboru);

        }

        private static void SpustFImpute()
        {

            using Process fImpute = new Process();
            // bash receives the FImpute path as $0 and the control file as $1, and quotes both so
            // that paths with spaces stay whole.
            fImpute.StartInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = "/bin/bash",
                ArgumentList = { "-c", "\"$0\" \"$1\"", parametry.CestaKFImpute, CestaKPracovnimuControlFile }
            };
            fImpute.Start();
            // The wait ensures the imputed file exists before the correlation step reads it.
            fImpute.WaitForExit();

        }

    }
}

/*
 * Builds FImpute input files from the genotype files, using the SNP list and the chip overview
 * written earlier to the same output folder. Each file becomes an intermediate table that keeps
 * only listed SNPs with a usable chromosome and position, and that is tagged with its chip number.
 * SNP names that share a chromosome and position with another name are written out and removed
 * from every table. The tables are combined into a map with one rank column per chip, and into one
 * string of genotype codes per animal, ordered by chromosome and position. The helpers read static
 * fields that Run fills first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Spolecne;

namespace PxSNP
{
    public class PripravaProFImpute
    {
        const bool filtrujKompletniMaticiZviratASnp = false;

        static string[] SouboryVstupnichGenotypu;
        /// <summary>
        /// Maps each SNP name to its chromosome and position from seznam_snp.txt. PripravMezivystup
        /// uses it both to drop unlisted SNPs and to fill in missing Chr and Position columns.
        /// </summary>
        static Dictionary<string, ZaznamVSeznamuSnp> seznamSnp;

        /// <summary>
        /// Holds the chip overview rows with an added Chip column that numbers them. The chip loop
        /// in Run treats these numbers as starting at 1.
        /// </summary>
        static Tabulka ocislovaneCipy;

        static HashSet<string> kompletniZvirata;
        static HashSet<string> kompletniSnp;

        /// <summary>
        /// Collects one animal's genotype codes in row order. The chip it records is the one on the
        /// first row seen for that animal.
        /// </summary>
        class ZvireVGenotypu
        {
            public string Zvire { get; set; }
            public string Chip { get; set; }
            public StringBuilder Call { get; } = new StringBuilder();

            public ZvireVGenotypu(string zvire, string chip)
            {
                Zvire = zvire;
                Chip = chip;
            }

            public string[] JakoRadek()
            {
                return new[] {Zvire, Chip, Call.ToString()};
            }

        }

        public static void Run(string[] souboryVstupnichGenotypu, string cestaKeSlozceVystupu)
        {
            SouboryVstupnichGenotypu = souboryVstupnichGenotypu;

            ConsoleUtils.NastavVystupniSoubor(cestaKeSlozceVystupu, "output_priprava_pro_fimpute.txt");
            ConsoleUtils.ZapisRadek("Spoustim pripravu pro FImpute.");

            // Assumes the column order SeznamySnp writes (SNP Name, Chr, Position). ToDictionary
            // throws if a SNP name repeats.
            seznamSnp = Tabulka.NactiZeSouboru(cestaKeSlozceVystupu, SeznamySnp.NazevSouboru).Hodnoty
                .Select(radek => new ZaznamVSeznamuSnp { Snp = radek[0], Chromozom = radek[1], Pozice = radek[2] })
                .ToDictionary(zaznam => zaznam.Snp);

            ocislovaneCipy =
                Tabulka.NactiZeSouboru(cestaKeSlozceVystupu, PrehledOCipech.NazevVystupnihoSouboru).PridejSloupecSPoradim("Chip");

            var mezivystupy = new VirtualniTabulka[souboryVstupnichGenotypu.Length];
            for (int chip = 0; chip < mezivystupy.Length; chip++)
            {
                mezivystupy[chip] = PripravMezivystup(chip);
            }

            // Problem SNPs are found on the combined tables, and each name in the result is
            // removed from every file's table.
            var problemoveSNP = ZiskejProblemoveSNP(mezivystupy);
            problemoveSNP.ZapisDoSouboru(cestaKeSlozceVystupu, "problemoveSNP.txt");
            var spatneSnp = new HashSet<string>(problemoveSNP.VyberSloupec("SNP_ID"));

            for (int chip = 0; chip < mezivystupy.Length; chip++)
            {
                mezivystupy[chip] = mezivystupy[chip].OdstranRadkyPodleSloupce("SNP Name", (string snp) => spatneSnp.Contains(snp));
            }

            var seznamySNP = new Tabulka[ocislovaneCipy.Hodnoty.Length];
            for (int chip = 0; chip < seznamySNP.Length; chip++)
            {
                // Picks the first intermediate table whose first row carries chip number chip + 1.
                // If several files share that chip, only the first file's SNPs form the chip's
                // list. Example: chip = 0 matches a table whose Chip column reads "1".
                var cipovyMezivystup = mezivystupy.First(mezivystup => int.Parse(mezivystup.Hodnoty.First()[mezivystup.IndexSloupce("Chip")]) - 1 == chip);
                seznamySNP[chip] = PripravHodnotyProSeznamSNP(cipovyMezivystup);
                ConsoleUtils.ZapisRadek($"Pocet SNP chipu {chip + 1}/{seznamySNP.Length}: {seznamySNP[chip].Hodnoty.Length}");
            }

            var celkovyMezivystup = mezivystupy.Aggregate((aktualniMezivystup, novyMezivystup) => aktualniMezivystup.ZretezTabulky(novyMezivystup));

            var celkovySeznamSNP = PripravCelkovySeznamSNP(seznamySNP, celkovyMezivystup);
            seznamySNP = null; // Uvolneni pameti
            ConsoleUtils.ZapisRadek($"Pocet SNP v mapovem souboru: {celkovySeznamSNP.Hodnoty.Length}");
            celkovySeznamSNP.ZapisDoSouboru(cestaKeSlozceVystupu, "celkovySeznamSNP.txt");
            celkovySeznamSNP = null; // Uvolneni pameti

            // This row order, sorted by Chr and then Position, is the order in which
            // PripravZvirata appends each animal's codes. It matches the order of the map file.
            var pripravnyGenotyp = PripravPripravnouFaziGenotypu(celkovyMezivystup);
            pripravnyGenotyp = VypisFrekvenciGenotypu(pripravnyGenotyp);
            var pripravenyGenotyp = new VirtualniTabulka(new[] { "ID", "Chip", "Call..." },
                PripravZvirata(pripravnyGenotyp).Select(zvire => zvire.JakoRadek()))
                .SeradHodnotyAbecedne("ID");

            pripravenyGenotyp.ZapisDoSouboru(cestaKeSlozceVystupu, "genotyp.txt");

            ZiskejPrehledZvirat(pripravenyGenotyp).ZapisDoSouboru(cestaKeSlozceVystupu, "prehledZvirat.txt");

            ConsoleUtils.ZapisRadek("Hotovo");
        }

        /// <summary>
        /// Replaces the code string with its length, stored as Pocet SNP. That length equals the
        /// SNP count while each code is one character, as the four codes counted in
        /// VypisFrekvenciGenotypu are.
        /// </summary>
        private static VirtualniTabulka ZiskejPrehledZvirat(VirtualniTabulka genotyp)
        {
            int indexSloupceCall = genotyp.IndexSloupce("Call...");
            return genotyp
                .PridejSloupec("Pocet SNP", radek => radek[indexSloupceCall].Length.ToString())
                .OdstranSloupec("Call...");
        }

        /// <summary>
        /// Runs the same map-building steps as Run, but per file and before any SNP is removed, so
        /// the position check sees every SNP.
        /// </summary>
        static Tabulka ZiskejProblemoveSNP(VirtualniTabulka[] mezivystupy)
        {
            var hodnotySeznamu = new Tabulka[mezivystupy.Length];
            for (int chip = 0; chip < mezivystupy.Length; chip++)
            {
                hodnotySeznamu[chip] = PripravHodnotyProSeznamSNP(mezivystupy[chip]);
            }

            var celkovyMezivystup = mezivystupy.Aggregate((aktualni, dalsi) => aktualni.ZretezTabulky(dalsi));

            return ZiskejProblemoveSNP(PripravCelkovySeznamSNP(hodnotySeznamu, celkovyMezivystup));
        }

        /// <summary>
        /// Groups rows by the text Chr,Pos and keeps every row of any group that has two or more
        /// members. Example: SNPs a and b both at 5,1200 are both returned, while a SNP alone at
        /// its position is not.
        /// </summary>
        static Tabulka ZiskejProblemoveSNP(Tabulka celkovySeznamSNP)
        {
            int indexSloupceChr = celkovySeznamSNP.IndexSloupce("Chr");
            int indexSloupcePos = celkovySeznamSNP.IndexSloupce("Pos");
            var problemoveRadky = celkovySeznamSNP.Hodnoty
                .GroupBy(radek => $"{radek[indexSloupceChr]},{radek[indexSloupcePos]}")
                .Where(skupinaSNP => skupinaSNP.Skip(1).Any())
                .SelectMany(skupinaSNP => skupinaSNP)
                .ToArray();

            return new Tabulka(celkovySeznamSNP.Hlavicka, problemoveRadky);
        }

        /// <summary>
        /// Takes the unique SNP rows of the combined table and adds one column per chip. Each
        /// column holds the SNP's 1-based rank in that chip's sorted list, or "0" if the chip lacks
        /// the SNP; a SNP third in chip 2's list gets Chip2 = "3". The renaming to SNP_ID and Pos
        /// comes last, and both ZiskejProblemoveSNP and Run rely on those names.
        /// </summary>
        static Tabulka PripravCelkovySeznamSNP(Tabulka[] seznamySNP, VirtualniTabulka spolecnyMezivystup)
        {
            var celkovySeznamSNP = PripravHodnotyProSeznamSNP(spolecnyMezivystup);

            int indexSNPVCelkovemSeznamu = celkovySeznamSNP.IndexSloupce("SNP Name");
            for (int chip = 0; chip < seznamySNP.Length; chip++)
            {
                int indexSNPVSeznamu = seznamySNP[chip].IndexSloupce("SNP Name");
                var poradiSnp = new Dictionary<string, int>(seznamySNP[chip].Hodnoty
                    .Select((radek, index) => KeyValuePair.Create(radek[indexSNPVSeznamu], index + 1)));
                celkovySeznamSNP = celkovySeznamSNP.PridejSloupec($"Chip{chip + 1}",
                    radek => poradiSnp.TryGetValue(radek[indexSNPVCelkovemSeznamu], out int poradi) ? poradi.ToString() : "0");
            }

            return OdstranSNPKtereNejsouNaZadnemChipu(celkovySeznamSNP).PrejmenujSloupec("SNP Name", "SNP_ID")
                .PrejmenujSloupec("Position", "Pos");
        }

        /// <summary>
        /// Every column whose name starts with Chip is checked, so a row is dropped only when all
        /// such columns read "0".
        /// </summary>
        static Tabulka OdstranSNPKtereNejsouNaZadnemChipu(Tabulka tabulka)
        {
            int[] sloupceSCipem = tabulka.Hlavicka
                .Where(sloupec => sloupec.StartsWith("Chip"))
                .Select(tabulka.IndexSloupce)
                .ToArray();

            return tabulka.OdstranRadky(radek => sloupceSCipem.All(sloupecSCipem => radek[sloupecSCipem] == "0"));
        }

        static IEnumerable<ZvireVGenotypu> PripravZvirata(VirtualniTabulka puvodniGenotyp)
        {
            var zvirata = new Dictionary<string, ZvireVGenotypu>();

            int indexSloupceZvirete = SloupecZvirete.IndexSloupce(puvodniGenotyp);
            int indexSloupceChip = puvodniGenotyp.IndexSloupce("Chip");
            int indexSloupceGenotyp = puvodniGenotyp.IndexSloupce("Genotyp");
            foreach (var radek in puvodniGenotyp.Hodnoty)
            {
                string idZvirete = radek[indexSloupceZvirete];
                if (!zvirata.TryGetValue(idZvirete, out ZvireVGenotypu zvire))
                {
                    string chip = radek[indexSloupceChip];
                    zvire = new ZvireVGenotypu(idZvirete, chip);
                    zvirata.Add(idZvirete, zvire);
                }

                string call = radek[indexSloupceGenotyp];
                zvire.Call.Append(call);
            }

            ConsoleUtils.ZapisRadek("Pocet zvirat: " + zvirata.Count);

            return zvirata.Values;
        }

        /// <summary>
        /// Counts how often each of the codes 0, 1, 2 and 5 appears across all rows. The final
        /// callback prints each count divided by the total, so 300 twos in 1,000 rows print Freq =
        /// 0.3000. Both callbacks share the local counters.
        /// </summary>
        static VirtualniTabulka VypisFrekvenciGenotypu(VirtualniTabulka genotyp)
        {
            var hodnotyGenotypu = new[] { "0", "1", "2", "5" };
            var pocetPozorovani = new int[4];
            int delkaGenotypu = 0;

            int indexSloupceGenotyp = genotyp.IndexSloupce("Genotyp");
            return genotyp.PrubezneProved(
                radek =>
                {
                    string genotyp = radek[indexSloupceGenotyp];
                    int index = System.Array.IndexOf(hodnotyGenotypu, genotyp);
                    pocetPozorovani[index]++;
                    delkaGenotypu++;
                },
                () =>
                {
                    ConsoleUtils.ZapisRadek("Frekvence genotypu");
                    for (int i = 0; i < hodnotyGenotypu.Length; i++)
                    {
                        double frekvence = (double)pocetPozorovani[i] / delkaGenotypu;
                        ConsoleUtils.ZapisRadek($"Genotyp {hodnotyGenotypu[i]} - N = {pocetPozorovani[i]} Freq = {frekvence:N4}");
                    }
                }
            );
        }

        static VirtualniTabulka PripravPripravnouFaziGenotypu(VirtualniTabulka spolecnyMezivystup)
        {
            int indexSloupceAllele1 = spolecnyMezivystup.IndexSloupce("Allele1 - AB");
            int indexSloupceAllele2 = spolecnyMezivystup.IndexSloupce("Allele2 - AB");
            return spolecnyMezivystup
                .PridejSloupec("Genotyp", radek => PrevodyAlel.NaCall(radek[indexSloupceAllele1], radek[indexSloupceAllele2]))
                .SeradHodnotyCiselne("Chr", "Position");
        }

        /// <summary>
        /// Keeps one row per SNP name with its chromosome and position, turns the view into a
        /// Tabulka, and sorts by chromosome and then position.
        /// </summary>
        static Tabulka PripravHodnotyProSeznamSNP(VirtualniTabulka mezivystup)
        {
            return mezivystup
                .VyberSloupce("SNP Name", "Chr", "Position")
                .UnikatniRadkyPodleSloupce("SNP Name")
                .ZhmotniSe()
                .SeradHodnotyCiselne("Chr", "Position");
        }

        /// <summary>
        /// Reads the chip name from the file header and returns that chip's number from
        /// ocislovaneCipy. Single throws unless exactly one row matches.
        /// </summary>
        static string ZiskejCisloCipu(int indexSouboru)
        {
            string nazevCipu = new HlavickaDatovehoSouboru(SouboryVstupnichGenotypu[indexSouboru]).NazevCipu;
            int indexSloupceNazevCipu = ocislovaneCipy.IndexSloupce("Nazev cipu");
            return ocislovaneCipy.Hodnoty.Single(radek => radek[indexSloupceNazevCipu] == nazevCipu)[ocislovaneCipy.IndexSloupce("Chip")];
        }

        /// <summary>
        /// Unlisted SNPs are dropped first, so the seznamSnp lookup that adds missing Chr and
        /// Position columns always finds its key.
        /// </summary>
        static VirtualniTabulka PripravMezivystup(int indexSouboru)
        {
            var puvodni = VirtualniTabulka.NactiZeSouboruSVelkouHlavickou(SouboryVstupnichGenotypu[indexSouboru])
                .OdstranRadkyPodleSloupce("SNP Name", (string snp) => !seznamSnp.ContainsKey(snp));
            if (!puvodni.Hlavicka.Contains("Chr"))
            {
                int indexSloupceSnp = puvodni.IndexSloupce("SNP Name");
                puvodni = puvodni.PridejSloupce(new[] { "Chr", "Position" }, radek =>
                {
                    var snp = seznamSnp[radek[indexSloupceSnp]];
                    return new[] { snp.Chromozom, snp.Pozice };
                });
            }

            // Uses Chromozom.JePlatny, which is a different check from the JePlatnyVcetneXY used
            // when the SNP list was built. It also drops rows whose chromosome or position is "0".
            var mezivystup = puvodni.OdstranRadkyPodleSloupce("Chr", (string chromozom) => !Chromozom.JePlatny(chromozom) || chromozom == "0")
                .OdstranRadkyPodleSloupce("Position", (string pozice) => pozice == "0")
                .VyberSloupce("SNP Name", SloupecZvirete.NazevSloupce(puvodni), "Allele1 - AB", "Allele2 - AB",
                    "Chr", "Position");

            string cisloCipu = ZiskejCisloCipu(indexSouboru);
            return mezivystup.PridejSloupec("Chip", radek => cisloCipu);
        }
    }
}

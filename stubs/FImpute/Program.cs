// Stands in for FImpute, the outside imputation program that can't be had here. It reads
// genotype_file, snp_info_file and output_folder from the control file given as its argument and
// writes <output_folder>/genotypes_imp.txt: every animal over the whole map, each position without
// a call filled with the genotype called most often at that SNP over all animals.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace FImpute
{
    class Program
    {
        static void Main(string[] args)
        {
            var parametry = File.ReadLines(args[0])
                .Select(radek => Regex.Match(radek, "^\\s*(\\w+)\\s*=\\s*\"(.*)\"\\s*;"))
                .Where(shoda => shoda.Success)
                .ToDictionary(shoda => shoda.Groups[1].Value, shoda => shoda.Groups[2].Value);

            // snp_info_file: SNP_ID, Chr, Pos, Chip1, Chip2, ...; ChipN is the SNP's 1-based place
            // in chip N's call string, 0 where chip N lacks it.
            int[][] mapa = NactiRadky(parametry["snp_info_file"])
                .Select(radek => radek.Skip(3).Select(int.Parse).ToArray())
                .ToArray();

            // genotype_file: ID, chip, call string; each animal is laid out over the whole map.
            var zvirata = NactiRadky(parametry["genotype_file"])
                .Select(radek => (id: radek[0], chip: radek[1], call: RozlozNaMapu(radek[2], int.Parse(radek[1]), mapa)))
                .ToArray();

            char[] nejcastejsi = Enumerable.Range(0, mapa.Length)
                .Select(snp => zvirata.Select(zvire => zvire.call[snp]).Where(call => call != '5')
                    .GroupBy(call => call).OrderByDescending(skupina => skupina.Count()).ThenBy(skupina => skupina.Key)
                    .Select(skupina => skupina.Key).DefaultIfEmpty('5').First())
                .ToArray();

            Directory.CreateDirectory(parametry["output_folder"]);
            File.WriteAllLines(Path.Combine(parametry["output_folder"], "genotypes_imp.txt"),
                new[] { "ID\tChip\tCall..." }.Concat(zvirata.Select(zvire => $"{zvire.id}\t{zvire.chip}\t" +
                    new string(zvire.call.Select((call, snp) => call == '5' ? nejcastejsi[snp] : call).ToArray()))));
        }

        private static char[] RozlozNaMapu(string call, int chip, int[][] mapa)
        {
            return mapa.Select(snp => snp[chip - 1] > 0 ? call[snp[chip - 1] - 1] : '5').ToArray();
        }

        /// <summary>
        /// The rows after the header line, split on spaces and tabs; blank lines are skipped.
        /// </summary>
        private static IEnumerable<string[]> NactiRadky(string soubor)
        {
            return File.ReadLines(soubor).Skip(1)
                .Select(radek => radek.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(radek => radek.Length > 0);
        }
    }
}

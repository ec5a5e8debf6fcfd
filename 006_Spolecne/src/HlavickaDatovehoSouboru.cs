using System.IO;
using System.Linq;

namespace Spolecne
{
	public class HlavickaDatovehoSouboru
	{
		public string Soubor { get; }

		public string[] Radky { get; }

		public string NazevCipu { get; }

		public bool ObsahujeRadekData { get; }

		public HlavickaDatovehoSouboru(string soubor)
		{
			Soubor = soubor;

			// Only the first 30 lines are read, so a header longer than that is truncated and its
			// [Data] line is not found.
			Radky = File.ReadLines(Soubor).Take(30).ToArray(); // Radky vždy začínají listem [Header], poté mi bude stačit načíst 25 rádků a některé nepadedle očekávání tak i 30

			ObsahujeRadekData = Radky.Any(JdeORadekData);
			if (ObsahujeRadekData)
			{
				int indexRadkuData = Radky.TakeWhile(radek => !JdeORadekData(radek)).Count(); // Radek Data
				// Keeps the lines up to and including the [Data] line.
				Radky = Radky.Take(indexRadkuData + 1).ToArray();
			}

			string radekSNazvemCipu = Radky.FirstOrDefault(radek => radek.StartsWith("Content"));
			if (radekSNazvemCipu != null)
			{
				// Removes the Content label and all whitespace and commas, leaving only the name.
				NazevCipu = new string(radekSNazvemCipu["Content".Length..].Where(znak => !char.IsWhiteSpace(znak) && znak != ',').ToArray());
			}
		}

		public static bool JdeORadekData(string radek)
		{
			return radek.StartsWith("[Data]");
		}
	}
}

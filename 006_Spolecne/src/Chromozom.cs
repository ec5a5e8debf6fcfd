/*
 * Checks whether a chromosome label is exactly one of the decimal strings "0" to "29", or, in the
 * second variant, also "X" or "Y". Both sets are built once, and matching is exact and
 * case-sensitive, so "01" or "x" fail.
 */
using System.Collections.Generic;
using System.Linq;

namespace Spolecne
{
	public static class Chromozom
	{
		private static readonly HashSet<string> PlatneChromozomy =
			new HashSet<string>(Enumerable.Range(0, 30).Select(cislo => cislo.ToString()));

		private static readonly HashSet<string> PlatneChromozomyVcetneXY =
			new HashSet<string>(PlatneChromozomy.Concat(new [] { "X", "Y" }));

		public static bool JePlatny(string testovanyChromozom)
		{
			return PlatneChromozomy.Contains(testovanyChromozom);
		}

		public static bool JePlatnyVcetneXY(string testovanyChromozom)
		{
			return PlatneChromozomyVcetneXY.Contains(testovanyChromozom);
		}
	}
}

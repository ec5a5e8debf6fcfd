/*
 * Converts a pair of A/B allele letters into a one-digit call code and back: AA is 0, AB or BA is
 * 1, BB is 2, and anything else is 5.
 */
using System;

namespace Spolecne
{
	public static class PrevodyAlel
	{
		public static string NaCall(string alela1, string alela2)
		{
			if (alela1 == "A" && alela2 == "A")
			{
				return "0"; // AA
			}
			if ((alela1 == "A" && alela2 == "B") || (alela1 == "B" && alela2 == "A"))
			{
				return "1"; // AB
			}
			if (alela1 == "B" && alela2 == "B")
			{
				return "2"; // BB
			}

			return "5"; // Prázdné nebo ".."
		}

		public static string NaAlelyAB(string call)
		{
			switch (call)
			{
				case "0":
					return "AA";
				case "1":
					return "AB";
				case "2":
					return "BB";
				case "5":
					return "..";
				default:
					// Unlike NaCall, which maps unknown input to 5, this direction throws for any
					// code other than the four it knows.
					throw new ArgumentOutOfRangeException(nameof(call));
			}
		}
	}
}

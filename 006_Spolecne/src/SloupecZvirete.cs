/*
 * Finds the column holding the sample identifier in a table header. It uses "Sample ID" when that
 * name is present and otherwise falls back to "Sample Name", for both Tabulka and
 * VirtualniTabulka.
 */
using System;
using System.Linq;

namespace Spolecne
{
	public static class SloupecZvirete
	{
		public static int IndexSloupce(Tabulka tabulka)
		{
			return IndexSloupce(tabulka.Hlavicka);
		}

		public static int IndexSloupce(VirtualniTabulka tabulka)
		{
			return IndexSloupce(tabulka.Hlavicka);
		}

		public static int IndexSloupce(string[] hlavicka)
		{
			// The fallback name is not checked against the header, so a header with neither name
			// gives -1.
			return Array.IndexOf(hlavicka, NazevSloupce(hlavicka));
		}

		public static string NazevSloupce(Tabulka tabulka)
		{
			return NazevSloupce(tabulka.Hlavicka);
		}

		public static string NazevSloupce(VirtualniTabulka tabulka)
		{
			return NazevSloupce(tabulka.Hlavicka);
		}

		private static string NazevSloupce(string[] hlavicka)
		{
			if (hlavicka.Contains("Sample ID"))
			{
				return "Sample ID";
			}
			else
			{
				return "Sample Name";
			}
		}
	}
}

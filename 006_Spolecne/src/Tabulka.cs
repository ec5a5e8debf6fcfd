/*
 * Holds a table in memory as a header array plus rows of strings. Most operations wrap the current
 * arrays in a VirtualniTabulka, run the operation of the same name there, and turn the result back
 * into a new Tabulka with ZhmotniSe. Loading and writing files go through the same wrapper. Only
 * sorting and column lookup are computed directly here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spolecne
{
	public class Tabulka
	{
		/// <summary>
		/// The data separators are the header ones plus a space.
		/// </summary>
		public static readonly char[] OddelovaceHlavicky = { ',', ';', '\t' };
		public static readonly char[] OddelovaceDat = { ',', ';', '\t', ' ' };

		public string[] Hlavicka { get; }
		public string[][] Hodnoty { get; }
		
		/// <summary>
		/// Both arrays are stored by reference rather than copied, so later changes the caller
		/// makes to them show up in this table.
		/// </summary>
		public Tabulka(string[] hlavicka, string[][] hodnoty)
		{
			Hlavicka = hlavicka;
			Hodnoty = hodnoty;
		}

		public Tabulka OdstranRadky(Func<string[], bool> urceniNechtenehoRadku)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.OdstranRadky(urceniNechtenehoRadku)
				.ZhmotniSe();
		}

		public Tabulka OdstranRadkyPodleSloupce(string sloupec, Func<string, bool> urceniNechtenehoRadku)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.OdstranRadkyPodleSloupce(sloupec, urceniNechtenehoRadku)
				.ZhmotniSe();
		}

		public Tabulka UnikatniRadkyPodleSloupce(string sloupec)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.UnikatniRadkyPodleSloupce(sloupec)
				.ZhmotniSe();
		}

		public Tabulka PrejmenujSloupec(string staryNazev, string novyNazev)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.PrejmenujSloupec(staryNazev, novyNazev)
				.ZhmotniSe();
		}

		public Tabulka ZretezTabulky(Tabulka druhaTabulka)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.ZretezTabulky(druhaTabulka)
				.ZhmotniSe();
		}

		public Tabulka PridejSloupec(string novySloupec, Func<string[], string> tvoricNoveHodnoty)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.PridejSloupec(novySloupec, tvoricNoveHodnoty)
				.ZhmotniSe();
		}

		/// <summary>
		/// The delegate in this overload also receives an int next to the row, which is passed
		/// straight through to VirtualniTabulka.
		/// </summary>
		public Tabulka PridejSloupec(string novySloupec, Func<string[], int, string> tvoricNoveHodnoty)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.PridejSloupec(novySloupec, tvoricNoveHodnoty)
				.ZhmotniSe();
		}

		public Tabulka PridejSloupce(string[] noveSloupce, Func<string[], string[]> tvoricNovychHodnot)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.PridejSloupce(noveSloupce, tvoricNovychHodnot)
				.ZhmotniSe();
		}

		public Tabulka PridejSloupce(string[] noveSloupce, Func<string[], int, string[]> tvoricNovychHodnot)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.PridejSloupce(noveSloupce, tvoricNovychHodnot)
				.ZhmotniSe();
		}

		public Tabulka PridejSloupecSPoradim(string nazevSloupce)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.PridejSloupecSPoradim(nazevSloupce)
				.ZhmotniSe();
		}

		public Tabulka RozdelSloupec(string nazevZdrojovehoSloupce, params(string nazevNovehoSloupce, Func<string, string> tvoricHodnot)[] predpisySloupcu)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.RozdelSloupec(nazevZdrojovehoSloupce, predpisySloupcu)
				.ZhmotniSe();
		}

		public Tabulka OdstranSloupec(string nazevSloupce)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.OdstranSloupec(nazevSloupce)
				.ZhmotniSe();
		}

		public Tabulka TransponujSloupec(string nazevSloupce, string nazevSloupceSPoradim, Func<string, string[]> rozdelovacHodnoty)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.TransponujSloupec(nazevSloupce, nazevSloupceSPoradim, rozdelovacHodnoty)
				.ZhmotniSe();
		}

		/// <summary>
		/// The params array lets a path be given in pieces; the VirtualniTabulka that gets loaded
		/// is materialised at once.
		/// </summary>
		public static Tabulka NactiZeSouboru(params string[] cestaKSouboru)
		{
			return VirtualniTabulka.NactiZeSouboru(cestaKSouboru).ZhmotniSe();
		}

		public static Tabulka NactiZeSouboruSVelkouHlavickou(params string[] cestaKSouboru)
		{
			return VirtualniTabulka.NactiZeSouboruSVelkouHlavickou(cestaKSouboru).ZhmotniSe();
		}

		public static Tabulka NactiZeSouboruBezHlavicky(string[] hlavicka, params string[] cestaKSouboru)
		{
			return VirtualniTabulka.NactiZeSouboruBezHlavicky(hlavicka, cestaKSouboru).ZhmotniSe();
		}

		public void ZapisDoSouboru(params string[] cestaKSouboru)
		{
			new VirtualniTabulka(Hlavicka, Hodnoty)
				.ZapisDoSouboru(cestaKSouboru);
		}

		/// <summary>
		/// The VirtualniTabulka sequence is returned as is, not materialised into a new table.
		/// </summary>
		public IEnumerable<string> VyberSloupec(string nazevSloupce)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.VyberSloupec(nazevSloupce);
		}

		public Tabulka VyberSloupce(params string[] pozadovaneSloupce)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.VyberSloupce(pozadovaneSloupce)
				.ZhmotniSe();
		}

		public Tabulka ZmenHodnotySloupce(string nazevSloupce, Func<string, string> menic)
		{
			return new VirtualniTabulka(Hlavicka, Hodnoty)
				.ZmenHodnotySloupce(nazevSloupce, menic)
				.ZhmotniSe();
		}

		public Tabulka SeradHodnotyAbecedne(params string[] sloupce)
		{
			// Column names are turned into indexes first. An unknown name gives -1, and an empty
			// list leaves no index 0, so in both cases the row lookup throws once ToArray runs the
			// sort.
			int[] indexySloupcu = sloupce.Select(IndexSloupce).ToArray();

			IOrderedEnumerable<string[]> serazenaData =
				Hodnoty.OrderBy(radek => radek[indexySloupcu[0]]);
			foreach (int index in indexySloupcu.Skip(1))
			{
				// Since C# 5 a foreach variable is captured fresh in each iteration, so each
				// ThenBy keeps its own column index.
				serazenaData = serazenaData.ThenBy(radek => radek[index]);
			}

			// The new table shares this header array and the same row arrays; only the order of
			// the rows is new.
			return new Tabulka(Hlavicka, serazenaData.ToArray());
		}

		public Tabulka SeradHodnotyCiselne(params string[] sloupce)
		{
			int[] indexySloupcu = sloupce.Select(IndexSloupce).ToArray();

			IOrderedEnumerable<string[]> serazenaData =
				Hodnoty.OrderBy(radek => int.Parse(radek[indexySloupcu[0]]));
			foreach (int index in indexySloupcu.Skip(1))
			{
				serazenaData = serazenaData.ThenBy(radek => int.Parse(radek[index]));
			}

			return new Tabulka(Hlavicka, serazenaData.ToArray());
		}

		public int IndexSloupce(string nazevSloupce)
		{
			// Returns the first exact, case-sensitive match, or -1 when the name is not in the
			// header.
			return Array.IndexOf(Hlavicka, nazevSloupce);
		}
	}
}

/*
 * Writes log lines to the console with a time stamp. Once NastavVystupniSoubor has set the shared
 * static path, each line is also appended to that file, without the stamp.
 */
using System;
using System.IO;

namespace Spolecne
{
	public static class ConsoleUtils
	{
		private static string vystupniSoubor;

		public static void NastavVystupniSoubor(params string[] cesta)
		{
			vystupniSoubor = Path.Combine(cesta);

			string slozkaSouboru = Path.GetDirectoryName(vystupniSoubor);
			if (!string.IsNullOrEmpty(slozkaSouboru))
			{
				Directory.CreateDirectory(slozkaSouboru);
			}

			// Deleting any existing file here means each run's log starts empty instead of
			// continuing the previous one.
			File.Delete(vystupniSoubor);
		}

		public static void ZapisRadek(string radek)
		{
			Console.WriteLine(DateTime.Now.ToLongTimeString() + ": " + radek);

			if (vystupniSoubor != null)
			{
				File.AppendAllLines(vystupniSoubor, new[] { radek });
			}
		}

		public static void ZapisHodnotyDoRadku(params string[] hodnoty)
		{
			ZapisRadek(string.Join('\t', hodnoty));
		}

		public static void ZapisPrazdnyRadek()
		{
			ZapisRadek("");
		}
	}
}

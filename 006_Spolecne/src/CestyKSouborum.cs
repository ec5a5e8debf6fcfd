/*
 * Builds full paths by joining a relative remainder onto one of two fixed base folders, and lists
 * the files in a folder and all of its subfolders.
 */
using System.IO;

namespace Spolecne
{
	public class CestyKSouborum
	{
		public const string GenotypyPretrizene =
			@"C:\Users\Uzivatel\Desktop\SouboryZProgramu\genotypy_pretrizene\";

		public const string MistniDisk =
			@"C:\Users\Uzivatel\Desktop\SouboryZProgramu\";

		/// <summary>
		/// If zbytekCesty is already a rooted path, Path.Combine returns it unchanged and the base
		/// folder is ignored.
		/// </summary>
		public static string ZiskejSouborZGenotypyPretrizene(string zbytekCesty)
		{
			return Path.Combine(GenotypyPretrizene, zbytekCesty);
		}

		public static string ZiskejSouborNaMistnimDisku(string zbytekCesty)
		{
			return Path.Combine(MistniDisk, zbytekCesty);
		}

		public static string[] ZiskejVsechnySouboryIVPodslozkach(string cesta)
		{
			return Directory.GetFiles(cesta, "*", SearchOption.AllDirectories);
		}
	}
}

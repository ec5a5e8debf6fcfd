/*
 * Lazily transforms a header plus a stream of string-array rows. Each operation returns a new
 * table whose rows are a deferred LINQ query over the previous one, so no row is read until
 * something enumerates it. Column names are resolved to positions once, through IndexSloupce.
 * Operations that change the column layout apply the same change to the header and to every row.
 * Tables can be loaded from and written to tab-separated text, sorted externally, or materialized
 * into Tabulka.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Spolecne
{
    public class VirtualniTabulka
    {
        public string[] Hlavicka { get; }
        public IEnumerable<string[]> Hodnoty { get; }

        /// <summary>
        /// Puts the header first, so the header and the rows can go through one transform or be
        /// written out together.
        /// </summary>
        private IEnumerable<string[]> HlavickaSHodnotami => new[] { Hlavicka }.Concat(Hodnoty);

        public VirtualniTabulka(string[] hlavicka, IEnumerable<string[]> hodnoty)
        {
            Hlavicka = hlavicka;
            Hodnoty = hodnoty;
        }

        /// <summary>
        /// The first element becomes the header, and First throws on an empty sequence. The source
        /// is enumerated separately by First and by Skip, so a file-backed sequence is read from
        /// its start each time.
        /// </summary>
        private VirtualniTabulka(IEnumerable<string[]> hlavickaSHodnotami)
        {
            Hlavicka = hlavickaSHodnotami.First();
            Hodnoty = hlavickaSHodnotami.Skip(1);
        }

        private VirtualniTabulka ZmenHodnoty(Func<string[], string[]> funkce)
            => new VirtualniTabulka(Hlavicka, Hodnoty.Select(funkce));

        private VirtualniTabulka ZmenHlavicku(Func<string, string> funkce)
            => new VirtualniTabulka(Hlavicka.Select(funkce).ToArray(), Hodnoty);

        /// <summary>
        /// The same function is applied to the header and to every row, which keeps column
        /// positions aligned. For example, OdstranSloupec drops index 2 from both.
        /// </summary>
        private VirtualniTabulka ZmenHlavickuSHodnotami(Func<string[], string[]> funkce)
            => new VirtualniTabulka(HlavickaSHodnotami.Select(funkce));


        public VirtualniTabulka OdstranRadky(Func<string[], bool> urceniNechtenehoRadku)
            => new VirtualniTabulka(Hlavicka,
                Hodnoty.Where(radek => !urceniNechtenehoRadku(radek)));

        public VirtualniTabulka OdstranRadkyPodleSloupce(string sloupec, Func<string, bool> urceniNechtenehoRadku)
        {
            // IndexSloupce returns -1 for an unknown name. Rows are only indexed during
            // enumeration, so the resulting IndexOutOfRangeException appears later, not here.
            var indexSloupce = IndexSloupce(sloupec);
            return new VirtualniTabulka(Hlavicka,
                Hodnoty.Where(radek => !urceniNechtenehoRadku(radek[indexSloupce])));
        }

        public VirtualniTabulka UnikatniRadkyPodleSloupce(string sloupec)
        {
            var indexSloupce = IndexSloupce(sloupec);
            return new VirtualniTabulka(Hlavicka,
                Hodnoty.DistinctBy(radek => radek[indexSloupce]).ToArray());
        }

        public VirtualniTabulka PrejmenujSloupec(string staryNazev, string novyNazev)
            => ZmenHlavicku(nazev => nazev == staryNazev ? novyNazev : nazev);


        /// <summary>
        /// Rows are appended by position under this table's header. The second table's header is
        /// not consulted.
        /// </summary>
        public VirtualniTabulka ZretezTabulky(VirtualniTabulka druhaTabulka)
            => new VirtualniTabulka(Hlavicka, Hodnoty.Concat(druhaTabulka.Hodnoty));

        public VirtualniTabulka ZretezTabulky(Tabulka druhaTabulka)
            => new VirtualniTabulka(Hlavicka, Hodnoty.Concat(druhaTabulka.Hodnoty));


        public VirtualniTabulka PridejSloupec(string novySloupec, Func<string[], string> tvoricNoveHodnoty)
            => PridejSloupec(novySloupec, (radek, index) => tvoricNoveHodnoty(radek));

        public VirtualniTabulka PridejSloupec(string novySloupec, Func<string[], int, string> tvoricNoveHodnoty)
            => PridejSloupce(new[] { novySloupec }, (radek, index) => new[] { tvoricNoveHodnoty(radek, index) });

        public VirtualniTabulka PridejSloupce(string[] noveSloupce, Func<string[], string[]> tvoricNovychHodnot)
            => PridejSloupce(noveSloupce, (radek, index) => tvoricNovychHodnot(radek));

        /// <summary>
        /// The index is the row's 0-based position in Hodnoty. The creator should return one value
        /// per name in noveSloupce, or rows and header fall out of step.
        /// </summary>
        public VirtualniTabulka PridejSloupce(string[] noveSloupce, Func<string[], int, string[]> tvoricNovychHodnot)
            => new VirtualniTabulka(Hlavicka.Concat(noveSloupce).ToArray(),
                Hodnoty.Select((radek, index) =>
                    radek.Concat(tvoricNovychHodnot(radek, index)).ToArray()));

        public VirtualniTabulka PridejSloupecSPoradim(string nazevSloupce)
            => PridejSloupec(nazevSloupce, (radek, index) => (index + 1).ToString());

        public VirtualniTabulka RozdelSloupec(string nazevZdrojovehoSloupce,
            params (string nazevNovehoSloupce, Func<string, string> predpisNoveHodnoty)[] predpisySloupcu)
        {
            var indexZdrojovehoSloupce = IndexSloupce(nazevZdrojovehoSloupce);
            // The source column is kept. Each rule maps the source value to one new column, and
            // the new columns are appended in the order the rules are given.
            return new VirtualniTabulka(Hlavicka.Concat(predpisySloupcu.Select(predpis => predpis.nazevNovehoSloupce)).ToArray(),
                Hodnoty.Select(radek =>
                {
                    var hodnotaZdrojovehoSloupce = radek[indexZdrojovehoSloupce];
                    return radek.Concat(predpisySloupcu.Select(predpis => predpis.predpisNoveHodnoty(hodnotaZdrojovehoSloupce))).ToArray();
                }));
        }

        public VirtualniTabulka OdstranSloupec(string nazevSloupce)
        {
            var indexSloupce = IndexSloupce(nazevSloupce);
            return ZmenHlavickuSHodnotami(radek =>
                radek.Where((hodnota, index) => index != indexSloupce).ToArray());
        }

        public VirtualniTabulka TransponujSloupec(string nazevSloupce, string nazevSloupceSPoradim, Func<string, string[]> rozdelovacHodnoty)
        {
            var indexSloupce = IndexSloupce(nazevSloupce);
            // Each row becomes one row per piece returned by the splitter, plus a 1-based piece
            // number. For example, [a, "x;y"] split into ["x","y"] gives [a,x,"1"] and [a,y,"2"].
            // A row whose split is empty disappears.
            return new VirtualniTabulka(Hlavicka.Append(nazevSloupceSPoradim).ToArray(),
                Hodnoty.SelectMany(radek => RozdelRadek(radek, indexSloupce, rozdelovacHodnoty)));
        }

        private IEnumerable<string[]> RozdelRadek(string[] radek, int indexSloupce, Func<string, string[]> rozdelovacHodnoty)
        {
            var hodnota = radek[indexSloupce];
            return rozdelovacHodnoty(hodnota).Select((rozdelenaHodnota, index) =>
            {
                // Copying the row keeps the source row unchanged while each piece gets its own
                // array.
                var novyRadek = radek.ToArray();
                novyRadek[indexSloupce] = rozdelenaHodnota;
                var poradi = (index + 1).ToString();
                return novyRadek.Append(poradi).ToArray();
            });
        }

        public VirtualniTabulka SeradHodnotyAbecedne(params string[] sloupce)
        {
            var vyberySloupcu = sloupce.Select(IndexSloupce).Select(index => new Func<string[], string>(radek => radek[index]));
            return SeradExternePodleViceSloupcu(vyberySloupcu);
        }

        public VirtualniTabulka SeradHodnotyCiselne(params string[] sloupce)
        {
            // int.Parse throws FormatException on a non-integer value once sorting reaches that
            // row.
            var vyberySloupcu = sloupce.Select(IndexSloupce).Select(index => new Func<string[], int>(radek => int.Parse(radek[index])));
            return SeradExternePodleViceSloupcu(vyberySloupcu);
        }

        private VirtualniTabulka SeradExternePodleViceSloupcu<T>(IEnumerable<Func<string[], T>> vyberySloupcu)
        {
            // Rows are stored as tab-joined text and split back on tabs, so a value containing a
            // tab comes back as extra fields.
            var setridenyVystup = Hodnoty.SortExternally(vyberySloupcu, 2000000,
            radek => string.Join('\t', radek),
            radek => radek.Split('\t'));
            return new VirtualniTabulka(Hlavicka, setridenyVystup);
        }

        public static VirtualniTabulka NactiZeSouboru(params string[] cestaKSouboru)
            => NactiZTextu(File.ReadLines(Path.Combine(cestaKSouboru)));

        public static VirtualniTabulka NactiZeSouboruSVelkouHlavickou(params string[] cestaKSouboru)
            => NactiZTextu(File.ReadLines(Path.Combine(cestaKSouboru)).SkipWhile(radek => !HlavickaDatovehoSouboru.JdeORadekData(radek)).Skip(1));

        public static VirtualniTabulka NactiZeSouboruBezHlavicky(string[] hlavicka, params string[] cestaKSouboru)
            => NactiZeSouboruBezHlavicky(hlavicka, Tabulka.OddelovaceDat, cestaKSouboru);

        public static VirtualniTabulka NactiZeSouboruBezHlavicky(string[] hlavicka, char[] oddelovace, params string[] cestaKSouboru)
        {
            var radky = File.ReadLines(Path.Combine(cestaKSouboru))
                .Where(radek => radek != "")
                .Select(radek => radek.Split(oddelovace));
            return new VirtualniTabulka(hlavicka, radky);
        }

        /// <summary>
        /// Empty lines are dropped before indexing, so the header is the first non-empty line. The
        /// header and the data rows are split with different separator sets.
        /// </summary>
        public static VirtualniTabulka NactiZTextu(IEnumerable<string> radkyTextu)
            => new VirtualniTabulka(radkyTextu
                .Where(radek => radek != "")
                .Select((radek, index) => index == 0
                    ? radek.Split(Tabulka.OddelovaceHlavicky)
                    : radek.Split(Tabulka.OddelovaceDat)));

        public void ZapisDoSouboru(params string[] cestaKSouboru)
            => File.WriteAllLines(Path.Combine(cestaKSouboru), Zapis());

        /// <summary>
        /// The header is written first, and each row is joined with tabs.
        /// </summary>
        public IEnumerable<string> Zapis() => HlavickaSHodnotami.Select(radek => string.Join('\t', radek));


        public IEnumerable<string> VyberSloupec(string nazevSloupce)
        {
            var indexSloupce = IndexSloupce(nazevSloupce);
            return Hodnoty.Select(radek => radek[indexSloupce]);
        }

        public VirtualniTabulka VyberSloupce(params string[] pozadovaneSloupce)
        {
            var indexyPozadovanychSloupcu = pozadovaneSloupce.Select(IndexSloupce).ToArray();
            return ZmenHlavickuSHodnotami(radek =>
                indexyPozadovanychSloupcu.Select(index => radek[index]).ToArray());
        }


        public VirtualniTabulka ZmenHodnotySloupce(string nazevSloupce, Func<string, string> menic)
        {
            var indexSloupce = IndexSloupce(nazevSloupce);
            return ZmenHodnoty(radek =>
            {
                // Copying the row leaves the source table's arrays untouched.
                var novyRadek = radek.ToArray();
                novyRadek[indexSloupce] = menic(novyRadek[indexSloupce]);
                return novyRadek;
            });
        }

        public VirtualniTabulka ZmenHodnotySloupce(string nazevSloupce, Func<string[], string> menic)
        {
            var indexSloupce = IndexSloupce(nazevSloupce);
            return ZmenHodnoty(radek =>
            {
                var novyRadek = radek.ToArray();
                novyRadek[indexSloupce] = menic(novyRadek);
                return novyRadek;
            });
        }

        /// <summary>
        /// Returns -1 when no header cell matches exactly.
        /// </summary>
        public int IndexSloupce(string nazevSloupce) => Array.IndexOf(Hlavicka, nazevSloupce);


        public Tabulka ZhmotniSe()
            => new Tabulka(Hlavicka, Hodnoty.ToArray());

        /// <summary>
        /// The rows are written out and then reopened, so later steps read the file instead of
        /// rerunning the earlier pipeline. The file is read again on each enumeration.
        /// </summary>
        public VirtualniTabulka NabufferujDoSouboru(params string[] cestaKSouboru)
        {
            ZapisDoSouboru(cestaKSouboru);
            return NactiZeSouboru(cestaKSouboru);
        }

        public VirtualniTabulka PrubezneProved(Action<string[]> akceNadRadkem, Action zaverecnaAkce)
        {
            // zaverecnaAkce runs only after the last row has been consumed, so a consumer that
            // stops early skips it. Every enumeration repeats both actions.
            IEnumerable<string[]> StudnaRadku()
            {
                foreach (var radek in Hodnoty)
                {
                    akceNadRadkem(radek);
                    yield return radek;
                }
                zaverecnaAkce();
            }
            return new VirtualniTabulka(Hlavicka, StudnaRadku());
        }
    }
}

/*
 * Picks random positions from an array, by count or by percentage, optionally with a fixed seed so
 * runs can be repeated. It returns indices, not the elements themselves.
 */
using System;
using System.Linq;

namespace Spolecne
{
    public class VyberNahodnychPrvku
    {
        private readonly Random nahoda;

        public VyberNahodnychPrvku(int? seed = null)
        {
            nahoda = seed != null ? new Random(seed.Value) : new Random();
        }

        public int[] VyberProcento<T>(T[] prvky, int procentoPrvku)
        {
            // Integer division rounds down: 7 elements at 50 percent gives 3.
            var pocetPrvku = prvky.Length * procentoPrvku / 100;
            return VyberPocet(prvky, pocetPrvku);
        }

        public int[] VyberPocet<T>(T[] prvky,int pocetPrvku)
        {
            // Each element gets one random sort key, and the first pocetPrvku indices are kept in
            // that shuffled order. Asking for more than the length returns all indices.
            return prvky.Select((prvek,index) => (prvek,index))
                 .OrderBy(dvojce => nahoda.Next()).Take(pocetPrvku)
                 .Select(dvojce => dvojce.index)
                 .ToArray();
        }
    }
}

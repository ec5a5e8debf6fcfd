/*
 * Sorts more rows through SortExternally than it may hold in memory, ordered by two integer keys
 * in turn. The check is that the key order is right and no row is lost or duplicated.
 */
using System;
using System.Linq;
using Spolecne;
using Xunit;

namespace Testy
{
    public class SpolecneTesty : Zaklad
    {
        [Fact]
        public void ExterniTrideniSlouciViceSegmentu()
        {
            // 25 rows with at most 10 in memory give three segments on disk, the last one short.
            var nahoda = new Random(7);
            // The third column is the row's original index, so every row can be traced through the
            // sort.
            string[][] radky = Enumerable.Range(0, 25).Select(i => new[] { nahoda.Next(4).ToString(), nahoda.Next(100).ToString(), i.ToString() }).ToArray();

            // Rows are written to disk as tab-joined lines and split back on read.
            var setridene = radky.SortExternally(new Func<string[], int>[] { radek => int.Parse(radek[0]), radek => int.Parse(radek[1]) },
                10, radek => string.Join('\t', radek), radek => radek.Split('\t')).ToArray();

            // Only the keys are compared, because rows with equal keys may come back in any order.
            Assert.Equal(radky.OrderBy(radek => int.Parse(radek[0])).ThenBy(radek => int.Parse(radek[1])).Select(radek => (radek[0], radek[1])),
                setridene.Select(radek => (radek[0], radek[1])));
            // The original indices must come back as the same set, with none lost or repeated.
            Assert.Equal(radky.Select(radek => radek[2]).OrderBy(i => i), setridene.Select(radek => radek[2]).OrderBy(i => i));
        }
    }
}

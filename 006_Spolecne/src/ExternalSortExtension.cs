using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using MoreLinq.Extensions;

namespace Spolecne
{
	public static class ExternalSortExtension
	{
		/// <summary>
		///     External sorting extension for linq expression.
		///     Example: TSource = {20,19,18,17,...,1} split by maxElementsInMemory = 10 =&gt;
		///     {
		///     {10,9,8,7,6,5,4,3,2,1},
		///     {20,19,18,17,16,15,14,13,12,11},
		///     }
		///     External sorting in place where each collection of segment is stored as temp file.
		/// </summary>
		/// <typeparam name="TSource"> the type of input data</typeparam>
		/// <typeparam name="TKey"> the type of sorting criteria</typeparam>
		/// <param name="source"> input linq expression</param>
		/// <param name="criteriaSelectors"> selection callback</param>
		/// <param name="maxElementsInMemory">
		///     maximum element readed by segment from source. INT type.
		/// </param>
		/// <param name="toStringConverter">
		///     Callback formula for converting TSource into string needed for saving intermediate
		///     files.
		/// </param>
		/// <param name="fromStringConverter">
		///     Callback to readt string from intermediate files back to
		///     TSource type.
		/// </param>
		/// <returns>Sorted collection</returns>
		public static IEnumerable<TSource> SortExternally<TSource, TKey>(
			this IEnumerable<TSource> source,
			IEnumerable<Func<TSource, TKey>> criteriaSelectors,
			int maxElementsInMemory,
			Func<TSource, string> toStringConverter,
			Func<string, TSource> fromStringConverter)
		{
			// Selectors are copied to an array so the comparer and every segment sort reuse them
			// instead of re-enumerating the caller's sequence.
			IReadOnlyCollection<Func<TSource, TKey>> bufferedCriteriaSelectors = criteriaSelectors.ToArray();

			// Compares by each key in turn and returns the first non-zero result; FirstOrDefault
			// yields 0 when every key is equal.
			Comparer<KeyValuePair<SegmentFileHelper, TSource>> comparer = Comparer<KeyValuePair<SegmentFileHelper, TSource>>.Create((x, y) =>
				bufferedCriteriaSelectors.Select(selector => Comparer<TKey>.Default.Compare(selector(x.Value), selector(y.Value))).FirstOrDefault(subResult => subResult != 0));

			Func<SegmentFileHelper, KeyValuePair<SegmentFileHelper, TSource>> SegmentFileToKeyValue = segmentFile =>
				new KeyValuePair<SegmentFileHelper, TSource>(segmentFile, fromStringConverter(segmentFile.Enumerator.Current));

			var segments = new List<SegmentFileHelper>();
			bool firstSegment = true;
			// Cyklem projdu data v původním souboru po délce daného segmentu, následně u každého
			// segmentu projdu všechny jeho buňky a podle nich provedu setřídění, () => to je klíč
			foreach (var segment in source.Batch(maxElementsInMemory))
			{
				var bufferedSegment = segment.ToList();
				
				// When the first batch is shorter than the limit the whole input fits in memory,
				// so it is sorted directly and no temp files are made. Empty input yields nothing.
				if (firstSegment && bufferedSegment.Count < maxElementsInMemory)
				{
					foreach (TSource data in OrderBy(bufferedSegment, bufferedCriteriaSelectors))
					{
						yield return data;
					}
					yield break;
				}
				// Every full batch is sorted in memory and written to its own temp file, one line
				// per item, using toStringConverter.
				segments.Add(SegmentFileHelper.Create(bufferedSegment, bufferedCriteriaSelectors, toStringConverter));
				firstSegment = false;
			}

			try
			{
				// Používám řazenou haldu, uvnitř buňka obsahoují podle jakého kritéria se mají řadit, uvnitř každé buňky je zase soubor buněk daného segmentu.
				var sortedHeap = new C5.IntervalHeap<KeyValuePair<SegmentFileHelper, TSource>>(segments.Count, comparer);
				foreach (SegmentFileHelper segment in segments)
				{
					// Each segment file holds at least one line because batches are never empty, so
					// this first MoveNext is not checked.
					segment.Enumerator.MoveNext();
					sortedHeap.Add(SegmentFileToKeyValue(segment));
				}
			
				while (sortedHeap.Any())
				{
					// The smallest head across all segments is emitted next, then replaced by the next
					// line from the same file.
					KeyValuePair<SegmentFileHelper, TSource> keyValue = sortedHeap.DeleteMin();
					yield return keyValue.Value;

					SegmentFileHelper segment = keyValue.Key;
					if (segment.Enumerator.MoveNext())
					{
						sortedHeap.Add(SegmentFileToKeyValue(segment));
					}
					else
					{
						// An exhausted segment closes its reader and deletes its temp file; the rest are
						// cleaned up in finally when the merge is abandoned early or fails.
						segment.CleanUp();
						segments.Remove(segment);
					}
				}
			}
			finally
			{
				foreach (SegmentFileHelper segment in segments)
				{
					segment.CleanUp();
				}
			}
		}

		private static IEnumerable<TSource> OrderBy<TSource, TKey>(
			IEnumerable<TSource> source,
			IEnumerable<Func<TSource, TKey>> criteriaSelectors)
		{
			// Requires at least one selector; First throws on an empty list.
			IOrderedEnumerable<TSource> sorting = source.OrderBy(criteriaSelectors.First());
			foreach (Func<TSource, TKey> selector in criteriaSelectors.Skip(1))
			{
				sorting = sorting.ThenBy(selector);
			}

			return sorting;
		}

		private class SegmentFileHelper
		{
			private readonly string path;

			internal IEnumerator<string> Enumerator { get; }

			private SegmentFileHelper(string path)
			{
				this.path = path;
				// Lines are read lazily, so the file stays open until CleanUp disposes the
				// enumerator.
				Enumerator = File.ReadLines(path).GetEnumerator();
			}

			internal static SegmentFileHelper Create<TSource, TKey>(IEnumerable<TSource> segmentItems, IEnumerable<Func<TSource, TKey>> criteriaSelectors, Func<TSource, string> toStringConverter)
			{
				string path = Path.GetTempFileName();
				File.WriteAllLines(path, OrderBy(segmentItems, criteriaSelectors).Select(toStringConverter));
				
				return new SegmentFileHelper(path);
			}

			internal void CleanUp()
			{
				Enumerator.Dispose();
				File.Delete(path);
			}
		}
	}
}

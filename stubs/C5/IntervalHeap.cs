// Stands in for the C5 package (not served here): only the members that ExternalSortExtension
// calls, with the work handed on to .NET's PriorityQueue.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C5
{
	public class IntervalHeap<T> : IEnumerable<T>
	{
		private readonly PriorityQueue<T, T> fronta;

		public IntervalHeap(int kapacita, IComparer<T> comparer)
		{
			fronta = new PriorityQueue<T, T>(kapacita, comparer);
		}

		public void Add(T prvek)
		{
			fronta.Enqueue(prvek, prvek);
		}

		public T DeleteMin()
		{
			return fronta.Dequeue();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return fronta.UnorderedItems.Select(dvojice => dvojice.Element).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

/*
 * Gathers integer calls at selected SNP positions from table rows, then computes their mean,
 * sample variance and standard deviation. PridejHodnoty runs once per row before
 * VypocitejStatistiky.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spolecne
{
	public class Promenna
	{
		public List<int> Hodnoty { get; } = new List<int>();
		public double Prumer { get; private set; }
		// Rozptyl | Variation | Statistická rozptýlenost ukazuje, jak moc se od průměru liší jednotlivé hodnoty
		public double Rozptyl { get; private set; }
		public double SmerodatnaOdchylka { get; private set; }

		public void PridejHodnoty(string[] radek, HashSet<int> indexySNP)
		{
			// The last column holds one digit per SNP, and position i in it is kept when i is in
			// indexySNP; for example, call "0125" with indexes {1,3} adds 1 and 5.
			string call = radek.Last();
			for (int i = 0; i < call.Length; i++)
			{
				if (indexySNP.Contains(i))
				{
					int hodnota = (int)char.GetNumericValue(call[i]);
					Hodnoty.Add(hodnota);
				}
			}
		}

		public void VypocitejStatistiky()
		{
			// Prumer
			double sumaVsech = 0;
			for (int i = 0; i < Hodnoty.Count; i++)
			{
				sumaVsech += Hodnoty[i];
			}
			Prumer = sumaVsech / Hodnoty.Count;

			// Rozptyl
			double rozptyl = 0;
			for (int i = 0; i < Hodnoty.Count; i++)
			{
				rozptyl += (Hodnoty[i] - Prumer) * (Hodnoty[i] - Prumer);
			}
			// This divides by n-1 for the sample variance. For values 0 and 2, the mean is 1, the
			// squared deviations sum to 2, the variance is 2/1 = 2, and the deviation is about
			// 1.41.
			Rozptyl = rozptyl / (Hodnoty.Count - 1);
			
			// Směrodatná odchylka
			SmerodatnaOdchylka = Math.Sqrt(Rozptyl);
		}
	}
}

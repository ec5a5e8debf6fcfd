/*
 * Computes the sample covariance, the Pearson correlation and the share of exactly equal values
 * for two paired variables. Vypocti must be called first, because the properties stay zero until
 * it runs. Y is read by the same positions as X, so it needs at least as many values.
 */
using System;
using System.Linq;

namespace Spolecne
{
    public class VypocetKorelace
    {
        public Promenna X { get; }
        public Promenna Y { get; }
        public int PocetSNP { get; private set; }
        public double Kovariance { get; private set; }
        public double Korelace { get; private set; }
        public double Percentil { get; private set; }

        public VypocetKorelace(Promenna x, Promenna y)
        {
            X = x;
            Y = y;
        }

        public void Vypocti()
        {
            // The order matters: the count feeds the covariance, which in turn feeds the
            // correlation.
            PocetSNP = X.Hodnoty.Count;
            Kovariance = VypoctiKovarianci();
            Korelace = VypoctiKorelaci();
            Percentil = VypoctiPercentil();
        }

        private double VypoctiKovarianci()
        {
            var soucetSoucinu = 0.0;
            for (var index = 0; index < PocetSNP; index++)
            {
                soucetSoucinu += (X.Hodnoty[index] - X.Prumer) * (Y.Hodnoty[index] - Y.Prumer);
            }

            // Dividing by n−1 gives the sample covariance. With a single value this is 0/0, so the
            // result is NaN.
            return soucetSoucinu / (PocetSNP - 1);
        }

        private double VypoctiKorelaci()
        {
            return Kovariance / (X.SmerodatnaOdchylka * Y.SmerodatnaOdchylka);
        }

        private double VypoctiPercentil()
        {
            // Zip pairs values by position and counts exact equality, so 3 matches out of 4 gives
            // 0.75. With no values the result is NaN.
            var pocetShodnychHodnot = X.Hodnoty.Zip(Y.Hodnoty).Count(p => p.Item1 == p.Item2);
            return pocetShodnychHodnot / (double) PocetSNP;
        }
    }
}

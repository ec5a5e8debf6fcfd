using System.Linq;

namespace KontrolaVstupuPxSNP
{
    partial class ProgramKontrolaVstupuPxSNP
    {
        /// <summary>
        /// Both AB allele columns, under the names PxSNP reads.
        /// </summary>
        private static bool ObsahujeKodovaniAB(string[] hlavicka)
        {
            return hlavicka.Contains("Allele1 - AB") && hlavicka.Contains("Allele2 - AB");
        }

        /// <summary>
        /// Both location columns, under the names MajiUmisteniSNPPlatneHodnoty reads.
        /// </summary>
        private static bool ObsahujeUmisteniSNP(string[] hlavicka)
        {
            return hlavicka.Contains("Chr") && hlavicka.Contains("Position");
        }
    }
}

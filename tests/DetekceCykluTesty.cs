using System.IO;
using Xunit;

namespace Testy
{
    public class DetekceCykluTesty : Zaklad
    {
        [Fact]
        public void VypiseJednoducheCyklyAJedinceVeSlozitych()
        {
            // A <-> B and S its own parent are simple loops; C, D, E form a complex loop; Z1, Z2
            // are founders and K, L descend from loop members without being in one.
            string rodokmen = Zapis("rodokmen.txt",
                "id,otec,matka\nZ1,0,0\nZ2,0,0\nA,B,Z1\nB,A,0\nS,S,0\nC,D,E\nD,C,Z2\nE,D,0\nK,A,C\nL,K,0\n");
            SpustVeSlozce(rodokmen);

            Assert.Equal("Nacitam rodokmen...\nDetekuju cykly...\nNalezeny jednoduche cykly:\nA -> B -> A\nS -> S\n" +
                "Jedincu ve slozitych cyklech: 3\nC s rodici: D, E\nD s rodici: C\nE s rodici: D\nHotovo\n", Precti("vystup.txt"));
        }

        /// <summary>
        /// The program writes vystup.txt into the working directory.
        /// </summary>
        private void SpustVeSlozce(string rodokmen)
        {
            string puvodniSlozka = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Slozka);
            try
            {
                Spust("DetekceCykluVRodokmenu", "DetekceCykluVRodokmenu.Program", rodokmen);
            }
            finally
            {
                Directory.SetCurrentDirectory(puvodniSlozka);
            }
        }

        [Fact]
        public void BezRodokmenuOznamiChybu()
        {
            Assert.Contains("Chyba: Chybi parametr s cestou k rodokmenu.", Spust("DetekceCykluVRodokmenu", "DetekceCykluVRodokmenu.Program"));
        }

        [Fact]
        public void RodokmenBezCykluNemaZadnyCyklus()
        {
            string rodokmen = Zapis("rodokmen.txt", "id,otec,matka\nO,0,0\nM,0,0\nT,O,M\nV,T,M\n");
            SpustVeSlozce(rodokmen);

            Assert.Equal("Nacitam rodokmen...\nDetekuju cykly...\nZadne jednoduche cykly.\nZadne slozite cykly.\nHotovo\n", Precti("vystup.txt"));
        }
    }
}

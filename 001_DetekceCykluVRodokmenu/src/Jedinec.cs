/*
 * Graph node for one individual; the loader fills Rodice and Deti as mirror links.
 */
using System.Collections.Generic;

namespace DetekceCykluVRodokmenu
{
    public class Jedinec
    {
        public string Id { get; set; }
        public List<Jedinec> Rodice { get; } = new List<Jedinec>();
        public List<Jedinec> Deti { get; } = new List<Jedinec>();
    }
}

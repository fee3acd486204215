/*
 * Holds an id, a name and three float amounts; nothing here computes one amount from the others.
 */
namespace Dorrozo.Core.Models
{
    public class KasaInfo
    {
        public int Id { get; set; }
        public string KasaAdi { get; set; }
        public float ToplamGelir { get; set; }
        public float ToplamGider { get; set; }
        public float Bakiye { get; set; }
    }
}

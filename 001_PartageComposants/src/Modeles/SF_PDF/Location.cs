/*
 * Holds a float X and Y point with an IsEmpty flag.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class Location
    {
        public bool IsEmpty { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }

}

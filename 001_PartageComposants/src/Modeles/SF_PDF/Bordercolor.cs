/*
 * Holds one colour in several parallel forms: integer R, G and B, float Red, Green, Blue and Gray,
 * further float members, and an IsEmpty flag. No code ties these values to each other.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class Bordercolor
    {
        public int B { get; set; }
        public float Blue { get; set; }
        public float C { get; set; }
        public int G { get; set; }
        public float Gray { get; set; }
        public float Green { get; set; }
        public bool IsEmpty { get; set; }
        public float K { get; set; }
        public float M { get; set; }
        public int R { get; set; }
        public float Red { get; set; }
        public float Y { get; set; }
    }
}

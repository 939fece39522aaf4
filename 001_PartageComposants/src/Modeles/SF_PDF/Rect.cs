/*
 * Describes a rectangle with float edges, size and position. Location starts as a new instance and
 * stays non-null until it is overwritten. Size is untyped and starts null.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class Rect
    {
        public float Bottom { get; set; }
        public float Height { get; set; }
        public bool IsEmpty { get; set; }
        public float Left { get; set; }
        public Location Location { get; set; } = new Location();

        public float Right { get; set; }
        public object Size { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}

/*
 * Plain property bags for a label rectangle and a point in float coordinates; Labelbounds nests a
 * Location1 next to its own X and Y, and nothing here keeps its edges, size and position
 * consistent.
 */
namespace Partage.Composants.Modeles.SF_PDF
{
    public class Labelbounds
    {
        public float Bottom { get; set; }
        public float Height { get; set; }
        public bool IsEmpty { get; set; }
        public float Left { get; set; }
        public Location1 Location { get; set; }
        public float Right { get; set; }
        public string Size { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class Location1
    {
        public bool IsEmpty { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}

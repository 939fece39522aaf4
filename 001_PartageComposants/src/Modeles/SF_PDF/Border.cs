/*
 * Holds a border's width and its horizontal and vertical radii as floats.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class Border
    {
        public float HorizontalRadius { get; set; }
        public float VerticalRadius { get; set; }
        public float Width { get; set; }
    }
}

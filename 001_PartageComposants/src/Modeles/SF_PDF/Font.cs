/*
 * Describes a font with bold, italic, underline and strikeout flags, a name, float Size and
 * Height, and integer FontFamily and Style values.
 */
using Newtonsoft.Json;

namespace Partage.Composants.Modeles.SF_PDF
{
    public class Font
    {
        public bool Bold { get; set; }
        public int FontFamily { get; set; }
        public float Height { get; set; }
        public bool Italic { get; set; }
        public string Name { get; set; }
        public float Size { get; set; }
        public bool Strikeout { get; set; }
        public int Style { get; set; }
        public bool Underline { get; set; }
    }


}

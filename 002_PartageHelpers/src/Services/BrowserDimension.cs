/*
 * Height, width and ratio deserialized from BrowserService's JavaScript dimension calls.
 */
namespace Partage.Helpers.Services
{
    public class BrowserDimension
    {
        public int Height { get; set; }
        public double Ratio { get; set; }
        public int Width { get; set; }
    }
}

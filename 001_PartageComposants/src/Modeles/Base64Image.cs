/*
 * Carries a Base64 string with its width and height; the parameterless constructor leaves Base64
 * null and both sizes zero.
 */
namespace Partage.Composants.Modeles
{
    public class Base64Image
    {
        public string Base64 { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }

        public Base64Image(int width, int height, string base64)
        {
            Width = width;
            Height = height;
            Base64 = base64;
        }
		public Base64Image()
		{

		}

    }

}

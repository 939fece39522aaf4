namespace Partage.Composants.Modeles.SF_PDF
{
    /// <summary>
    /// Position and size of an annotation on the page.
    /// </summary>
    public class Bounds
    {
        //ATTENTION valeur double en C#, sinon ArgumentException: L’objet avait ... ne correspond pas au type des membres.
        public double Bottom { get; set; }
        public double Height { get; set; }
        public bool IsEmpty { get; set; }
        public double Left { get; set; }
        public Location Location { get; set; }
        public double Right { get; set; }
        public string Size { get; set; }
        public double Top { get; set; }
        public double Width { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }
}

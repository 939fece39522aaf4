namespace Partage.Helpers;

/// <summary>
/// Dimensions et position d'un élément dans la page
/// </summary>
public class BoundingClientRect
{
    public double Bottom { get; set; }

    public double Height { get; set; }

    public double Left { get; set; }

    public double Right { get; set; }

    public double Top { get; set; }

    public double Width { get; set; }

    public double X { get; set; }

    public double Y { get; set; }
}

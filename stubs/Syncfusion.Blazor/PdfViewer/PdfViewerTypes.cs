// Stand-in for the Syncfusion.Blazor package (not served here): the PDF viewer's enumerations,
// settings and event arguments, with the members the callers name.
namespace Syncfusion.Blazor.PdfViewer;

public enum ToolbarItem
{
    MagnificationTool,
}

public enum InteractionMode
{
    Pan,
}

public enum AnnotationResizerShape
{
    Square,
}

public class PdfViewerToolbarSettings
{
    public List<ToolbarItem> ToolbarItems { get; set; }
}

/// <summary>Argument of PdfViewerEvents.DocumentLoaded.</summary>
public class LoadEventArgs
{
}

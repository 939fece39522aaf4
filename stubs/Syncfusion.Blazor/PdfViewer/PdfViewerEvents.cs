// Stand-in for the Syncfusion.Blazor package (not served here): the PDF viewer's events child
// component; it renders nothing and hands itself to the parent viewer.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.PdfViewer;

public class PdfViewerEvents : IComponent
{
    /// <summary>Raised once, after the viewer is first shown.</summary>
    [Parameter] public EventCallback<LoadEventArgs> DocumentLoaded { get; set; }

    [CascadingParameter] private SfPdfViewer Visionneuse { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        if (Visionneuse != null)
        {
            Visionneuse.Evenements = this;
        }
        return Task.CompletedTask;
    }
}

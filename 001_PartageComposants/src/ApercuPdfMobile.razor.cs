/*
 * Shows a PDF to mobile users. A loading indicator appears while the document loads, then the PDF
 * viewer takes its place. Both areas are always rendered, and the ChargementMobile flag only swaps
 * their heights, so the viewer loads its document behind the indicator. When the viewer raises
 * DocumentLoaded, OnDocumentMobileLoaded fits the page to the width and clears the flag. Because
 * the callback is bound to this component, it re-renders afterward and the viewer fills the space.
 */
namespace Partage.Composants
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.Extensions.Configuration;
    using global::MudBlazor;
    using global::Syncfusion.Blazor.PdfViewer;
    using global::Partage.Composants.Helpers;
    using global::Partage.Helpers.Extensions;

    public class ApercuPdfMobile : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenComponent<global::MudBlazor.MudItem>(0);
            // Only one of the two items has height at a time: this one is 100% while loading and 0
            // afterward. The second item does the reverse.
            builder.AddComponentParameter(1, "Style", ChargementMobile ? "height:100%" : "height:0");
            builder.AddAttribute(2, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((contenu) => {
                // The loading indicator is rendered only while the flag is true, so it disappears
                // once loading ends.
                if (ChargementMobile)
                {
                    contenu.OpenComponent<global::Partage.Composants.Chargement>(3);
                    contenu.CloseComponent();
                }
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\r\n\r\n");
            builder.OpenComponent<global::MudBlazor.MudItem>(5);
            builder.AddComponentParameter(6, "Style", ChargementMobile ? "height:0" : "height:100%");
            builder.AddAttribute(7, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((contenu) => {
                // The viewer is created on the first render even though its container starts at
                // height 0, which lets the download start immediately.
                contenu.OpenComponent<global::Syncfusion.Blazor.PdfViewer.SfPdfViewer>(8);
                contenu.AddComponentParameter(9, "CssClass", "viewer-mobile");
                contenu.AddComponentParameter(10, "ToolbarSettings", ToolbarSettingsMobile);
                contenu.AddComponentParameter(11, "EnableBookmarkPanel", false);
                contenu.AddComponentParameter(12, "EnableThumbnailPanel", false);
                contenu.AddComponentParameter(13, "EnableCommentPanel", false);
                contenu.AddComponentParameter(14, "EnableNavigationToolbar", false);
                contenu.AddComponentParameter(15, "EnableDesktopMode", true);
                contenu.AddComponentParameter(16, "Height", "78%");
                // Passes the integer identifier as text rather than a file path; for example, 42
                // is sent as "42".
                contenu.AddComponentParameter(17, "DocumentPath", IdentifiantPdf.ToString());
                contenu.AddComponentParameter(18, "Width", "100%");
                contenu.AddComponentParameter(19, "ServiceUrl", ServiceUrl);
                contenu.AddComponentParameter(20, "InteractionMode", global::Syncfusion.Blazor.PdfViewer.InteractionMode.Pan);
                contenu.AddAttribute(21, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((evenements) => {
                    evenements.OpenComponent<global::Syncfusion.Blazor.PdfViewer.PdfViewerEvents>(22);
                    evenements.AddComponentParameter(23, "DocumentLoaded", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Syncfusion.Blazor.PdfViewer.LoadEventArgs>(this, 
                                                                                                              OnDocumentMobileLoaded
                    ));
                    evenements.CloseComponent();
                }
                ));
                // Stores the rendered viewer instance so OnDocumentMobileLoaded can call it after
                // the document arrives.
                contenu.AddComponentReferenceCapture(24, (composant) => {
                            pdfViewer = (global::Syncfusion.Blazor.PdfViewer.SfPdfViewer)composant;
                }
                );
                contenu.CloseComponent();
            }
            ));
            builder.CloseComponent();
        }

    [Parameter]
    public int IdentifiantPdf { get; set; }

    [Inject]
    private IConfiguration Configuration { get; set; } = default!;
    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; } = default!;

    /// <summary>
    /// Starts as true so the first render shows the loading indicator and hides the viewer.
    /// </summary>
    public bool ChargementMobile { get; set; } = true;

    /// <summary>
    /// Adds no separator, so the configured base must already end with a slash for the path to join
    /// correctly.
    /// </summary>
    private string ServiceUrl => Configuration.ObtenirUrlSocleWeb() +"api/PdfViewer";

    private SfPdfViewer? pdfViewer;
    /// <summary>
    /// The mobile toolbar contains only the magnification tool.
    /// </summary>
    public PdfViewerToolbarSettings ToolbarSettingsMobile = new()
    {
        ToolbarItems = new List<global::Syncfusion.Blazor.PdfViewer.ToolbarItem>
        {
            global::Syncfusion.Blazor.PdfViewer.ToolbarItem.MagnificationTool
        }
    };

    private void OnDocumentMobileLoaded()
    {
        // The null-conditional skips the resize if the viewer reference has not been captured yet.
        pdfViewer?.FitToWidthAsync();
        ChargementMobile = false;
    }
    }
}

/*
 * Works out how a MudBlazor-based button looks, and lets the same button act as a file picker.
 * Getter methods derive its CSS classes, color, start or end icon, label and aria label from the
 * parameters. OnInitialized sets the id once and builds both attribute dictionaries, so later
 * changes to Id, Libelle, FormatsAcceptes or InputMultipleFile do not reach them. The drag
 * handlers swap Variant and set onDrag, which GetClass reads. Choosing a file clears the drag
 * state before the caller's callback runs, and Enter in file mode clicks the hidden input through
 * JS interop.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Helpers;
using Partage.Helpers.Extensions;
using Partage.Helpers.Services;

namespace Partage.Composants;

public partial class IconBouton : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public Color Color { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool DisableElevation { get; set; }

    [Parameter]
    public string FormatsAcceptes { get; set; }

    [Parameter]
    public MudBlazor.Size IconSize { get; set; } = MudBlazor.Size.Medium;

    [Parameter]
    public string Icon { get; set; }

    [Parameter]
    public bool IconeFin { get; set; }

    [Parameter]
    public string Id { get; set; }

    [Parameter]
    public bool InputMultipleFile { get; set; }

    [Parameter]
    public bool IsInputFile { get; set; }

    [Parameter]
    public string Libelle { get; set; }

    [Parameter]
    public bool LibelleToUpper { get; set; }

    [Parameter]
    public bool ModeBigBouton { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }

    [Parameter]
    public EventCallback<InputFileChangeEventArgs> OnInputFileChange { get; set; }

    [Parameter]
    public MudBlazor.Size Size { get; set; } = MudBlazor.Size.Medium;

    [Parameter]
    public string Tooltip { get; set; }

    [Parameter]
    public string RootClass { get; set; }

    [Parameter]
    public IconBouton.TypeBouton Type { get; set; } = TypeBouton.Neutre;

    [Parameter]
    public Variant Variant { get; set; } = Variant.Outlined;

    [Parameter]
    public bool IsIcon { get; set; }

    [Parameter]
    public string AriaLabel { get; set; }

    public InputFile InputFile;
    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    [Inject]
    private BrowserService BrowserService { get; set; }

    [Inject]
    private ResourcesHelper ResourcesHelper { get; set; }

    private bool onDrag;
    private Variant originVariant;
    /// <summary>
    /// Both entries start empty and are overwritten in OnInitialized, so they only hold real values
    /// after initialization.
    /// </summary>
    private Dictionary<string, object> Attributes { get; set; } = new() { { "id", "" }, { "aria-label", "" } };

    private Dictionary<string, object> browseAttributes = new();

    protected override void OnInitialized()
    {
        // An Id from the caller wins; otherwise one is generated from Libelle.
        if (string.IsNullOrEmpty(Id))
        {
            Id = GetId();
        }

        Attributes["id"] = Id;
        Attributes["aria-label"] = Libelle;

        // The input id is built from GetId rather than Id, so it still comes from Libelle when the
        // caller passes an Id. OnKeyDown uses the same GetInputFileId, which keeps the two
        // consistent.
        browseAttributes = new()
        {
            { "accept", FormatsAcceptes },
            { "id", GetInputFileId() },
            { "aria-hidden", "true" },
            { "multiple", InputMultipleFile }
        };

        base.OnInitialized();
    }

    protected override async Task OnInitializedAsync()
    {
        StateHasChanged();
        await base.OnInitializedAsync();
    }

    private string GetClass()
    {
        // Example: IsIcon false, ModeBigBouton true, Class "x" and onDrag true give "mr-2
        // big-icon-button x on-drag".
        var cssClass = IsIcon ? "mr-1" : "mr-2";
        cssClass += ModeBigBouton ? " big-icon-button" : " icon-button";
        if (!string.IsNullOrEmpty(Class))
        {
            cssClass += $" {Class}";
        }

        if (onDrag)
        {
            cssClass += " on-drag";
        }

        return cssClass;
    }

    private Color GetColor()
    {
        // A Color set to anything other than Default takes precedence over the color mapped from
        // Type.
        if (Color != Color.Default)
        {
            return Color;
        }

        return

        Type switch
        {
            TypeBouton.Succes => Color.Primary,
            TypeBouton.Error => Color.Error,
            TypeBouton.Neutre => Color.Surface,
            _ => Color
        };
    }

    private string GetEndIcon()
    {
        // When Ui.EstMobile() is true, no end icon is shown, whatever IconeFin says.
        if (Ui.EstMobile())
        {
            return string.Empty;
        }

        // This mirrors GetStartIcon: IconeFin sends the icon to exactly one side, and a missing
        // icon leaves both sides empty.
        if (!IconeFin || string.IsNullOrEmpty(GetIcon()))
        {
            return string.Empty;
        }

        return GetIcon();
    }

    private string GetIcon()
    {
        if (!string.IsNullOrEmpty(Icon))
        {
            return Icon;
        }

        // Without an explicit Icon, Succes and Error fall back to inline SVG path markup. Neutre
        // gets an empty string, so neither side shows an icon.
        return
            Type switch
        {
            TypeBouton.Succes => "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.2L4.8 12l-1.4 1.4L9 19 21 7l-1.4-1.4L9 16.2z\"/>",
            TypeBouton.Error => "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>",
            _ => string.Empty
        };
    }

    private string GetIconClass()
    {
        // The margin goes on the side facing the label: ml-2 for an icon at the end, mr-2 at the
        // start. Neutre leaves a trailing space, as in "mr-2 ".
        var cssClass = IconeFin ? "ml-2" : "mr-2";

        var typeClass =
                Type switch
                {
                    TypeBouton.Succes => "icon-button-icon-succes",
                    TypeBouton.Error => "icon-button-icon-error",
                    TypeBouton.Neutre => "",
                    _ => string.Empty
                };

        return $"{cssClass} {typeClass}";
    }

    private string GetId()
    {
        // When Libelle is null, the ?. chain yields null and the interpolation renders it as
        // empty, giving "icon-bouton-".
        return $"icon-bouton-{Libelle?.SansAccent().ToLower().Replace(' ', '-')}";
    }

    private string GetInputFileId() => $"browse-files-{GetId()}";

    private string GetLibelle()
    {
        if (!LibelleToUpper)
        {
            // Libelle is returned unchanged unless upper-casing is requested.
            return Libelle;
        }

        return Libelle.ToUpper();
    }

    private string GetStartIcon()
    {
        // Below the lg breakpoint only IsIcon buttons keep their start icon; labelled buttons drop
        // it.
        if (!IsIcon && Ui.IsSmallerThanLg())
        {
            return string.Empty;
        }

        if (IconeFin || string.IsNullOrEmpty(GetIcon()))
        {
            return string.Empty;
        }

        return GetIcon();
    }

    private async Task OnInputFileChanged(InputFileChangeEventArgs e)
    {
        // Ending the drag first restores the saved Variant and clears on-drag before the caller's
        // handler runs.
        OnDragEnd();
        await OnInputFileChange.InvokeAsync(e);
    }

    /// <summary>
    /// Highlights the picker while files are dragged over it by swapping Filled and Outlined. The
    /// variant is saved first so OnDragEnd can restore it; a repeated dragenter keeps the saved one.
    /// </summary>
    private void OnDragEnter()
    {
        if (onDrag)
        {
            return;
        }

        originVariant = Variant;
        if (originVariant == Variant.Filled)
        {
            Variant = Variant.Outlined;
        }
        else
        {
            Variant = Variant.Filled;
        }

        onDrag = true;
    }

    private void OnDragEnd()
    {
        // Sans survol en cours (fichier choisi par clic), il n'y a pas de variante à restaurer
        if (!onDrag)
        {
            return;
        }

        Variant = originVariant;
        onDrag = false;
    }

    /// <summary>
    /// In file-picker mode, Enter opens the browser file dialog by clicking the hidden input
    /// through the page's clickOnElementById function. Otherwise the button's own click answers Enter.
    /// </summary>
    private void OnKeyDown(KeyboardEventArgs e)
    {
        // Only Enter is handled here; every other key is ignored.
        if (e.Key == "Enter")
        {
            if (IsInputFile)
            {
                Console.WriteLine("IsInputFile");
                JsRuntime.InvokeVoidAsync("clickOnElementById", GetInputFileId());
            }
        }
    }

    private string GetAriaLabel()
    {
        // The fallback order is AriaLabel, then Libelle, then the generated id, so the result is
        // never empty, since GetId always has its prefix.
        if (!string.IsNullOrEmpty(AriaLabel))
        {
            return AriaLabel;
        }
        if (!string.IsNullOrEmpty(Libelle))
        {
            return Libelle;
        }

        return GetId();
    }

    /// <summary>
    /// Type defaults to Neutre, which maps to Color.Surface with no built-in icon and no extra icon
    /// class.
    /// </summary>
    public enum TypeBouton
    {
        Succes = 0,
        Error = 1,
        Neutre = 2
    }
}

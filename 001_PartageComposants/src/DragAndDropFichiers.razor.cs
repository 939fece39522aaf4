/*
 * Renders a styled drop zone covered by a fully transparent InputFile stretched over the whole
 * area, so clicks and file drops on the zone land on the file input. Selected files are passed
 * straight on to the OnChange callback. OnInitialized chooses a default label based on
 * InputMultipleFile and builds the input's accept, id and multiple attributes. Those attributes
 * are built only there, so FormatsAcceptes and InputMultipleFile are read once per instance.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Partage.Composants.Helpers;

namespace Partage.Composants
{
    /// <summary>
    /// Composant drag and drop
    /// </summary>
    public class DragAndDropFichiers : ComponentBase
    {
        #region paramètres

        /// <summary>
        /// Ecriture dans le drop
        /// </summary>
        [Parameter]
        public string Libelle { get; set; }
        /// <summary>
        /// Injected but not read in this component.
        /// </summary>
        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        /// <summary>
        /// Receives the InputFile change event unchanged, through OnInputFileChanged.
        /// </summary>
        [Parameter]
        public EventCallback<InputFileChangeEventArgs> OnChange { get; set; }

        /// <summary>
        /// Formats des fichiers acceptés
        /// </summary>
        [Parameter]
        public string FormatsAcceptes { get; set; }

        /// <summary>
        /// Sets the multiple attribute and selects the plural or singular default label.
        /// </summary>
        [Parameter]
        public bool InputMultipleFile { set; get; }

        /// <summary>
        /// Empty until OnInitialized fills it, which happens before the first render.
        /// </summary>
        private Dictionary<string, object> browseAttributes = new();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Width", "100%");
            builder.AddComponentParameter(2, "Square", true);
            builder.AddComponentParameter(3, "Elevation", 0);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(zone =>
            {
                zone.OpenElement(5, "div");
                zone.AddAttribute(6, "class", "drag-drop-zone");
                zone.OpenComponent<InputFile>(7);
                // Wired to the private forwarder, which awaits the owner's OnChange.
                zone.AddComponentParameter(8, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnInputFileChanged));
                // Spreads the accept, id and multiple attributes onto the input; Blazor omits a
                // false boolean or a null value, so single-file mode renders no multiple
                // attribute.
                zone.AddMultipleAttributes(9, browseAttributes);
                zone.CloseComponent();
                zone.AddMarkupContent(10, "\r\n        ");
                zone.OpenComponent<MudIcon>(11);
                zone.AddComponentParameter(12, "Class", "mr-2");
                zone.AddComponentParameter(13, "Icon", "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M5,20h14v-2H5V20z M5,10h4v6h6v-6h4l-7-7L5,10z\"/></g>");
                zone.AddComponentParameter(14, "Title", "Déposer un document");
                zone.CloseComponent();
                zone.AddMarkupContent(15, "\r\n        ");
                zone.OpenComponent<MudText>(16);
                zone.AddComponentParameter(17, "Typo", Typo.body1);
                zone.AddAttribute(18, "ChildContent", (RenderFragment)(texte => texte.AddContent(19, Libelle)));
                zone.CloseComponent();
                zone.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(20, "\r\n\r\n\r\n");
            // The input is absolutely positioned at 100% width and height with opacity 0, so it is
            // invisible but takes every click and drop on the rounded zone.
            builder.AddMarkupContent(21, "<style>\r\n    /*.drag-drop-zone {\r\n        cursor: pointer;\r\n        position: relative;\r\n\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        transition: all .4s;\r\n        height: 50px;\r\n        background-color: #efefef;\r\n        border: 1px dashed black;\r\n        padding: 10px;\r\n        border-radius: var(--mud-default-borderradius);\r\n        color: #757575;\r\n    }*/\r\n    .drag-drop-zone {\r\n        cursor: pointer;\r\n        position: relative;\r\n        display: flex;\r\n        align-items: center;\r\n        justify-content: center;\r\n        transition: all .4s;\r\n        height: 50px;\r\n        background-color: var(--mud-palette-primary);\r\n        padding: 10px;\r\n        border-radius: 30px;\r\n        color: var(--mud-palette-primary-text);\r\n    }\r\n\r\n        .drag-drop-zone input[type=file] {\r\n            position: absolute;\r\n            width: 100%;\r\n            height: 100%;\r\n            opacity: 0;\r\n            cursor: pointer;\r\n        }\r\n\r\n    .drag-enter {\r\n        box-shadow: var(--mud-elevation-10);\r\n    }\r\n</style>");
        }

        private async Task OnInputFileChanged(InputFileChangeEventArgs e)
        {
            // Awaiting lets the owner's handler finish before the event is considered handled.
            await OnChange.InvokeAsync(e);
        }

        protected override void OnInitialized()
        {
            // The label follows InputMultipleFile only when none is passed; an explicit Libelle is
            // kept whatever the mode.
            if (string.IsNullOrEmpty(Libelle))
                Libelle = InputMultipleFile ? PartageResources.LibelleDragAndDropMultiple : PartageResources.LibelleDragAndDrop;

            // Replaces the empty dictionary with the attributes built from the parameters as they
            // stand at initialization.
            browseAttributes = new()
            {
                {"accept", FormatsAcceptes },
                {"id", "browse-files" },
                {"multiple", InputMultipleFile }
            };

            base.OnInitialized();
        }

        #endregion paramètres
    }
}

/*
 * Shows a "selected out of total" label for the folders of the cascading page. It counts
 * Page.Dossiers entries whose Selectionne is true, takes the grid's TotalItemCount, and formats
 * both with a resource string. The text is cached in a field: it is computed once at
 * initialization and again only when Actualiser is called, which then asks for a re-render. On
 * desktop, the first render calls a JavaScript function that moves the label into the grid's
 * footer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Syncfusion.Blazor.Grids;
using System.Linq.Expressions;

namespace Partage.Composants.Tableau
{
    public class LibelleDossiersSelectionnes<TItem> : ComponentBase where TItem : IDossier
    {
        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
        [CascadingParameter] public PageBase<TItem> Page { get; set; }
        [Parameter] public bool IsMobile { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }

        private string libelle;
        /// <summary>
        /// The label is computed here, after the selection or the grid changes, and once when it is
        /// first shown, which can come after the grid's last action (MudHidden waits for the size).
        /// </summary>
        public void Actualiser()
        {
            libelle = GetLibelleDossiersSelectionnes();
            StateHasChanged();
        }

        protected override void OnInitialized() => libelle = GetLibelleDossiersSelectionnes();

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Shown after the grid's last action, the label moves itself into the grid's footer, as
            // the table does after each action.
            if (firstRender && !IsMobile)
            {
                await JsRuntime.InvokeAsync<bool>("injectComposantLibelleSelectionneDataGrid");
            }
        }

        private string GetLibelleDossiersSelectionnes()
        {
            // Both counts start at zero, so the label never fails to render. If Page is null, the
            // label reads 0 of 0. If the grid is missing or throws, the selected count already
            // computed is kept and the total stays 0.
            int dossiersSelectionnes = 0;
            int dossiersTotal = 0;
            try
            {
                // A null Dossiers list counts as zero selected rather than throwing.
                dossiersSelectionnes = Page.Dossiers?.Count(d => d.Selectionne) ?? 0;
                dossiersTotal = Page.TableauDossiers.DefaultGrid.TotalItemCount;
            }
            catch (Exception)
            {
            }
            return string.Format(PartageResources.DossiersSelectionnes, dossiersSelectionnes, dossiersTotal);
        }

        private string GetId() =>
            IsMobile
            ? "nombre-selection-mobile"
            : "nombre-selection";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            // The nombre-selection class is shared by both layouts and carries the style below.
            // Only the id from GetId tells the mobile label from the desktop one.
            builder.AddComponentParameter(1, "Class", "e-parentmsgbar nombre-selection");
            builder.AddComponentParameter(2, "id", GetId());
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(contenu =>
            {
                contenu.OpenElement(4, "span");
                contenu.AddContent(5, libelle);
                contenu.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n\r\n");
            // The label uses a 12px font, and on screens at least 960px wide it also keeps a 5%
            // right margin.
            builder.AddMarkupContent(7, "<style>\r\n\r\n    .nombre-selection {\r\n        font-size: 12px; /*même taille de police que footer syncfusion*/\r\n        text-wrap: pretty !important;\r\n    }\r\n\r\n    @media screen and (min-width: 960px) {\r\n        .nombre-selection {\r\n            margin-right: 5% !important;\r\n        }\r\n    }\r\n</style>");
        }
    }
}

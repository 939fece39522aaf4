/*
 * Renders a pie chart from InputData and InputLabels inside a full-size MudItem. It then emits a
 * style block that makes the chart fill its container's height instead of keeping the fixed 200px.
 */
using Partage.Composants.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Partage.Composants.TableauDeBord
{
    public class Diagramme : ComponentBase
    {
        [Parameter] public double[]? InputData { get; set; }
        [Parameter] public string[]? InputLabels { get; set; }
        [Inject] private ResourcesHelper ResourcesHelper { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "Class", "h-100 w-100");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudChart>(3);
                item.AddComponentParameter(4, "Class", "dashboard-chart");
                item.AddComponentParameter(5, "Width", "200px");
                item.AddComponentParameter(6, "Height", "200px");
                item.AddComponentParameter(7, "ChartType", ChartType.Pie);
                // Values pair with labels by index, so data {3, 1} with labels {"A", "B"} gives A
                // three quarters of the pie.
                item.AddComponentParameter(8, "InputData", InputData);
                item.AddComponentParameter(9, "InputLabels", InputLabels);
                item.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\r\n\r\n");
            // The !important height on dashboard-chart overrides the Height parameter set above,
            // so the chart stretches to its MudItem.
            builder.AddMarkupContent(11, "<style>\r\n    .dashboard-chart {\r\n        height: 100% !important;\r\n    }\r\n</style>");
        }
    }
}

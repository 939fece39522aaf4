/*
 * Gives the partial _Imports component a private ResourcesHelper property, which Blazor fills by
 * injection before the component renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Composants.Helpers;
using System.Linq.Expressions;

namespace Partage.Composants
{

    public partial class _Imports : ComponentBase
    {
        [Inject] private ResourcesHelper ResourcesHelper { get; set; }
    }
}

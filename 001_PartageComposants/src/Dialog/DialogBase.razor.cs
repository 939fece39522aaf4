using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using MudBlazor;
using Partage.Helpers;

namespace Partage.Composants.Dialog;

public partial class DialogBase : IBrowserViewportObserver
{
    public Guid Id => Guid.NewGuid();

    public async Task NotifyBrowserViewportChangeAsync(BrowserViewportEventArgs browserViewportEventArgs)
    {
        await DialogHelper.SetHeightDialogContent(BrowserService, null, 10, "");
        // Re-render so the recomputed height is applied.
        StateHasChanged();
    }

    private void Cancel()
    {
        MudDialog.Cancel();
    }

    protected virtual Task Sauvegarder()
    {
        return Task.CompletedTask;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs after every render, not only the first, so the content height follows any layout
        // change.
        await DialogHelper.SetHeightDialogContent(BrowserService, null, 10, "");
        if (firstRender)
        {
            // Appended only on the first render so the class is not added again on later renders.
            if (FullHeight)
                className += " dialog-base-container-full-height";
            // Subscribed once; later viewport changes arrive through
            // NotifyBrowserViewportChangeAsync.
            await BrowserViewportService.SubscribeAsync(this);
            await JsRuntime.InvokeVoidAsync("setDialogAriaLabel", MudDialog.Id.ToString(),
                "Dialog " + MudDialog.Title);
        }

        await base.OnAfterRenderAsync(firstRender);
    }
}

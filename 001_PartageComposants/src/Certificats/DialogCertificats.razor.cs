/*
 * Shows a dialog in which the user picks a certificate from an embedded CertificatsFusiones grid,
 * and closes it with the chosen Certificat as the result. Each selection change in the grid
 * reaches OnChangeCertificatsFusiones, which turns the Valider button and the "NePlusAfficher"
 * checkbox on or off. Submit gives local certificates priority and returns them at once. A
 * Logiciel certificate first needs a password, asked for through MotdePasseDialog when it is
 * missing and then checked by posting to api/certificats/verifier. When NePlusAfficher is set, the
 * returned certificate is also stored in session storage under "CertificatSelectionne".
 */
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Partage.Composants.Helpers;
using Partage.Composants.Modeles;
using Partage.Helpers;
using Partage.Helpers.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using static Partage.Composants.Certificats.CertificatsFusiones;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System.Net.WebSockets;
using MudBlazor.Extensions;
using System.Web;

namespace Partage.Composants.Certificats
{
    public class DialogCertificats : ComponentBase
    {
        #region New

        #region Attributs
        [Inject]
        private IJSRuntime jsRuntime { get; set; }

        [Inject]
        private ISessionStorageService SessionStorage { get; set; }

        [Inject]
        private HttpClient HttpClient { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        [Inject]
        private ResourcesHelper ResourcesHelper { get; set; }

        /// <summary>
        /// Starts true, so Valider stays disabled until the grid reports a selection; the same flag
        /// also disables the NePlusAfficher checkbox.
        /// </summary>
        private bool disableValider = true;
        /// <summary>
        /// While true, the whole checkbox block is left out of DialogActions; it turns false only
        /// when the first selected record has Type Logiciel.
        /// </summary>
        private bool disableNePlusAfficher = true;
        #endregion

        #region Composants
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree once the grid has rendered; Cancel,
        /// OnChangeCertificatsFusiones and Submit all read it.
        /// </summary>
        private CertificatsFusiones certificatsFusiones;
        #endregion

        #region Propriétés
        public bool Chargement { get; set; } = true;
        #endregion

        #region Paramètres
        /// <summary>
        /// Handed to CertificatsFusiones unchanged on every render.
        /// </summary>
        [Parameter]
        public bool AfficherCertificatsDistants { get; set; } = true;
        #endregion


        [CascadingParameter]
        public MudDialogInstance MudDialog { get; set; }

        [Inject]
        public BrowserService BrowserService { get; set; }

        string dialogClass;
        /// <summary>
        /// Bound two-way to the checkbox; Submit reads it to decide whether the chosen certificate
        /// goes into session storage.
        /// </summary>
        public bool NePlusAfficher { get; set; }

        protected override void OnParametersSet()
        {
            // The class is chosen only once, so later parameter updates keep the first value even
            // if Ui.EstMobile() would now answer differently.
            if (string.IsNullOrEmpty(dialogClass))
            {
                dialogClass = Ui.EstMobile() ? "dialog-certificat-mobile" : "dialog-certificat";
            }

            base.OnParametersSet();
        }

        /// <summary>
        /// Shared by the title close button and the Annuler button; the grid's Annuler runs before
        /// the dialog is cancelled.
        /// </summary>
        private void Cancel()
        {
            certificatsFusiones.Annuler();
            MudDialog.Cancel();
        }

        /// <summary>
        /// Vérifie que le mot de passe du certificat est valide
        /// </summary>
        private async Task<bool> MotdePasseValide(Certificat cert)
        {
            // A missing certificate or an empty password returns false with no HTTP call, so
            // Submit shows "Mot de passe incorrect".
            if (cert == null
                || String.IsNullOrEmpty(cert.MotdePasse))
            {
                return false;
            }

            // Le mot de passe part dans le corps de la requête, pas dans l'adresse que les journaux gardent
            var rep = await HttpClient.PostAsync("api/certificats/verifier", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "Identifiant", cert.Identifiant },
                { "MotdePasse", cert.MotdePasse }
            }));

            // Only the body decides, trimmed and lower-cased, so "True\n" counts as valid; any
            // other body, such as an error page, gives false, and the status code is not read.
            return (await rep.Content.ReadAsStringAsync()).ToLower().Trim() == "true";
        }

        /// <summary>
        /// Wired as the grid's OnChange callback.
        /// </summary>
        private void OnChangeCertificatsFusiones()
        {
            // Any selected record enables Valider; an empty selection disables it again.
            disableValider = !certificatsFusiones.DefaultGrid.SelectedRecords.Any();
            if (certificatsFusiones.DefaultGrid.SelectedRecords.Any())
            {
                // Only the first selected record counts: if it is Logiciel the checkbox is shown,
                // otherwise it is hidden and NePlusAfficher is reset so a hidden box cannot stay
                // checked. On an empty selection this block is skipped and the checkbox keeps its
                // last visibility, though disabled.
                disableNePlusAfficher = certificatsFusiones.DefaultGrid.SelectedRecords.FirstOrDefault().Type != Certificat.TypeCertificat.Logiciel.ToString();
                if (disableNePlusAfficher)
                {
                    NePlusAfficher = false;
                }
            }
            // Needed so the DialogActions fragment renders again with the new flags.
            StateHasChanged();
        }

        private async Task Submit()
        {
            // With no grid or no selection, both lists stay empty and Submit ends without closing
            // the dialog.
            var selection = certificatsFusiones?.DefaultGrid?.SelectedRecords ?? new List<Certificat>();

            var lLocaux = new List<Certificat>();
            var lDistant = new List<Certificat>();

            // Records are sorted by Type; one matching neither Logiciel nor TypeLocal is ignored.
            foreach (var certif in selection)
            {
                if (certif.Type == Certificat.TypeCertificat.Logiciel.ToString())
                    lDistant.Add(certif);

                if (certif.Type == TypeLocal)
                    lLocaux.Add(certif);
            }

            Certificat cert;
            // Locals win: with two distant records and one local selected, the local one is
            // returned without any password check and the distant ones are ignored.
            if (lLocaux.Any())
            {
                cert = lLocaux.First();
                // Marks the returned object so the caller can tell it is local.
                cert.Local = true;
                certificatsFusiones.Annuler();

                if(NePlusAfficher)
                {
                    // On met le certificat local dans le sessionStorage
                    await SessionStorage.SetItemAsync("CertificatSelectionne", cert);
                }

                // On renvoi le certificat local
                MudDialog.Close(DialogResult.Ok(cert));
                return;
            }

            if (lDistant.Any())
            {
                cert = lDistant.First();

                // Il faut demander le mot de passe 
                if (string.IsNullOrEmpty(cert.MotdePasse))
                {
                    // Affichage de la boite de dialogue du mot de passe et récupération du mot de passe 
                    var options = new DialogOptions { Position = DialogPosition.Center, BackdropClick = false };
                    var resultat = await DialogService.Show<MotdePasseDialog>("Mot de passe", options).Result;
                    // Cancelling the prompt leaves the dialog open with the selection unchanged.
                    if (resultat.Canceled)
                        return;

                    // A non-string result becomes null, which MotdePasseValide rejects.
                    cert.MotdePasse = resultat.Data as string;
                }

                if (!await MotdePasseValide(cert))
                {
                    Snackbar.Add("Mot de passe incorrect", Severity.Error);
                    // Clearing the password makes the next Submit prompt again rather than
                    // resending the same rejected value.
                    cert.MotdePasse = string.Empty;
                    return;
                }

                // The grid is told to cancel only after the password is accepted, just before the
                // dialog closes.
                certificatsFusiones.Annuler();

                if (NePlusAfficher)
               {
                    // On met les certificats distants dans le sessionStorage
                    await SessionStorage.SetItemAsync("CertificatSelectionne", cert);
                }

                // On renvoi le certificat
                MudDialog.Close(DialogResult.Ok(cert));
            }
        }

        /// <summary>
        /// Runs after every render, not only the first, so the content height is recalculated
        /// (offset 10) whenever the dialog redraws.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await DialogHelper.SetHeightDialogContent(BrowserService, null, 10);
            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// The tree is written by hand; the sequence numbers are fixed constants that Blazor uses
        /// to match frames between renders, so each must stay unique and unchanged.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "Class", dialogClass);
            builder.AddComponentParameter(2, "TitleContent", (RenderFragment)(titre =>
            {
                titre.OpenComponent<CustomDialogTitle>(3);
                titre.AddComponentParameter(4, "MudDialog", MudDialog);
                titre.AddComponentParameter(5, "OnClickCloseButton", EventCallback.Factory.Create(this, Cancel));
                titre.CloseComponent();
            }));
            builder.AddComponentParameter(6, "DialogContent", (RenderFragment)(contenu =>
            {
                contenu.OpenComponent<MudItem>(7);
                contenu.AddComponentParameter(8, "Class", Ui.EstMobile() ? "dialog-certificat-tabs-mobile" : "dialog-certificat-tabs");
                contenu.AddComponentParameter(9, "ChildContent", (RenderFragment)(onglets =>
                {
                    onglets.OpenComponent<MudItem>(10);
                    onglets.AddComponentParameter(11, "Class", "dialog-certificat-locaux-panel-item");
                    onglets.AddComponentParameter(12, "ChildContent", (RenderFragment)(panneau =>
                    {
                        panneau.OpenComponent<CertificatsFusiones>(13);
                        panneau.AddComponentParameter(14, "AfficherCertificatsDistants", AfficherCertificatsDistants);
                        panneau.AddComponentParameter(15, "OnChange", EventCallback.Factory.Create(this, OnChangeCertificatsFusiones));
                        // This capture is what fills certificatsFusiones for the other methods.
                        panneau.AddComponentReferenceCapture(16, composant => certificatsFusiones = (CertificatsFusiones)composant);
                        panneau.CloseComponent();
                    }));
                    onglets.CloseComponent();
                }));
                contenu.CloseComponent();
            }));
            builder.AddComponentParameter(17, "DialogActions", (RenderFragment)(actions =>
            {
                // MudHidden with SmAndDown also hides the checkbox on small screens even when it
                // is enabled.
                if (!disableNePlusAfficher)
                {
                    actions.OpenComponent<MudHidden>(18);
                    actions.AddComponentParameter(19, "Breakpoint", Breakpoint.SmAndDown);
                    actions.AddComponentParameter(20, "ChildContent", (RenderFragment)(cache =>
                    {
                        cache.OpenComponent<MudItem>(21);
                        cache.AddComponentParameter(22, "Style", "position: absolute; left: 23px; margin-top: -30px;");
                        cache.AddComponentParameter(23, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudTooltip>(24);
                            item.AddComponentParameter(25, "Text", PartageResources.ToolTipNePlusAfficher);
                            item.AddComponentParameter(26, "ChildContent", (RenderFragment)(bulle =>
                            {
                                bulle.OpenComponent<MudCheckBox<bool>>(27);
                                // Follows disableValider, so the box cannot be ticked while
                                // nothing is selected.
                                bulle.AddComponentParameter(28, "Disabled", disableValider);
                                bulle.AddComponentParameter(29, "Label", PartageResources.NePlusAfficher);
                                bulle.AddComponentParameter(30, "Value", NePlusAfficher);
                                // Because the callback is created with this as receiver, the
                                // component re-renders after the value is written.
                                bulle.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<bool>(this, valeur => NePlusAfficher = valeur));
                                bulle.CloseComponent();
                            }));
                            item.CloseComponent();
                        }));
                        cache.CloseComponent();
                    }));
                    actions.CloseComponent();
                }

                actions.OpenComponent<IconBouton>(32);
                actions.AddComponentParameter(33, "Disabled", disableValider);
                actions.AddComponentParameter(34, "Variant", Variant.Filled);
                actions.AddComponentParameter(35, "Libelle", PartageResources.Valider);
                actions.AddComponentParameter(36, "Type", IconBouton.TypeBouton.Succes);
                actions.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create(this, Submit));
                actions.CloseComponent();

                actions.OpenComponent<IconBouton>(39);
                actions.AddComponentParameter(40, "Libelle", PartageResources.Annuler);
                actions.AddComponentParameter(41, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>");
                actions.AddComponentParameter(42, "Type", IconBouton.TypeBouton.Neutre);
                actions.AddComponentParameter(43, "OnClick", EventCallback.Factory.Create(this, Cancel));
                actions.CloseComponent();
            }));
            builder.CloseComponent();

            // The stylesheet is built in three pieces so that the mobile tab height reads the CSS
            // variable named by DialogHelper.CssHeightDialogContent, placed between "var(" and
            // ")".
            builder.OpenElement(45, "style");
            builder.AddMarkupContent(46, @"
    .dialog-certificat-mobile .outline-none {
        height: 100% !important;
    }

    .dialog-certificat-mobile .mud-dialog-content {
        height: 92%;
    }

    .dialog-certificat-tabs {
        height: 60vh;
        width: 75vw;
    }

    .dialog-certificat-tabs-mobile {
        height: var(");
            builder.AddContent(47, DialogHelper.CssHeightDialogContent);
            builder.AddMarkupContent(48, @");
        width: 100%;
    }

    .dialog-certificat-distants-panel-item {
        height: 60vh;
    }

    .dialog-certificat-locaux-panel-item {
        height: 100%;
    }

        .dialog-certificat-distants-panel-item .tableau-certificats,
        .dialog-certificat-locaux-panel-item .tableau-certificats {
            height: 100%;
        }
");
            builder.CloseElement();
        }
        #endregion
    }
}

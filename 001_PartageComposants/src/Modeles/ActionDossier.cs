/*
 * Bundles two settable mouse-event callbacks, OpenAction and AfficherEtatAction, into one object.
 */
using System;

using Microsoft.AspNetCore.Components.Web;

namespace Partage.Composants.Modeles;

public class ActionDossier
{
    public Action<MouseEventArgs> OpenAction { get; set; }
    public Action<MouseEventArgs> AfficherEtatAction { get; set; }
}

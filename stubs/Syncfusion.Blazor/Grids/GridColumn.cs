// Stand-in for the Syncfusion.Blazor package (not served here): a grid column description, usable
// as a child component (it then adds itself once to the parent grid's Columns) or built in code.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids;

/// <summary>What the grid's child components see of their parent grid.</summary>
internal interface IGrilleParente
{
    void AjouterColonne(GridColumn colonne);
    void RetirerColonne(GridColumn colonne);
    void EnregistrerReglage(object reglage);
}

public class GridColumn : IComponent, IDisposable
{
    [Parameter] public string Field { get; set; }
    [Parameter] public string HeaderText { get; set; }
    /// <summary>Cell content; the context is the row item.</summary>
    [Parameter] public RenderFragment<object> Template { get; set; }
    /// <summary>Header content; the context is this column.</summary>
    [Parameter] public RenderFragment<object> HeaderTemplate { get; set; }
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public ColumnType Type { get; set; }
    [Parameter] public string Width { get; set; }
    [Parameter] public string MinWidth { get; set; }
    [Parameter] public TextAlign TextAlign { get; set; }
    [Parameter] public bool AllowFiltering { get; set; } = true;
    [Parameter] public bool AllowSorting { get; set; } = true;
    [Parameter] public IDictionary<string, object> CustomAttributes { get; set; }

    [CascadingParameter] private IGrilleParente Grille { get; set; }

    private bool enregistree;
    private bool declarationFigee;
    private string largeurDeclaree;
    private bool visibleDeclare;

    void IComponent.Attach(RenderHandle renderHandle)
    {
    }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        var (largeur, visible) = (Width, Visible);
        parameters.SetParameterProperties(this);
        if (enregistree)
        {
            // Once registered, width and visibility belong to the grid (persisted state,
            // show/hide), so a re-render of the declaring component does not undo them.
            (Width, Visible) = (largeur, visible);
        }
        else if (Grille != null)
        {
            enregistree = true;
            FigerDeclaration();
            Grille.AjouterColonne(this);
        }
        return Task.CompletedTask;
    }

    /// <summary>Remembers the declared width and visibility, the first time only.</summary>
    internal void FigerDeclaration()
    {
        if (declarationFigee)
        {
            return;
        }
        declarationFigee = true;
        largeurDeclaree = Width;
        visibleDeclare = Visible;
    }

    internal void RestaurerDeclaration()
    {
        FigerDeclaration();
        Width = largeurDeclaree;
        Visible = visibleDeclare;
    }

    public void Dispose()
    {
        if (enregistree)
        {
            Grille?.RetirerColonne(this);
        }
    }
}

/// <summary>Holds the GridColumn components of a grid.</summary>
public class GridColumns : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddContent(0, ChildContent);
    }
}

// Stand-in for the Syncfusion.Blazor package (not served here): the grid's settings, templates and
// events child components. Each renders nothing and hands itself to the parent grid (through a
// cascading value) every time its parameters are set.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids;

/// <summary>
/// A settings component: renders nothing and hands itself to the parent grid when its parameters are set.
/// </summary>
public abstract class ReglageGrille : IComponent
{
    [CascadingParameter] internal IGrilleParente Grille { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        Grille?.EnregistrerReglage(this);
        return Task.CompletedTask;
    }
}

public class GridPageSettings : ReglageGrille
{
    [Parameter] public int PageSize { get; set; } = 12;
    /// <summary>How many page numbers the pager shows at once.</summary>
    [Parameter] public int PageCount { get; set; } = 8;
    [Parameter] public int[] PageSizes { get; set; }
}

public class GridSearchSettings : ReglageGrille
{
    [Parameter] public bool IgnoreCase { get; set; }
    [Parameter] public bool IgnoreAccent { get; set; }
    [Parameter] public Operator Operator { get; set; }

    /// <summary>The current search text, set by SfGrid.SearchAsync.</summary>
    public string Key { get; set; } = "";
}

public class GridSelectionSettings : ReglageGrille
{
    [Parameter] public SelectionType Type { get; set; }
    /// <summary>When true, rows are selected only through the checkbox column.</summary>
    [Parameter] public bool CheckboxOnly { get; set; }
    /// <summary>When true, clicking a selected row (Single type) deselects it.</summary>
    [Parameter] public bool EnableToggle { get; set; }
    [Parameter] public bool PersistSelection { get; set; }
}

public class GridFilterSettings : ReglageGrille
{
    [Parameter] public FilterType Type { get; set; }
}

public class GridTemplates : ReglageGrille
{
    /// <summary>Shown in place of the rows when no row matches.</summary>
    [Parameter] public RenderFragment<EmptyRecordTemplateContext> EmptyRecordTemplate { get; set; }
}

public class GridEvents<TValue> : ReglageGrille
{
    [Parameter] public EventCallback<RowSelectEventArgs<TValue>> RowSelected { get; set; }
    [Parameter] public EventCallback<RowDeselectEventArgs<TValue>> RowDeselected { get; set; }
    [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionBegin { get; set; }
    [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionComplete { get; set; }
    /// <summary>Raised once, after the grid's first render.</summary>
    [Parameter] public EventCallback<object> Created { get; set; }
}

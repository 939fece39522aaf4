// Stand-in for the Syncfusion.Blazor package (not served here): the grid's settings, templates and
// events child components. Each renders nothing and hands itself to the parent grid (through a
// cascading value) every time its parameters are set.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Grids;

public class GridPageSettings : IComponent
{
    [Parameter] public int PageSize { get; set; } = 12;
    /// <summary>How many page numbers the pager shows at once.</summary>
    [Parameter] public int PageCount { get; set; } = 8;
    [Parameter] public int[] PageSizes { get; set; }

    [CascadingParameter] private IGrilleParente Grille { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        Grille?.EnregistrerReglage(this);
        return Task.CompletedTask;
    }
}

public class GridSearchSettings : IComponent
{
    [Parameter] public bool IgnoreCase { get; set; }
    [Parameter] public bool IgnoreAccent { get; set; }
    [Parameter] public Operator Operator { get; set; }

    /// <summary>The current search text, set by SfGrid.SearchAsync.</summary>
    public string Key { get; set; } = "";

    [CascadingParameter] private IGrilleParente Grille { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        Grille?.EnregistrerReglage(this);
        return Task.CompletedTask;
    }
}

public class GridSelectionSettings : IComponent
{
    [Parameter] public SelectionType Type { get; set; }
    /// <summary>When true, rows are selected only through the checkbox column.</summary>
    [Parameter] public bool CheckboxOnly { get; set; }
    /// <summary>When true, clicking a selected row (Single type) deselects it.</summary>
    [Parameter] public bool EnableToggle { get; set; }
    [Parameter] public bool PersistSelection { get; set; }

    [CascadingParameter] private IGrilleParente Grille { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        Grille?.EnregistrerReglage(this);
        return Task.CompletedTask;
    }
}

public class GridFilterSettings : IComponent
{
    [Parameter] public FilterType Type { get; set; }

    [CascadingParameter] private IGrilleParente Grille { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        Grille?.EnregistrerReglage(this);
        return Task.CompletedTask;
    }
}

public class GridTemplates : IComponent
{
    /// <summary>Shown in place of the rows when no row matches.</summary>
    [Parameter] public RenderFragment<EmptyRecordTemplateContext> EmptyRecordTemplate { get; set; }

    [CascadingParameter] private IGrilleParente Grille { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        Grille?.EnregistrerReglage(this);
        return Task.CompletedTask;
    }
}

public class GridEvents<TValue> : IComponent
{
    [Parameter] public EventCallback<RowSelectEventArgs<TValue>> RowSelected { get; set; }
    [Parameter] public EventCallback<RowDeselectEventArgs<TValue>> RowDeselected { get; set; }
    [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionBegin { get; set; }
    [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionComplete { get; set; }
    /// <summary>Raised once, after the grid's first render.</summary>
    [Parameter] public EventCallback<object> Created { get; set; }

    [CascadingParameter] private IGrilleParente Grille { get; set; }

    void IComponent.Attach(RenderHandle renderHandle) { }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        parameters.SetParameterProperties(this);
        Grille?.EnregistrerReglage(this);
        return Task.CompletedTask;
    }
}

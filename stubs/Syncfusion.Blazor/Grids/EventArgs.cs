// Stand-in for the Syncfusion.Blazor package (not served here): the arguments of the grid events
// and of the empty-record template.
namespace Syncfusion.Blazor.Grids;

/// <summary>Raised around paging, sorting, searching and refreshing.</summary>
public class ActionEventArgs<T>
{
}

/// <summary>Raised after rows were selected; Data is the (last) selected row.</summary>
public class RowSelectEventArgs<T>
{
    public T Data { get; set; }
}

/// <summary>Raised after rows were deselected; Data is the (last) deselected row.</summary>
public class RowDeselectEventArgs<T>
{
    public T Data { get; set; }
}

/// <summary>Context given to GridTemplates.EmptyRecordTemplate.</summary>
public class EmptyRecordTemplateContext
{
}

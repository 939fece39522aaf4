// Stand-in for the Syncfusion.Blazor package (not served here): the grid enumerations, with the
// members the callers name (plus None, the ordinary column type).
namespace Syncfusion.Blazor.Grids;

public enum ColumnType
{
    None,
    CheckBox,
}

public enum TextAlign
{
    Left,
    Center,
}

public enum FilterType
{
    Excel,
}

public enum SelectionType
{
    Single,
    Multiple,
}

public enum RowDirection
{
    Horizontal,
    Vertical,
}

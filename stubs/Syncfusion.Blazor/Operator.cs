// Stand-in for the Syncfusion.Blazor package (not served here): the search operator named by the
// grid's search settings.
namespace Syncfusion.Blazor;

public enum Operator
{
    Contains,
}

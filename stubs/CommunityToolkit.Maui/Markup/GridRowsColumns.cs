// Stand-in for CommunityToolkit.Maui.Markup's GridRowsColumns: the app imports it with `using static` and uses none of its members.
namespace CommunityToolkit.Maui.Markup;

public static class GridRowsColumns
{
}

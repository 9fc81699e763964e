// Stand-in for Shiny's AccessState: the outcome of a permission request.
namespace Shiny;

public enum AccessState
{
    Available,
}

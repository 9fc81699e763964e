// Stand-in for Shiny.Hosting's Host: the running app's service provider.
namespace Shiny.Hosting;

public sealed class Host
{
    public static Host Current { get; internal set; } = null!;

    internal Host(IServiceProvider services) => Services = services;

    public IServiceProvider Services { get; }
}

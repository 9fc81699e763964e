// Stand-in for Shiny's MAUI hosting and push registration extensions.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Maui.Hosting;
using Shiny.Hosting;
using Shiny.Push;

namespace Shiny;

public static class ShinyExtensions
{
    /// <summary>Makes the built app's services reachable as Host.Current.Services.</summary>
    public static MauiAppBuilder UseShiny(this MauiAppBuilder builder)
    {
        builder.Services.TryAddEnumerable(ServiceDescriptor.Singleton<IMauiInitializeService, HostInitializer>());
        return builder;
    }

    /// <summary>Registers the push manager and TDelegate as a receiver of push events.</summary>
    public static IServiceCollection AddPush<TDelegate>(this IServiceCollection services) where TDelegate : class, IPushDelegate
    {
        services.TryAddSingleton<IPushManager, PushManager>();
        services.AddSingleton<IPushDelegate, TDelegate>();
        return services;
    }

    sealed class HostInitializer : IMauiInitializeService
    {
        public void Initialize(IServiceProvider services) => Host.Current = new Host(services);
    }
}

// Stands in for the operator's centre server: builds the web app (REST API, web pages, request log).
namespace EssServer;

public static class EssServerApp
{
    /// <summary>
    /// Options: --urls (default http://127.0.0.1:5080), --seed FILE (default seed.json beside the binary),
    /// --state FILE (runtime state, loaded at start when it exists and saved after each change).
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory,
        });
        if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
        builder.Logging.ClearProviders();

        string seed = builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
        var store = new Store(seed, builder.Configuration["state"]);

        var app = builder.Build();
        app.Use(async (ctx, next) =>
        {
            await next();
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode} {ctx.Items["note"]}");
        });
        // Every API request carries ESS_KEY (the app sends it twice on POSTs; the first value counts).
        app.Use(async (ctx, next) =>
        {
            if (ctx.Request.Path.StartsWithSegments(Api.Prefix))
            {
                string first = ctx.Request.Headers["ESS_KEY"].FirstOrDefault()?.Split(',')[0].Trim() ?? "";
                if (first != store.Seed.EssKey)
                {
                    await Api.Error(ctx, 403, -1011, "Zugriff verweigert", "ESS_KEY fehlt oder ist falsch").ExecuteAsync(ctx);
                    return;
                }
            }
            await next();
        });
        Api.Map(app, store);
        Pages.Map(app, store);
        app.Lifetime.ApplicationStarted.Register(() =>
            Console.WriteLine($"EssServer (centre server stand-in) on {string.Join(", ", app.Urls)}, seed {seed}"));
        return app;
    }
}

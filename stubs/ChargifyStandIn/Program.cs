// A plain stand-in for the Chargify billing service, not the service. It keeps everything in memory
// and serves the REST routes of shared/api-map.md with the same JSON shapes, so that the library's
// web clients run on this machine over loopback. Start it with
//   --urls http://127.0.0.1:5080 --api-key KEY --seed stubs/ChargifyStandIn/seed.json
// The seed holds what a site's administrator sets up (the site, product families with components
// and their price points, coupons, reason codes); everything else comes from the clients' calls.
using System.Text;
using System.Text.Json.Nodes;

namespace ChargifyStandIn;

public static class StandIn
{
    /// <summary>
    /// Builds the stand-in from the command line; the tests start it in their own process.
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var key = app.Configuration["api-key"] ?? throw new ArgumentException("--api-key KEY is required");
        var seed = app.Configuration["seed"] ?? throw new ArgumentException("--seed FILE is required");
        var store = new Store(JsonNode.Parse(File.ReadAllText(seed))!.AsObject());
        var credentials = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(key + ":x"));
        var gate = new SemaphoreSlim(1);
        app.Use(async (context, next) =>
        {
            if (context.Request.Headers.Authorization != credentials)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }

            await gate.WaitAsync();
            try
            {
                await next(context);
            }
            finally
            {
                gate.Release();
            }
        });
        Catalogue.Map(app, store);
        Customers.Map(app, store);
        Subscriptions.Map(app, store);
        Invoices.Map(app, store);
        return app;
    }

    public static void Main(string[] args)
    {
        Create(args).Run();
    }
}

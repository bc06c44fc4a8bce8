// Stand-in for the LanneVan server: host of the minimal API on loopback.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace LanneVan.Api
{
    public static class Program
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        // Builds the server on the given URLs (use http://127.0.0.1:0 for a free port); store defaults to a fresh copy of the seed.
        public static WebApplication Build(string[] args, string urls, Store store = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions() { Args = args.Append("--hostBuilder:reloadConfigOnChange=false").ToArray(), ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(urls);
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton(store ?? Store.Load(ArgValue(args, "--seed")));
            var app = builder.Build();
            // every static class named *Endpoints maps its routes
            foreach (var endpoints in typeof(Program).Assembly.GetTypes().Where(t => t.IsAbstract && t.IsSealed && t.Name.EndsWith("Endpoints")).OrderBy(t => t.Name))
                endpoints.GetMethod("Map", new[] { typeof(WebApplication) })?.Invoke(null, new object[] { app });
            return app;
        }

        public static Store StoreOf(WebApplication app) => app.Services.GetRequiredService<Store>();

        // The address the started server listens on (after StartAsync).
        public static string Address(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

        public static void Main(string[] args)
        {
            var app = Build(args, ArgValue(args, "--urls") ?? DefaultUrl);
            app.Start();
            Console.WriteLine("LanneVan API listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }

        static string ArgValue(string[] args, string name)
        {
            int i = Array.IndexOf(args ?? new string[0], name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }
    }
}

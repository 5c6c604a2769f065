// Stand-in for the game's server: the endpoints of WebServiceRepository under /baklava/api, answered from an in-memory Store.
using System;
using System.IO;
using Baklava.Web.Models.Input;
using Baklava.Web.Models.Result;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

public static class ServerApp
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    /// <summary>
    /// Starts a server with an empty store on url (e.g. "http://127.0.0.1:0" for a free port) and
    /// returns once it listens; app.Urls then holds the bound address. Stop it with app.StopAsync().
    /// </summary>
    public static WebApplication Start(string url)
    {
        var app = Build(new string[0], url);
        app.Start();
        return app;
    }

    /// <summary>
    /// `dotnet run --project stubs/BaklavaServer [--urls http://127.0.0.1:PORT]`; ASPNETCORE_URLS works too.
    /// </summary>
    public static void Main(string[] args)
    {
        Build(args, null).Run();
    }

    static WebApplication Build(string[] args, string url)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseUrls(url ?? builder.Configuration["urls"] ?? DefaultUrl);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        // Tests reach the store with app.Services.GetRequiredService<Store>().
        var store = new Store();
        builder.Services.AddSingleton(store);
        var app = builder.Build();

        Map<RegisterInput>(app, store, "Account/Register", store.Register);
        Map<LoginInput>(app, store, "Account/Login", store.Login);
        Map<UpdateUserInput>(app, store, "Account/UpdateUser", store.UpdateUser);
        Map<BaseInput>(app, store, "Data/GetInitialData", store.GetInitialData);
        Map<SendDataInput>(app, store, "Data/SendData", store.SendData);
        // No billing service stands behind this server, so no purchase is ever verified.
        Map<BaseInput>(app, store, "Shop/PurchaseCoin", input => new BaseResult { HasError = true, Message = "PurchaseNotVerified" });
        return app;
    }

    /// <summary>
    /// POST /baklava/api/{path}: reads the JSON body as TInput and writes the handler's reply as
    /// JSON. Handlers run one at a time, under the store's lock.
    /// </summary>
    static void Map<TInput>(WebApplication app, Store store, string path, Func<TInput, object> handler)
    {
        app.MapPost("/baklava/api/" + path, async (HttpContext context) =>
        {
            var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            var input = JsonConvert.DeserializeObject<TInput>(body);
            object reply;
            lock (store)
            {
                reply = input == null ? new BaseResult { HasError = true, Message = "InvalidInput" } : handler(input);
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(JsonConvert.SerializeObject(reply));
        });
    }
}

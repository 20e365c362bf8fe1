/*
 * Stand-in for the Propojka server, which cannot be had here: an ASP.NET Core app that maps a
 * SignalR hub at /propojka and listens where --urls says, for the agent's client to connect to.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

PropojkaHubServer.Build(args).Run();

public static class PropojkaHubServer
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddSignalR();
        var app = builder.Build();
        app.MapHub<PropojkaHub>("/propojka");
        return app;
    }
}

public class PropojkaHub : Hub
{
}

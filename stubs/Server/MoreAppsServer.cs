// Stand-in for the publisher's "more apps" server (a game's server, not rebuilt), on 127.0.0.1 only: the game reaches
// it through http_proxy. The path of IN_APP_AD_URL answers the apps of apps.txt ("name|description|icon|url" a line)
// joined by '|'; /icons/NAME answers that blank placeholder icon of icons/.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

public static class MoreAppsServer
{
    public static WebApplication Start (string url)
    {
        WebApplication app = WebApplication.Create ();
        string folder = AppContext.BaseDirectory;
        app.MapPost ("/in_app_ad.php", () => string.Join ("|", File.ReadAllLines (Path.Combine (folder, "apps.txt"))));
        app.MapGet ("/icons/{name}", (string name) => Results.File (Path.Combine (folder, "icons", name), "image/png"));
        app.Urls.Add (url);
        app.Start ();
        return app;
    }

    static void Main (string[] args)
    {
        Start (args.Length > 0 ? args[0] : "http://127.0.0.1:8080").WaitForShutdown ();
    }
}

// Stand-in for the game's resource server (not rebuilt): serves a folder over HTTP, with Range
// requests for resume, whatever host a request names (the client reaches it through http_proxy).
// Its default content, written when it starts, is the version file of the client's default run
// mode with a newer asset version, and the matching patch zip holding the main-code stand-in
// packed as the code bundle (24-byte header, assembly, 8-byte tail).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class ResourceServer
{
    /// <summary>Where the client's default run mode looks on the server, Android root.</summary>
    public const string AndroidRoot = "mxqy_pellador/mxqym/tw/Android/";

    public const string VersionFile = AndroidRoot + "Version_gardavex.assetbundle";

    /// <summary>Each request's path and Range header, in order.</summary>
    public static readonly List<string> Requests = new List<string>();

    public static WebApplication Start(string folder, int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        WebApplication app = builder.Build();
        app.Use((context, next) =>
        {
            string request = context.Request.Path + " " + context.Request.Headers.Range;
            lock (Requests)
            {
                Requests.Add(request);
            }
            Console.WriteLine("[resource server] " + request);
            return next(context);
        });
        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new PhysicalFileProvider(Path.GetFullPath(folder)),
            ServeUnknownFileTypes = true,
        });
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    public static void WriteDefaultContent(string folder)
    {
        WritePatch(folder, "1.0.0", "1.0.1", "Code/Assembly-CSharp.assetbundle", MainCodeBundle());
        File.WriteAllText(Path.Combine(folder, VersionFile), "apk:1.0.0\r\nasset:1.0.1");
    }

    /// <summary>Writes the patch zip from one asset version to the next, as the client names it.</summary>
    public static string WritePatch(string folder, string from, string to, string entryName, byte[] content)
    {
        string dir = Path.Combine(folder, AndroidRoot, to.Replace('.', '_'));
        string zip = Path.Combine(dir, "v" + from.Replace(".", "") + "_v" + to.Replace(".", "") + ".zip");
        Directory.CreateDirectory(dir);
        File.Delete(zip);
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        using (Stream entry = archive.CreateEntry(entryName).Open())
        {
            entry.Write(content, 0, content.Length);
        }
        return zip;
    }

    public static byte[] MainCodeBundle()
    {
        byte[] assembly = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assembly-CSharp.dll"));
        return new byte[24].Concat(assembly).Concat(MD5.HashData(assembly).Take(8)).ToArray();
    }

    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "resource-server");
        int port = args.Length > 1 ? int.Parse(args[1]) : 8931;
        WriteDefaultContent(folder);
        Console.WriteLine("[resource server] serving " + Path.GetFullPath(folder) + " on 127.0.0.1:" + port);
        Start(folder, port).WaitForShutdown();
    }
}

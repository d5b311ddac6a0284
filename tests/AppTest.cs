using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a fresh scene through the example, with its own data folder, and gives the
/// app the example's commands.
/// </summary>
public abstract class AppTest : IDisposable
{
    private HttpListener m_Server;

    protected string DataPath { get; private set; }

    protected AppTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "ar-app-test-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = DataPath;
        Application.platform = RuntimePlatform.Android;
        // The analytics backend is static: a fresh start of the app begins without one.
        typeof(Analytics).GetField("m_AnalyticsImpl", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        WebCamTexture.devices = new[] { new WebCamDevice("Back Camera", false), new WebCamDevice("Front Camera", true) };
    }

    /// <summary>
    /// Builds the scene, runs its first frame, then the commands.
    /// </summary>
    protected static void Start(params string[] commands)
    {
        StartWith("http://127.0.0.1:1", commands);
    }

    /// <summary>
    /// The same with App's web server serving example/webroot.
    /// </summary>
    protected void StartServed(params string[] commands)
    {
        StartWith(Serve(), commands);
    }

    private static void StartWith(string webServer, string[] commands)
    {
        Scene.Build(webServer);
        Commands.Frames(1);
        Run(commands);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static bool Logged(string text)
    {
        return Host.Log.Any(line => line.Contains(text));
    }

    /// <summary>
    /// Serves example/webroot on 127.0.0.1 and gives its address.
    /// </summary>
    private string Serve()
    {
        string root = Path.Combine(AppContext.BaseDirectory, "../../../../example/webroot");
        int port = 18000 + Random.Shared.Next(1000);
        m_Server = new HttpListener();
        m_Server.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        m_Server.Start();
        new Thread(() =>
        {
            while (m_Server.IsListening)
            {
                try
                {
                    HttpListenerContext context = m_Server.GetContext();
                    string file = Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
                    context.Response.StatusCode = File.Exists(file) ? 200 : 404;
                    if (File.Exists(file))
                    {
                        byte[] bytes = File.ReadAllBytes(file);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }) { IsBackground = true }.Start();
        return string.Format("http://127.0.0.1:{0}", port);
    }

    public void Dispose()
    {
        if (m_Server != null)
        {
            m_Server.Close();
        }
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }
}

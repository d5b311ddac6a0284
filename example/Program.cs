using System;
using UnityEngine;

/// <summary>
/// The host's part: builds the app's scene, runs one frame, then obeys one command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The phone's cameras: one at the back, one at the front.
        WebCamTexture.devices = new[] { new WebCamDevice("Back Camera", false), new WebCamDevice("Front Camera", true) };
        Scene.Build(args.Length > 0 ? args[0] : "http://127.0.0.1:8000");
        Commands.Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Run(line);
        }
    }
}

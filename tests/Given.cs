using System;
using System.IO;
using UnityEngine;
using Xunit;

// The app's events and singletons are static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests make for themselves: image files and captured log lines.
/// </summary>
static class Given
{
    public const string Package = "{\"bom\":[{\"pieceCode\":\"3001\",\"quantity\":2},{\"pieceCode\":\"3002\",\"quantity\":1}]}";

    /// <summary>
    /// A detection answer for the image: model m1 finds 3001, 3002 and 3001 (listed out of
    /// confidence order), model m2 finds 9999.
    /// </summary>
    public static string Detection(string imageName)
    {
        return ("{'data':[{'imageName':'IMG','modelKey':'m1','predictions':["
            + "{'confidence':0.9,'name':'3001','xmin':0.1,'xmax':0.3,'ymin':0.2,'ymax':0.4},"
            + "{'confidence':0.5,'name':'3002','xmin':0.5,'xmax':0.9,'ymin':0.5,'ymax':1.0},"
            + "{'confidence':0.7,'name':'3001','xmin':0.0,'xmax':0.1,'ymin':0.0,'ymax':0.1}]},"
            + "{'imageName':'IMG','modelKey':'m2','predictions':[{'confidence':0.4,'name':'9999','xmin':0,'xmax':1,'ymin':0,'ymax':1}]}],"
            + "'models':[{'key':'m1','name':'Model One'},{'key':'m2','name':'Model Two'}]}").Replace('\'', '"').Replace("IMG", imageName);
    }

    /// <summary>
    /// A scene whose package is chosen and whose loaded photo has the detection shown.
    /// </summary>
    public static Scene Detected(string package = Package)
    {
        Scene scene = new Scene();
        scene.ChoosePackage(package);
        scene.inventory.loadPC.RaiseMyEvent(Png(8, 6, "shot.png"));
        scene.pilot.ShowDetection(Detection("shot.png"));
        return scene;
    }

    /// <summary>
    /// A PNG whose pixel i has red value i, in a new file of the given name.
    /// </summary>
    public static string Png(int width, int height, string name = null)
    {
        Texture2D texture = new Texture2D(width, height);
        Color32[] pixels = new Color32[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = new Color32((byte)i, 0, 0, 255);
        texture.SetPixels32(pixels);
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, name ?? "photo.png");
        File.WriteAllBytes(path, texture.EncodeToPNG());
        return path;
    }

    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}

using UnityEngine;

/// <summary>
/// Paths of the app's own files.
/// </summary>
public static class Pathing
{
    /// <summary>
    /// The app's data folder as a file URI.
    /// </summary>
    public static string AppContentDataUri
    {
        get { return "file://" + Application.persistentDataPath; }
    }
}

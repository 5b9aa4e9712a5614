// Small replacement of the Easy Save 2 plug-in (ES2), not the plug-in itself: each value is kept as
// JSON in a file named by its key in a save folder, and read back.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class ES2
{
    /// <summary>The save folder.</summary>
    public static string folder = Path.Combine(Path.GetTempPath(), "es2-saves");
    static string FileOf(string key) { return Path.Combine(folder, key + ".json"); }

    public static void Save<T>(T data, string key)
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(FileOf(key), JsonSerializer.Serialize(data));
    }
    public static bool Exists(string key) { return File.Exists(FileOf(key)); }
    public static T Load<T>(string key) { return JsonSerializer.Deserialize<T>(File.ReadAllText(FileOf(key))); }
    public static List<T> LoadList<T>(string key) { return Load<List<T>>(key); }
}

/*
 * Stand-in for Easy Save 2 (ES2): a real file store. Each key is one JSON file (public fields
 * included, enums as numbers) in the folder "ES2" under Application.persistentDataPath, so a new
 * run finds what the last one saved. Save writes at once and every Load reads the file afresh,
 * so loads return copies and later changes to a saved object stay out of the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

    static string Folder { get { return Path.Combine(Application.persistentDataPath, "ES2"); } }
    /// <summary>The key, percent-encoded, names the file, so distinct keys never share one.</summary>
    static string FileOf(string identifier) { return Path.Combine(Folder, Uri.EscapeDataString(identifier) + ".json"); }

    public static void Save<T>(T param, string identifier)
    {
        Directory.CreateDirectory(Folder);
        File.WriteAllText(FileOf(identifier), JsonSerializer.Serialize(param, options));
    }
    public static void Save<T>(List<T> param, string identifier) { Save<List<T>>(param, identifier); }

    public static T Load<T>(string identifier) { return JsonSerializer.Deserialize<T>(File.ReadAllText(FileOf(identifier)), options); }
    public static List<T> LoadList<T>(string identifier) { return Load<List<T>>(identifier); }

    public static bool Exists(string identifier) { return File.Exists(FileOf(identifier)); }

    public static void DeleteDefaultFolder()
    {
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
    }
}

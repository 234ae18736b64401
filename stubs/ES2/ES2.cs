// Stand-in for Easy Save 2 (ES2): one file per key under Application.persistentDataPath holding the
// public fields; every Load returns a fresh copy, and loading a key that was never saved fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

    public static void Save<T>(T param, string identifier)
        => File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(param, JsonUtility.options));

    public static void Save<T>(List<T> param, string identifier)
        => File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(param, JsonUtility.options));

    public static T Load<T>(string identifier) => JsonSerializer.Deserialize<T>(Read(identifier), JsonUtility.options);

    public static List<T> LoadList<T>(string identifier) => JsonSerializer.Deserialize<List<T>>(Read(identifier), JsonUtility.options);

    public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

    public static void Delete(string identifier) => File.Delete(PathOf(identifier));

    static string Read(string identifier)
    {
        if (!Exists(identifier)) throw new Exception("ES2: no data saved with the identifier \"" + identifier + "\".");
        return File.ReadAllText(PathOf(identifier));
    }
}

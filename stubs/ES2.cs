// Stand-in for Easy Save 2 (ES2): real saving, one plain text file a key in Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    static string PathOf(string key) => Path.Combine(Application.persistentDataPath, key + ".txt");

    public static bool Exists(string key) => File.Exists(PathOf(key));

    public static void Delete(string key)
    {
        if (Exists(key)) File.Delete(PathOf(key));
    }

    public static void Save<T>(T param, string key) => Write(key, Convert.ToString(param, CultureInfo.InvariantCulture));

    public static T Load<T>(string key) => Parse<T>(File.ReadAllText(PathOf(key)));

    /// <summary>One line a row, values separated by spaces.</summary>
    public static void Save2DArray<T>(T[,] param, string key) =>
        Write(key, string.Join("\n", Enumerable.Range(0, param.GetLength(0)).Select(r =>
            string.Join(" ", Enumerable.Range(0, param.GetLength(1)).Select(c => Convert.ToString(param[r, c], CultureInfo.InvariantCulture))))));

    public static T[,] Load2DArray<T>(string key)
    {
        var rows = File.ReadAllLines(PathOf(key)).Select(l => l.Split(' ')).ToArray();
        var array = new T[rows.Length, rows[0].Length];
        for (int r = 0; r < rows.Length; r++)
            for (int c = 0; c < rows[0].Length; c++)
                array[r, c] = Parse<T>(rows[r][c]);
        return array;
    }

    /// <summary>
    /// Only types Convert.ChangeType parses load here; Easy Save 2 handles many more.
    /// </summary>
    static T Parse<T>(string text) => (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);

    static void Write(string key, string text)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(key), text);
    }
}

/*
 * Stores the player's data as string pairs. They are read from the file the first time Data is
 * used. Getters parse with invariant culture and fall back to a default for a missing key. Setters
 * change memory only; Flush writes every pair back to the file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// The player's saved data: key = value lines in a file under Application.persistentDataPath, read on first use.
public class PlayerGameStatusSys {
    /// <summary>
    /// Null until the first read loads it.
    /// </summary>
    static Dictionary<string, string> data = null;

    static string FilePath {
        get { return Path.Combine(Application.persistentDataPath, "PlayerData.txt"); }
    }

    // The data, read from the file on first use.
    static Dictionary<string, string> Data {
        get {
            if (data != null) return data;
            data = new Dictionary<string, string>();
            // A new player has none of the five awards.
            data[GameDataKey.AwardValue.ToString()] = "0#0#0#0#0";
            if (File.Exists(FilePath)) {
                foreach (string line in File.ReadAllLines(FilePath)) {
                    // Split at the first '=', so values may contain '=' but keys can't.
                    int at = line.IndexOf('=');
                    data[line.Substring(0, at)] = line.Substring(at + 1);
                }
            }
            return data;
        }
    }

    static string Get(string key) {
        string value;
        return Data.TryGetValue(key, out value) ? value : null;
    }

    static void Set(string key, object value) {
        // Invariant culture keeps a float such as 1.5 as "1.5", and bools are stored as "True" or
        // "False", which bool.Parse accepts.
        Data[key] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static int GetInt(string key, int defaultValue = 0) {
        string value = Get(key);
        // A present but unparsable value throws instead of giving the default.
        return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public static float GetFloat(string key, float defaultValue = 0f) {
        string value = Get(key);
        return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
    }

    public static bool GetBool(string key, bool defaultValue = false) {
        string value = Get(key);
        return value == null ? defaultValue : bool.Parse(value);
    }

    public static string GetString(string key, string defaultValue = "") {
        return Get(key) ?? defaultValue;
    }

    public static void SetInt(string key, int value) { Set(key, value); }
    public static void SetFloat(string key, float value) { Set(key, value); }
    public static void SetBool(string key, bool value) { Set(key, value); }

    public static bool IsNewPurchased {
        get { return GetBool(GameDataKey.IsNewPurchased.ToString()); }
        set { SetBool(GameDataKey.IsNewPurchased.ToString(), value); }
    }

    public static void Flush() {
        Directory.CreateDirectory(Application.persistentDataPath);
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pair in Data) lines.Add(pair.Key + "=" + pair.Value);
        // The whole file is rewritten with every pair in memory.
        File.WriteAllLines(FilePath, lines.ToArray());
    }
}

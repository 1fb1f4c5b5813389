using System.IO;
using UnityEngine;

public class TimeInfo {
    private static TimeInfo _instance;

    public float _playTime = 0.0f;

    static string path = FileManager.GetPath("/TimeInfo.txt");

    public static bool CheckFile() {
        return File.Exists(path);
    }

    public static void Delete() {
        File.Delete(path);
        _instance = null;
    }

    public static void Load() {
        // An existing instance is kept and the file is not read again.
        if (_instance != null) {
            return;
        }

        StreamReader reader = new StreamReader(path);
        string text = reader.ReadToEnd();
        reader.Close();

        string decrypted = O2Util.Decrypt("KEY_HERE", text);

        Create(decrypted);
    }

    public static void Save() {
        // Nothing is written until an instance exists; each save overwrites the whole file.
        if (_instance == null) {
            return;
        }

        string text = MomoJson.Stringify(_instance);
        string encrypted = O2Util.Encrypt("KEY_HERE", text);

        StreamWriter writer = new StreamWriter(path);
        writer.Write(encrypted);
        writer.Close();
    }

    public static string GetJson() {
        return MomoJson.Stringify(_instance);
    }

    public static void Create(string text) {
        _instance = MomoJson.ParseJSONObject<TimeInfo>(MiniJSON.Json.Deserialize(text));
    }

    public static TimeInfo I {
        get {
            if (_instance == null) {
                if (CheckFile()) {
                    Load();
                } else {
                    _instance = new TimeInfo();
                }
            }

            return _instance;
        }
    }
}

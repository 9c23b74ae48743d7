using System.IO;
using UnityEngine;

/// <summary>
/// The save, as JSON in the persistent data folder.
/// </summary>
public static class SaveSystem
{
    private static string SavePath => Path.Combine(Application.persistentDataPath, "save.json");

    // With no save file yet, nothing is defeated.
    public static SaveData Load()
    {
        if (!File.Exists(SavePath))
            return new SaveData();

        return JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
    }

    public static void Save(SaveData data)
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(data));
    }
}

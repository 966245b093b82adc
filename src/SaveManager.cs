/*
 * Keeps a single long-lived owner of SaveData and mirrors it to the file at GLOBALS.PATH_SAVE_DATA
 * using BinaryFormatter. Awake keeps the first instance across scene loads and loads at once. Save
 * rewrites the whole file, and Load falls back to fresh defaults when the file is missing or
 * unreadable. Moving the app to the background saves.
 */
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveManager : MonoBehaviour {

    public static SaveManager instance;

    [Header("Save Data")]
    public SaveData saveData;

    void Awake()
    {
        // A second SaveManager, for example from reloading the scene, destroys its whole
        // GameObject and never loads.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);

        Load();
    }

    void PrepForSave()
    {
        if (Player.instance)
        {
        }
    }

    public void Save()
    {
        PrepForSave();

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing file, so each save fully replaces the previous
        // contents.
        FileStream file = File.Create(GLOBALS.PATH_SAVE_DATA);

        bf.Serialize(file, saveData);
        file.Close();
    }

    public void Load()
    {
        if (File.Exists(GLOBALS.PATH_SAVE_DATA))
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (FileStream file = File.Open(GLOBALS.PATH_SAVE_DATA, FileMode.Open))
                {
                    saveData = (SaveData)bf.Deserialize(file);
                }
            }
            catch
            {
                // On any read or cast failure, Delete overwrites the file with default data, and
                // Load then reads that back. Progress in the bad file is lost.
                Delete();
                Load();
                Debug.LogError("Failed to load correctly, deleting data and reloading");
            }
        }
        else
        {
            saveData = new SaveData();
            Save();
        }
    }

    public void Delete()
    {
        if (File.Exists(GLOBALS.PATH_SAVE_DATA))
        {
            BinaryFormatter bf = new BinaryFormatter();
            File.Delete(GLOBALS.PATH_SAVE_DATA);
            FileStream file = File.Create(GLOBALS.PATH_SAVE_DATA);

            saveData = new SaveData();

            bf.Serialize(file, saveData);
            file.Close();
        }
    }

    void OnApplicationPause(bool status)
    {
        // status is true when the app is paused or sent to the background, so progress is written
        // before a possible kill.
        if (status)
        {
            Save();
        }
    }
}

/*
 * Keeps one PersistedData object in a static field and saves or loads it as a binary-serialized
 * file under the app's persistent data path. Awake must run before any save or load, because it
 * sets the instance and the file path that both use. The inspector's data becomes the shared
 * static object, and it is replaced by the file's contents when a file exists.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System;

/// <summary>
/// Every type stored here, including the Info types in the lists, must be serializable for
/// BinaryFormatter to write it.
/// </summary>
[System.Serializable]
public class PersistedData
{
    public string gameVersion;
	public int debug;
	public int controllerBridge;
    public KeyCode[] gamepadButtonsMappedKeyCodes;

    //Chap2
    public bool Chapter2Unlocked;
    public bool Chapter3Unlocked;
    public bool keyC2Unlocked;
    public bool keyC2Collected;
    public bool c2ChestCollected;

	public float lastSavedPosX;
	public float lastSavedPosY;
	public float lastSavedPosZ;

    public List<GameEvent.Info> eventsInfo = new List<GameEvent.Info>();
    public List<diamondC2.Info> diamondsInfo = new List<diamondC2.Info>();
    public List<VerticalDoor.Info> doorsInfo = new List<VerticalDoor.Info>();
}

public class DataManager : MonoBehaviour
{
    private static DataManager instance;
    static string fileLocation;

    public PersistedData data = new PersistedData();

    public static PersistedData persistentData = new PersistedData();

    void saveIns()
    {
        save();
    }

    void Awake()
    {
        instance = this;
        persistentData = data;
        fileLocation = Application.persistentDataPath + "/screenshot.png";
        load();
        print(fileLocation);
    }

    public static void save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(fileLocation, FileMode.OpenOrCreate);

        bf.Serialize(file, persistentData);
        file.Close();
    }



    public static void load()
    {
        if (File.Exists(fileLocation))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(fileLocation, FileMode.Open);
            try
            {
                persistentData = (PersistedData)bf.Deserialize(file);
                // The loaded object is also assigned back to the component, so the inspector shows
                // what was read.
                instance.data = persistentData;
            }
            finally
            {
                file.Close();
            }
        }
    }
}

/*
 * Writes one object with BinaryFormatter to a single file under persistentDataPath and reads it
 * back into a caller's variable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveHelpers
{
    // save object to file
    public static void Save(object obj)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        Stream stream = File.Open(GetPath(), FileMode.OpenOrCreate);
        formatter.Serialize(stream, obj);
        stream.Close();
    }

    // load file to object
    public static void Load<T>(ref T curObject)
    {
        // A null variable is left as it is, so callers must pass an existing instance.
        if (curObject == null)
        {
            return;
        }
        // If no file exists yet, the caller keeps its current object unchanged.
        if (File.Exists(GetPath()))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (Stream stream = File.Open(GetPath(), FileMode.Open))
            {
                curObject = (T)formatter.Deserialize(stream);
            }
        }
    }

    private static string GetPath()
    {
        return Application.persistentDataPath + "LBA.WPS";
    }
}

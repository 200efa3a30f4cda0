using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Turns the save object into bytes and back, and reads and writes those bytes as a .dat file.
/// </summary>
public static class DatFileTools
{
    public static byte[] Object2Bytes(object obj)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream())
        {
            formatter.Serialize(stream, obj);
            return stream.ToArray();
        }
    }

    public static object Bytes2Object(byte[] bytes)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return formatter.Deserialize(stream);
        }
    }

    /// <summary>
    /// Replaces the whole file.
    /// </summary>
    public static void SaveToDat(string path, byte[] bytes)
    {
        File.WriteAllBytes(path, bytes);
    }

    public static byte[] ReadFormDat(string path)
    {
        return File.ReadAllBytes(path);
    }
}

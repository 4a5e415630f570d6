/*
 * Shared utilities: a loading overlay opened and closed as a window, protobuf-net byte
 * serialization and deep copy, and extension methods that convert between byte arrays and
 * lowercase hex strings.
 */
using UnityEngine;
using System;
using System.IO;
using ProtoBuf;
using System.Text;

public static class GlobalScript
{
    public static void ShowLoadingStart()
    {
        Window <EmptyForLoadingWnd>.Open();
    }

    public static void ShowLoadingEnd()
    {
        Window <EmptyForLoadingWnd>.Close();
    }

    public static byte[] Serialize<T>(T instance)
    {
        MemoryStream ms = new MemoryStream();
        Serializer.Serialize<T>(ms, instance);
        return ms.ToArray();
    }

    public static T Deserialize<T>(byte[] buffer)
    {
        MemoryStream ms = new MemoryStream(buffer);
        return Serializer.Deserialize<T>(ms);
    }

    public static T DeepCopy<T>(T instance)
    {
        MemoryStream ms = new MemoryStream();
        Serializer.Serialize<T>(ms, instance);
        // The copy is a full serialize and deserialize round trip, so only members protobuf-net
        // serializes carry over.
        ms = new MemoryStream(ms.ToArray());
        return Serializer.Deserialize<T>(ms);
    }

    /// <summary>
    /// hex -> string.
    /// </summary>
    public static string ToHexString(this byte[] bytes)
    {
        if (bytes == null)
            return null;

        if (bytes.Length == 0)
            return string.Empty;

        StringBuilder sb = new StringBuilder();
        foreach (byte b in bytes)
            sb.Append(b.ToString("x2"));
        return sb.ToString();
    }

    /// <summary>
    /// string -> hex.
    /// </summary>
    public static byte[] ToHexBytes(this string hex)
    {
        if (hex == null)
            return null;

        if (hex.Length == 0)
            return new byte[0];

        // An odd trailing character is dropped: "abc" yields one byte, 0xab; a pair that is not
        // hex makes Convert.ToByte throw.
        int size = hex.Length / 2;
        byte[] bytes = new byte[size];
        for (int i = 0; i < size; ++i)
            bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
        return bytes;
    }
}

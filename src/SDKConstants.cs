/*
 * Process-wide static settings: two flags starting false, and four strings of which only Version
 * has a non-empty default.
 */
using System;

public class SDKConstants
{
    public static bool Loaded = false;
    public static bool AddSDK = false;

    public static string Channel = string.Empty;
    public static string Version = "1.0";
    public static string U8Url = string.Empty;
    public static string U8Secret = string.Empty;

}

// Stand-in for U8SDK (U8SDKInterface): the sign-in platform is not here. Login signs in this device's platform account (its user
// id kept in a file under Application.persistentDataPath, made on the first sign-in) with a fresh session token, and answers
// through OnLoginSuc on a later frame (through U8SDKCallback, as the native SDK does); the game then logs in to its own server
// with them. There is no SDK exit dialog, so SDKExit leaves the exit to the game.
using System;
using System.IO;
using UnityEngine;

public class U8SDKInterface
{
    public delegate void LoginSucHandler(U8LoginResult data);

    private static U8SDKInterface sInstance;

    public LoginSucHandler OnLoginSuc;

    public static U8SDKInterface Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new U8SDKInterface();
            return sInstance;
        }
    }

    public void Login()
    {
        U8LoginResult result = new U8LoginResult();
        try
        {
            string path = Path.Combine(Application.persistentDataPath, "u8sdk_account");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            }
            result.userID = File.ReadAllText(path).Trim();
            result.token = Guid.NewGuid().ToString("N");
            result.isSuc = result.userID.Length > 0;
        }
        catch (IOException e)
        {
            Debug.LogError("U8SDK: sign-in failed: " + e.Message);
        }
        U8SDKCallback.Answer(result);
    }

    /// <summary>True when the SDK shows its own exit dialog; this one has none.</summary>
    public bool SDKExit()
    {
        return false;
    }
}

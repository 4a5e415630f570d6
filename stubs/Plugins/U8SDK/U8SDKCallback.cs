// Stand-in for U8SDK (U8SDKCallback): the kept object through which the SDK's answers reach the game on the main thread;
// a sign-in answer is handed to U8SDKInterface.Instance.OnLoginSuc in the next Update.
using UnityEngine;

public class U8SDKCallback : MonoBehaviour
{
    private static U8SDKCallback sInstance;

    private U8LoginResult mLoginResult;

    /// <summary>Makes the callback object (once); without it the SDK's answers reach nobody.</summary>
    public static U8SDKCallback InitCallback()
    {
        if (sInstance == null)
        {
            GameObject go = new GameObject("(u8sdk_callback)");
            DontDestroyOnLoad(go);
            sInstance = go.AddComponent<U8SDKCallback>();
        }
        return sInstance;
    }

    internal static void Answer(U8LoginResult result)
    {
        if (sInstance == null)
        {
            Debug.LogError("U8SDK: InitCallback was not called; the sign-in answer is lost");
            return;
        }
        sInstance.mLoginResult = result;
    }

    private void Update()
    {
        if (mLoginResult == null)
            return;
        U8LoginResult result = mLoginResult;
        mLoginResult = null;
        U8SDKInterface.LoginSucHandler handler = U8SDKInterface.Instance.OnLoginSuc;
        if (handler != null)
            handler(result);
    }
}

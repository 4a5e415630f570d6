// Stand-in for TalkingData Game Analytics (TalkingDataGA): the analytics service is not here; the session calls are logged.
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appID, string channelId)
    {
        Debug.Log("TalkingData: session start, channel " + channelId);
    }

    public static void OnEnd()
    {
        Debug.Log("TalkingData: session end");
    }
}

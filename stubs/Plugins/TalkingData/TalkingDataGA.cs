// Stand-in for TalkingData Game Analytics (TalkingDataGA): the analytics service is not here; the session calls are recorded
// (app id, channel, whether a session is open, how many were started) and logged.
using UnityEngine;

public static class TalkingDataGA
{
    public static string AppID { get; private set; }
    public static string ChannelID { get; private set; }
    public static bool SessionOpen { get; private set; }
    public static int SessionCount { get; private set; }

    public static void OnStart(string appID, string channelId)
    {
        AppID = appID;
        ChannelID = channelId;
        SessionOpen = true;
        SessionCount++;
        Debug.Log("TalkingData: session start, channel " + channelId);
    }

    public static void OnEnd()
    {
        SessionOpen = false;
        Debug.Log("TalkingData: session end");
    }
}

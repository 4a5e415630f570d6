/*
 * Thin wrapper over the TalkingData game-analytics SDK: session start and end, plus an account
 * named "User" followed by the numeric id, so id 42 gives "User42".
 */
using UnityEngine;

public static class GameAnalyticsHelper
{
    public static TDGAAccount TDGAAccount;

    public static void CreateUser(uint id)
    {
        TDGAAccount = TDGAAccount.SetAccount("User" + id);
    }

    public static void OnStart()
    {
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", SDKConstants.Channel);
    }

    public static void OnEnd()
    {
        TalkingDataGA.OnEnd();
    }

    public static void OnEvent(RequestBattleFinishedCmd request)
    {
    }
}

// Stand-in for TalkingData Game Analytics (TDGAAccount): the analytics account; SetAccount logs it.
using UnityEngine;

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TDGAAccount account = new TDGAAccount();
        Debug.Log("TalkingData: account " + accountId);
        return account;
    }
}

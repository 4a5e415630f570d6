// Stand-in for TalkingData Game Analytics (TDGAAccount): the analytics account; SetAccount records the current one.
using UnityEngine;

public class TDGAAccount
{
    /// <summary>The account the analytics calls are now made for.</summary>
    public static TDGAAccount Current { get; private set; }

    public string AccountId { get; private set; }

    public static TDGAAccount SetAccount(string accountId)
    {
        TDGAAccount account = new TDGAAccount();
        account.AccountId = accountId;
        Current = account;
        Debug.Log("TalkingData: account " + accountId);
        return account;
    }
}

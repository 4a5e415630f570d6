/// <summary>
/// Holds the current level setup and builds a ranking of players. SetRankData rebuilds RankDatas
/// from UnitManager's units, skipping any that are not Player. It then sorts highest first: by
/// Fraction in turbulence levels, or by KillerCount in time-limit and team levels. With none of
/// those levels active, the list stays in unit order.
/// </summary>
public class SceneHelper
{
    public static LevelSetup CurrentScene;

    static public System.Collections.Generic.List<RankData> RankDatas = new System.Collections.Generic.List<RankData>();
    public static void SetRankData()
    {
        RankDatas.Clear();

        for (int i = 0; i < UnitManager.Instance.UnitInfos.Count; i++)
        {
            var player = UnitManager.Instance.UnitInfos[i] as Player;
            if(player == null) continue;
            var rankData = new RankData();
            rankData.ID = player.TNObject.uid;
            rankData.Name = player.PlayerData.Name;
            rankData.Fraction = player.Fraction;
            rankData.KillerCount = player.KillerCount;
            // Team comes from the owner's ChannelTeam data only when in a channel on a team level;
            // otherwise it is None.
            if (TNet.TNManager.isInChannel && OnlineTeamLevel.Instance != null)
            {
                rankData.Team = TNet.TNManager.GetPlayer(player.TNObject.ownerID).dataNode.GetChild<int>("ChannelTeam");
            }
            else
            {
                rankData.Team = (int)EChannelTeam.None;
            }
            RankDatas.Add(rankData);
        }

        if (OnlineTurbulenceLevel.Instance != null || OfflineTurbulenceLevel.Instance != null)
        {
            for (int i = 0; i < RankDatas.Count; i++)
            {
                for (int j = i + 1; j < RankDatas.Count; j++)
                {
                    // Exchange sort, descending: fractions [3, 5, 4] become [5, 3, 4] after i = 0
                    // and [5, 4, 3] after i = 1. Equal values may not keep their order.
                    if (RankDatas[j].Fraction > RankDatas[i].Fraction)
                    {
                        var temp = RankDatas[j];
                        RankDatas[j] = RankDatas[i];
                        RankDatas[i] = temp;
                    }
                }
            }
        }
        else if (OnlineTimeLimit.Instance != null || OnlineTeamLevel.Instance != null)
        {
            for (int i = 0; i < RankDatas.Count; i++)
            {
                for (int j = i + 1; j < RankDatas.Count; j++)
                {
                    if (RankDatas[j].KillerCount > RankDatas[i].KillerCount)
                    {
                        var temp = RankDatas[j];
                        RankDatas[j] = RankDatas[i];
                        RankDatas[i] = temp;
                    }
                }
            }
        }
    }
}

/// <summary>
/// 队伍: TNet player data "ChannelTeam" (0 none, 1 blue, 2 red)
/// </summary>
public enum EChannelTeam
{
    None = 0,
    Blue = 1,
    Red = 2,
}

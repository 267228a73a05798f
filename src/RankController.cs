/// <summary>
/// Which rank the rank panel shows: the global rank of the game's server, or the QQ friend rank.
/// </summary>
public class RankController
{
    public enum RankModel
    {
        ServerRank,
        QQFriendRank
    }

    public static RankModel rankModel = RankModel.ServerRank;
}

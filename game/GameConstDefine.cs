/// <summary>
/// Shared int constants. The rank list tabs are numbered as PlayerRankObj.UpdatePlayerInfo reads
/// them: 0 the league (weekly) board, 2 the total board.
/// </summary>
public static class GameConstDefine
{
    public const int RANK_LIST_SELECT_TYPE_RANK = 0;
    public const int RANK_LIST_SELECT_TYPE_DAY = 1;
    public const int RANK_LIST_SELECT_TYPE_TOTAL = 2;
}

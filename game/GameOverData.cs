/*
 * Holds one game's end result so it can be handed from where a match ends to whatever shows it.
 * SetGameOverData stores the result string and the gold, rank and experience rewards, and
 * GetGameOverData returns them through out parameters. Before any set, the result is an empty
 * string and the rewards are 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverData : MonoBehaviour {
    private int _overRewardGold;
    private int _overRewardRank;
    private int _overRewardExp;
    private string _overResult = string.Empty;

    /// <summary>
    /// 储存游戏结束数据
    /// </summary>
    /// <param name="isVictory"></param>
    /// <param name="rewardGold"></param>
    /// <param name="rewardRank"></param>
    /// <param name="rewardExp"></param>
    public void SetGameOverData(string isVictory, int rewardGold, int rewardRank, int rewardExp) {
        _overResult = isVictory;
        _overRewardGold = rewardGold;
        _overRewardRank = rewardRank;
        _overRewardExp = rewardExp;
    }

    /// <summary>
    /// 获取游戏结束数据
    /// </summary>
    /// <param name="isVictory"></param>
    /// <param name="rewardGold"></param>
    /// <param name="rewardRank"></param>
    /// <param name="rewardExp"></param>
    public void GetGameOverData(out string isVictory, out int rewardGold, out int rewardRank, out int rewardExp) {
        isVictory = _overResult;
        rewardGold = _overRewardGold;
        rewardRank = _overRewardRank;
        rewardExp = _overRewardExp;
    }
}

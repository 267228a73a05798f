/*
 * Returns the score for a combo state from a fixed table of 21 entries. Index 3 returns 700, and
 * an index outside 0 to 20 throws IndexOutOfRangeException.
 */
using UnityEngine;

public class GameConfig
{
    // 这个里面存放了连击区到达时的分数
    static int[] GameComboScore = { 100, 300, 500, 700, 1000, 1500, 2500,
        4000, 6000, 8000, 10000, 12000, 12000, 12000, 12000,
        12000, 12000, 12000, 12000, 12000, 100000};

    public static int GetScoreByComboState(int index)
    {
        return GameComboScore[index];
    }

}

/*
 * Looks up per-combo score bonuses and combo power values from two 21-entry tables indexed by
 * combo level. Levels at or below 0 count as no combo, and levels above 20 are capped at the last
 * entry.
 */
using UnityEngine;

public class ScoreCounter {

    private const int BASE_CAT_SCORE = 100;

    private int[] scoreAttach = new int[] { 0, 150, 200, 250, 300, 350, 400, 450, 500, 550, 600, 650, 
        700, 750, 800, 850, 900, 950, 1000, 1050, 1100 };

    public float[] comboPowers = new float[] { 0f, 200f, 210f, 230f, 260f, 300f, 350f, 410f, 480f, 560f, 650f, 750f, 860f, 
        980f, 1110f, 1250f, 1400f, 1560f, 1730f, 1910f, 2100f };

    public int CurrentBestCombo { get; set; }

    /// <summary>
    /// Adds the base score of 100. Level 0 gives 100, level 3 gives 350 and level 25 gives 1200.
    /// </summary>
    public int GetScore(int comboLevel) {
        if (comboLevel <= 0) {
            return BASE_CAT_SCORE;
        }
        int len = scoreAttach.Length;
        if (comboLevel >= len) {
            return scoreAttach[len - 1] + BASE_CAT_SCORE;
        }

        return scoreAttach[comboLevel] + BASE_CAT_SCORE;
    }


    public int GetAdditionScore(int comboLevel) {
        if (comboLevel <= 0) {
            return 0;
        }
        int len = scoreAttach.Length;
        if (comboLevel >= len) {
            return scoreAttach[len - 1];
        }

        return scoreAttach[comboLevel];
    }

    /// <summary>
    /// For example, level 1 gives 200 and level 30 gives 2100.
    /// </summary>
    public float GetComboPower(int comboLevel) {
        if (comboLevel <= 0) {
            return 0;
        }
        int len = comboPowers.Length;
        if (comboLevel >= len) {
            return comboPowers[len - 1];
        }

        return comboPowers[comboLevel];
    }
}

/*
 * Tracks lives shown as a row of heart objects. SetTotalLives activates the first N hearts, and
 * LostLife breaks the heart at the new count, so hearts go out from the end. ResetLifes refills
 * the count at once, then replays each heart's refill animation 0.2 seconds apart before invoking
 * the callback.
 */
using UnityEngine;
using System.Collections;

public class LifeManager : MonoBehaviour {

    public GameObject[] powerSprites;

    int powerLeft = 3;

    int totalPower = 3;

    /// <summary>
    /// Lives above the sprite count are clamped to it, and totalPower keeps the clamped value, so
    /// later loops over totalPower stay inside the array.
    /// </summary>
    public void SetTotalLives(int total) {

        totalPower = total;
        powerLeft = total;

        int spriteTotal = powerSprites.Length;
        if (total > spriteTotal) {
            total = spriteTotal;
            Debug.LogError("max life supported:" + spriteTotal);
        }

        powerLeft = total;
        totalPower = total;
        for (int i = 0; i < spriteTotal; i++) {
            if (i < total) {
                powerSprites[i].SetActive(true);
            }
            else {
                powerSprites[i].SetActive(false);
            }
        }
    }

    public int GetLeftLife() {
        return powerLeft;
    }

    public void LostLife() {
        powerLeft--;

        // The count is decremented first. With 3 lives, the heart at index 2 breaks, and
        // IsGameOver turns true after the third call.
        GameObject powerSprite = powerSprites[powerLeft];
        LifeHeartController controller = powerSprite.GetComponent<LifeHeartController>();
        controller.Broke();
    }

    public bool IsGameOver() {
        return powerLeft == 0;
    }

    public void EmptyAllLife() {
        for (int i = 0; i < totalPower; i++) {
            GameObject powerSprite = powerSprites[i];
            LifeHeartController controller = powerSprite.GetComponent<LifeHeartController>();
            controller.EmptyIt();
        }
    }

    public void ResetLifes(System.Action cb) {
        powerLeft = totalPower;
        // powerLeft is set here as well as inside the coroutine, so the count is already full when
        // this method returns, whenever the coroutine first runs.
        StartCoroutine(
           RadicalRoutine.Run(
               ResetLifesAnimation(cb)
           )
       );
    }

    IEnumerator ResetLifesAnimation(System.Action cb) {
        powerLeft = totalPower;
        for (int i = 0; i < totalPower; i++) {
            GameObject powerSprite = powerSprites[i];
            LifeHeartController controller = powerSprite.GetComponent<LifeHeartController>();
            controller.ResetWithAnimation();
            yield return new WaitForRealtimeSeconds(0.2f);
        }

        if (cb != null) {
            cb();
        }
    }
}

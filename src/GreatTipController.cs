/*
 * Plays the great sound, adds the super or great tip prefab as a child of this object, and
 * restarts every UITweener on the new tip from its beginning.
 */
using UnityEngine;

public class GreatTipController : MonoBehaviour {

    public GameObject greatTipPrefab;
    public GameObject superTipPrefab;
    public AudioClip greatAudioClip;

    public void ShowTip(bool isSuper) {
        NGUITools.PlaySound(greatAudioClip);
        GameObject tip = null;
        if (isSuper) {
            tip = NGUITools.AddChild(this.gameObject, superTipPrefab);
        }
        else {
            tip = NGUITools.AddChild(this.gameObject, greatTipPrefab);
        }
        UITweener[] tws = tip.GetComponents<UITweener>();
        foreach (UITweener tw in tws) {
            tw.ResetToBeginning();
            tw.PlayForward();
        }
    }

}

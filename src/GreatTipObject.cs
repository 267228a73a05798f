/*
 * Destroys its own GameObject when OnFinish is called.
 */
using UnityEngine;

public class GreatTipObject : MonoBehaviour {

    public void OnFinish() {
        GameObject.Destroy(this.gameObject);
    }
}

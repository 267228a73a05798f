/*
 * Removes its game object once the animation event calls AnimationEvent_Finish.
 */
using UnityEngine;

public class CatKissController : MonoBehaviour {

  void AnimationEvent_Finish() {
    Destroy(gameObject);
  }

}

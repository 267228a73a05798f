/*
 * Loops a sprite's alpha along a curve: Update adds frame time to a timer, wraps it after duration
 * seconds, and writes curve(timer/duration) into the SpriteRenderer's alpha. Play and Stop switch
 * that loop on and off.
 */
using UnityEngine;

public class AlphaCurveAnimation : MonoBehaviour {

  public AnimationCurve curve = null;
  public float liveTime = 3;
  public float duration = 0.25f;

  private SpriteRenderer spriteRenderer;
  private float mFactor = 0f;

  // Use this for initialization
  void Start () {
	  spriteRenderer = GetComponent<SpriteRenderer>();
  }
	
	// Update is called once per frame
	void Update () {
    mFactor += Time.deltaTime;
    if(mFactor > duration) {
      // Restarting at this frame's deltaTime keeps the loop moving, so the curve is always sampled
      // on roughly 0..1.
      mFactor = Time.deltaTime;
    }

    float alpha = curve.Evaluate(mFactor/duration);

    Color color = spriteRenderer.color;
    color.a = alpha;

    spriteRenderer.color = color;
	}

  public void Play(float factor = 0f) {
    enabled = true;
    mFactor = factor;
  }

  public void Stop() {
    enabled = false;
    // White has alpha 1, so a stopped sprite is left fully opaque.
    spriteRenderer.color = Color.white;
  }

  public void Reset() {
    mFactor = 0;
  }
}

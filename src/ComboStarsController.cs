/*
 * Plays a combo burst. Each star is added as a child of this object and tweened from its centre
 * out to a random point. When the last star's tween ends, this object itself is tweened from
 * fromPos to flyToPosition and shrunk, and the caller's callback runs when that flight ends.
 * Because the stars are children, they travel and shrink with the parent.
 */
using UnityEngine;

public class ComboStarsController : MonoBehaviour {

  public GameObject starSpritePrefab;
  public int starCount = 5;

  public float baseScale = 0.8f;
  public float scaleVariable = 0.2f;
  public float baseAlpha = 0.9f;
  public float alphaVariable = 0.1f;
  public float baseMoveSize = 100;
  public float moveSizeVariable = 50;

  public float scaleTo = 0.2f;
  public float explodeDuration = 0.3f;
  public float flyDuration = 0.2f;

  public void ShowStarsFly(Vector3 fromPos, Vector3 flyToPosition, System.Action callback) {
    for (int i = 0; i < starCount; i++) {
      GameObject newStarObject = NGUITools.AddChild (gameObject, starSpritePrefab);
      TweenPosition tweenPosition = NGUITools.AddMissingComponent<TweenPosition> (newStarObject);

      tweenPosition.from = Vector3.zero;
      
      // Angles from 0 to PI give a non-negative sine, so with x = sin and y = cos every star lands
      // at x ≥ 0. For example, PI/2 and a distance of 100 give (100, 0, 0).
      float radian = Random.Range (0f, Mathf.PI);
      float distance = Random.Range (baseMoveSize - moveSizeVariable, baseMoveSize + moveSizeVariable);
      Vector3 to = new Vector3 (Mathf.Sin (radian) * distance, Mathf.Cos (radian) * distance, 0);
      tweenPosition.to = to;

      tweenPosition.duration = explodeDuration;
      tweenPosition.ResetToBeginning();

      // Only the last star gets a finish handler, so the flight starts once, after that star's
      // explosion tween ends.
      if (i + 1 == starCount) {
        tweenPosition.SetOnFinished(() => {
          // AddMissingComponent reuses a tween already on this object, so from, to and duration
          // are reset before each flight.
          TweenPosition tweenPosition2 = NGUITools.AddMissingComponent<TweenPosition> (gameObject);
          tweenPosition2.from = fromPos;
          tweenPosition2.to = flyToPosition;
          tweenPosition2.duration = flyDuration;

          tweenPosition2.SetOnFinished(new EventDelegate.Callback(callback.Invoke));

          TweenScale tweenScale = NGUITools.AddMissingComponent<TweenScale>(gameObject);
          tweenScale.from = Vector3.one;
          tweenScale.to = new Vector3(scaleTo, scaleTo, 1);
          tweenScale.duration = flyDuration;

          tweenPosition2.ResetToBeginning();
          tweenPosition2.PlayForward();

          tweenScale.ResetToBeginning();
          tweenScale.PlayForward();
        });
      }

      tweenPosition.PlayForward ();
    }
  }
}

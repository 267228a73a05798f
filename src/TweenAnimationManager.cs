/*
 * Drives UITweener animations. Static helpers gather every tweener on a set of objects and reset
 * them or play them forward together. An instance collects tweeners in TweenList through AddTween
 * and later restarts them all with TweenAnimationResetAndPlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TweenAnimationManager
{
    private ArrayList _tweenList;

    public TweenAnimationManager()
    {

    }

    public ArrayList TweenList {
        get {
            // The getter never returns null; assigning null makes the next read create a new empty
            // list.
            if (_tweenList == null) {
                _tweenList = new ArrayList();
            }
            return _tweenList;
        } 
        set {
            _tweenList = value;
        }
    }

    #region can dorvara

    public static List<UITweener> GetTweeners( GameObject[] fromObjects)
    {
        List<UITweener> tweenerList = new List<UITweener>();
        if (fromObjects.Length > 0) {
            foreach (GameObject go in fromObjects) {
                // Every UITweener on an object is collected, so an object with several tweens
                // contributes all of them.
                UITweener[] ts = go.GetComponents<UITweener>();
                if (ts.Length > 0) {
                    foreach (UITweener t in ts) {
                        tweenerList.Add(t);
                    }
                }
            }
        }
        return tweenerList;
    }

    /// <summary>
    /// A null entry would fail at ResetToBeginning.
    /// </summary>
    public static void ResetAnimation( List<UITweener> tweeners)
    {
        if (tweeners.Count > 0) {
            
            foreach (UITweener t in tweeners) {
                t.ResetToBeginning();
            }
        } else {
            Debug.Log(" tweeners count is 0 ,Unable to reset ");
        }
    }

    public static void PlayforwardAnimation(List<UITweener> tweeners)
    {
        // An empty list is only logged.
        if (tweeners.Count > 0) {
            
            foreach (UITweener t in tweeners) {
                t.PlayForward();
            }

          
        } else {
            Debug.Log(" tweeners count is 0 ,Unable to PlayForward ");
        }
    }

    #endregion

    public void TweenAnimationResetAndPlay()
    {
        if (TweenList.Count > 0) {
            
            foreach (UnityEngine.Object aObject in TweenList) {
                // Every entry must be a UITweener, because the as-cast yields null for anything
                // else and the next call then fails. Resetting before PlayForward makes each tween
                // start again from its beginning.
                UITweener t = aObject as UITweener;
                t.ResetToBeginning();
                t.PlayForward();
            }
        } else {
            Debug.Log(" tweenList count is 0 ,Unable to reset ");
        }
    }

    public void AddTween( UITweener[] tweeners)
    {
        
        // Appends without checking for duplicates, so a tweener added twice is reset and played
        // twice.
        if (tweeners.Length > 0) {
            foreach (UITweener ut in tweeners) {
                TweenList.Add(ut);
            }
        }
        
    }

}

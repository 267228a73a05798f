/*
 * Holds the step index that the guide scroll view reads from the centered child.
 */
using UnityEngine;

public class GuideStepsItem : MonoBehaviour {

    public int index;
}

/*
 * Writes the target height with an "M" suffix into one label and the current height as a plain
 * number into another. For example, a target of 50 shows as "50M".
 */
using UnityEngine;

public class TargetBoardController : MonoBehaviour
{
    public UILabel TargetLabel;
    public UILabel CurrentHeightLabel;

	void Start ()
    {
	
	}

	void Update ()
    {
	
	}

    public void ShowTarget(int target)
    {
        TargetLabel.text = target + "M";
    }

    public void ShowCurrentHeight(int currentHeight)
    {
        CurrentHeightLabel.text = currentHeight.ToString();
    }

}

/*
 * Shows climb progress. SetHeight divides the current height by the total and caps the result at
 * 1, then uses that fraction to fill the bar and to place the marker between two local positions.
 * The label shows the raw height instead. Reset sets all three back to zero.
 */
using UnityEngine;

public class HeightPointerController : MonoBehaviour {

    public UILabel heightLabel;
    public Transform pointerTr;

    public UISprite progressBar;

    public Vector3 startPosition;
    public Vector3 endPosition;

    public GameObject light;

    public virtual void SetHeight(float curr, float total) {
        float percent = curr / total;
        if (percent > 1) {
            percent = 1;
        }

        progressBar.fillAmount = percent;
        heightLabel.text = curr.ToString("#.0") + "M";

        Vector3 pos = Vector3.Lerp(startPosition, endPosition, percent);
        Debug.Log("pos:" + pos);

        light.transform.localPosition = pos;
    }


    public virtual void Reset() {
        progressBar.fillAmount = 0;
        heightLabel.text = "0M";
        light.transform.localPosition = startPosition;
    }
}

/*
 * Keeps one screen-sized mask object, created lazily from the MaskUtil resource and scaled to the
 * screen's pixel width and height. It re-centres the mask on the main camera's x and y every
 * frame, and again whenever it is shown.
 */
using UnityEngine;

/// <summary>
/// NGUI UI的下面使用Mask
/// </summary>
public class MaskUtil : MonoBehaviour {

    static MaskUtil instance;

    public static MaskUtil Instance {
        get {
            if (instance == null) {
                UnityEngine.Object obj = Resources.Load("MaskUtil");
                GameObject ins = Instantiate(obj) as GameObject;
                Vector3 scaleVector = new Vector3(Screen.width, Screen.height, 1);
                ins.transform.localScale = scaleVector;
                instance = ins.GetComponent<MaskUtil>();
            }

            return instance;
        }
    }

    void Update() {
        SetMaskPosition();
    }

    public void ShowMask() {
        SetMaskPosition();
        gameObject.SetActive(true);
    }

    public void CloseMask() {
        gameObject.SetActive(false);
    }

    void SetMaskPosition() {
        Transform camTransform = Camera.main.transform;
        Vector3 camPosition = camTransform.position;
        // The world z is fixed at 10 rather than offset from the camera.
        float nearDis = 10;

        Vector3 maskPosition = new Vector3(camPosition.x, camPosition.y, nearDis);

        this.gameObject.transform.position = maskPosition;
    }
}

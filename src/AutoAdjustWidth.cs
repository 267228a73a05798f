/*
 * At Start, stretches the object on the x axis to the main camera's view width, but only when the
 * renderer is narrower than that width plus a margin of 100.
 */
using UnityEngine;

public class AutoAdjustWidth : MonoBehaviour
{
    void Start()
    {
        float spriteWidth = this.gameObject.renderer.bounds.size.x * 100;
        float screenWidth = Camera.main.orthographicSize * 2 * Camera.main.aspect * 100  + 100;
        if (spriteWidth < screenWidth)
        {
            // Dividing by the current x scale gives the unscaled width. The new scale then makes
            // that unscaled width equal to the view width times 100.
            float originalWidth = spriteWidth / this.gameObject.transform.localScale.x;
            float scaleWidth = Camera.main.orthographicSize * 2 * Camera.main.aspect * 100 / originalWidth;
            this.gameObject.transform.localScale = new Vector3(scaleWidth, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
        }
    }
}

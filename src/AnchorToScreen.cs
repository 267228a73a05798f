/*
 * At Start, moves the object so the horizontal edge of its renderer bounds sits on the left or
 * right edge of the main orthographic camera's view. Its y and z stay the same. If both flags are
 * set, the right anchor runs second and decides the final x.
 */
using UnityEngine;

public class AnchorToScreen : MonoBehaviour
{

    public bool Left = false;
    public bool Right = false;

    void Start()
    {
        if (Left)
        {
            AnchorToLeft();
        }

        if (Right)
        {
            AnchorToRight();
        }
    }

    void AnchorToLeft()
    {
        float screenCenterPosition = Camera.main.transform.position.x;
        // This is half the visible width in world units: orthographicSize is half the view height,
        // multiplied by the aspect ratio.
        float screenOffsetRight = Camera.main.orthographicSize * Camera.main.aspect;
        float screenLeftBound = screenCenterPosition - screenOffsetRight;

        // An object without a renderer is not moved. The code sets the transform position, so the
        // edge only lines up when the pivot is at the horizontal center of the bounds.
        if (this.gameObject.renderer != null)
        {
            float originOffset = this.gameObject.renderer.bounds.size.x * 0.5f;
            // Example: camera at x 0 with size 5 and aspect 1.6 gives a left bound of -8. An
            // object 2 units wide then gets its center at x -7.
            float newPositionX = screenLeftBound + originOffset;

            Vector3 newPosition = new Vector3();
            newPosition.x = newPositionX;
            newPosition.y = this.gameObject.transform.position.y;
            newPosition.z = this.gameObject.transform.position.z;
            this.gameObject.transform.position = newPosition;
        }
    }

    void AnchorToRight()
    {
        float screenCenterPosition = Camera.main.transform.position.x;
        float screenOffsetRight = Camera.main.orthographicSize * Camera.main.aspect;
        float screenRightBound = screenCenterPosition + screenOffsetRight;

        if (this.gameObject.renderer != null)
        {
            float originOffset = this.gameObject.renderer.bounds.size.x * 0.5f;
            // Mirrors the left case: with the same camera, the 2-unit-wide object gets its center
            // at x 8 - 1 = 7.
            float newPositionX = screenRightBound - originOffset;

            Vector3 newPosition = new Vector3();
            newPosition.x = newPositionX;
            newPosition.y = this.gameObject.transform.position.y;
            newPosition.z = this.gameObject.transform.position.z;
            this.gameObject.transform.position = newPosition;
        }
    }

}

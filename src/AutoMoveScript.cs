using UnityEngine;

/// <summary>
/// This just shot it up,for bg movement.
/// </summary>
public class AutoMoveScript : MonoBehaviour
{
	// Speed of the bg's movement.
    public float Speed;

    void Update()
    {
        // The movement is scaled by frame time, so Speed is in world units per second along the
        // object's local up axis.
        this.transform.Translate(Vector3.up * Speed * Time.deltaTime);
    }

}

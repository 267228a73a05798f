/*
 * Moves the object upward at speed units per second each frame. It destroys the object once the
 * distance it has travelled exceeds flyDistance.
 */
using UnityEngine;

public class AngelFlyAnimation : MonoBehaviour
{
    Transform tr;
    float movedDistance = 0;

    public float speed = 5;
    public float flyDistance = 3;

    // Use this for initialization
    void Start()
    {
        this.tr = transform;	
    }

    // Update is called once per frame
    void Update()
    {
        float dis = speed * Time.deltaTime;
        movedDistance += dis;
        transform.Translate (Vector3.up * dis);
        // With the defaults of 5 and 3, the object is destroyed after about 0.6 seconds of flight.
        if (movedDistance > flyDistance)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Makes a UFO bob and rock. Update moves its y between originalY and originalY + 1 with a PingPong
 * on time. RotateUFO swings it about z between two limits, and a three-state machine reverses the
 * direction each time a limit is passed.
 */
using UnityEngine;

public class UFOMove : MonoBehaviour {
    float originalY;

    enum Statues
    {
        still,
        movingRight,
        movingLeft
    }
    Statues currentStatu;

    public bool moveUpAndDown = true;

    public float BaseRotaSpeed= 5;

    /// <summary>
    /// Degrees per second passed to Rotate.
    /// </summary>
    private float RotaSpeed = 3;

    private float rotationRange = 5;

    // Use this for initialization
    void Start () {
        // Bobbing is measured from the starting height, and PingPong never goes negative, so the
        // UFO never drops below it.
        originalY = transform.position.y;
    }

    // Update is called once per frame
    void Update () {
        if (moveUpAndDown) {
                   transform.position = new Vector3(transform.position.x,
                                             originalY + (Mathf.PingPong(Time.time * 0.3f, 1)),
                                             transform.position.z);
                }

        RotateUFO();

    }


    void  RotateUFO()
    {
        // still gives only the first nudge and then hands over to movingRight.
        switch (currentStatu)
        {
            case Statues.still:

                transform.Rotate(Vector3.back * Time.deltaTime * RotaSpeed);

                currentStatu = Statues.movingRight;

                break;

            case Statues.movingRight:

                // rotation.z is the quaternion component, the sine of half the angle, so the limit
                // of 5/360 ≈ 0.0139 is about 1.6 degrees each way.
                if (transform.rotation.z <= - rotationRange / 360f)
                {
                    currentStatu = Statues.movingLeft;
                }     
                else 
                {
                    transform.Rotate(Vector3.back * RotaSpeed * Time.deltaTime);
                }      

                break;

            case Statues.movingLeft:

                if (transform.rotation.z >= rotationRange / 360f)
                {
                    currentStatu = Statues.movingRight;
                }
                else 
                {
                    // The negated speed turns the UFO the other way, back toward positive z.
                    transform.Rotate(Vector3.back * (-RotaSpeed) * Time.deltaTime);

                }      

                break;
        }
    }
}

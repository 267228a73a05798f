/*
 * Drives a 2D rigidbody to the right. Start applies IntialForce, and Update adds AddedForce every
 * AddForceInteral seconds while the object moved right since the previous frame. HorizontalMove is
 * a three-state machine that moves the object back and forth on x between -MovingRange and
 * MovingRange.
 */
using UnityEngine;

public class Producer : MonoBehaviour
{
	public float IntialForce = 100f;
	public float AddedForce = 5f;
	public float AddForceInteral = 1.0f;
    public float MovingSpeed = 0.8f;
    public float MovingRange = 10.0f;

    enum Statues
    {
        still,
        movingRight,
        movingLeft
    }

    Statues currentStatu;

	SpringJoint2D joint;

	float previousTime;

	Vector3 originalPosition;

	// Use this for initialization
	void Start ()
	{
		// Applied once with AddForce's default force mode.
		gameObject.rigidbody2D.AddForce (Vector2.right * IntialForce);
		joint = gameObject.GetComponent<SpringJoint2D> ();
		previousTime = Time.time;
		originalPosition = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// IsMovingRight is evaluated first on every frame, so it refreshes originalPosition each
		// frame; swapping the operands would skip that refresh while waiting for the interval.
		if (IsMovingRight () && Time.time - previousTime >= AddForceInteral) {
			gameObject.rigidbody2D.AddForce (Vector2.right * AddedForce);
			previousTime = Time.time;
		}
	}

	bool IsMovingRight ()
	{
		bool moving = false;
		if (gameObject.transform.position.x - originalPosition.x > 0) {
			moving = true;
		}

		// Overwritten on each call, so after the first frame it holds last frame's position rather
		// than the spawn point.
		originalPosition = gameObject.transform.position;

		return moving;

	}

    void HorizontalMove()
    {
        switch (currentStatu)
        {
            // From still it takes one step right and switches to movingRight.
            case Statues.still:
                gameObject.transform.Translate(Vector2.right * MovingSpeed * Time.deltaTime);
                currentStatu = Statues.movingRight;
                break;
            case Statues.movingRight:
                // The bounds are absolute world x values, not offsets from the start position.
                if (gameObject.transform.position.x >= MovingRange)
                {
                    // Switching direction takes one call with no movement.
                    currentStatu = Statues.movingLeft;
                    break;
                }
                else
                {
                    gameObject.transform.Translate(Vector2.right * MovingSpeed * Time.deltaTime);
                    break;
                }
            case Statues.movingLeft:
                if (gameObject.transform.position.x <= -MovingRange)
                {
                    currentStatu = Statues.movingRight;
                    break;
                }
                else
                {
                    gameObject.transform.Translate(-Vector2.right * MovingSpeed * Time.deltaTime);
                    break;
                }
            default:
                break;
        }
    }
}

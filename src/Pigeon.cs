/*
 * Simulates the bird's vertical flight. Update reads the Fly button into a flag, and FixedUpdate
 * applies gravity or lift, clamps speed and height, and checks for any overlapping collider. A new
 * overlap costs one hitpoint, cancels lift, starts a scramble timer that others read through
 * IsScrambled, and spawns feathers.
 */
using UnityEngine;

public class Pigeon : MonoBehaviour
{
    public int hitpoints;
    public float scrambleTime;
    public float lowerLimit, higherLimit;
    public float gravity, gravityLimit;
    public float flyPower, flyLimit;
    public float radius;
    public int featherCount;
    public GameObject feather;
    private float vel, pos;
    private bool up, col;
    private float scrambleTimer;

    void FixedUpdate()
    {
        if (scrambleTimer > 0)
        {
            scrambleTimer -= Time.fixedDeltaTime;
        }
        vel -= gravity * Time.fixedDeltaTime;
        if (vel < -gravityLimit)
        {
            vel = -gravityLimit;
        }
        if (up)
        {
            vel += flyPower * Time.fixedDeltaTime;
            if (vel > flyLimit)
            {
                vel = flyLimit;
            }
        }
        float y = transform.localPosition.y;
        // vel is added as an offset for each step, not scaled by the step time.
        y += vel;
        // The floor clamp applies only while hitpoints remain, so a pigeon with no hitpoints falls
        // through lowerLimit.
        if (y < lowerLimit && hitpoints > 0)
        {
            y = lowerLimit;
            vel = 0;
        }
        if (y > higherLimit)
        {
            y = higherLimit;
            vel = 0;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);

        if (Physics2D.OverlapCircle(transform.localPosition, radius))
        {
            // col holds the previous step's overlap state, so one continuous contact costs only
            // one hitpoint and one burst of feathers.
            if (!col)
            {
                hitpoints -= 1;
                // While alive, Update sets up again from the button on the next frame. If this hit
                // took the last hitpoint, up stays false and the pigeon no longer rises.
                up = false;
                scrambleTimer = scrambleTime;
                for (int i = 0; i < featherCount; ++i)
                {
                    Instantiate(feather, transform.localPosition, Quaternion.identity);
                }
            }
            col = true;
        } else
        {
            col = false;
        }
    }

    private void Update()
    {
        if (hitpoints > 0)
        {
            if (Input.GetButton("Fly"))
            {
                up = true;
            }
            else
            {
                up = false;
            }
        }
    }

    public bool IsScrambled()
    {
        return scrambleTimer > 0;
    }
}

/*
 * Moves a car left each physics step by its speed and destroys it once its local x drops below
 * -25.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public float speed;

    void FixedUpdate()
    {
        float x = transform.localPosition.x;
        x -= speed * Time.fixedDeltaTime;
        if (x < -25f)
        {
            Destroy(gameObject);
        }

        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }
}

using UnityEngine;

public class HelpScreen : MonoBehaviour
{
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 4;
    }

    void FixedUpdate()
    {
        // The help screen hides itself after 4 seconds.
        timer -= Time.fixedDeltaTime;
        if (timer <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}

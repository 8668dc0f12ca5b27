/*
 * Scrolls a level section left at the speed stored on _m. When the section passes levelDestroyX,
 * it asks _m to spawn a replacement and then destroys itself.
 */
using UnityEngine;

public class LevelSection : MonoBehaviour
{
    public _main _m;

    void FixedUpdate()
    {
        float x = transform.localPosition.x;
        x -= _m.scrollSpeed * Time.fixedDeltaTime;
        if (x < _m.levelDestroyX)
        {
            _m.SpawnLevelSection();
            Destroy(gameObject);
            return;
        }

        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }
}

/*
 * Drives one feather. It picks a random sprite and bursts out in a random direction, and that
 * burst shrinks geometrically. It also drifts left and falls faster as the burst fades, until its
 * lifetime runs out.
 */
using UnityEngine;

public class Feather : MonoBehaviour
{
    public Sprite[] feathers;
    public float lifetime;
    public float scrollSpeed;
    public float spreadSpeed;
    public float spreadDecay;
    public float fallSpeed;
    private Vector3 spreadVec;
    private float spreadFactor;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = feathers[Random.Range(0, feathers.Length)];
        spreadVec = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, 0);
        spreadFactor = 1;
    }

    void FixedUpdate()
    {
        lifetime -= Time.fixedDeltaTime;
        if (lifetime <= 0)
        {
            Destroy(gameObject);
            return;
        }
        // The fall term scales with (1 - spreadFactor), so a new feather with a factor of 1 does
        // not fall at all. With spreadDecay 0.9, the factor is about 0.35 after ten steps, so the
        // feather falls at 65% of fallSpeed.
        Vector3 move = spreadVec * spreadFactor * spreadSpeed * Time.fixedDeltaTime + new Vector3(-scrollSpeed * Time.fixedDeltaTime, -fallSpeed * Time.fixedDeltaTime * (1 - spreadFactor), 0);
        transform.localPosition += move;
        spreadFactor *= spreadDecay;
    }
}

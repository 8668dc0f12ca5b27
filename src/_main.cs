/*
 * Runs the level. It spawns random cars at short random intervals and provides scroll settings and
 * replacement sections to LevelSection. Once the pigeon has no hitpoints, it shows deadText and
 * loads the menu scene five seconds later.
 */
using UnityEngine;

public class _main : MonoBehaviour
{
    public float scrollSpeed, levelTime, levelSpawnX, levelDestroyX;
    public GameObject[] levelSections, cars;
    public GameObject pigeon, deadText;
    private float carTimer, menuTimer;
    // Start is called before the first frame update
    void Start()
    {
        carTimer = 5;
        menuTimer = 5;
    }

    void FixedUpdate()
    {
        carTimer -= Time.fixedDeltaTime;
        if (carTimer <= 0f)
        {
            // The next car comes in 0.3 to 0.6 seconds. It spawns at x 20 with y between -4.5 and
            // 4.5 and a speed of 5 to 20.
            carTimer = Random.value * 0.3f + 0.3f;
            GameObject car = Instantiate(cars[Random.Range(0, cars.Length)], new Vector3(20f, Random.value * 9f - 4.5f, 0f), Quaternion.identity);
            car.GetComponent<Car>().speed = Random.value * 15f + 5f;
        }

        if (pigeon.GetComponent<Pigeon>().hitpoints <= 0)
        {
            deadText.SetActive(true);
            menuTimer -= Time.fixedDeltaTime;
            if (menuTimer <= 0)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
            }
        }
    }

    public void SpawnLevelSection()
    {
        GameObject section = Instantiate(levelSections[Random.Range(0, levelSections.Length)], new Vector3(levelSpawnX, 0, 0), Quaternion.identity);
        // The new section reads the scroll speed and destroy threshold through this reference in
        // its first FixedUpdate, so the reference must be set here.
        section.GetComponent<LevelSection>()._m = this;
    }
}

using UnityEngine;

/// <summary>
/// Once the timer runs out, spawns numberToSpawn objects around itself under parent. It only does
/// this while parent has fewer than limit children.
/// </summary>
public class Spawner_Script : MonoBehaviour
{
    // What to spawn?
    public GameObject spawned;
    // The default enemy object

    public GameObject specialSpawn;
    public GameObject parent;

    // How many?
    public int numberToSpawn;

    // At what rate?
    public float rate;

    // the max amount of enemies allowed at one time
    public int limit;

    public int special_chance;

    // The timer for when the enemy can spawn
    private float spawnTimer;

    // The spawn position (vector3)
    private Vector3 spawnPos;

    private Animator anim;


    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        spawnTimer = 3;
        // 0 is treated as unset and defaults to 5, which gives a 1 in 5 chance of a special spawn.
        if( special_chance == 0) special_chance = 5;
    }

    // Update is called once per frame
    void Update()
    {
        spawnTimer -= Time.deltaTime;
        // The limit is checked once per wave, so a wave can push the count past limit by up to
        // numberToSpawn minus 1.
        if (parent.transform.childCount < limit && spawnTimer <= 0)
        {
            for (int i = 0; i < numberToSpawn; i++)
            {
                int special = UnityEngine.Random.Range(0, special_chance);
                // The int overload is used, so the offsets are whole numbers from -5 to 4. The
                // spread is not centred.
                float x = UnityEngine.Random.Range(-5, 5);
                float y = UnityEngine.Random.Range(-5, 5);
                if (special == 0)
                {
                    Instantiate(specialSpawn, new Vector3(transform.position.x + x, transform.position.y + y),
        Quaternion.identity, parent.transform);
                } else
                {
                    Instantiate(spawned, new Vector3(transform.position.x + x, transform.position.y + y),
        Quaternion.identity, parent.transform);
                }
            }
            // The first wave comes after 3 seconds and later waves every rate seconds.
            spawnTimer = rate;
        }

    }
}
